namespace MotionDatabaseTools.V17RecordData
{
    using System;
    using System.IO;

    /// <summary>
    /// This class contains all the data members needed for Motion Database Drive Id Data Record.
    /// </summary>
    internal class DriveIdData : BaseDbData
    {
        // Max Record size's 2048: sizeof(DriveData) : 10
        private const int MAX_RECORD_SIZE_DRIVEID = 10;

        private ushort  _DriveSysModID;
        private ushort	_AssignedBit;
        private ushort	_AssignedWord;

        /// <summary>
        /// Initilazation to class
        /// </summary>
        public DriveIdData()
        {
        }

        /// <summary>
        /// Read a Drive Id Data record from file.
        /// </summary>
        /// <param name="reader">binary file reader</param>
        /// <returns>true : success
        /// false: failure</returns>
        public override bool Read(ref BinaryReader reader)
        {
            _RecordId = reader.ReadUInt16();

            // On an id mismatch, the length and the body are left unread.
            if (_RecordId != (ushort)DbRecords.DB_RECORD_DRIVEID)
                return false;

            _RecordLen = reader.ReadUInt16();

            // A record of 10 bytes holds the id, the length and three 2-byte words. The body
            // always reads exactly 6 bytes, whatever length is stored.
            if (_RecordLen > MAX_RECORD_SIZE_DRIVEID)
                throw new Exception("Drive Id Data record is too long.");

            _DriveSysModID = reader.ReadUInt16();
            _AssignedBit = reader.ReadUInt16();
            _AssignedWord = reader.ReadUInt16();

            return true;
        }

        /// <summary>
        /// Write Drive Id Data record to file.
        /// </summary>
        /// <param name="writer">binary file writer</param>
        /// <returns>true : success
        /// false: failure</returns>
        public override bool Write(ref BinaryWriter writer)
        {
            writer.Write(_RecordId);
            writer.Write(_RecordLen);
            writer.Write(_DriveSysModID);
            writer.Write(_AssignedBit);
            writer.Write(_AssignedWord);

            return true;
        }

    }
}
