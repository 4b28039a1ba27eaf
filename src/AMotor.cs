using System;
using System.Data;
using System.Xml;
using Microsoft.Data.Sqlite;

namespace MotionDatabaseTools
{
   /// <summary>
   /// The part that every motor has: its motor ID, read from the Motor element of a CMF file or
   /// the Motor table, whose generated ID keys the motor's rows in the other tables.
   /// </summary>
   public abstract class AMotor
   {
      protected const string MOTORID = "MotorID";
      private const string MotorTagName = "Motor";

      protected Int32 _ID;

      #region Constructors
      protected AMotor (
         XmlTextReader xmlReader )
      {
         if ( !xmlReader.MoveToAttribute ( MOTORID ) )
         {
            throw new XmlException ( MOTORID + " is a required attribute for " +
                 MotorTagName + " section" );
         }

         MotorID = Convert.ToInt32 ( xmlReader.Value );

         //get back to the motor element
         xmlReader.MoveToElement ();
      }

      protected AMotor (
         Int32 motorRecordId,
         out Int32 feedbackDeviceId,
         out Int32 loadId )
      {
         using ( IDataReader reader = Database.Instance.ExecuteRead (
            "SELECT * FROM Motor WHERE (ID = @ID)",
            new SqliteParameter ( "@ID", motorRecordId ) ) )
         {
            if ( !reader.Read () )
            {
               throw new Exception ( "Motor record Id: " + motorRecordId + " not found in the Motor table." );
            }

            MotorID = Convert.ToInt32 ( reader[MOTORID] );
            feedbackDeviceId = Convert.ToInt32 ( reader["FeedbackDeviceID"] );
            loadId = Convert.ToInt32 ( reader["LoadID"] );
         }

         _ID = motorRecordId;
      }
      #endregion

      #region Properties
      public Int32 MotorID { get; set; }
      public Int32 PrimaryKeyID
      {
         get { return _ID; }
      }
      public bool Replace { get; set; }
      public bool FoundInDb { get; protected set; }
      #endregion

      #region Database
      /// <summary>
      /// Looks the motor up by its motor ID; the derived class then adds or updates it.
      /// </summary>
      public virtual void AddToTheDatabase ()
      {
         using ( IDataReader reader = Database.Instance.ExecuteRead (
            "SELECT ID FROM Motor WHERE (MotorID = @MotorID)",
            new SqliteParameter ( "@MotorID", MotorID ) ) )
         {
            FoundInDb = reader.Read ();

            if ( FoundInDb )
            {
               _ID = Convert.ToInt32 ( reader["ID"] );
            }
         }
      }

      public virtual bool Add ()
      {
         _ID = Database.Instance.ExecuteInsertAutoGenId (
            "INSERT INTO Motor ([MotorID]) VALUES (@MotorID)",
            "Motor",
            new SqliteParameter ( "@MotorID", MotorID ) );

         return _ID > 0;
      }

      public virtual bool Update ()
      {
         return Database.Instance.ExecuteWrite (
            "UPDATE Motor SET MotorID = @MotorID WHERE (ID = @ID)",
            new SqliteParameter ( "@MotorID", MotorID ),
            new SqliteParameter ( "@ID", _ID ) ) > 0;
      }
      #endregion

      #region CMF
      public virtual string GenerateCmfData ()
      {
         return "<" + MotorTagName + " " + cmfLine ( MOTORID, Convert.ToString ( MotorID ) ) + "/>" +
            Environment.NewLine;
      }

      /// <summary>
      /// One attribute of a CMF element, followed by a space.
      /// </summary>
      protected string cmfLine (
         string name,
         string value )
      {
         return name + "=\"" + value + "\" ";
      }
      #endregion
   }
}
