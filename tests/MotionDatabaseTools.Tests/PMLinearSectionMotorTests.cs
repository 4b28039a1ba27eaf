/*
 * Exercises PMLinearSectionMotor on the shared database. It covers reading motors from CMF XML,
 * rejecting missing parts, adding, keeping and replacing stored motors, loading a motor with its
 * compatible movers by key, and writing CMF that reads back. ReadAll reads in the same order as
 * Program.Main: the header first, then each Motor element. Load reads a motor by its Motor table
 * key.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using MotionDatabaseTools;
using Xunit;

namespace MotionDatabaseTools.Tests
{
    [Collection("Database")]
    public class PMLinearSectionMotorTests
    {
        /// <summary>
        /// Each Motor element is followed by its PMLinearSectionData sibling; the first motor lists
        /// mover 12 twice, and reading keeps the duplicate.
        /// </summary>
        private const string TwoMotors =
            "<CmfFile Version=\"1\" SerialNum=\"7\" ZKey=\"1234\">" +
            "<Motor MotorID=\"100\" />" +
            "<PMLinearSectionData Resistance=\"2.5\" Inductance=\"0.015\" CompatibleMoverMtrIds=\"12,7,12\" />" +
            "<Motor MotorID=\"101\" />" +
            "<PMLinearSectionData Resistance=\"3.25\" Inductance=\"0.02\" CompatibleMoverMtrIds=\"100\" />" +
            "</CmfFile>";

        public PMLinearSectionMotorTests()
        {
            DatabaseFixture.ClearTables();
        }

        [Fact]
        public void ReadsEachMotorOfACmfFile()
        {
            List<PMLinearSectionMotor> motors = ReadAll(TwoMotors);

            Assert.Equal(2, motors.Count);
            Assert.Equal(100, motors[0].MotorID);
            Assert.Equal(2.5, motors[0].Resistance);
            Assert.Equal(0.015, motors[0].Inductance);
            Assert.Equal(new List<int> { 12, 7, 12 }, motors[0].CompatibleMoverMtrIds);
            Assert.Equal(101, motors[1].MotorID);
            Assert.Equal(3.25, motors[1].Resistance);
            Assert.Equal(new List<int> { 100 }, motors[1].CompatibleMoverMtrIds);
        }

        /// <summary>
        /// The three cases are a missing PMLinearSectionData element, a missing MotorID, and a
        /// missing Inductance.
        /// </summary>
        [Theory]
        [InlineData("<CmfFile Version=\"1\"><Motor MotorID=\"100\" /></CmfFile>")]
        [InlineData("<CmfFile Version=\"1\"><Motor /><PMLinearSectionData Resistance=\"1\" Inductance=\"1\" CompatibleMoverMtrIds=\"1\" /></CmfFile>")]
        [InlineData("<CmfFile Version=\"1\"><Motor MotorID=\"100\" /><PMLinearSectionData Resistance=\"1\" CompatibleMoverMtrIds=\"1\" /></CmfFile>")]
        public void RejectsAMissingSectionOrAttribute(string xml)
        {
            Assert.Throws<XmlException>(() => ReadAll(xml));
        }

        [Fact]
        public void AddToTheDatabase_AddsKeepsAndReplaces()
        {
            // German culture, with its decimal comma, checks that stored and parsed values do not
            // depend on the current culture.
            DatabaseFixture.InCulture("de-DE", () =>
            {
                PMLinearSectionMotor motor = ReadAll(TwoMotors)[0];
                motor.AddToTheDatabase();
                Assert.False(motor.FoundInDb);
                Assert.Equal(1, DatabaseFixture.Count("SELECT COUNT(*) FROM Motor WHERE MotorID = 100"));
                // The section row's MotorID column is expected to hold the Motor table key, not
                // the CMF motor ID 100.
                Assert.Equal(1, DatabaseFixture.Count("SELECT COUNT(*) FROM PMLinearSectionMotor WHERE MotorID = " + motor.PrimaryKeyID));

                PMLinearSectionMotor again = ReadAll(TwoMotors)[0];
                again.Resistance = 9;
                again.AddToTheDatabase();
                Assert.True(again.FoundInDb);
                // The motor is found but Replace is false, so the stored resistance stays 2.5 and
                // the new 9 is dropped.
                Assert.Equal(2.5, Load(motor.PrimaryKeyID).Resistance);

                again.Replace = true;
                again.Inductance = 0.5;
                again.AddToTheDatabase();
                PMLinearSectionMotor stored = Load(motor.PrimaryKeyID);
                // With Replace set, both changed values overwrite the stored ones.
                Assert.Equal(9, stored.Resistance);
                Assert.Equal(0.5, stored.Inductance);

                PMLinearSectionMotor newMotor = ReadAll(TwoMotors)[1];
                newMotor.Replace = true;
                newMotor.AddToTheDatabase();
                // Replace on a motor that is not yet stored still adds it, leaving two rows in
                // each table.
                Assert.Equal(3.25, Load(newMotor.PrimaryKeyID).Resistance);
                Assert.Equal(2, DatabaseFixture.Count("SELECT COUNT(*) FROM Motor"));
                Assert.Equal(2, DatabaseFixture.Count("SELECT COUNT(*) FROM PMLinearSectionMotor"));
            });
        }

        [Fact]
        public void LoadsAMotorWithItsCompatibleMovers()
        {
            PMLinearSectionMotor motor = ReadAll(TwoMotors)[0];
            motor.AddToTheDatabase();
            int sectionKey = motor.PrimaryKeyID;
            // Mover motors 12 and 7 get Motor rows; the returned keys are what the link table
            // stores.
            int mover12 = Database.Instance.ExecuteInsertAutoGenId("INSERT INTO Motor (MotorID) VALUES (12)", "Motor");
            int mover7 = Database.Instance.ExecuteInsertAutoGenId("INSERT INTO Motor (MotorID) VALUES (7)", "Motor");
            // Gives the Motor row known values so the out parameters can be checked.
            Database.Instance.ExecuteWrite("UPDATE Motor SET FeedbackDeviceID = 5, LoadID = 6 WHERE ID = " + sectionKey);
            // Links mover 12 twice, plus key 9999, which has no Motor row.
            foreach (int moverKey in new[] { mover12, mover7, mover12, 9999 })
            {
                Database.Instance.ExecuteWrite("INSERT INTO SectionMotorToMoverMotor VALUES (" + sectionKey + ", " + moverKey + ")");
            }

            var loaded = new PMLinearSectionMotor(sectionKey, out int feedbackDeviceId, out int loadId);

            Assert.Equal(100, loaded.MotorID);
            Assert.Equal(2.5, loaded.Resistance);
            Assert.Equal(0.015, loaded.Inductance);
            Assert.Equal(5, feedbackDeviceId);
            Assert.Equal(6, loadId);
            // Link keys are expected back as CMF motor IDs, with the repeated link and the
            // dangling key left out.
            Assert.Equal(new List<int> { 12, 7 }, loaded.CompatibleMoverMtrIds);
            // No Motor row has this key, so loading it is expected to throw.
            Assert.ThrowsAny<Exception>(() => Load(sectionKey + 1000));
        }

        [Fact]
        public void GenerateCmfData_ReadsBack()
        {
            DatabaseFixture.InCulture("de-DE", () =>
            {
                PMLinearSectionMotor motor = ReadAll(TwoMotors)[1];

                // Wrapped in a CmfFile element because ReadAll reads the header first.
                PMLinearSectionMotor readBack = ReadAll("<CmfFile Version=\"1\">" + motor.GenerateCmfData() + "</CmfFile>")[0];

                Assert.Equal(101, readBack.MotorID);
                Assert.Equal(3.25, readBack.Resistance);
                Assert.Equal(0.02, readBack.Inductance);
                Assert.Equal(new List<int> { 100 }, readBack.CompatibleMoverMtrIds);

                motor.CompatibleMoverMtrIds = new List<int>();
                // An empty mover list also round-trips as empty.
                Assert.Empty(ReadAll("<CmfFile Version=\"1\">" + motor.GenerateCmfData() + "</CmfFile>")[0].CompatibleMoverMtrIds);
            });
        }

        private static List<PMLinearSectionMotor> ReadAll(string xml)
        {
            XmlTextReader xmlReader = CmfFileDataTests.Reader(xml);
            // Reads the header first, as Program.Main does; its result is not needed.
            new CmfFileData(xmlReader);
            var motors = new List<PMLinearSectionMotor>();
            while (xmlReader.ReadToFollowing("Motor"))
            {
                motors.Add(new PMLinearSectionMotor(xmlReader));
            }

            return motors;
        }

        private static PMLinearSectionMotor Load(int motorRecordId)
        {
            return new PMLinearSectionMotor(motorRecordId, out _, out _);
        }
    }
}
