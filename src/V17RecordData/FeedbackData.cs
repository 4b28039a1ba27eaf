/*
 * Reads and writes one feedback record as a run of fixed binary fields followed by a catalog
 * number of variable length. The layout depends on the shared DatabaseMgr._nDbMajorRev: from
 * revision 5 on, three extra uint fields appear and both size constants grow by 12 bytes. Read
 * checks the record id first and then rejects lengths above the limit for that revision. Write
 * emits the same fields in the same order, so the revision must not change between reading and
 * writing a record.
 */
namespace MotionDatabaseTools.V17RecordData
{
	using System;
	using System.IO;

	/// <summary>
	/// This class contains all the data members needed for Motion Database Feedback Data Record.
	/// </summary>
	internal class FeedbackData : BaseDbData
	{
		// Max Record size's 2048: sizeof(DriveData) : REC_SIZE_FEEDBACK_WITHOUT_CATNUM + REC_SIZE_FEEDBACK_WITHOUT_CATNUM_REV5: 54 + 12 = 66
		// Max Catalog number length: 60 (REC_SIZE_FEEDBACK_WITHOUT_CATNUM > sizeof(DriveData): 66 > 54; REC_SIZE_FEEDBACK_WITHOUT_CATNUM_REV5 > sizeof(DriveData): 78 > 66)
		private const int REC_SIZE_FEEDBACK_WITHOUT_CATNUM = 54; // sizeof(FeedbackClass) - sizeof(FeedbackCatalogNumber)
		/// <summary>
		/// Revision 5 adds three uint fields, so the fixed part, header included, grows by 12
		/// bytes, from 54 to 66.
		/// </summary>
		private const int REC_SIZE_FEEDBACK_WITHOUT_CATNUM_REV5 = 66; // 12 more bytes
		/// <summary>
		/// Both limits leave room for 64 catalog characters: 118 - 54 and 130 - 66.
		/// </summary>
		private const int MAX_RECORD_SIZE_FEEDBACK = 118;
		private const int MAX_RECORD_SIZE_FEEDBACK_REV5 = 130;

		private  ushort	_MotorFeedbackType;
		private  uint	_ValidDriveSystemModuleTypeMain;
		private  uint	_ValidDriveSystemModuleTypeAux;
		private  uint	_Cycles;
		private  uint	_InterpFactor8720;
		private  uint	_InterpFactorUltra;
		private  uint	_InterpFactor1394;
		private  uint	_InterpFactorK6K;
		private  uint	_InterpFactorK7K;
		private  uint	_InterpFactorK2K;
		private  uint	_InterpFactorK6KS;
		private  uint	_FutureInterp1;
		private  uint	_FutureInterp2;
		private  ushort	_Mode;
		private  ushort	_FeedbackConfigType;
		private  uint	_Reserved1;
		private  float	_Reserved2;
		private char [] _FeedbackCatalogNumber;

		/// <summary>
		/// Initilazation to class
		/// </summary>
		public FeedbackData ()
		{
		}

		/// <summary>
		/// Read a Feedback Data record from file.
		/// </summary>
		/// <param name="reader">binary file reader</param>
		/// <returns>true : success
		/// false: failure</returns>
		public override bool Read(ref BinaryReader reader)
		{
			// Limits start at the layout used before revision 5 and are switched below when the
			// database is revision 5 or newer.
			int MAX_RECORD_SIZE_FEEDBACK_CURRENT_REV = MAX_RECORD_SIZE_FEEDBACK;
			int REC_SIZE_FEEDBACK_WITHOUT_CATNUM_CURRENT_REV = REC_SIZE_FEEDBACK_WITHOUT_CATNUM;

			if (DatabaseMgr._nDbMajorRev >= 5)
			{
				MAX_RECORD_SIZE_FEEDBACK_CURRENT_REV = MAX_RECORD_SIZE_FEEDBACK_REV5;
				REC_SIZE_FEEDBACK_WITHOUT_CATNUM_CURRENT_REV = REC_SIZE_FEEDBACK_WITHOUT_CATNUM_REV5;
			}

			_RecordId = reader.ReadUInt16();

			// On a wrong id, false is returned after only the two id bytes have been consumed.
			if (_RecordId != (ushort)DbRecords.DB_RECORD_FEEDBACK_DATA)
				return false;

			_RecordLen = reader.ReadUInt16();

			// Only an upper bound is checked here.
			if (_RecordLen > MAX_RECORD_SIZE_FEEDBACK_CURRENT_REV)
				throw new Exception("Feedback's record length is too long.");

			_MotorFeedbackType = reader.ReadUInt16();
			_ValidDriveSystemModuleTypeMain = reader.ReadUInt32();
			_ValidDriveSystemModuleTypeAux = reader.ReadUInt32();
			_Cycles = reader.ReadUInt32();
			_InterpFactor8720 = reader.ReadUInt32();
			_InterpFactorUltra = reader.ReadUInt32();
			_InterpFactor1394 = reader.ReadUInt32();
			_InterpFactorK6K = reader.ReadUInt32();
			_InterpFactorK7K = reader.ReadUInt32();
			_InterpFactorK2K = reader.ReadUInt32();

			// These three fields exist only from revision 5 on, which is why the fixed size and
			// the limit grow by 12.
			if (DatabaseMgr._nDbMajorRev >= 5)
			{
				_InterpFactorK6KS = reader.ReadUInt32();
				_FutureInterp1 = reader.ReadUInt32();
				_FutureInterp2 = reader.ReadUInt32();
			}

			_Mode = reader.ReadUInt16();
			_FeedbackConfigType = reader.ReadUInt16();
			_Reserved1 = reader.ReadUInt32();
			_Reserved2 = reader.ReadSingle();
			// The catalog length is whatever _RecordLen leaves after the fixed part, for example a
			// revision 5 record of length 80 gives 80 - 66 = 14 characters.
			_FeedbackCatalogNumber = reader.ReadChars ((_RecordLen - REC_SIZE_FEEDBACK_WITHOUT_CATNUM_CURRENT_REV));

			return true;
		}

		/// <summary>
		/// Write Feedback Data record to file.
		/// </summary>
		/// <param name="writer">binary file writer</param>
		/// <returns>true : success
		/// false: failure</returns>
		public override bool Write(ref BinaryWriter writer)
		{
			writer.Write (_RecordId);
			writer.Write (_RecordLen);
			writer.Write (_MotorFeedbackType);
			writer.Write (_ValidDriveSystemModuleTypeMain);
			writer.Write (_ValidDriveSystemModuleTypeAux);
			writer.Write (_Cycles);
			writer.Write (_InterpFactor8720);
			writer.Write (_InterpFactorUltra);
			writer.Write (_InterpFactor1394);
			writer.Write (_InterpFactorK6K);
			writer.Write (_InterpFactorK7K);
			writer.Write (_InterpFactorK2K);

			// This must test the same revision as Read, or the written fields will not match the
			// stored _RecordLen.
			if (DatabaseMgr._nDbMajorRev >= 5)
			{
				writer.Write (_InterpFactorK6KS);
				writer.Write (_FutureInterp1);
				writer.Write (_FutureInterp2);
			}

			writer.Write (_Mode);
			writer.Write (_FeedbackConfigType);
			writer.Write (_Reserved1);
			writer.Write (_Reserved2);
			// The characters are written with no length prefix, so their count is implied only by
			// _RecordLen.
			writer.Write (_FeedbackCatalogNumber);

			return true;
		}

	}
}
