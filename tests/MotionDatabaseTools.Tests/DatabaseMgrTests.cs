/*
 * Builds small Motion Database files by hand and checks that DatabaseMgr copies them unchanged for
 * both feedback layouts, and that it throws on bad input. Each record starts with a ushort id and
 * a ushort length, and the length counts the four header bytes too.
 */
using System;
using System.IO;
using MotionDatabaseTools.V17RecordData;
using Xunit;

namespace MotionDatabaseTools.Tests
{
    public class DatabaseMgrTests
    {
        [Theory]
        [InlineData(4)]
        [InlineData(5)]
        public void ReadAndWrite_CopiesTheFileByteForByte(int majorRev)
        {
            string input = WriteFile(writer =>
            {
                // Record id 1 of length 10: the 4 header bytes plus three ushorts.
                writer.Write((ushort)1); writer.Write((ushort)10);
                writer.Write((ushort)7); writer.Write((ushort)8); writer.Write((ushort)9);
                DriveRecord(writer, "2098-DSD-005", 0f);
                DriveRecord(writer, "MPL-A310P", 1.5f);
                FeedbackRecord(writer, majorRev, "842HR");
            });
            string output = Path.GetTempFileName();

            DatabaseMgr._nDbMajorRev = majorRev;
            var databaseMgr = new DatabaseMgr();
            Assert.Equal(4, databaseMgr.Read(input));
            databaseMgr.Write(output);

            Assert.Equal(File.ReadAllBytes(input), File.ReadAllBytes(output));
        }

        [Fact]
        public void Read_RejectsATooLongRecordAndAnUnknownId()
        {
            DatabaseMgr._nDbMajorRev = 4;
            // A drive record that claims 103 bytes with none following, and a file whose only id,
            // 9, is not a DbRecords value.
            string tooLong = WriteFile(writer => { writer.Write((ushort)2); writer.Write((ushort)103); });
            string unknown = WriteFile(writer => { writer.Write((ushort)9); writer.Write((ushort)4); });

            // Assert.Throws matches the exact type, so both failures must be a plain Exception.
            Assert.Throws<Exception>(() => new DatabaseMgr().Read(tooLong));
            Assert.Throws<Exception>(() => new DatabaseMgr().Read(unknown));
        }

        private static void DriveRecord(BinaryWriter writer, string catalogNumber, float reserved2)
        {
            // 38 bytes are the 4-byte header, two ushorts (4), five floats (20), a ushort (2), a
            // uint (4) and a float (4), plus one byte per ASCII catalog character; "2098-DSD-005"
            // gives 50.
            writer.Write((ushort)2); writer.Write((ushort)(38 + catalogNumber.Length));
            writer.Write((ushort)3); writer.Write((ushort)4);
            for (int field = 1; field <= 5; field++) { writer.Write(field * 1.25f); }
            writer.Write((ushort)0x0101); writer.Write(11u); writer.Write(reserved2);
            writer.Write(catalogNumber.ToCharArray());
        }

        private static void FeedbackRecord(BinaryWriter writer, int majorRev, string catalogNumber)
        {
            // Revision 5 and later has three more uint fields, so "842HR" gives 18 + 36 + 5 = 59
            // bytes at revision 4 and 18 + 48 + 5 = 71 at revision 5.
            int uintFields = majorRev >= 5 ? 12 : 9;
            writer.Write((ushort)3); writer.Write((ushort)(18 + 4 * uintFields + catalogNumber.Length));
            writer.Write((ushort)2);
            for (uint field = 1; field <= uintFields; field++) { writer.Write(field * 100); }
            writer.Write((ushort)5); writer.Write((ushort)6); writer.Write(13u); writer.Write(2.5f);
            writer.Write(catalogNumber.ToCharArray());
        }

        private static string WriteFile(Action<BinaryWriter> write)
        {
            string fileName = Path.GetTempFileName();
            using (var writer = new BinaryWriter(File.Create(fileName)))
            {
                write(writer);
            }

            return fileName;
        }
    }
}
