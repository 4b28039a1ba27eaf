namespace MotionDatabaseTools.V17RecordData
{
    using System;
    using System.IO;

    /// <summary>
    /// This class contains all the data members needed for Motion Database Drive Data Record.
    /// </summary>
    internal class DriveData : BaseDbData
    {
        // Max Record size's 2048: sizeof(DriveData) : 102
        // Max Catalog number length: 60 (REC_SIZE_DRIVE_WITHOUT_CATNUM > sizeof(DriveData))
        private const int MAX_RECORD_SIZE_DRIVE = 102;
        /// <summary>
        /// The fixed fields after the id and length take 38 bytes: 2+2 for module type and id, five
        /// 4-byte floats, 2 for the config bits, and 4+4 reserved. The catalog number fills the
        /// rest of the record.
        /// </summary>
        private const int REC_SIZE_DRIVE_WITHOUT_CATNUM = 38; // sizeof(DriveData) - sizeof(DriveCatalogNumber)

        private ushort	_DriveSystemModuleType;
        private ushort	_DriveID;
        private float _DrivePrated;
        private float _DriveIrated;
        private float _DriveIpeak;
        private float _DMTimeConstantReserved;
        private float _DMTimeConstantBase;
        private ushort _DriveConfigBitField;
        private uint _Reserved1;
        private float _Reserved2;
        private char[] _DriveCatalogNumber = new char[0];

        /// <summary>
        /// Initilazation to class
        /// </summary>
        public DriveData()
        {
        }

        /// <summary>
        /// Read a Drive Data record from file.
        /// </summary>
        /// <param name="reader">binary file reader</param>
        /// <returns>true : success
        /// false: failure</returns>
        public override bool Read(ref BinaryReader reader)
        {
            _RecordId = reader.ReadUInt16();

            // A record of another type leaves the reader past the id word, so the caller cannot
            // simply retry another record type from the same position.
            if (_RecordId != (ushort)DbRecords.DB_RECORD_DRIVE_DATA)
                return false;

            _RecordLen = reader.ReadUInt16();

            // Only an upper bound is checked. A length below 38 gives ReadChars a negative count,
            // which it rejects with an exception.
            if (_RecordLen > MAX_RECORD_SIZE_DRIVE)
                throw new Exception("Drive data record is too long.");

            _DriveSystemModuleType = reader.ReadUInt16();
            _DriveID = reader.ReadUInt16();
            _DrivePrated = reader.ReadSingle();
            _DriveIrated = reader.ReadSingle();
            _DriveIpeak = reader.ReadSingle();
            _DMTimeConstantReserved = reader.ReadSingle();
            _DMTimeConstantBase = reader.ReadSingle();
            _DriveConfigBitField = reader.ReadUInt16();
            _Reserved1 = reader.ReadUInt32();
            _Reserved2 = reader.ReadSingle();
            // For example, a record length of 102 leaves 102 - 38 = 64 catalog characters.
            // ReadChars counts characters in the reader's encoding, so bytes equal characters only
            // for single-byte text.
            _DriveCatalogNumber = reader.ReadChars(_RecordLen - REC_SIZE_DRIVE_WITHOUT_CATNUM);

            return true;
        }

        /// <summary>
        /// Write Drive Data record to file.
        /// </summary>
        /// <param name="writer">binary file writer</param>
        /// <returns>true : success
        /// false: failure</returns>
        public override bool Write(ref BinaryWriter writer)
        {
            // The fields are written in the same order as Read consumes them, and _RecordLen is
            // written back unchanged. Changing the catalog number without updating _RecordLen
            // would make the stored length disagree with the bytes written.
            writer.Write(_RecordId);
            writer.Write(_RecordLen);
            writer.Write(_DriveSystemModuleType);
            writer.Write(_DriveID);
            writer.Write(_DrivePrated);
            writer.Write(_DriveIrated);
            writer.Write(_DriveIpeak);
            writer.Write(_DMTimeConstantReserved);
            writer.Write(_DMTimeConstantBase);
            writer.Write(_DriveConfigBitField);
            writer.Write(_Reserved1);
            writer.Write(_Reserved2);
            // When no record has been read, the catalog number is the empty array, so nothing
            // follows the fixed fields.
            writer.Write(_DriveCatalogNumber);

            return true;
        }

    }
}
