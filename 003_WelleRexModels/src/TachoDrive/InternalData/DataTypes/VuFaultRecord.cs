using System;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes {
	/// <summary>
	///  
	/// <para>PRO DTCO 1381 Rel. 1.0 26 September 2011 Appendix 4 – Type definitions 755 of 952 </para>
	/// </summary>
	public class VuFaultRecord : DataClass {
		/// <summary>
		/// Bytes per record: type 1 + purpose 1 + two 4-byte times + four 18-byte card numbers = 1
		/// + 1 + 8 + 72 = 82. VuFaultData steps through its input in blocks of this length.
		/// </summary>
		public const Int32 size = 82;

		private EventFaultType _faultType;
		private  EventFaultRecordPurpose _faultRecordPurpose;
		private  TimeReal _faultBeginTime;
		private  TimeReal _faultEndTime;
		private  FullCardNumber _cardNumberDriverSlotBegin;
		private  FullCardNumber _cardNumberCodriverSlotBegin;
		private  FullCardNumber _cardNumberDriverSlotEnd;
		private  FullCardNumber _cardNumberCodriverSlotEnd;
		/// <summary>
		/// These strings hold the times as text and are kept apart from the TimeReal fields:
		/// setFaultBeginTime and setFaultEndTime replace only the TimeReal, and SaveToVuFaultData
		/// reads the TimeReal, while XML carries these strings.
		/// </summary>
		private  string _faultBeginTimeField;
		private  string _faultEndTimeField;
		private  DebugLogger _debugLogger;

		/// <summary>
		/// Initializes a new instance of the <see cref="VuFaultRecord" /> class.
		/// </summary>
		public VuFaultRecord()
		{
			// XML deserialisation uses this constructor. Every field is created here so that
			// property setters such as faultRecordPurpose have an object to write into. The debug
			// logger is not created here and stays null.
			_faultType = new EventFaultType();
			_faultRecordPurpose = new EventFaultRecordPurpose();
			_faultBeginTime = new TimeReal();
			_faultEndTime = new TimeReal();
			_cardNumberDriverSlotBegin = new FullCardNumber();
			_cardNumberCodriverSlotBegin = new FullCardNumber();
			_cardNumberDriverSlotEnd = new FullCardNumber();
			_cardNumberCodriverSlotEnd = new FullCardNumber();
			_faultBeginTimeField = string.Empty;
			_faultEndTimeField = string.Empty;
		}

		/// <summary>
		/// Constructor </summary>
		/// <param name="value"> </param>
		public VuFaultRecord(byte[] value) {
			// The offsets below expect value to hold at least 82 bytes laid out as: 0 type, 1
			// purpose, 2-5 begin time, 6-9 end time, then four 18-byte card numbers at 10, 28, 46
			// and 64.
			_debugLogger = new DebugLogger();
			_debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] ------------------------------------------------------------");

			_faultType = new EventFaultType(value[0]);
			_debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Type of fault: %02x - %s\n", _faultType.getEventFaultType(), _faultType.toString());

			_faultRecordPurpose = new EventFaultRecordPurpose(value[1]);
			_debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Record purpose: %s\n", _faultRecordPurpose.toString());


			_debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Fault begin time:");
			byte[] newArray = ArrayCopy(value, 2, 4);
			_faultBeginTime = new TimeReal(newArray);
			// The text form of the begin time is fixed here, once, from the parsed TimeReal.
			faultBeginTime = _faultBeginTime.timeReal.ToString();


			_debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Fault end time:");
			newArray = ArrayCopy(value, 6, 4);
			_faultEndTime = new TimeReal(newArray);
			faultEndTime = _faultEndTime.timeReal.ToString();

			newArray = ArrayCopy(value, 10, 18);
			_cardNumberDriverSlotBegin = new FullCardNumber(newArray);
			_debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Card in driver slot at beginning of event:");
			_debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] Type of card: %02x - %s\n", _cardNumberDriverSlotBegin.getCardType().getEquipmentType(), _cardNumberDriverSlotBegin.getCardType().toString());
			_debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] Card issuing member state: %s\n", _cardNumberDriverSlotBegin.getCardIssuingMemberState().toString());


			newArray = ArrayCopy(value, 28, 18);
			_cardNumberCodriverSlotBegin = new FullCardNumber(newArray);
			_debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Card in co-driver slot at beginning of event:");
			_debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] Type of card: %02x - %s\n", _cardNumberCodriverSlotBegin.getCardType().getEquipmentType(), _cardNumberCodriverSlotBegin.getCardType().toString());
			_debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] Card issuing member state: %s\n", _cardNumberCodriverSlotBegin.getCardIssuingMemberState().toString());

			newArray = ArrayCopy(value, 46, 18);
			_cardNumberDriverSlotEnd = new FullCardNumber(newArray);
			_debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Card in driver slot at end of event:");
			_debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] Type of card: %02x - %s\n", _cardNumberDriverSlotEnd.getCardType().getEquipmentType(), _cardNumberDriverSlotEnd.getCardType().toString());
			_debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] Card issuing member state: %s\n", _cardNumberDriverSlotEnd.getCardIssuingMemberState().toString());


			// The last card number ends at 64 + 18 = 82, the full record length.
			newArray = ArrayCopy(value, 64, 18);
			_cardNumberCodriverSlotEnd = new FullCardNumber(newArray);
			_debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Card in co-driver slot at end of event:");
			_debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] Type of card: %02x - %s\n", _cardNumberCodriverSlotEnd.getCardType().getEquipmentType(), _cardNumberCodriverSlotEnd.getCardType().toString());
			_debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] Card issuing member state: %s\n", _cardNumberCodriverSlotEnd.getCardIssuingMemberState().toString());
		}
		/// <summary>
		/// Gets the fault type </summary>
		/// <returns> EventFaultType </returns>
		public EventFaultType getFaultType()
		{
			return _faultType;
		}


		/// <summary>
		/// Sets the fault type </summary>
		/// <param name="faultType">    The fault type to set </param>
		public void setFaultType(EventFaultType faultType)
		{
			_faultType = faultType;
		}

		/// <summary>
		/// Gets the fault record purpose </summary>
		/// <returns> EventFaultRecordPurpose </returns>
		public EventFaultRecordPurpose getFaultRecordPurpose()
		{
			return _faultRecordPurpose;
		}


		/// <summary>
		/// Sets the fault record purpose </summary>
		/// <param name="faultRecordPurpose">    The fault record purpose to set </param>
		public void setFaultRecordPurpose(EventFaultRecordPurpose faultRecordPurpose)
		{
			this._faultRecordPurpose = faultRecordPurpose;
		}

		/// <summary>
		/// Gets the fault begin time </summary>
		/// <returns> TimeReal </returns>
		public TimeReal getFaultBeginTime()
		{
			return _faultBeginTime;
		}


		/// <summary>
		/// Sets the fault begin time </summary>
		/// <param name="faultBeginTime">    The fault begin time to set </param>
		public void setFaultBeginTime(TimeReal faultBeginTime)
		{
			this._faultBeginTime = faultBeginTime;
		}


		/// <summary>
		/// Gets the fault end time </summary>
		/// <returns> TimeReal </returns>
		public TimeReal getFaultEndTime()
		{
			return _faultEndTime;
		}


		/// <summary>
		/// Sets the fault end time </summary>
		/// <param name="faultEndTime">    The fault end time to set </param>
		public void setFaultEndTime(TimeReal faultEndTime)
		{
			this._faultEndTime = faultEndTime;
		}

		/// <summary>
		/// Gets the card number driver slot begin </summary>
		/// <returns> FullCardNumber </returns>
		public FullCardNumber getCardNumberDriverSlotBegin()
		{
			return _cardNumberDriverSlotBegin;
		}

		/// <summary>
		/// Sets the card number driver slot begin </summary>
		/// <param name="cardNumberDriverSlotBegin">    The card number driver slot begin to set </param>
		public void setCardNumberDriverSlotBegin(FullCardNumber cardNumberDriverSlotBegin)
		{
			this._cardNumberDriverSlotBegin = cardNumberDriverSlotBegin;
		}

		/// <summary>
		/// Gets the card number codriver slot begin </summary>
		/// <returns> FullCardNumber </returns>
		public FullCardNumber getCardNumberCodriverSlotBegin()
		{
			return _cardNumberCodriverSlotBegin;
		}


		/// <summary>
		/// Sets the card number codriver slot begin </summary>
		/// <param name="cardNumberCodriverSlotBegin">    The card number codriver slot begin to set </param>
		public void setCardNumberCodriverSlotBegin(FullCardNumber cardNumberCodriverSlotBegin)
		{
			this._cardNumberCodriverSlotBegin = cardNumberCodriverSlotBegin;
		}

		/// <summary>
		/// Gets the card number driver slot end </summary>
		/// <returns> FullCardNumber </returns>
		public FullCardNumber getCardNumberDriverSlotEnd()
		{
			return _cardNumberDriverSlotEnd;
		}


		/// <summary>
		/// Sets the card number driver slot end </summary>
		/// <param name="cardNumberDriverSlotEnd">    The card number driver slot end to set </param>
		public void setCardNumberDriverSlotEnd(FullCardNumber cardNumberDriverSlotEnd)
		{
			this._cardNumberDriverSlotEnd = cardNumberDriverSlotEnd;
		}

		/// <summary>
		/// Gets the card number codriver slot end </summary>
		/// <returns> FullCardNumber </returns>
		public FullCardNumber getCardNumberCodriverSlotEnd()
		{
			return _cardNumberCodriverSlotEnd;
		}


		/// <summary>
		/// Sets the card number codriver slot end </summary>
		/// <param name="cardNumberCodriverSlotEnd">    The card number codriver slot end to set </param>
		public void setCardNumberCodriverSlotEnd(FullCardNumber cardNumberCodriverSlotEnd)
		{
			this._cardNumberCodriverSlotEnd = cardNumberCodriverSlotEnd;
		}

		/// <summary>
		/// Gets the fault type </summary>
		/// <returns> string </returns>
	    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string faultType
		{
			get
			{
				// Serialised as the hex text from EventFaultType rather than as the object.
				// SaveToVuFaultData stores this same string.
				return _faultType.getEventFaultTypeHex();
			}
			// XmlSerializer writes only public properties that have both a getter and a setter, so
			// this setter keeps faultType in the output. A value read back from XML is not stored.
			set
			{
			}
		}

		/// <summary>
		/// Gets the fault record purpose </summary>
		/// <returns> Byte </returns>
	    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public byte faultRecordPurpose
		{
			get
			{
				// The purpose is serialised as a plain byte. The setter writes into the existing
				// purpose object, so it relies on the constructor having created that object.
				return _faultRecordPurpose.getEventFaultRecordPurpose();
			}
			set
			{
				_faultRecordPurpose.setEventFaultRecordPurpose(value);
			}
		}

		/// <summary>
		/// Gets the fault begin time </summary>
		/// <returns> string </returns>
	    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string faultBeginTime
		{
			get
			{
				return _faultBeginTimeField;
			}
			set
			{
				this._faultBeginTimeField = value;
			}
		}

		/// <summary>
		/// Gets the fault end time </summary>
		/// <returns> string </returns>
	    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string faultEndTime
		{
			get
			{
				return _faultEndTimeField;
			}
			set
			{
				this._faultEndTimeField = value;
			}
		}

	    /// <summary>
	    /// Card numbers serialise as nested FullCardNumber elements. These properties and the
	    /// get/set methods share the same fields, so either form replaces the same card.
	    /// </summary>
	    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public FullCardNumber cardNumberDriverSlotBegin
		{
			get
			{
				return _cardNumberDriverSlotBegin;
			}
			set
			{
				this._cardNumberDriverSlotBegin = value;
			}
		}
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public FullCardNumber cardNumberCodriverSlotBegin
		{
			get
			{
				return _cardNumberCodriverSlotBegin;
			}
			set
			{
				this._cardNumberCodriverSlotBegin = value;
			}
		}
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public FullCardNumber cardNumberDriverSlotEnd
		{
			get
			{
				return _cardNumberDriverSlotEnd;
			}
			set
			{
				this._cardNumberDriverSlotEnd = value;
			}
		}
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public FullCardNumber cardNumberCodriverSlotEnd
		{
			get
			{
				return _cardNumberCodriverSlotEnd;
			}
			set
			{
				this._cardNumberCodriverSlotEnd = value;
			}
		}
	}
}
