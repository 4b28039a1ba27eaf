/*
 * Gives the database tests a fresh SQLite file, with helpers to empty its tables, count rows and
 * run code under another culture.
 */
using System;
using System.Globalization;
using System.IO;
using MotionDatabaseTools;
using Xunit;

namespace MotionDatabaseTools.Tests
{
    /// <summary>
    /// Points the shared Database at a fresh temporary file; the tests that use it run one at a time.
    /// </summary>
    public class DatabaseFixture
    {
        public DatabaseFixture()
        {
            // Takes effect only if Database.Instance has not been created yet, because the
            // instance and its connection are made once.
            Database.ConnectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        }

        public static void ClearTables()
        {
            Database.Instance.ExecuteWrite(
                "DELETE FROM Motor; DELETE FROM PMLinearSectionMotor; DELETE FROM SectionMotorToMoverMotor; DELETE FROM ImportHistory");
        }

        /// <summary>
        /// Returns the first column of the first row, so the query should be a single-row aggregate
        /// such as COUNT(*).
        /// </summary>
        public static int Count(string query)
        {
            using (var reader = Database.Instance.ExecuteRead(query))
            {
                reader.Read();
                return Convert.ToInt32(reader[0]);
            }
        }

        public static void InCulture(string name, Action action)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(name);
            try
            {
                action();
            }
            finally
            {
                // Restored in finally so that a failed assertion does not leave the culture
                // changed for later tests.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
