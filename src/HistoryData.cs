/*
 * Records each import run as a row in the ImportHistory table and reads every row back as one
 * display string. AddToTheDatabase inserts the serial number from the SeriaNum property, the
 * current time and the history text, then builds a success message from the same values.
 * GetAllImportHistory reads all rows and joins time, optional serial number and text. SeriaNum
 * should be set before AddToTheDatabase, because the insert uses whatever the field holds, which
 * is zero until set.
 */
using System;
using System.Globalization;
using System.Text;
using System.Data;

namespace MotionDatabaseTools
{
    public class HistoryData
    {
        short _CmfSerialNum;
        
        public HistoryData() { }         

        public string AddToTheDatabase(string history)
        {
            // An empty history string counts as a cancelled or empty import, so nothing is
            // written.
            if (history.Length == 0)
            {
                return "\nImport was cancelled or no motors were found to be added to the database.";
            }

            // The message shows the time in the current culture; the column holds it in the
            // invariant culture, which GetDateTime reads back.
            DateTime importTime = DateTime.Now;
            string dateAndTime = importTime.ToString();
            // Single quotes in the history text are doubled so that they stay inside the SQL
            // string literal; the serial number goes in unquoted as a number.
            string query = string.Format
            (
                @" INSERT INTO ImportHistory ([SerialNum], [ImportTime], [ImportHistory])
                                                VALUES ({0}, '{1}', '{2}')",
                                                _CmfSerialNum, importTime.ToString(CultureInfo.InvariantCulture), history.Replace("'", "''")
            );

            Database.Instance.ExecuteInsertAutoGenId(query, "ImportHistory");

            string result = "\nImport was successful!\n\n\n" + dateAndTime; 
            
            // The serial number appears only when it is positive, so an unset value of zero is
            // left out.
            if (_CmfSerialNum > 0)
            {
                result += " Serial Number: ";
                result += _CmfSerialNum.ToString();
            }

            result += " \nImport History: \r\n";
            result += history;

            return result;
        }

        public string GetAllImportHistory()
        {
            string importHistory = "";

            string query = string.Format
            (
            @" SELECT * FROM ImportHistory"
            );

            IDataReader reader = null;
            try
            {
                reader = Database.Instance.ExecuteRead(query);

                while (reader.Read())
                {
                    string serialNum = "";
                    // Columns are read by position: 1 is the serial number, 2 the time and 3 the
                    // text. Column 0 is not read, so this depends on the table's column order.
                    short cmfSerialNum = reader.GetInt16(1);
                    if (cmfSerialNum > 0)
                    {
                        serialNum = " Serial Number: ";
                        serialNum += cmfSerialNum.ToString();
                    }               
                   importHistory += reader.GetDateTime(2).ToString();                

                   importHistory += serialNum;

                   importHistory += "\n Import History: \n";
                   importHistory += reader.GetString(3);
                   importHistory += "\n";
                }
            }
            catch (Exception e)
            {
                // Any failure is rethrown as an ApplicationException that carries the original
                // message, and the finally block still closes the reader.
                throw new ApplicationException("Get Import History failed. " + e.Message);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            // When no rows were read, the empty result is replaced by a fixed notice.
            if (importHistory.Length == 0)
            {
                importHistory = "\nThere is no history available.";
            }

            return importHistory;
        }

        public short SeriaNum
        {
            get { return _CmfSerialNum; }
            set { _CmfSerialNum = value; }
        }
    }

}
