/*
 * Starts the exam client: it keeps to one instance through a locked temp file, registers its URL
 * scheme and COM library, then takes one of two launch paths. A link launch reads type, username,
 * realname and examid or questionid from the first argument; otherwise a dialog asks for the
 * student number. Both paths connect to the exam database, check authorization, load questions
 * into StudentQuestions, end listed processes, usually show the questions in ExamMainForm, and run
 * safety threads until the form closes. Static fields carry the state between steps, so question
 * loading must precede LoadSolution, and StartControlThreads must precede CleanupAfterExam.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;
using ExamClient.Typing;
using ExamClient.Examing;
using ExamClient.SafeControl;
using System.Threading;
using System.Data;
using System.Text;
using Microsoft.Win32;
using DataAccessLayer;
using ExamClient.Logging;

namespace ExamClient.Bootstrap
{
    internal static partial class ExamLauncher
    {
        /// <summary>
        /// Starts as the Log folder under the program folder. Main appends a file name to it, so
        /// afterwards it holds the operation log's full file path, which WriteOperationLog appends
        /// to.
        /// </summary>
        public static string LogDirectory;
        public static string TempPath;
        /// <summary>
        /// Set from the examid link argument together with LoginInfo.ExamSolution, which is the
        /// value the exam queries read.
        /// </summary>
        public static Guid ExamSolutionId;
        public static string ReservedText;
        public static string AdditionalText;
        public static bool IsMinimalMode;
        public static bool IsRemoteMode;
        public static string PracticeLabel;
        public static int ErrorCount;
        public static bool IsFirstRun;
        /// <summary>
        /// When true, the login-dialog path runs the form without LoadSolution, so no questions are
        /// handed to it and no start time is recorded.
        /// </summary>
        public static bool IsKioskMode;
        public static bool IsDebugMode;
        public static string StatusMessage;
        public static bool IsAutoSubmitEnabled;
        public static List<string> ProcessNameList;
        public static int MaxRetryCount;
        public static bool IsLoggedIn;
        public static Dictionary<string, string> SettingsCache;
        /// <summary>
        /// True only after Main has parsed at least four pairs from a link whose type is exam or
        /// practice; it chooses between the link path and the login-dialog path.
        /// </summary>
        public static bool IsLaunchValid;
        /// <summary>
        /// False only for a practice launch. It decides whether the control threads read the exam's
        /// switches, and whether LoadSolution records a start time and uses the exam's name as the
        /// title.
        /// </summary>
        public static bool IsExamLaunch;
        public static Guid PracticeQuestionId;
        public static Dictionary<string, string> LaunchArguments;
        public static string IdePreferencesPath;
        public static FileStream OperationLogStream;
        public static FileStream BackupLogStream;
        /// <summary>
        /// Compared with Process.ProcessName plus ".exe" by a case-sensitive Contains, which is why
        /// one name appears here in two casings.
        /// </summary>
        public static List<string> ProhibitedProcessNames;
        private static Thread safeControlThread;
        private static SafeControlThread safeControl;
        private static Thread answerControlThread;
        private static AnswerControlThread answerControl;
        /// <summary>
        /// Cleared and refilled by LoadQuestions; LoadSolution passes this same list to the form.
        /// </summary>
        public static List<StudentQuestion> StudentQuestions;
        public static Student.StudentInfo CurrentStudent;
        /// <summary>
        /// Kept open for the whole run: its byte lock on the temp lock file is what marks this
        /// process as the running instance, and closing the stream would drop that mark.
        /// </summary>
        private static FileStream instanceLock;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int ShowWindow(IntPtr hwnd, int nCmdShow);

        [DllImport("user32.dll")]
        static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "FindWindowEx", SetLastError = true)]
        static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll", EntryPoint = "ShowWindow", SetLastError = true)]
        static extern bool ShowWindowState(IntPtr hWnd, uint nCmdShow);

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("ExamLib.dll")]
        public static extern int DllRegisterServer();

        [DllImport("ExamLib.dll")]
        public static extern int DllUnregisterServer();

        /// <summary>
        /// Runs before Main, so Main's append to LogDirectory extends the folder path set here.
        /// TempPath stays null when TEMP is unset.
        /// </summary>
        static ExamLauncher()
        {
            LogDirectory = Application.StartupPath + "\\Log";
            TempPath = Environment.GetEnvironmentVariable("TEMP");
            PracticeLabel = "练习";
            ErrorCount = 0;
            StudentQuestions = new List<StudentQuestion>();
            ProcessNameList = new List<string>();
            SettingsCache = new Dictionary<string, string>();
            IsLaunchValid = false;
            IsExamLaunch = true;
            PracticeQuestionId = Guid.Empty;
            LaunchArguments = new Dictionary<string, string>();
            IdePreferencesPath = "configuration\\.settings\\org.eclipse.ui.ide.prefs";
            OperationLogStream = null;
            BackupLogStream = null;
            ProhibitedProcessNames = new List<string>();
        }

        public static string LoadSettingValue(int index)
        {
            return null;
        }

        public static bool ValidateArgument(string argument)
        {
            return true;
        }

        /// <summary>
        /// True when another instance of this program is already running: that instance holds the
        /// lock on ExamClient.lock in the temp folder until it ends.
        /// </summary>
        private static bool PerformSelfCheck()
        {
            // FileShare.ReadWrite lets a second instance open the same file, so the decision falls
            // to the byte lock below rather than to the open itself.
            instanceLock = new FileStream(Path.Combine(Path.GetTempPath(), "ExamClient.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            try
            {
                // Locks the first byte; when another process already holds that byte, Lock throws
                // IOException, which is read as a running instance.
                instanceLock.Lock(0, 1);
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>
        /// Registers this program for ExamClient:// links.
        /// </summary>
        public static void RegisterProtocolHandler()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Classes\\ExamClient"))
            {
                // The default value names the scheme, and the empty "URL Protocol" value is what
                // marks the key as a URL scheme for Windows.
                key.SetValue("", "URL:ExamClient Protocol");
                key.SetValue("URL Protocol", "");
                using (RegistryKey command = key.CreateSubKey("shell\\open\\command"))
                {
                    // Windows replaces %1 with the whole link, quoted, so the link arrives in Main
                    // as args[0], the argument ParseLaunchArguments reads.
                    command.SetValue("", "\"" + Application.ExecutablePath + "\" \"%1\"");
                }
            }
        }

        public static void InitializeDefaults()
        {
        }

        /// <summary>
        /// 程序入口
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            try
            {
                // SetCompatibleTextRenderingDefault must run before the first window is created. A
                // failure here or in SessionManager.Initialize is only logged, and startup goes
                // on.
                Application.SetCompatibleTextRenderingDefault(false);
                SessionManager.Initialize();
            }
            catch (Exception exception)
            {
                WriteErrorLog(Application.StartupPath + "\\terriblerror.log", exception.Message + exception.StackTrace);
            }

            //修改日志路径
            LogDirectory += string.Format("\\操作过程[{0}].log", DateTime.Now.ToString("yyyyMMdd"));

            // A second instance returns at once, before it writes the registry, registers the
            // library or shows anything.
            if (PerformSelfCheck())
            {
                return;
            }
            // Registered after the instance check, so only the running instance writes crashes
            // into terriblerror.log.
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            try
            {
                // The import would throw DllNotFoundException without the file, so registration is
                // tried only when the file sits next to the program. A thrown exception is logged
                // to liberror.log, and startup continues.
                if (File.Exists(Application.StartupPath + "\\ExamLib.dll"))
                {
                    DllRegisterServer();
                }
            }
            catch (Exception exception)
            {
                WriteErrorLog(Application.StartupPath + "\\liberror.log", "注册ExamLib文件错误，" + exception.Message + exception.StackTrace);
            }
            // examLoaded tells whether a question set was loaded; firstLoad and mainExamLoaded
            // come from LoadExam and go on to LoadSolution; done ends the load loops.
            bool examLoaded = false;
            bool done = false;
            bool firstLoad = true;
            bool mainExamLoaded = true;
            // Shows the taskbar window and the first top-level window of class Button when they
            // are found; 1 is ShowWindow's show-normal command.
            IntPtr trayHandle = FindWindow("Shell_TrayWnd", null);
            if (trayHandle != IntPtr.Zero)
            {
                ShowWindow(trayHandle, 1);
            }
            IntPtr buttonHandle = FindWindow("Button", null);
            if (buttonHandle != IntPtr.Zero)
            {
                ShowWindow(buttonHandle, 1);
            }
            // Clearing first prevents duplicate entries. The names are full file names with .exe
            // and are matched case-sensitively in PrepareExamEnvironment, so one name is listed in
            // both lower and upper case.
            ProhibitedProcessNames.Clear();

            ProhibitedProcessNames.Add("mmvdhost.exe");
            ProhibitedProcessNames.Add("explorer.exe");

            ProhibitedProcessNames.Add("MMVDHOST.EXE");
            ProhibitedProcessNames.Add("JiSuWorkCommon.exe");
            ProhibitedProcessNames.Add("windowmsgserver32.exe");
            ProhibitedProcessNames.Add("iFlyInput.exe");
            ProhibitedProcessNames.Add("RtlS5Wake.exe");
            ProhibitedProcessNames.Add("QQPCRealTimeSpeedup.exe");
            ProhibitedProcessNames.Add("ComputerZTray.exe");
            ProhibitedProcessNames.Add("DesktopNotes.exe");
            ProhibitedProcessNames.Add("dmininews.exe");
            ProhibitedProcessNames.Add("BarClientView.exe");
            ProhibitedProcessNames.Add("StpListen.exe");

            IsFirstRun = true;

            try
            {
                // A registry failure is logged and does not stop the launch.
                RegisterProtocolHandler();
            }
            catch (Exception rex)
            {
                WriteErrorLog(Application.StartupPath + "\\注册协议.log", "注册协议异常：" + rex.Message);
            }

            StatusMessage = "";
            DevComponents.DotNetBar.StyleManager.Style = (DevComponents.DotNetBar.eStyle)13;

            // Link data is read only when more than four arguments were passed, and the pairs
            // themselves come from args[0] alone.
            if (args.Length > 4)
            {

                ParseLaunchArguments(args[0]);

                // Fewer than four pairs, like too few arguments, sends the run to the login-dialog
                // path.
                if (LaunchArguments.Count >= 4)
                {
                    string launchType = "";
                    CurrentStudent = new Student.StudentInfo();

                    //解析得到登陆的类型和编号
                    LaunchArguments.TryGetValue("type", out launchType);//获取type 类型 exam和practice
                    // TryGetValue writes null into the field when the key is absent, so a missing
                    // username leaves LoginInfo.StudentNumber null rather than unchanged.
                    LaunchArguments.TryGetValue("username", out LoginInfo.StudentNumber);//获取 username 学号
                    CurrentStudent.StudentNumber = LoginInfo.StudentNumber;

                    LaunchArguments.TryGetValue("realname", out CurrentStudent.Name);//获取 realname 真实姓名

                    ServerClient.WriteLog(string.Format("学号 {0} -姓名：{1},准备进入系统", CurrentStudent.StudentNumber, CurrentStudent.Name));

                    
                    IsLaunchValid = true;
                    // Only the exact lower-case strings exam and practice are accepted; any other
                    // type makes the launch invalid.
                    if ("exam".Equals(launchType))
                    {
                        string identity = "";//获取 examid 考试ID
                        LaunchArguments.TryGetValue("examid", out identity);
                        // new Guid throws when examid is missing or is not a GUID. This line sits
                        // outside any try, so the exception reaches OnUnhandledException and the
                        // program ends.
                        LoginInfo.ExamSolution = ExamSolutionId = new Guid(identity);//解决方案ID
                        IsExamLaunch = true;
                    }
                    else if ("practice".Equals(launchType))
                    {

                        string questionId = "";
                        LaunchArguments.TryGetValue("questionid", out questionId);
                        // As with examid, a missing or malformed questionid throws here, outside
                        // any try.
                        PracticeQuestionId = new Guid(questionId);
                        IsExamLaunch = false;
                    }
                    else
                    {
                        IsLaunchValid = false;
                    }
                }
                else
                {
                    IsLaunchValid = false;
                }
            }
            else
            {
                IsLaunchValid = false;
            }

            if (IsLaunchValid)//从考务服务端启动考试功能
            {
                // A failed connection has already shown its message inside ConnectToServer, so
                // returning is enough.
                if (ConnectToServer())
                {
                    bool authorized = false;
                    AuthorizationChecker inf = new AuthorizationChecker(ServerConfig.InfoConnString);
                    inf.CheckAuthorization(ref authorized, 5);
                    // Without authorization nothing is loaded, and the program ends after the
                    // message.
                    if (!authorized)
                    {
                        MessageBox.Show("服务器授权失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    else
                    {
                        ExamMainForm form = new ExamMainForm();
                        // Every branch in the body sets done to true, so this loop runs exactly
                        // once. Later code learns whether a question set is ready from examLoaded,
                        // not from done.
                        while (!done)
                        {
                            LoginInfo.ClientVersion = Application.ProductVersion;
                            SessionInfo.StudentNumber = CurrentStudent.StudentNumber;
                            try
                            {
                                if (IsExamLaunch)
                                {
                                    List<string> events = new List<string>();
                                    // CheckExamAssigned returns whether the student has an
                                    // assigned exam and lists the unsubmitted ones in events,
                                    // which are shown before loading goes on.
                                    done = ServerClient.CheckExamAssigned(ref events);
                                    if (events.Count > 0)
                                    {
                                        string strMsg = "";
                                        foreach (string @event in events)
                                        {
                                            // Each name is wrapped in angle brackets on its own
                                            // line; for example, events A and B give
                                            // "<A>\r\n<B>\r\n".
                                            strMsg += string.Format("<{0}>\r\n", @event);
                                        }
                                        MessageBox.Show(string.Format("检测到所分配考试\r\n{0}未提交，望周知！", strMsg), "未完成提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    }
                                    if (done)
                                    {
                                        // LoadExam fails only when the student has no ExamStudent
                                        // row. An exam without questions still returns true here
                                        // and is reported later by LoadSolution.
                                        done = LoadExam(out firstLoad, out mainExamLoaded, ref form);
                                        if (done)
                                        {
                                            examLoaded = true;
                                        }
                                        else
                                        {
                                            done = true;
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("参加的考试未分配/已交卷完成！", "考试状态", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        done = true;
                                    }
                                }
                                else
                                {
                                    done = ServerClient.CheckPracticeQuestion();
                                    if (done)
                                    {
                                        done = LoadPracticeQuestion();
                                        IsFirstRun = false;
                                        //当前时间作为试题作答的开始时间
                                        LoginInfo.StartTime = DateTime.Now;
                                        // examLoaded takes the load result, so a practice with no
                                        // matching question ends at the final return without
                                        // reaching LoadSolution.
                                        examLoaded = done;
                                        // A failed load still ends the loop, as for an exam.
                                        done = true;
                                    }
                                    else
                                    {
                                        MessageBox.Show("练习试题不存在！", "试题状态", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        done = true;

                                    }
                                }
                            }
                            catch (Exception exception)
                            {
                                // An exception from a check or a load is shown and ends the loop.
                                // examLoaded is set only as the last step of a successful pass, so
                                // it is still false here, and the program ends after the message.
                                MessageBox.Show(exception.Message, "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                done = true;
                            }
                        }
                        if (examLoaded)
                        {
                            // The order matters: listed processes are ended first, then
                            // LoadSolution may write the start time, and the safety threads start
                            // only once the questions are on the form.
                            PrepareExamEnvironment();
                            if (LoadSolution(firstLoad, mainExamLoaded, ref form))
                            {
                                StartControlThreads();
                                // Blocks until the form closes. CleanupAfterExam then sets the
                                // threads' stop flags and closes the log streams.
                                Application.Run(form);
                                CleanupAfterExam();
                                return;
                            }
                            else
                            {
                                return;
                            }
                        }
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                // Without a valid link, the student logs in by number. This path matches the link
                // path except for its messages and the kiosk branch.
                if (ConnectToServer())
                {
                    bool authorized = false;
                    AuthorizationChecker inf = new AuthorizationChecker(ServerConfig.InfoConnString);
                    inf.CheckAuthorization(ref authorized, 5);
                    if (!authorized)
                    {
                        MessageBox.Show("远程服务器授权失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    else
                    {
                        ExamMainForm form = new ExamMainForm();
                        while (!done)
                        {
                            // Cancel in the dialog ends the loop with nothing loaded. A number
                            // with no remote exam, or with no ExamStudent row, leaves done false,
                            // so the dialog is shown again.
                            done = RequestLogin();
                            if (!done)
                            {
                                break;
                            }
                            else
                            {
                                SessionInfo.StudentNumber = CurrentStudent.StudentNumber;
                                try
                                {
                                    done = ServerClient.CheckRemoteExam();
                                    if (done)
                                    {
                                        done = LoadExam(out firstLoad, out mainExamLoaded, ref form);
                                        examLoaded = done;
                                    }
                                }
                                catch (Exception exception)
                                {
                                    // An exception ends the loop with examLoaded still false,
                                    // because any pass that had loaded would already have ended
                                    // the loop.
                                    MessageBox.Show(exception.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    done = true;
                                }
                            }
                        }
                        if (examLoaded)
                        {
                            // Marks the run as an exam, so StartControlThreads reads the exam's
                            // switches.
                            IsExamLaunch = true;
                            PrepareExamEnvironment();
                            if (!IsKioskMode)
                            {
                                if (LoadSolution(firstLoad, mainExamLoaded, ref form))
                                {
                                    StartControlThreads();
                                    Application.Run(form);
                                    CleanupAfterExam();
                                    return;
                                }
                                else
                                {
                                    return;
                                }
                            }
                            else
                            {
                                // In kiosk mode LoadSolution is skipped: the form runs without
                                // ShowQuestions, and neither the no-question check nor the
                                // start-time write happens.
                                StartControlThreads();
                                Application.Run(form);
                                CleanupAfterExam();
                                return;
                            }
                        }
                        return;
                    }
                }
                else
                {
                    return;
                }


            }
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject.ToString includes the type, message and stack trace; the entry is
            // appended to terriblerror.log in the program folder.
            WriteErrorLog(Application.StartupPath + "\\terriblerror.log", e.ExceptionObject.ToString());
        }

        /// <summary>
        /// Reads ExamClient://type=exam&amp;username=…&amp;examid=… (the pairs after "://" or "?") into
        /// LaunchArguments, values URL-decoded.
        /// </summary>
        private static void ParseLaunchArguments(string argument)
        {
            string query = argument.TrimEnd('/');
            int start = query.IndexOf("://");
            if (start >= 0)
            {
                query = query.Substring(start + 3);
            }
            start = query.IndexOf('?');
            if (start >= 0)
            {
                query = query.Substring(start + 1);
            }
            foreach (string pair in query.Split('&'))
            {
                // Splitting into at most two parts keeps any = inside a value. A piece with no =
                // is skipped, and a repeated key keeps its last value.
                string[] keyValue = pair.Split(new char[] { '=' }, 2);
                if (keyValue.Length == 2)
                {
                    // Keys keep their case, so Type=exam is not found under type.
                    // UnescapeDataString decodes percent escapes; for example, realname=A%20B
                    // gives "A B".
                    LaunchArguments[keyValue[0]] = Uri.UnescapeDataString(keyValue[1]);
                }
            }
        }

        private static void WriteErrorLog(string path, string message)
        {
            // Each entry is one UTF-8 line, stamped with the local time in yyyy-MM-dd HH:mm:ss
            // form and ended by CRLF. The folder must already exist, because appending does not
            // create it.
            byte[] line = Encoding.UTF8.GetBytes(string.Format("[{0:yyyy-MM-dd HH:mm:ss}] {1}\r\n", DateTime.Now, message));
            FileHelper.AppendBytesToFile(Path.GetDirectoryName(path), Path.GetFileName(path), line);
        }

        public static void WriteOperationLog(string message)
        {
            // Correct only after Main has appended the file name to LogDirectory; before that, the
            // target would be a file named Log in the program folder.
            WriteErrorLog(LogDirectory, message);
        }

        private static void TrackProcesses()
        {
            
        }

        /// <summary>
        /// Asks for the student number until one of a student is given; Cancel gives false.
        /// </summary>
        private static bool RequestLogin()
        {
            // The loop repeats after each unknown number. Only Cancel, closing the dialog, or a
            // found student leaves it.
            while (true)
            {
                string number;
                // The dialog is rebuilt and disposed on every pass, so the text is read inside the
                // using block.
                using (Form dialog = new Form())
                {
                    TextBox numberBox = new TextBox { Location = new System.Drawing.Point(70, 20), Width = 190 };
                    Button okButton = new Button { Text = "登录", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(70, 55) };
                    Button cancelButton = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(185, 55) };
                    dialog.Controls.AddRange(new Control[] { new Label { Text = "学号：", Location = new System.Drawing.Point(15, 23), AutoSize = true }, numberBox, okButton, cancelButton });
                    dialog.Text = "考生登录";
                    dialog.AcceptButton = okButton;
                    dialog.CancelButton = cancelButton;
                    dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                    dialog.StartPosition = FormStartPosition.CenterScreen;
                    dialog.ClientSize = new System.Drawing.Size(280, 95);
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }
                    number = numberBox.Text.Trim();
                }
                // The number is sent as a parameter. The first matching row supplies the name, and
                // a null cell gives a null name through the as cast.
                DataTable dt = ServerClient.Query("Select Name from Student where StudentNumber=@StudentNumber", "@StudentNumber", number);
                if (dt.Rows.Count > 0)
                {
                    CurrentStudent = new Student.StudentInfo();
                    // Sets both CurrentStudent and LoginInfo.StudentNumber, which the later exam
                    // queries read.
                    CurrentStudent.StudentNumber = LoginInfo.StudentNumber = number;
                    CurrentStudent.Name = dt.Rows[0]["Name"] as string;
                    return true;
                }
                MessageBox.Show("学号为空或不存在，请重新输入！", "登录", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private static bool LoadExam(out bool firstLoad, out bool mainExamLoaded, ref ExamMainForm viewForm)
        {
            // The out values get defaults first, so a missing row returns with firstLoad true and
            // mainExamLoaded false.
            firstLoad = true;
            mainExamLoaded = false;
            DataRow row = ServerClient.ExamStudentRow();
            if (row == null)
            {
                return false;
            }
            // A null StartTime means the student has never opened this exam: DBNull gives
            // firstLoad true, and LoadSolution then writes the current time.
            firstLoad = row["StartTime"] == DBNull.Value;
            // The as casts turn a DBNull cell into null.
            AnswerCard.DenyIP = row["DenyIP"] as string;
            AnswerCard.DenyMac = row["DenyMac"] as string;
            AnswerCard.DenyHost = row["DenyHost"] as string;
            // Questions are chosen by LoginInfo.ExamSolution. An empty set makes mainExamLoaded
            // false, yet the method still returns true.
            mainExamLoaded = LoadQuestions("SolutionID", LoginInfo.ExamSolution);
            return true;
        }

        private static bool LoadPracticeQuestion()
        {
            // Selects by the question's own ID rather than by solution, so a practice loads only
            // the row or rows carrying that ID.
            return LoadQuestions("ID", PracticeQuestionId);
        }

        /// <summary>
        /// Fills StudentQuestions with the questions whose column holds id; true when there is one.
        /// </summary>
        private static bool LoadQuestions(string column, Guid id)
        {
            // Clearing first means a second call replaces the list rather than adding to it.
            StudentQuestions.Clear();
            // column is written into the SQL text, while id goes in the @ID parameter; rows come
            // back ordered by Title.
            foreach (DataRow row in ServerClient.Query("Select * from Question where " + column + "=@ID Order By Title", "@ID", id).Rows)
            {
                StudentQuestion question = new StudentQuestion();
                question.ID = (Guid)row["ID"];
                question.Title = row["Title"] as string;
                question.Content = row["Content"] as string;
                // A null or non-int TimeLimit becomes 0 through the as int? cast and ??.
                question.TimeLimit = row["TimeLimit"] as int? ?? 0;
                StudentQuestions.Add(question);
            }
            return StudentQuestions.Count > 0;
        }

        /// <summary>
        /// Starts the safety checks that the exam switches on; a practice has none.
        /// </summary>
        private static void StartControlThreads()
        {
            // Both control objects are created for a practice too; their Check flags are then left
            // as the objects set them.
            safeControl = new SafeControlThread();
            answerControl = new AnswerControlThread();
            if (IsExamLaunch)
            {
                DataRow row = ServerClient.ExamStudentRow();
                // true.Equals is true only for a boxed bool true, so DBNull or false leaves a
                // check off.
                safeControl.CheckShare = true.Equals(row["CheckShare"]);
                safeControl.CheckUSB = true.Equals(row["CheckUSB"]);
                safeControl.CheckSoft = true.Equals(row["CheckSoft"]);
                answerControl.CheckForbid = true.Equals(row["CheckForbid"]);
            }
            AnswerCard.IP = safeControl.GetIPAddress();
            safeControlThread = new Thread(safeControl.CheckSafe);
            // Background threads do not keep the process alive, so the program can end once
            // Application.Run returns, even while they are still checking.
            safeControlThread.IsBackground = true;
            safeControlThread.Start();
            answerControlThread = new Thread(answerControl.CheckAnswerSafe);
            answerControlThread.IsBackground = true;
            answerControlThread.Start();
        }

        public static void StopControlThreads()
        {
            // Only sets the flags; the threads are not joined. Calling this before
            // StartControlThreads throws NullReferenceException, because both fields are still
            // null.
            safeControl.StopThread = true;
            answerControl.StopThread = true;
        }

        public static void CloseResources()
        {
            // The ?. lets this run when a stream was never opened, which is the null state set in
            // the static constructor.
            OperationLogStream?.Close();
            BackupLogStream?.Close();
        }

        private static void CleanupAfterExam()
        {
            StopControlThreads();
            CloseResources();
        }

        private static bool LoginSolution(bool isRemote, ref Solution.SolutionLoginOption loginOption, ref string message, out DateTime startTime)
        {
            startTime = DateTime.Now;
            return true;
        }

        private static DevComponents.DotNetBar.eTaskDialogButton AskUserChoice()
        {
            return default(DevComponents.DotNetBar.eTaskDialogButton);
        }

        private static bool ValidateSolutionLogin(bool isRemote, ref Solution.SolutionLoginOption loginOption, ref string message)
        {
            return true;
        }

        /// <summary>
        /// 从考试服务器加载的考试
        /// </summary>
        private static bool LoadServerExam(bool firstLoad, bool mainExamLoaded, ref ExamMainForm viewForm, ref Solution.SolutionLoginOption solLoginOption, out DateTime dtStart)
        {
            dtStart = DateTime.Now;
            return true;
        }

        /// <summary>
        /// Hands the questions to the form. An exam records the student's start time on its first
        /// load and answers from the recorded one.
        /// </summary>
        private static bool LoadSolution(bool firstLoad, bool mainExamLoaded, ref ExamMainForm viewForm)
        {
            // An exam or practice with no questions is reported here. The caller then returns
            // without starting the threads or showing the form.
            if (!mainExamLoaded)
            {
                MessageBox.Show("考试中没有试题！", "试题状态", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            string title = PracticeLabel;
            if (IsExamLaunch)
            {
                // The start time is written only on the first load, so a resumed exam keeps its
                // original start.
                if (firstLoad)
                {
                    ServerClient.Query("Update ExamStudent set StartTime=@StartTime where SolutionID=@SolutionID And StudentNumber=@StudentNumber",
                        "@StartTime", DateTime.Now, "@SolutionID", LoginInfo.ExamSolution, "@StudentNumber", LoginInfo.StudentNumber);
                }
                // The row is read back even after the update, so for an exam LoginInfo.StartTime
                // always comes from the database; for example, a second launch gets the time
                // stored by the first.
                DataRow row = ServerClient.ExamStudentRow();
                LoginInfo.StartTime = (DateTime)row["StartTime"];
                title = row["Name"] as string;
            }
            // For example, exam name Final, number 1001 and name A give "Final - 1001 A"; a
            // practice uses PracticeLabel as the first part.
            viewForm.ShowQuestions(string.Format("{0} - {1} {2}", title, CurrentStudent.StudentNumber, CurrentStudent.Name), StudentQuestions);
            return true;
        }

        /// <summary>
        /// Takes the exam database's connection string from the settings and tries it once.
        /// </summary>
        private static bool ConnectToServer()
        {
            // Copied into ServerConfig first, because Main later passes
            // ServerConfig.InfoConnString to AuthorizationChecker.
            ServerConfig.InfoConnString = Properties.Settings.Default.InfoConnString;
            try
            {
                // The probe opens and releases once. An exception from the constructor or from
                // either call shows the message and returns false.
                SqlData sData = new SqlData(ServerConfig.InfoConnString);
                sData.HoldConnect();
                sData.ReleaseConnect();
                return true;
            }
            catch (Exception exception)
            {
                MessageBox.Show("无法连接考试服务器：" + exception.Message, "连接失败", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }

        public static void ResumeExam()
        {

        }

        /// <summary>
        /// Ends every running process whose name is on ProhibitedProcessNames.
        /// </summary>
        private static void PrepareExamEnvironment()
        {
            // Process names come without an extension, so ".exe" is appended before comparing: a
            // process named explorer matches explorer.exe, but a differently cased name such as
            // Explorer does not.
            foreach (Process process in Process.GetProcesses())
            {
                if (ProhibitedProcessNames.Contains(process.ProcessName + ".exe"))
                {
                    KillProcess(process);
                }
            }
            ServerClient.WriteLog("考试环境准备完成");
        }

        public static void KillProcess(Process process)
        {
            // The name is read before Kill because ProcessName throws once the process has exited,
            // and both log lines need it.
            string name = process.ProcessName;
            try
            {
                process.Kill();
                ServerClient.WriteLog("结束进程：" + name);
            }
            catch (Exception exception)
            {
                // Errors such as denied access or an already-ended process are logged and
                // swallowed, so one failure does not stop the loop in PrepareExamEnvironment.
                ServerClient.WriteLog("结束进程失败：" + name + "，" + exception.Message);
            }
        }

    }


}
