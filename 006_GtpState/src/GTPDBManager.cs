using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace GtpState
{
    public class GTPDBManager
    {
        // Constructor
        #region CONSTRUCTOR
        public GTPDBManager(string InfoDBConnectionString)
        {
            // The table name is fixed here; the connection string is stored unchecked, so null or
            // empty values are accepted.
            infoTableName = "gtpinfo";
            infoDBConnectionString = InfoDBConnectionString;
        }
        #endregion CONSTRUCTOR

        #region GTP public interface methods
        public void CheckGTP()
        {
        }

        public void ClearGTPDB()
        {
        }

        public void GetGTPSL(ref bool Has,ref string subjectValue)
        {
            // Both ref arguments are always overwritten with "Test" and true, whatever the caller
            // passed, without reading the database.
            subjectValue = "Test";
            Has = true;
           
        }
        public void SetGTPSL(bool Has, string subjectValue)
        {
          
        }

        public void GetGTPHas(ref bool Has)
        {
           
        }

        public void SetHasGTPSL(bool Has)
        {
           
        }
       
        #endregion GTP public interface methods

        #region MEMBER VARIABLES
        private string infoTableName;
        private string infoDBConnectionString;
        #endregion MEMBER VARIABLES
    }

}
