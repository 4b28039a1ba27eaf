using System;
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;

namespace MotionDatabaseTools
{
    /// <summary>
    /// The one SQLite connection that the motor and history classes read and write through.
    /// </summary>
    public class Database
    {
        /// <summary>
        /// Where the database lies; set it before the first use of Instance.
        /// </summary>
        public static string ConnectionString = "Data Source=MotionDatabase.db";

        private static Database _Instance;

        private readonly SqliteConnection _Connection;

        private Database()
        {
            _Connection = new SqliteConnection(ConnectionString);
            _Connection.Open();

            // Creates the tables that a new database file does not have yet.
            ExecuteWrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Schema.sql")));
        }

        public static Database Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new Database();
                }

                return _Instance;
            }
        }

        /// <summary>
        /// Runs a query and returns its open reader; the caller closes it.
        /// </summary>
        public IDataReader ExecuteRead(string query, params SqliteParameter[] parameters)
        {
            return CreateCommand(query, parameters).ExecuteReader();
        }

        /// <summary>
        /// Runs a statement and returns the number of rows it changed.
        /// </summary>
        public int ExecuteWrite(string query, params SqliteParameter[] parameters)
        {
            using (SqliteCommand command = CreateCommand(query, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs an insert into tableName and returns the generated ID of the row it added.
        /// </summary>
        public int ExecuteInsertAutoGenId(string query, string tableName, params SqliteParameter[] parameters)
        {
            ExecuteWrite(query, parameters);

            using (SqliteCommand command = CreateCommand("SELECT last_insert_rowid()", new SqliteParameter[0]))
            {
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        private SqliteCommand CreateCommand(string query, SqliteParameter[] parameters)
        {
            SqliteCommand command = _Connection.CreateCommand();
            command.CommandText = query;
            command.Parameters.AddRange(parameters);

            return command;
        }
    }
}
