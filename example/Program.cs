/*
 * Chooses its mode by the first argument. With "v17" it copies the Motion Database file args[1] to
 * args[2], reading it under major revision args[3]. Otherwise args[0] is a CMF file: after its
 * header, each Motor element is stored in the database and noted in a history text, which is saved
 * as one import. Then all imports are printed, and each motor is read back by its key and printed
 * as CMF. Exit code 1 means the CMF import threw.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using MotionDatabaseTools;
using MotionDatabaseTools.V17RecordData;

namespace MotionDatabaseTools.Example
{
    /// <summary>
    /// Imports the motors of a CMF file into the database, or copies a V17 motion database file.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args[0] == "v17")
            {
                // Set before Read, because the revision is static state and is not an argument of
                // Read or Write.
                DatabaseMgr._nDbMajorRev = Convert.ToInt32(args[3]);
                DatabaseMgr databaseMgr = new DatabaseMgr();
                Console.WriteLine("Records read: " + databaseMgr.Read(args[1]));
                databaseMgr.Write(args[2]);
                return 0;
            }

            try
            {
                XmlTextReader xmlReader = new XmlTextReader(args[0]);
                CmfFileData cmfFileData = new CmfFileData(xmlReader);
                List<PMLinearSectionMotor> motors = new List<PMLinearSectionMotor>();
                string history = "";

                while (xmlReader.ReadToFollowing("Motor"))
                {
                    PMLinearSectionMotor motor = new PMLinearSectionMotor(xmlReader);
                    // Set before AddToTheDatabase, which reads it to choose between keeping and
                    // overwriting a stored motor.
                    motor.Replace = args.Length > 1 && args[1] == "replace";
                    motor.AddToTheDatabase();

                    // A new motor is added, a stored one is overwritten with Replace.
                    if (!motor.FoundInDb || motor.Replace)
                    {
                        history += (motor.FoundInDb ? "Replaced" : "Added") + " motor " + motor.MotorID + "\n";
                    }
                    motors.Add(motor);
                }

                HistoryData historyData = new HistoryData();
                historyData.SeriaNum = cmfFileData.SeriaNum;
                // With an empty history, when every motor was found and kept, nothing is stored
                // and a cancellation message is printed.
                Console.WriteLine(historyData.AddToTheDatabase(history));
                Console.WriteLine(historyData.GetAllImportHistory());

                foreach (PMLinearSectionMotor motor in motors)
                {
                    PMLinearSectionMotor stored = new PMLinearSectionMotor(motor.PrimaryKeyID, out _, out _);
                    Console.WriteLine(stored.GenerateCmfData());
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }

            return 0;
        }
    }
}
