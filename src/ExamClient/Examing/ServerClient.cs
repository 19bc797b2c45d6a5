using System;
using System.Collections.Generic;
using System.Data;
using DataAccessLayer;
using ExamClient.Bootstrap;

namespace ExamClient.Examing
{
    public static class ServerConfig
    {
        public static string InfoConnString;
    }

    /// <summary>
    /// Asks the exam database about the logged-in student's exams and questions.
    /// </summary>
    public static class ServerClient
    {
        public static void WriteLog(string message)
        {
            ExamLauncher.WriteOperationLog(message);
        }

        internal static DataTable Query(string sql, params object[] nameValues)
        {
            return SqlData.Query(ServerConfig.InfoConnString, sql, nameValues);
        }

        /// <summary>
        /// The student's assigned exams that are not submitted yet, with their names.
        /// </summary>
        private static DataTable OpenExams()
        {
            return Query("Select s.ID, s.Name from ExamStudent es join ExamSolution s on s.ID=es.SolutionID"
                + " where es.StudentNumber=@StudentNumber And Not es.Submitted Order By s.Name", "@StudentNumber", LoginInfo.StudentNumber);
        }

        /// <summary>
        /// The logged-in student's row for LoginInfo.ExamSolution, with the exam's own columns;
        /// null when either is not found.
        /// </summary>
        internal static DataRow ExamStudentRow()
        {
            DataTable dt = Query("Select * from ExamStudent es join ExamSolution s on s.ID=es.SolutionID"
                + " where es.SolutionID=@SolutionID And es.StudentNumber=@StudentNumber", "@SolutionID", LoginInfo.ExamSolution, "@StudentNumber", LoginInfo.StudentNumber);
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>
        /// True when LoginInfo.ExamSolution is one of them; events gets the names of the others.
        /// </summary>
        public static bool CheckExamAssigned(ref List<string> events)
        {
            bool assigned = false;
            foreach (DataRow row in OpenExams().Rows)
            {
                if ((Guid)row["ID"] == LoginInfo.ExamSolution)
                {
                    assigned = true;
                }
                else
                {
                    events.Add((string)row["Name"]);
                }
            }
            return assigned;
        }

        public static bool CheckPracticeQuestion()
        {
            return Query("Select ID from Question where ID=@ID", "@ID", ExamLauncher.PracticeQuestionId).Rows.Count > 0;
        }

        /// <summary>
        /// Takes the first of them as the exam to sit.
        /// </summary>
        public static bool CheckRemoteExam()
        {
            DataTable dt = OpenExams();
            if (dt.Rows.Count == 0)
            {
                return false;
            }
            LoginInfo.ExamSolution = ExamLauncher.ExamSolutionId = (Guid)dt.Rows[0]["ID"];
            return true;
        }
    }
}
