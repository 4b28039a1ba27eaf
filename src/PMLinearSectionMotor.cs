/*
 * Adds a resistance, an inductance and a list of compatible mover motor IDs to the AMotor base,
 * loading them from a PMLinearSectionData XML element or from the PMLinearSectionMotor and
 * SectionMotorToMoverMotor tables. The database constructor reads the section row, then turns the
 * linked row IDs into motor IDs through the Motor table. AddToTheDatabase, Update and Add each run
 * the base version first and then write the section row. GenerateCmfData appends the section
 * element to the base output, in the format the XML constructor reads back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Xml;

namespace MotionDatabaseTools
{
   public class PMLinearSectionMotor : AMotor
   {
      private const string ResistanceAttributeName = "Resistance";
      private const string InductanceAttributeName = "Inductance";
      private const string CompatibleMoverMotorIdsAttributeName = "CompatibleMoverMtrIds";
      private const string PmLinearSectionDataTagName = "PMLinearSectionData";
      private const string MoverMotorIdFieldName = "MoverMotorID";
      private const string IdFieldName = "ID";

      #region Constructors
      public PMLinearSectionMotor (
         XmlTextReader xmlReader ) : base ( xmlReader )
      {
         // ReadToNextSibling moves forward over the current node's siblings. If no
         // PMLinearSectionData follows, the constructor throws.
         if ( !xmlReader.ReadToNextSibling ( PmLinearSectionDataTagName ) )
         {
            throw new XmlException ( "PMLinearSectionData section is missing." );
         }

         // ReadAttr throws when an attribute is missing, so all three attributes are required.
         // Value is read from the attribute node, and the invariant culture matches how
         // GenerateCmfData writes the doubles.
         ReadAttr ( xmlReader, ResistanceAttributeName );
         Resistance = Convert.ToDouble ( xmlReader.Value, CultureInfo.InvariantCulture );

         ReadAttr ( xmlReader, InductanceAttributeName );
         Inductance = Convert.ToDouble ( xmlReader.Value, CultureInfo.InvariantCulture );

         ReadAttr ( xmlReader, CompatibleMoverMotorIdsAttributeName );
         // An empty attribute gives an empty list.
         CompatibleMoverMtrIds = ConvertCompatibleMotorIdsCmfStringToList ( xmlReader.Value );

         //get back to the motor element
         xmlReader.MoveToElement ();
      }
      
      /// <summary>
      /// feedbackDeviceId and loadId are set only by the base constructor; this constructor adds
      /// just the section data.
      /// </summary>
      public PMLinearSectionMotor ( 
         Int32 motorRecordId, 
         out Int32 feedbackDeviceId, 
         out Int32 loadId ) : base ( motorRecordId, out feedbackDeviceId, out loadId )
      {   
         string query;
         
         query = string.Format ( 
@"SELECT *
                FROM PMLinearSectionMotor 
                WHERE (PMLinearSectionMotor.MotorID = {0})",
                motorRecordId);
         using IDataReader dataReader = Database.Instance.ExecuteRead ( query );

         // A motor with no PMLinearSectionMotor row throws. If several rows match, only the first
         // is used.
         if ( !dataReader.Read () )
         {
            throw new Exception ( "Motor Id: " + motorRecordId + "not found in the PMLinearSectionMotor table." );
         }

         Resistance = Convert.ToDouble ( dataReader[ResistanceAttributeName] );
         Inductance = Convert.ToDouble ( dataReader[InductanceAttributeName] );

         // The reader is closed before the helper methods open their own readers; the using
         // declaration still disposes it when the constructor ends.
         dataReader.Close ();

         // Works in two steps: it collects the linked IDs from SectionMotorToMoverMotor, then
         // looks each one up in the Motor table to get its MOTORID value.
         List< Int32 > compatibleGeneratedIds =
            GetCompatibleMotorIdsFromDatabase ( motorRecordId );
 
         CompatibleMoverMtrIds = 
            ConvertGeneratedIdToMotorId ( compatibleGeneratedIds );
      }
      #endregion

      #region Properties
      public double Resistance { get; set; }
      public double Inductance { get; set; }
      public List< Int32 > CompatibleMoverMtrIds { get; set; }
      #endregion

      #region Database
      public override void AddToTheDatabase ()
      {
         base.AddToTheDatabase ();

         // With Replace an existing row is overwritten; a motor already in the database without
         // Replace is left unchanged, and a new motor is added either way.
         if ( Replace && FoundInDb )
         {
            Update ();
         }
         else if ( !FoundInDb )
         {
            Add ();
         }
      }

      public override bool Update ()
      {
         // The result is true if either the base update or this table's update reports more than
         // zero changed rows.
         bool addedRows = base.Update ();

         // The invariant culture writes the doubles with a decimal point, whatever the machine's
         // culture.
         string query = string.Format ( CultureInfo.InvariantCulture,
            @"UPDATE PMLinearSectionMotor 
                  SET Resistance = {0}, 
                  Inductance = {1}
                  WHERE (MotorID = {2})",
                 Resistance,
                 Inductance,
                 _ID );

         if ( Database.Instance.ExecuteWrite ( query ) > 0 )
         {
            addedRows = true;
         }

         return addedRows;
      }

      public override bool Add ()
      {
         bool addedRows = base.Add ();

         // base.Add runs first, and its PrimaryKeyID value becomes this row's MotorID.
         string query = string.Format ( CultureInfo.InvariantCulture,
            @"INSERT INTO PMLinearSectionMotor 
                  ([MotorID], [Resistance], [Inductance])
                  VALUES ({0}, {1}, {2})",
                 PrimaryKeyID,
                 Resistance,
                 Inductance );

         if ( Database.Instance.ExecuteWrite ( query ) > 0 )
         {
             addedRows = true;
         }

         return addedRows;
      }
      #endregion

      #region CMF
      public override string GenerateCmfData ()
      {
         string xmlString = base.GenerateCmfData ();

         // The section is appended after the base output as a self-closing element whose
         // attributes are built by cmfLine.
         xmlString += 
            "<" + PmLinearSectionDataTagName + " ";
        
         xmlString +=
             cmfLine(ResistanceAttributeName, Convert.ToString(Resistance, CultureInfo.InvariantCulture)) +
             cmfLine(InductanceAttributeName, Convert.ToString(Inductance, CultureInfo.InvariantCulture)) +
             cmfLine(CompatibleMoverMotorIdsAttributeName, ConvertCompatibleMotorIdsListToCmfString(CompatibleMoverMtrIds));

        xmlString += 
             " />";

         return xmlString;
      }

      /// <summary>
      /// Returns true whenever it returns; a missing attribute throws instead, with a message that
      /// names the attribute and the section. On success the reader is left on the attribute node.
      /// </summary>
      private bool ReadAttr (
         XmlTextReader textReader,
         string attributeName )
      {
         bool attributeFound = textReader.MoveToAttribute ( attributeName );

         if ( !attributeFound )
         {
            throw new XmlException ( attributeName + " is a required attribute for " +
                 PmLinearSectionDataTagName + " section" );
         }

         return attributeFound;
      }

      private List< Int32 > ConvertCompatibleMotorIdsCmfStringToList (
         string compatibleMotorIds )
      {
         List< Int32 > compatibleMotorId = new List< Int32 > ( );

         // An empty string gives an empty list. Otherwise each comma-separated part is parsed, so
         // "12,7" gives [12, 7]. A trailing comma leaves an empty part, which Convert.ToInt32
         // rejects with a FormatException.
         if ( compatibleMotorIds.Length == 0 )
         {
            return compatibleMotorId;
         }

         string[] moverMotorIdList = compatibleMotorIds.Split ( ',' );
         foreach ( string motorIdString in moverMotorIdList )
         {
            compatibleMotorId.Add ( Convert.ToInt32 ( motorIdString ) );
         }

         return compatibleMotorId;
      }

      /// <summary>
      /// Example: [12, 7] gives "12,7"; an empty list gives an empty string, which the reading side
      /// reads back as an empty list.
      /// </summary>
      private string ConvertCompatibleMotorIdsListToCmfString (
         List< Int32 > motorIds )
      {
         string[] compatibleMotors = new string[ motorIds.Count ];
           
         for ( int index = 0; index < motorIds.Count; index++ )
         {
             compatibleMotors[ index ] = motorIds[index].ToString();
         }

         //commas must be used as delimiters, no spaces allowed
         return string.Join ( ",", compatibleMotors );
      }
      #endregion

      #region Helper Methods
      private List< Int32 > GetCompatibleMotorIdsFromDatabase ( Int32 motorId )
      {
         String query = string.Format (
@"SELECT *
                  FROM SectionMotorToMoverMotor
                  WHERE (SectionMotorToMoverMotor.SectionMotorID = {0})", 
                  motorId );

         List< Int32 > moveMotorIds = new List< Int32 > ();

         using ( IDataReader reader = Database.Instance.ExecuteRead ( query ) )
         {
             // One ID is added per linked row, in reader order. Duplicates are kept here and
             // removed later in ConvertGeneratedIdToMotorId.
             while ( reader.Read () )
             {
                 moveMotorIds.Add ( Convert.ToInt32 ( reader[MoverMotorIdFieldName] ) );
             }
         }

         return moveMotorIds;
      }

      private List< Int32 > ConvertGeneratedIdToMotorId (
         List< Int32 > generatedIds )
      {
         List< Int32 > compatibleMotorIds = new List< int > ();

         foreach ( Int32 generatedId in generatedIds )
         {
            String query = string.Format (
@"SELECT *
                      FROM Motor
                      WHERE (Motor.ID = {0})",
                      generatedId );

            using ( IDataReader reader = Database.Instance.ExecuteRead ( query ) )
            {
               // An ID with no Motor row is skipped, and a repeated motor ID is added only once,
               // keeping first-seen order. For example, rows 5, 9 and 5 mapping to motor IDs 100,
               // 200 and 100 give [100, 200].
               if ( reader.Read () )
               {
                  Int32 motorId = Convert.ToInt32 ( reader[MOTORID] );

                  if ( !compatibleMotorIds.Contains ( motorId ) )
                  {
                     compatibleMotorIds.Add ( motorId );
                  }
               }
            }
         }

         return compatibleMotorIds;
      }

      #endregion
   }
}
