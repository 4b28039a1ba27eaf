namespace MotionDatabaseTools.V17RecordData
{
    using System.IO;

    /// <summary>
    /// The part every Motion Database record has: its id and its length in bytes.
    /// </summary>
    internal abstract class BaseDbData
    {
        protected ushort _RecordId;
        protected ushort _RecordLen;

        /// <summary>
        /// Read the record from file.
        /// </summary>
        /// <param name="reader">binary file reader</param>
        /// <returns>true : success
        /// false: failure</returns>
        public abstract bool Read(ref BinaryReader reader);

        /// <summary>
        /// Write the record to file.
        /// </summary>
        /// <param name="writer">binary file writer</param>
        /// <returns>true : success
        /// false: failure</returns>
        public abstract bool Write(ref BinaryWriter writer);
    }
}
