/*
 * Reads and writes rows of the CustomSubject table through a SqlData object built from the given
 * connection string. Each method holds the connection for its own query and releases it at the
 * end. Results come back through ref parameters: a count, the new row's index, a list capped at a
 * maximum, or one record looked up by index. The list and the single lookup both fill records
 * through the GetCustomSubjectInfo overload that takes a DataRow.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using DataAccessLayer;
using Encryption;
using System.Data.SqlClient;
namespace Question
{
    /// <summary>
    /// 自拟题目
    /// </summary>
    public partial class CustomSubject
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetHasCustomSubjectCount(string conString, ref int hasCount)
        {
            // Reset first so the caller's value is replaced before the query runs.
            hasCount = 0;
            string sqlString = "Select count(index) from CustomSubject";
            SqlData sData = new SqlData(conString);
            sData.HoldConnect();
            DataTable dt = null;
            sData.GetDataTable(sqlString, ref dt);
            // The count query yields one row with one cell, which holds the total.
            hasCount = Convert.ToInt32(dt.Rows[0][0]);
            sData.ReleaseConnect();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CreateCustomSubject(string conString, ref CustomSubjectInfo csi)
        {
            //插入自拟题记录,获取编号
            string sqlString = "Insert Into CustomSubject(Subjectname,Subject,Content,Answer)"
                             +"Values(@Subjectname,@Subject,@Content,@Answer);"
                             +"Select @@IDentity";
            SqlData sData = new SqlData(conString);
            sData.HoldConnect();
            sData.AddParameter("@Subjectname", csi.Subjectname);
            sData.AddParameter("@Subject", csi.Subject);
            sData.AddParameter("@Content", csi.Content);
            sData.AddParameter("@Answer", csi.Answer);
            DataTable dt = null;
            // The insert and the identity select run as one batch, so the first cell of the
            // returned table is the identity value this insert created.
            sData.GetDataTable(sqlString, ref dt);
            // Convert.ToInt16 throws OverflowException when the new identity is above 32767.
            csi.index = Convert.ToInt16(dt.Rows[0][0]);
            sData.ReleaseConnect();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetHasCustomSubjectList(string conString,ref List<CustomSubjectInfo> csil,int Max)
        {
            string sqlString = "Select * from CustomSubject Order By index desc";
            SqlData sData = new SqlData(conString);
            sData.HoldConnect();
            DataTable dt=null;
            sData.GetDataTable(sqlString , ref dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                CustomSubjectInfo csi = new CustomSubjectInfo();
                int count = dt.Rows.Count;
                // Caps the rows at Max. With 50 rows and Max 10, only the ten highest indexes are
                // added, and a Max of zero or less adds none.
                count = Math.Min(count , Max);
                for (int i = 0; i < count; i++)
                {
                    GetCustomSubjectInfo(dt.Rows[i], ref csi);
                    // Appends to the caller's list without clearing it, so csil must already
                    // exist.
                    csil.Add(csi);
                }
                dt.Dispose();
            }
            sData.ReleaseConnect();

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetCustomSubjectInfo(string conString, short csIndex, ref CustomSubjectInfo csi)
        {
            string sqlString = "Select * from CustomSubject where index =@index";
            SqlData sData = new SqlData(conString);
            sData.HoldConnect();
            DataTable dt = null;
            sData.AddParameter("@index", csIndex);
            sData.GetDataTable(sqlString, ref dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                // csi keeps its previous contents when no row has this index.
                GetCustomSubjectInfo(dt.Rows[0], ref csi);                
            }
            sData.ReleaseConnect();
        }
    }

}
