using System;
using System.Data;

namespace Question
{
    /// <summary>
    /// 自拟题目信息
    /// </summary>
    public struct CustomSubjectInfo
    {
        public short index;
        public string Subjectname;
        public string Subject;
        public string Content;
        public string Answer;
    }

    public partial class CustomSubject
    {
        /// <summary>
        /// Reads one row of the CustomSubject table into csi.
        /// </summary>
        public static void GetCustomSubjectInfo(DataRow row, ref CustomSubjectInfo csi)
        {
            csi.index = Convert.ToInt16(row["index"]);
            // A NULL column (DBNull) becomes null through "as string", while Convert.ToInt16 above
            // throws InvalidCastException on a NULL index.
            csi.Subjectname = row["Subjectname"] as string;
            csi.Subject = row["Subject"] as string;
            csi.Content = row["Content"] as string;
            csi.Answer = row["Answer"] as string;
        }
    }
}
