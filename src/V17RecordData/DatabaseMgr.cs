namespace MotionDatabaseTools.V17RecordData
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Reads the records of a Motion Database file, in file order, and writes them back.
    /// </summary>
    public class DatabaseMgr
    {
        /// <summary>
        /// Major revision of the database being read or written; set by the caller.
        /// </summary>
        public static int _nDbMajorRev;

        private List<BaseDbData> _Records = new List<BaseDbData>();

        /// <summary>
        /// Read all records of a Motion Database file.
        /// </summary>
        /// <param name="fileName">database file</param>
        /// <returns>number of records read</returns>
        public int Read(string fileName)
        {
            _Records.Clear();

            using (FileStream stream = File.OpenRead(fileName))
            {
                BinaryReader reader = new BinaryReader(stream);

                while (stream.Position < stream.Length)
                {
                    // Each record reads its own id, so look at the id and go back to the record's start.
                    long recordStart = stream.Position;
                    ushort recordId = reader.ReadUInt16();
                    stream.Position = recordStart;

                    BaseDbData record = CreateRecord(recordId);
                    record.Read(ref reader);
                    _Records.Add(record);
                }
            }

            return _Records.Count;
        }

        /// <summary>
        /// Write the records that were read, in the same order.
        /// </summary>
        /// <param name="fileName">database file</param>
        public void Write(string fileName)
        {
            using (FileStream stream = File.Create(fileName))
            {
                BinaryWriter writer = new BinaryWriter(stream);

                foreach (BaseDbData record in _Records)
                {
                    record.Write(ref writer);
                }

                writer.Flush();
            }
        }

        private static BaseDbData CreateRecord(ushort recordId)
        {
            switch ((DbRecords)recordId)
            {
                case DbRecords.DB_RECORD_DRIVEID:
                    return new DriveIdData();
                case DbRecords.DB_RECORD_DRIVE_DATA:
                    return new DriveData();
                case DbRecords.DB_RECORD_FEEDBACK_DATA:
                    return new FeedbackData();
                default:
                    throw new Exception("Unknown record id: " + recordId);
            }
        }
    }
}
