using System;
using ExamClient.Bootstrap;
using ExamClient.Logging;

namespace ExamClient.Examing
{
    /// <summary>
    /// The logged-in student, the exam and when answering began.
    /// </summary>
    public static class LoginInfo
    {
        public static string StudentNumber;
        public static Guid ExamSolution;
        public static string ClientVersion;
        public static DateTime StartTime;
    }

    public static class SessionInfo
    {
        public static string StudentNumber;
    }

    public static class SessionManager
    {
        /// <summary>
        /// Starts a session with no student and makes sure the log folder exists.
        /// </summary>
        public static void Initialize()
        {
            SessionInfo.StudentNumber = "";
            FileHelper.CreateDirectory(ExamLauncher.LogDirectory);
        }
    }

    /// <summary>
    /// A question of the exam and, once typed, its speed and rate.
    /// </summary>
    public class StudentQuestion
    {
        public Guid ID;
        public string Title;
        public string Content;
        public int TimeLimit;
        public bool Answered;
        public int Speed;
        public int Rate;
    }
}
