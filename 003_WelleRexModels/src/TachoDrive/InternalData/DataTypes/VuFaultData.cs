/*
 * Parses a block of vehicle-unit fault data and writes its records to a database table. The byte
 * constructor reads a record count from the first byte, cuts the following bytes into 82-byte
 * slices, and builds one VuFaultRecord from each, keeping them in input order in a list.
 * SaveToVuFaultData walks that list and runs one parameterized INSERT per record over the
 * connection taken from BaseModelData.Database. Each INSERT flattens the record's fault type,
 * purpose, two times and four card numbers into thirty string parameters. The same list is exposed
 * as an XML-serialized property, so records assigned there are the ones that get saved.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes {
	/// <summary>
	///  
	/// <para>PRO DTCO 1381 Rel. 1.0 26 September 2011 Appendix 4 – Type definitions 759 of 952 </para>
	/// </summary>
	public class VuFaultData : DataClass {
		private static Logger logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Byte length the constructor consumes: one count byte plus 82 per record, e.g. 3 faults
		/// give 1 + 3 * 82 = 247. Only the byte constructor sets it; it stays 0 otherwise.
		/// </summary>
		private int _size;


		private  short noOfVuFaults;
		/// <summary>
		/// Capacity 20 only presizes the list; more records are added as needed.
		/// </summary>
		private List<VuFaultRecord> vuFaultRecords = new List<VuFaultRecord>(20);

		/// <summary>
		/// Initializes a new instance of the <see cref="VuFaultData" /> class.
		/// </summary>
		public VuFaultData() {

		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="value"> </param>
		public VuFaultData(Byte[] value) {
			noOfVuFaults = ConvertIntoUnsigned1ByteInt(value[0]);
			this._size = 1 + noOfVuFaults * 82;

			// With a count of 0 the loop is skipped and the list stays empty.
			if (noOfVuFaults != 0) {
				for (int i = 0; i < noOfVuFaults; i++) {
					// Record i starts after the count byte at offset 1 + i * 82, e.g. i = 2 covers
					// bytes 165 through 246, so the input must be at least _size bytes long.
					Byte[] rawRecord = ArrayCopy(value, 1 + i * 82, 82);
					VuFaultRecord record = new VuFaultRecord(rawRecord);
					vuFaultRecords.Add(record);
				}
			}


		}

		/// <summary>
		/// Saves the fault records to the database
		/// </summary>
		/// <param name="id_PRDT_Events_And_Faults">   </param>
		/// <param name="id_VIN">   </param>
		/// <returns> Int32 </returns>
		public Int32 SaveToVuFaultData(Int32 id_PRDT_Events_And_Faults, Int32 id_VIN)
		{
			string sqlStatement = String.Empty;
			// Nothing below assigns anything but -1, so every path that returns gives -1.
			Int32 id_ActivityChangeInfo = -1;

			OleDatabase oleDB = BaseModelData.Database;
			// Both checks only log a warning; execution goes on to the command setup either way.
			if (oleDB == null)
			{
				logger.Warn("OleDB is null");
			}
			else if (! oleDB.IsValid)
			{
				logger.Warn("OleDB is not valid.");
			}
			try
			{
				// One command object serves every record; its text and parameters are reset on
				// each pass.
				using (OleDbCommand cmd = new OleDbCommand())
				{
					cmd.Connection = oleDB.Connection;

					foreach (var ef in vuFaultRecords)
					{
						var faultType = ef.faultType;
						// The purpose byte is written in unpadded base 16, e.g. 10 becomes "a" and
						// 3 stays "3".
						var faultRecordPurpose = Convert.ToString(ef.faultRecordPurpose, 16);
						var faultBeginTime = ef.getFaultBeginTime().GetTimeReal();
						var faultEndTime = ef.getFaultEndTime().GetTimeReal();
						var driverSlotBegin_CardType = ef.cardNumberDriverSlotBegin.cardType;
						var driverSlotBegin_CardIssuingMemberState = ef.cardNumberDriverSlotBegin.cardIssuingMemberState;
						var driverSlotBegin_OwnerDriverIdentification = ef.cardNumberDriverSlotBegin.cardNumber.GetOwnerDriverIdentification();

						var driverSlotBegin_CardConsecutiveIndex = ef.cardNumberDriverSlotBegin.cardNumber.getCardConsecutiveIndex().cardConsecutiveIndex;
						var driverSlotBegin_CardReplacementIndex = ef.cardNumberDriverSlotBegin.cardNumber.getCardReplacementIndex().cardReplacementIndex;
						var driverSlotBegin_CardRenewalIndex = ef.cardNumberDriverSlotBegin.cardNumber.getCardRenewalIndex().cardRenewalIndex;
						var CodriverSlotBegin_CardType = ef.cardNumberCodriverSlotBegin.cardType;
						var CodriverSlotBegin_CardIssuingMemberState = ef.cardNumberCodriverSlotBegin.cardIssuingMemberState;
						var CodriverSlotBegin_OwnerDriverIdentification = ef.cardNumberCodriverSlotBegin.cardNumber.GetOwnerDriverIdentification();

						var CodriverSlotBegin_CardConsecutiveIndex = ef.cardNumberCodriverSlotBegin.cardNumber.getCardConsecutiveIndex().cardConsecutiveIndex;
						var CodriverSlotBegin_CardReplacementIndex = ef.cardNumberCodriverSlotBegin.cardNumber.getCardReplacementIndex().cardReplacementIndex;
						var CodriverSlotBegin_CardRenewalIndex = ef.cardNumberCodriverSlotBegin.cardNumber.getCardRenewalIndex().cardRenewalIndex;

						var DriverSlotEnd_CardType = ef.cardNumberDriverSlotEnd.cardType;
						var DriverSlotEnd_CardIssuingMemberState = ef.cardNumberDriverSlotEnd.cardIssuingMemberState;
						var DriverSlotEnd_OwnerDriverIdentification = ef.cardNumberDriverSlotEnd.cardNumber.GetOwnerDriverIdentification();

						var DriverSlotEnd_CardConsecutiveIndex = ef.cardNumberDriverSlotEnd.cardNumber.getCardConsecutiveIndex().cardConsecutiveIndex;
						var DriverSlotEnd_CardReplacementIndex = ef.cardNumberDriverSlotEnd.cardNumber.getCardReplacementIndex().cardReplacementIndex;
						var DriverSlotEnd_CardRenewalIndex = ef.cardNumberDriverSlotEnd.cardNumber.getCardRenewalIndex().cardRenewalIndex;
						var CodriverSlotEnd_CardType = ef.cardNumberCodriverSlotEnd.cardType;
						var CodriverSlotEnd_CardIssuingMemberState = ef.cardNumberCodriverSlotEnd.cardIssuingMemberState;
						var CodriverSlotEnd_OwnerDriverIdentification = ef.cardNumberCodriverSlotEnd.cardNumber.GetOwnerDriverIdentification();

						var CodriverSlotEnd_CardConsecutiveIndex = ef.cardNumberCodriverSlotEnd.cardNumber.getCardConsecutiveIndex().cardConsecutiveIndex;
						var CodriverSlotEnd_CardReplacementIndex = ef.cardNumberCodriverSlotEnd.cardNumber.getCardReplacementIndex().cardReplacementIndex;
						var CodriverSlotEnd_CardRenewalIndex = ef.cardNumberCodriverSlotEnd.cardNumber.getCardRenewalIndex().cardRenewalIndex;


						// OLE DB binds the ? markers by position, not name, so the values array
						// must list its thirty entries in exactly this column order.
						sqlStatement = "INSERT INTO VuFaultData ( IDPRDT_Events_And_Faults, ID_VIN, FaultType, FaultRecordPurpose, FaultBeginTime, FaultEndTime, DriverSlotBegin_CardType, DriverSlotBegin_CardIssuingMemberState, DriverSlotBegin_OwnerDriverIdentification, DriverSlotBegin_CardConsecutiveIndex, DriverSlotBegin_CardReplacementIndex, DriverSlotBegin_CardRenewalIndex, CodriverSlotBegin_CardType, CodriverSlotBegin_CardIssuingMemberState, CodriverSlotBegin_OwnerDriverIdentification, CodriverSlotBegin_CardConsecutiveIndex, CodriverSlotBegin_CardReplacementIndex, CodriverSlotBegin_CardRenewalIndex, DriverSlotEnd_CardType, DriverSlotEnd_CardIssuingMemberState, DriverSlotEnd_OwnerDriverIdentification, DriverSlotEnd_CardConsecutiveIndex, DriverSlotEnd_CardReplacementIndex, DriverSlotEnd_CardRenewalIndex, CodriverSlotEnd_CardType, CodriverSlotEnd_CardIssuingMemberState, CodriverSlotEnd_OwnerDriverIdentification, CodriverSlotEnd_CardConsecutiveIndex, CodriverSlotEnd_CardReplacementIndex, CodriverSlotEnd_CardRenewalIndex) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

						object[] values = new object[] { id_PRDT_Events_And_Faults, id_VIN, faultType, faultRecordPurpose, faultBeginTime, faultEndTime, driverSlotBegin_CardType, driverSlotBegin_CardIssuingMemberState, driverSlotBegin_OwnerDriverIdentification, driverSlotBegin_CardConsecutiveIndex.ToString(), driverSlotBegin_CardReplacementIndex.ToString(), driverSlotBegin_CardRenewalIndex.ToString(), CodriverSlotBegin_CardType, CodriverSlotBegin_CardIssuingMemberState, CodriverSlotBegin_OwnerDriverIdentification, CodriverSlotBegin_CardConsecutiveIndex.ToString(), CodriverSlotBegin_CardReplacementIndex.ToString(), CodriverSlotBegin_CardRenewalIndex.ToString(), DriverSlotEnd_CardType, DriverSlotEnd_CardIssuingMemberState, DriverSlotEnd_OwnerDriverIdentification, DriverSlotEnd_CardConsecutiveIndex.ToString(), DriverSlotEnd_CardReplacementIndex.ToString(), DriverSlotEnd_CardRenewalIndex.ToString(), CodriverSlotEnd_CardType, CodriverSlotEnd_CardIssuingMemberState, CodriverSlotEnd_OwnerDriverIdentification, CodriverSlotEnd_CardConsecutiveIndex.ToString(), CodriverSlotEnd_CardReplacementIndex.ToString(), CodriverSlotEnd_CardRenewalIndex.ToString() };

						cmd.CommandText = sqlStatement;
						// Without clearing, each record would append thirty more parameters to the
						// previous record's, leaving more parameters than markers.
						cmd.Parameters.Clear();
						foreach (object parameterValue in values)
						{
							// Every value is sent as a string with NUL characters removed, so a
							// NUL-padded card field is stored without the padding.
							cmd.Parameters.AddWithValue("?", Convert.ToString(parameterValue).Replace("\0", ""));
						}

						try
						{
							cmd.ExecuteNonQuery();
						}
						catch (OleDbException oleDbEx)
						{
							// For this one error code the insert is only logged as a warning and
							// the loop continues with the next record. Any other OLE DB error is
							// logged and thrown again wrapped, which stops the remaining inserts
							// while rows already inserted stay, as no transaction is opened here.
							if (oleDbEx.ErrorCode == -2147467259)
							{
								logger.Warn(oleDbEx, "Insert into VuFaultData not executed (" + oleDbEx.ErrorCode + ")");
							}
							else
							{
								logger.Error(oleDbEx);
								throw new Exception("VuFaultData.SaveToVuFaultData", new Exception(oleDbEx.ErrorCode.ToString() + " - " + oleDbEx.Message));
							}
							id_ActivityChangeInfo = -1;
						}
						catch (Exception e)
						{
							// Any other exception is logged and rethrown unchanged, ending the
							// loop.
							logger.Error(e);
							id_ActivityChangeInfo = -1;
							throw;
						}
					}
				}
			}
			finally
			{
			}
			return id_ActivityChangeInfo;
		}

		/// <summary>
		/// Gets the vu fault records </summary>
		/// <returns> List of VuFaultRecord </returns>
	    [XmlElement("vuFaultRecord", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public List<VuFaultRecord> vuFaultRecord
		{
			// Returns the live list rather than a copy, so changes made through it also change
			// what SaveToVuFaultData inserts.
			get
			{
				return vuFaultRecords;
			}
			set
			{
				this.vuFaultRecords = value;
			}
		}
	}

}
