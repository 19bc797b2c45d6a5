using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using ExamClient.Bootstrap;
using ExamClient.Examing;
using ExamClient.SafeControl;
using Xunit;

namespace ExamClient.Tests
{
    /// <summary>
    /// The steps Main takes behind the licence check, in Main's order, on rows made here.
    /// </summary>
    public class ExamTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own student number and
        /// its rows never meet another test's.
        /// </summary>
        private readonly string student = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly ExamMainForm form = new ExamMainForm();

        public ExamTests()
        {
            // ServerConfig points at the same database that Db writes to, so the code under test
            // sees the rows made here.
            ServerConfig.InfoConnString = Db.ConnString;
            ExamLauncher.LogDirectory = Path.Combine(Path.GetTempPath(), "ExamClientTests.log");
            Db.Run("Insert Into Student Values(@StudentNumber,'张三')", "@StudentNumber", student);
            ExamLauncher.CurrentStudent = new Student.StudentInfo { StudentNumber = student, Name = "张三" };
            LoginInfo.StudentNumber = student;
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private Guid Exam(string name, bool submitted, int questions, bool checkSoft = false, bool checkForbid = false)
        {
            Guid id = Guid.NewGuid();
            Db.Run("Insert Into ExamSolution Values(@ID,@Name,false,false,@CheckSoft,@CheckForbid)", "@ID", id, "@Name", name, "@CheckSoft", checkSoft, "@CheckForbid", checkForbid);
            Db.Run("Insert Into ExamStudent(SolutionID,StudentNumber,Submitted) Values(@ID,@StudentNumber,@Submitted)", "@ID", id, "@StudentNumber", student, "@Submitted", submitted);
            for (int i = 1; i <= questions; i++)
            {
                Question(id, "第" + i + "题");
            }
            return id;
        }

        private static Guid Question(Guid? exam, string title)
        {
            Guid id = Guid.NewGuid();
            // A null exam gives a question tied to no solution, as the practice launch uses.
            Db.Run("Insert Into Question Values(@ID,@SolutionID,@Title,'abc',60)", "@ID", id, "@SolutionID", exam, "@Title", title);
            return id;
        }

        /// <summary>
        /// LoadExam as Main calls it: true, firstLoad, mainExamLoaded.
        /// </summary>
        private bool[] LoadExam(Guid exam)
        {
            LoginInfo.ExamSolution = exam;
            // The two nulls are out slots that LoadExam fills. They are read back from args after
            // the call as firstLoad and mainExamLoaded.
            object[] args = { null, null, form };
            return new[] { (bool)Launcher.Call("LoadExam", args), (bool)args[0], (bool)args[1] };
        }

        private bool LoadSolution(bool firstLoad, bool mainExamLoaded)
        {
            return (bool)Launcher.Call("LoadSolution", firstLoad, mainExamLoaded, form);
        }

        private DateTime StartTime(Guid exam)
        {
            return (DateTime)Db.Run("Select StartTime from ExamStudent where SolutionID=@ID", "@ID", exam).Rows[0][0];
        }

        [Fact]
        public void ExamLaunchLoadsItsQuestionsAndRecordsTheStart()
        {
            Guid exam = Exam("期中考试", false, 2);
            ExamLauncher.IsExamLaunch = true;
            LoginInfo.ExamSolution = exam;
            List<string> events = new List<string>();
            Assert.True(ServerClient.CheckExamAssigned(ref events));

            bool[] loaded = LoadExam(exam);
            Assert.Equal(new[] { true, true, true }, loaded);
            Assert.Equal(new[] { "第1题", "第2题" }, ExamLauncher.StudentQuestions.ConvertAll(q => q.Title));
            Assert.True(LoadSolution(loaded[1], loaded[2]));
            Assert.Equal(StartTime(exam), LoginInfo.StartTime);
            // The start time is set on this first load, so it lies within a minute of now.
            Assert.True(DateTime.Now - LoginInfo.StartTime < TimeSpan.FromMinutes(1));
            Assert.Equal("期中考试 - " + student + " 张三", form.Text);
        }

        [Fact]
        public void PracticeLaunchLoadsItsOneQuestion()
        {
            ExamLauncher.IsExamLaunch = false;
            ExamLauncher.PracticeQuestionId = Question(null, "练习题");
            Assert.True(ServerClient.CheckPracticeQuestion());
            Assert.True((bool)Launcher.Call("LoadPracticeQuestion"));
            Assert.Equal("练习题", Assert.Single(ExamLauncher.StudentQuestions).Title);
            Assert.True(LoadSolution(true, true));
            Assert.StartsWith(ExamLauncher.PracticeLabel + " - ", form.Text);
        }

        [Fact]
        public void LoggedInStudentFindsTheirExam()
        {
            Guid exam = Exam("补考", false, 1);
            Assert.True(ServerClient.CheckRemoteExam());
            Assert.Equal(exam, LoginInfo.ExamSolution);
            Assert.Equal(exam, ExamLauncher.ExamSolutionId);
        }

        [Fact]
        public void OnlyAnAssignedUnsubmittedExamIsTaken()
        {
            Exam("未交", false, 1);
            Guid submitted = Exam("已交", true, 1);
            List<string> events = new List<string>();
            LoginInfo.ExamSolution = submitted;
            // A submitted exam gives false, while events still lists the unsubmitted one. An
            // unknown ID below gives false the same way.
            Assert.False(ServerClient.CheckExamAssigned(ref events));
            Assert.Equal(new[] { "未交" }, events);

            events.Clear();
            LoginInfo.ExamSolution = Guid.NewGuid();
            Assert.False(ServerClient.CheckExamAssigned(ref events));
            Assert.Equal(new[] { "未交" }, events);
            Assert.False(LoadExam(LoginInfo.ExamSolution)[0]);
        }

        [Fact]
        public void ReEntryKeepsTheFirstStartTime()
        {
            Guid exam = Exam("期末考试", false, 1);
            ExamLauncher.IsExamLaunch = true;
            bool[] loaded = LoadExam(exam);
            LoadSolution(loaded[1], loaded[2]);
            DateTime first = StartTime(exam);

            loaded = LoadExam(exam);
            // The second load of the same exam is not a first load, so LoadSolution keeps the
            // stored start time.
            Assert.False(loaded[1]);
            LoadSolution(loaded[1], loaded[2]);
            Assert.Equal(first, StartTime(exam));
            Assert.Equal(first, LoginInfo.StartTime);
        }

        [Fact]
        public void ExamWithoutQuestionsIsNotLoaded()
        {
            // With no questions, the first two flags stay true but mainExamLoaded is false.
            Assert.Equal(new[] { true, true, false }, LoadExam(Exam("空卷", false, 0)));
            Assert.Empty(ExamLauncher.StudentQuestions);
        }

        [Fact]
        public void OnlyProhibitedProcessesAreEnded()
        {
            // Copies of sleep under chosen names give processes the check can match by name. The
            // 60 seconds keep them running until it has run.
            Process bad = StartCopyOfSleep("examtestbad"), good = StartCopyOfSleep("examtestgood");
            ExamLauncher.ProhibitedProcessNames.Clear();
            // The entry carries .exe while the process runs without it, so the test depends on the
            // match ignoring that suffix.
            ExamLauncher.ProhibitedProcessNames.Add("examtestbad.exe");
            Launcher.Call("PrepareExamEnvironment");
            Assert.True(bad.WaitForExit(5000));
            Assert.False(good.HasExited);
            // The surviving process is ended here so it does not outlive the test.
            good.Kill();
        }

        private static Process StartCopyOfSleep(string name)
        {
            string path = Path.Combine(Path.GetTempPath(), name);
            // This needs /bin/sleep, so the test runs only where that file exists.
            File.Copy("/bin/sleep", path, true);
            return Process.Start(new ProcessStartInfo(path, "60") { UseShellExecute = false });
        }

        [Fact]
        public void ExamFlagsReachTheControlThreads()
        {
            ExamLauncher.IsExamLaunch = true;
            LoadExam(Exam("机考", false, 1, checkSoft: true, checkForbid: true));
            Launcher.Call("StartControlThreads");
            SafeControlThread safe = (SafeControlThread)Launcher.Field(typeof(ExamLauncher), "safeControl");
            AnswerControlThread answer = (AnswerControlThread)Launcher.Field(typeof(ExamLauncher), "answerControl");
            // checkShare and checkUSB must stay false, and the two flags that Exam set must arrive
            // as true.
            Assert.Equal(new object[] { false, false, true, true },
                new[] { Launcher.Field(safe, "checkShare"), Launcher.Field(safe, "checkUSB"), Launcher.Field(safe, "checkSoft"), Launcher.Field(answer, "checkForbid") });
            Assert.Equal(safe.GetIPAddress(), AnswerCard.IP);

            Launcher.Call("CleanupAfterExam");
            // Cleanup must tell both threads to stop.
            Assert.True(safe.StopThread);
            Assert.True(answer.StopThread);
        }
    }
}
