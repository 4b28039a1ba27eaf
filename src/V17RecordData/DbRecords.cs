namespace MotionDatabaseTools.V17RecordData
{
    /// <summary>
    /// The ids of the Motion Database records.
    /// </summary>
    internal enum DbRecords : ushort
    {
        DB_RECORD_DRIVEID = 1,
        DB_RECORD_DRIVE_DATA = 2,
        DB_RECORD_FEEDBACK_DATA = 3
    }
}
