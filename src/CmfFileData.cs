using System;
using System.Xml;

namespace MotionDatabaseTools {
	/// <summary>
	/// Contains the header information of a .cmf file (format revision, serial number and key).
	/// </summary>
	public class CmfFileData {
		
		private short _CmfSerialNum;
		private int		_ZKey;

		//FileFormatRev = 1: Current file format
		public static Int16 _FormatRevision = 1;

		/// <summary>
		/// Reads the CmfFile section from the given reader.
		/// </summary>
		/// <param name="xmlReader">The reader of the file that is being read from</param>
		public CmfFileData(XmlTextReader xmlReader) {
			
			if (!xmlReader.ReadToFollowing("CmfFile")) {
				throw new XmlException("This file is not a .cmf file. CmfFile section is missing.");	
			}
			
			if(ReadAttr(xmlReader,"Version")) {
				// The revision field is static, so each file read here replaces the revision seen
				// by every CmfFileData instance. A value outside -32768..32767 throws
				// OverflowException, and non-numeric text throws FormatException.
				_FormatRevision = Convert.ToInt16(xmlReader.Value);
			}
			
			if(xmlReader.MoveToAttribute("SerialNum")) {
				// If SerialNum or ZKey is absent, that field stays 0.
				_CmfSerialNum = Convert.ToInt16(xmlReader.Value);
			}
			
			if(xmlReader.MoveToAttribute("ZKey")) {
				_ZKey = Convert.ToInt32(xmlReader.Value);
			}

			// Returns the reader from the last attribute to the CmfFile element so later reads
			// continue from the element.
			xmlReader.MoveToElement();
		}

		/// <summary>
		/// Moves the reader to the named required attribute.
		/// </summary>
		/// <param name="reader">The xml reader object</param>
		/// <param name="attrName">The name of the attribute to be read</param>
		/// <returns>true if the reader is positioned on the attribute; an XmlException is thrown if it is missing</returns>
		private bool ReadAttr (XmlTextReader reader, string attrName) {
			
			// Callers never receive false; a missing attribute throws instead.
			bool result = reader.MoveToAttribute(attrName);
			
			//throw the exception outside if the attribute is missing
			if (!result) {
				throw new XmlException(attrName+" is a required attribute for CmfFile section");
			}
			
			return result;
		}

		public Int32 ZKey {
			get { return _ZKey;}
		}
		public Int16 FormatRev {
			// This sets the shared static revision, not a per-file value.
			set { _FormatRevision = value;}
			get { return _FormatRevision;}
		}
		public Int16 SeriaNum {
			set { _CmfSerialNum = value;}
			get { return _CmfSerialNum;}
		}
	}
}
