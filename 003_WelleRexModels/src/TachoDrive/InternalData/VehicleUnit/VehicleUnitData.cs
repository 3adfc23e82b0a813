using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.OleDb;
using System.Diagnostics;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using WelleRex.Models.TachoDrive.InternalData.DataTypes;
using static WelleRex.Models.TachoDrive.InternalData.DataClass;
using TachiFox_Library.Models.TachoDrive.RemoteCard;

namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{
    [Serializable()]
    [XmlType(Namespace = "VehicleUnit")]
    [XmlRoot(Namespace = "VehicleUnit", IsNullable = false)]
    [GeneratedCode("xsd", "2.0.50727.3038")]
    [DesignerCategory("code")]
    public class VehicleUnitData : DTCODataClass
    {
        private Info infoField;

        private PRDT_Overview pRDT_OverviewField;

        private List<object> itemsField;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public Info Info
        {
            get
            {
                return this.infoField;
            }
            set
            {
                this.infoField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public PRDT_Overview PRDT_Overview
        {
            get
            {
                return this.pRDT_OverviewField;
            }
            set
            {
                this.pRDT_OverviewField = value;
            }
        }

        [XmlElement("PRDT_Activities", typeof(PRDT_Activities), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("PRDT_Detailed_Speed", typeof(PRDT_Detailed_Speed), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("PRDT_Events_And_Faults", typeof(PRDT_Events_And_Faults), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("PRDT_Technical_Data", typeof(PRDT_Technical_Data), Form = XmlSchemaForm.Unqualified)]
        public List<object> Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        public static VehicleUnitData ConvertFrom(Tachodata vehicleData)
        {
            VehicleUnitData convOutPut = new VehicleUnitData();
            try
            {
                convOutPut.Items = new List<object>();
            }
            catch (Exception ex)
            {
                Debug.Print(ex.ToString());
            }

            return convOutPut;
        }

        private int _id_VIN = -1;
        private VIN _vin;
        bool invalid_data_found;
        bool genuineMSCertificate;
        bool genuineVuCertificate;
        DebugLogger debugLogger;
        public VehicleUnitData()
        {
            invalid_data_found = false;
            debugLogger = new DebugLogger();
        }

        public VIN VIN
        {
            get
            {
                return (this._vin);
            }
            set
            {
                _vin = value;
            }
        }

        public Boolean isValidSIDTREP(byte[] tag)
        {
            return ((DDDDataSource.ArrayCompare(new byte[] { tag[0], tag[1] }, new byte[] { 0x76, 0x01 })) ||
                    (DDDDataSource.ArrayCompare(new byte[] { tag[0], tag[1] }, new byte[] { 0x76, 0x02 })) ||
                    (DDDDataSource.ArrayCompare(new byte[] { tag[0], tag[1] }, new byte[] { 0x76, 0x03 })) ||
                    (DDDDataSource.ArrayCompare(new byte[] { tag[0], tag[1] }, new byte[] { 0x76, 0x04 })) ||
                    (DDDDataSource.ArrayCompare(new byte[] { tag[0], tag[1] }, new byte[] { 0x76, 0x05 })));
        }
        public Boolean invalidDataFound()
        {
            return invalid_data_found;
        }
        public Boolean Add(byte[] tag, Int32 length, byte[] value, VehicleUnitData xml)
        {
            Boolean addDataSuccessful = true;
            VIN = xml.VIN;
            try
            {
                if (DDDDataSource.ArrayCompare(tag, new byte[] { 0x76, 0x01 }))
                {
                    PRDT_Overview pRDT_Overview = new PRDT_Overview(value);
                    xml.PRDT_Overview = pRDT_Overview;
                    if (VIN == null)
                    {
                        VIN = new VIN();
                    }
                    VIN.VehicleIdentificationNumber = xml.PRDT_Overview.VehicleIdentificationNumber;
                    VIN.VehicleRegistrationNumber = xml.PRDT_Overview.VehicleRegistrationIdentification.vehicleRegistrationNumber;
                    _id_VIN = VIN.GetId();
                    VIN.ID = _id_VIN;
                    if (_id_VIN > 0)
                    {
                        xml.PRDT_Overview.SaveToDB(_id_VIN);
                    }
                    else
                    {
                        throw new Exception("VehicleUnitData.Add",new System.Exception("VIN ist nicht vorhanden (Sektion Overview)"));
                    }
                }
                else if (DDDDataSource.ArrayCompare(tag, new byte[] { 0x76, 0x02 }))
                {
                    PRDT_Activities configuration = new PRDT_Activities(value);
                    if (xml.Items != null)
                    {
                        xml.Items.Add(configuration);
                        if (_id_VIN > 0)
                        {
                            configuration.SaveToDB(_id_VIN);
                        }
                        else
                        {
                            throw new Exception("VehicleUnitData.Add", new System.Exception("VIN ist nicht vorhanden (Sektion Activities)"));
                        }
                    }
                }
                else if (DDDDataSource.ArrayCompare(tag, new byte[] { 0x76, 0x03 }))
                {
                    PRDT_Events_And_Faults eventsAndFaults = new PRDT_Events_And_Faults(value);
                    if (xml.Items != null)
                    {
                        xml.Items.Add(eventsAndFaults);
                        if (_id_VIN > 0)
                        {
                            eventsAndFaults.SaveToDB(_id_VIN );
                        }
                        else
                        {
                            throw new Exception("VehicleUnitData.Add", new System.Exception("VIN ist nicht vorhanden (Sektion Events And Faults)"));
                        }
                    }
                }
                else if (DDDDataSource.ArrayCompare(tag, new byte[] { 0x76, 0x04 }))
                {
                    PRDT_Detailed_Speed prdtDetailedSpeed = new PRDT_Detailed_Speed(value);
                    if (xml.Items != null)
                    {
                        xml.Items.Add(prdtDetailedSpeed);
                        if (_id_VIN > 0)
                        {
                            prdtDetailedSpeed.SaveToDB(_id_VIN, 1);
                        }
                        else
                        {
                            throw new Exception("VehicleUnitData.Add", new System.Exception("VIN ist nicht vorhanden (Sektion Detailed Speed)"));
                        }
                    }
                }
                else if (DDDDataSource.ArrayCompare(tag, new byte[] { 0x76, 0x05 }))
                {
                    PRDT_Technical_Data technicalData = new PRDT_Technical_Data(value);
                    if (xml.Items != null)
                    {
                        xml.Items.Add(technicalData);
                        if (_id_VIN > 0)
                        {
                            technicalData.SaveToDB(_id_VIN);
                        }
                        else
                        {
                            throw new Exception("VehicleUnitData.Add", new System.Exception("VIN ist nicht vorhanden (Sektion Technical Data)"));
                        }
                    }
                }
                else
                {
                    debugLogger.Print(DebugLogger.DEBUG_LOGLEVEL_ERROR, "[ERROR] unknown tag, ");
                    debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_ERROR, "%02x", tag[0] & 0xff);
                    debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_ERROR, "%02x\n", tag[1] & 0xff);
                    addDataSuccessful = false;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return (addDataSuccessful);
        }
    }
}
