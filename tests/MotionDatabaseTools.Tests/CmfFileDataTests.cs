/*
 * Checks that CmfFileData takes the format revision, serial number and key from the attributes of
 * the CmfFile element, and throws XmlException when that element or its Version attribute is
 * missing.
 */
using System.IO;
using System.Xml;
using MotionDatabaseTools;
using Xunit;

namespace MotionDatabaseTools.Tests
{
    public class CmfFileDataTests
    {
        [Fact]
        public void ReadsTheHeader()
        {
            var header = new CmfFileData(Reader("<CmfFile Version=\"1\" SerialNum=\"7\" ZKey=\"1234\" />"));

            Assert.Equal(1, header.FormatRev);
            Assert.Equal(7, header.SeriaNum);
            Assert.Equal(1234, header.ZKey);
        }

        [Theory]
        [InlineData("<Other Version=\"1\" />")]
        [InlineData("<CmfFile SerialNum=\"7\" />")]
        public void RejectsAFileWithoutTheSectionOrItsVersion(string xml)
        {
            Assert.Throws<XmlException>(() => new CmfFileData(Reader(xml)));
        }

        /// <summary>
        /// Shared with the motor tests to read XML from a string.
        /// </summary>
        internal static XmlTextReader Reader(string xml)
        {
            return new XmlTextReader(new StringReader(xml));
        }
    }
}
