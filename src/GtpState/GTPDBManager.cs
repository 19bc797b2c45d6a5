/*
 * Keeps a one-row table holding a Has flag and a subject string, reached through the connection
 * string given at construction. Each setter first calls CheckGTP so a row exists, then updates
 * every row in the table. GetGTPSL reads the first row and falls back to false and empty when the
 * table has no rows. After ClearGTPDB, the next setter recreates the row with defaults.
 */
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using DataAccessLayer;

namespace GtpState
{
    public class GTPDBManager
    {
        // Constructor
        #region CONSTRUCTOR
        public GTPDBManager(string InfoDBConnectionString)
        {
            // The table name is joined into each SQL text, while values travel as parameters.
            infoTableName = "gtpinfo";
            infoDBConnectionString = InfoDBConnectionString;
        }
        #endregion CONSTRUCTOR

        #region GTP public interface methods
        public void CheckGTP()
        {
            // The one row starts without a subject.
            SqlData.Query(infoDBConnectionString, "Insert Into " + infoTableName + "(Has,SubjectValue) Select @Has,@SubjectValue"
                + " where not exists (Select * from " + infoTableName + ")", "@Has", false, "@SubjectValue", "");
        }

        public void ClearGTPDB()
        {
            SqlData.Query(infoDBConnectionString, "Delete from " + infoTableName);
        }

        public void GetGTPSL(ref bool Has,ref string subjectValue)
        {
            // Without a row, Has is false and the subject empty.
            DataTable dt = SqlData.Query(infoDBConnectionString, "Select Has,SubjectValue from " + infoTableName);
            Has = dt.Rows.Count > 0 && (bool)dt.Rows[0]["Has"];
            // A DBNull subject becomes null through the as cast, not empty.
            subjectValue = dt.Rows.Count > 0 ? dt.Rows[0]["SubjectValue"] as string : "";
        }
        public void SetGTPSL(bool Has, string subjectValue)
        {
            // Without this insert, the Update below would match zero rows after a clear and store
            // nothing.
            CheckGTP();
            SqlData.Query(infoDBConnectionString, "Update " + infoTableName + " set Has=@Has,SubjectValue=@SubjectValue", "@Has", Has, "@SubjectValue", subjectValue);
        }

        public void GetGTPHas(ref bool Has)
        {
            string subjectValue = null;
            // The subject is read but discarded here.
            GetGTPSL(ref Has, ref subjectValue);
        }

        public void SetHasGTPSL(bool Has)
        {
            CheckGTP();
            // Only the flag changes, so a freshly inserted row keeps its empty subject.
            SqlData.Query(infoDBConnectionString, "Update " + infoTableName + " set Has=@Has", "@Has", Has);
        }
       
        #endregion GTP public interface methods

        #region MEMBER VARIABLES
        private string infoTableName;
        private string infoDBConnectionString;
        #endregion MEMBER VARIABLES
    }

}
