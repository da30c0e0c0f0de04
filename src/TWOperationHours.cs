/*
 * Reads and writes single rows of the TWOperationHours table through SQLite, choosing the row by
 * TWOperationHoursKey. Each public operation opens its own connection from the OperationHours
 * connection string, builds a command that binds all five properties as parameters, and runs one
 * statement. Add takes back the new row's key, while LoadByKey, Update and Delete return an error
 * result when no row matches. The collection class reuses Open, m_SELECT and Read to load every
 * row the same way.
 */
using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;
using Welririx.Core;

namespace Welririx.Billing
{
    /// <summary>
    /// One row of the TWOperationHours table, read and written by its key.
    /// </summary>
    public class TWOperationHours : ITWOperationHours
    {
        #region Private Constants

        const string m_CONNECTIONNAME = "OperationHours";
        /// <summary>
        /// Shared with TWOperationHoursCollection, which appends ORDER BY, while LoadByKey appends
        /// a WHERE clause. It must therefore end without clauses of its own, and its column order
        /// must match Read.
        /// </summary>
        internal const string m_SELECT = "SELECT TWOperationHoursKey, OrderID, DayName, OpenHour, CloseHour FROM TWOperationHours";
        const string m_INSERT = "INSERT INTO TWOperationHours (OrderID, DayName, OpenHour, CloseHour)"
                              + " VALUES (@OrderID, @DayName, @OpenHour, @CloseHour); SELECT last_insert_rowid();";
        const string m_UPDATE = "UPDATE TWOperationHours SET OrderID = @OrderID, DayName = @DayName, OpenHour = @OpenHour"
                              + ", CloseHour = @CloseHour WHERE TWOperationHoursKey = @Key";
        const string m_DELETE = "DELETE FROM TWOperationHours WHERE TWOperationHoursKey = @Key";

        #endregion

        #region Properties

        public int TWOperationHoursKey { get; set; }
        public int OrderID { get; set; }
        public string DayName { get; set; }
        public string OpenHour { get; set; }
        public string CloseHour { get; set; }

        #endregion

        #region Public Methods

        public Result Clear()
        {
            // Key 0 and empty strings leave a blank entry. Add never reads the key, so a cleared
            // entry can be stored as a new row.
            TWOperationHoursKey = 0;
            OrderID = 0;
            DayName = OpenHour = CloseHour = NullDefault.StringDefault;
            return Result.Success;
        }

        /// <summary>
        /// Fills this entry from the row of its key; fails when there is no such row.
        /// </summary>
        public Result LoadByKey()
        {
            Result result = Result.Success;
            using (SqliteConnection connection = Open())
            using (IDataReader reader = CreateCommand(connection, m_SELECT + " WHERE TWOperationHoursKey = @Key").ExecuteReader())
            {
                // Only the first row read is taken. With no row, the properties keep their former
                // values and the result carries the NoRow error.
                if (reader.Read())
                {
                    Read(reader);
                }
                else
                {
                    result += NoRow("LoadByKey()");
                }
            }
            return result;
        }

        /// <summary>
        /// Stores this entry as a new row and takes the row's key.
        /// </summary>
        public Result Add()
        {
            using (SqliteConnection connection = Open())
            {
                // For example, the first insert into an empty table yields rowid 1, so
                // TWOperationHoursKey becomes 1, as the tests expect.
                TWOperationHoursKey = Converter.CastToInt(CreateCommand(connection, m_INSERT).ExecuteScalar());
            }
            return Result.Success;
        }

        public Result Update()
        {
            return Execute(m_UPDATE, "Update()");
        }

        public Result Delete()
        {
            return Execute(m_DELETE, "Delete()");
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// The caller owns the returned open connection and disposes it; the connection string is
        /// looked up by name on every call.
        /// </summary>
        internal static SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection(
                ConfigurationManager.ConnectionStrings[m_CONNECTIONNAME].ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Takes the columns of m_SELECT, in its order.
        /// </summary>
        internal void Read(IDataRecord p_record)
        {
            // Columns are read by position 0 to 4, so reordering m_SELECT without changing this
            // method would put values into the wrong properties.
            TWOperationHoursKey = p_record.GetInt32(0);
            OrderID = p_record.GetInt32(1);
            DayName = p_record.GetString(2);
            OpenHour = p_record.GetString(3);
            CloseHour = p_record.GetString(4);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Binds every property, whichever of them the statement names, so one builder serves the
        /// select, insert, update and delete alike.
        /// </summary>
        private SqliteCommand CreateCommand(SqliteConnection p_connection, string p_sSql)
        {
            SqliteCommand command = new SqliteCommand(p_sSql, p_connection);
            command.Parameters.AddWithValue("@Key", TWOperationHoursKey);
            command.Parameters.AddWithValue("@OrderID", OrderID);
            command.Parameters.AddWithValue("@DayName", DayName);
            command.Parameters.AddWithValue("@OpenHour", OpenHour);
            command.Parameters.AddWithValue("@CloseHour", CloseHour);
            return command;
        }

        /// <summary>
        /// Runs a statement on the row of this key; fails when it changed no row.
        /// </summary>
        private Result Execute(string p_sSql, string p_sMethod)
        {
            Result result = Result.Success;
            using (SqliteConnection connection = Open())
            {
                // Only exactly one changed row counts as success. With key 7 and no such row, the
                // count is 0 and the result carries "No opening hours with key 7 in Update()."
                if (CreateCommand(connection, p_sSql).ExecuteNonQuery() != 1)
                {
                    result += NoRow(p_sMethod);
                }
            }
            return result;
        }

        private Result NoRow(string p_sMethod)
        {
            return new Result(this, 0, ResultSeverity.Error
                            , "No opening hours with key " + TWOperationHoursKey + " in " + p_sMethod + ".");
        }

        #endregion
    }
}
