/*
 * Checks that HistoryData stores one ImportHistory row per non-empty import, refuses an empty one,
 * and lists the stored imports.
 */
using System.Text.RegularExpressions;
using MotionDatabaseTools;
using Xunit;

namespace MotionDatabaseTools.Tests
{
    [Collection("Database")]
    public class HistoryDataTests
    {
        /// <summary>
        /// xUnit creates the class for each test, so every test starts with empty tables.
        /// </summary>
        public HistoryDataTests()
        {
            DatabaseFixture.ClearTables();
        }

        [Fact]
        public void AddToTheDatabase_RecordsAnImport()
        {
            var history = new HistoryData { SeriaNum = 7 };

            string message = history.AddToTheDatabase("Added motor 100");

            Assert.Contains("Serial Number: 7", message);
            Assert.Contains("Added motor 100", message);
            Assert.Equal(1, DatabaseFixture.Count("SELECT COUNT(*) FROM ImportHistory"));
        }

        [Fact]
        public void AddToTheDatabase_WritesNothingForAnEmptyHistory()
        {
            string message = new HistoryData().AddToTheDatabase("");

            Assert.Contains("cancelled", message);
            Assert.Equal(0, DatabaseFixture.Count("SELECT COUNT(*) FROM ImportHistory"));
        }

        [Fact]
        public void GetAllImportHistory_ListsTheImports()
        {
            // Runs under German culture, whose formats differ from English ones.
            DatabaseFixture.InCulture("de-DE", () =>
            {
                var history = new HistoryData();
                // The exact text expected when the table is empty, leading newline included.
                Assert.Equal("\nThere is no history available.", history.GetAllImportHistory());

                history.AddToTheDatabase("first import");
                history.SeriaNum = 9;
                history.AddToTheDatabase("second import");

                string listing = history.GetAllImportHistory();
                Assert.Contains("first import", listing);
                Assert.Contains("second import", listing);
                Assert.Contains("Serial Number: 9", listing);
                // Only the second import had SeriaNum set, and the label is expected just once in
                // the listing of both, so the first import shows no serial number.
                Assert.Single(Regex.Matches(listing, "Serial Number"));
            });
        }
    }
}
