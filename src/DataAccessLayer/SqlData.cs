using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Npgsql;

namespace DataAccessLayer
{
    /// <summary>
    /// Runs SQL on PostgreSQL, which stands in for the SQL Server the statements were written for.
    /// T-SQL's @@IDENTITY is read as lastval().
    /// </summary>
    public class SqlData
    {
        private string conString;
        private NpgsqlConnection connection;
        private List<NpgsqlParameter> parameters = new List<NpgsqlParameter>();

        public SqlData(string conString)
        {
            this.conString = conString;
        }

        public void HoldConnect()
        {
            connection = new NpgsqlConnection(conString);
            connection.Open();
        }

        public void ReleaseConnect()
        {
            if (connection != null)
            {
                connection.Close();
                connection = null;
            }
        }

        /// <summary>
        /// The parameter goes with the next statement that runs.
        /// </summary>
        public void AddParameter(string name, object value)
        {
            parameters.Add(new NpgsqlParameter(name, value ?? System.DBNull.Value));
        }

        /// <summary>
        /// Runs the statement and hands back its result table, empty for a statement without rows.
        /// </summary>
        public void GetDataTable(string sql, ref DataTable dt)
        {
            sql = Regex.Replace(sql, "@@identity", "lastval()", RegexOptions.IgnoreCase);
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters.ToArray());
                parameters.Clear();
                dt = new DataTable();
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    dt.Load(reader);
                }
            }
        }

        /// <summary>
        /// Holds a connection for one statement; nameValues alternate parameter names and values.
        /// </summary>
        public static DataTable Query(string conString, string sql, params object[] nameValues)
        {
            SqlData sData = new SqlData(conString);
            DataTable dt = null;
            sData.HoldConnect();
            try
            {
                for (int i = 0; i < nameValues.Length; i += 2)
                {
                    sData.AddParameter((string)nameValues[i], nameValues[i + 1]);
                }
                sData.GetDataTable(sql, ref dt);
            }
            finally
            {
                sData.ReleaseConnect();
            }
            return dt;
        }
    }
}
