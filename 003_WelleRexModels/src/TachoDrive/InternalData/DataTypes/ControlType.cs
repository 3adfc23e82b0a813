/*
 * Decodes one control type byte into four flags taken from its top four bits and mirrors the byte
 * and the flags as strings for XML serialization. The byte constructors route through
 * setControlType, which is the one place that keeps the byte, the bool flags and the string fields
 * consistent. The default constructor sets only the byte to 0, so its strings stay empty rather
 * than "false". Setting the string properties directly changes neither the byte nor the bool
 * flags.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    using System;

    /// <comment>7.5.2.3	<Control Type></comment>
    public class ControlType : DataClass
    {
        /// <summary>
        /// This raw byte backs both getControlType and controlTypeBin, which return the same value.
        /// </summary>
        private byte _value;

        private bool _card_downloading = false;
        private bool _vu_downloading = false;
        private bool _printing = false;
        private bool _display = false;
        // from specification
        private const byte CARD_DOWNLOADING_MASK = 0x80;
        /// <summary>
        /// Each mask selects one of the upper four bits; the lower four bits are kept in _value but
        /// are not decoded into any flag.
        /// </summary>
        private const byte VU_DOWNLOADING_MASK = 0x40;
        private const byte PRINTING_MASK = 0x20;
        private const byte DISPLAY_MASK = 0x10;

        /// <summary>
        /// These string fields stay empty until setControlType runs, so a default-constructed
        /// instance serializes empty elements.
        /// </summary>
        private string _valueField = string.Empty;

        private string _card_downloadingField = string.Empty;

        private string _vu_downloadingField = string.Empty;

        private string _printingField = string.Empty;

        private string _displayField = string.Empty;

        public ControlType()
        {
            // The bool flags are already false from their initializers, but the string mirrors are
            // not filled in here.
            _value = 0;
        }

        public ControlType(byte[] value)
        {
            // Only the first element is read; an empty array throws IndexOutOfRangeException, and
            // extra bytes are ignored.
            this.setControlType(value[0]);
        }

        public ControlType(byte controlType)
        {
            this.setControlType(controlType);
        }

        public byte getControlType()
        {
            return this._value;
        }

        public void setControlType(byte value)
        {
            _value = value;
            // Example: 0xA0 sets card downloading (0x80) and printing (0x20) to true, while VU
            // downloading and display stay false.
            this._card_downloading = (value & CARD_DOWNLOADING_MASK) == CARD_DOWNLOADING_MASK;
            this._vu_downloading = (value & VU_DOWNLOADING_MASK) == VU_DOWNLOADING_MASK;
            this._printing = (value & PRINTING_MASK) == PRINTING_MASK;
            this._display = (value & DISPLAY_MASK) == DISPLAY_MASK;
            // The byte is wrapped in an array because the ToHexString extension is called on
            // byte[].
            byte[] b = new byte[1];
            b[0] = value;
            this.value = b.ToHexString();
            // The lowercase strings "true" and "false" are written, not bool.ToString's "True" and
            // "False".
            this.card_downloading = _card_downloading ? "true" : "false";
            this.vu_downloading = _vu_downloading ? "true" : "false";
            this.printing = _printing ? "true" : "false";
            this.display = _display ? "true" : "false";
        }

        public byte controlTypeBin()
        {
            return this._value;
        }

        public bool isCardDownloading()
        {
            return this._card_downloading;
        }

        public bool isVuDownloading()
        {
            return this._vu_downloading;
        }

        public bool isPrinting()
        {
            return this._printing;
        }

        public bool isDisplay()
        {
            return this._display;
        }

        /// <summary>
        /// These setters exist for XML serialization and update only their own string; to change
        /// the control type consistently, call setControlType.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
        public string value
        {
            get
            {
                return this._valueField;
            }
            set
            {
                this._valueField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
        public string card_downloading
        {
            get
            {
                return this._card_downloadingField;
            }
            set
            {
                this._card_downloadingField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
        public string vu_downloading
        {
            get
            {
                return this._vu_downloadingField;
            }
            set
            {
                this._vu_downloadingField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
        public string printing
        {
            get
            {
                return this._printingField;
            }
            set
            {
                this._printingField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
        public string display
        {
            get
            {
                return this._displayField;
            }
            set
            {
                this._displayField = value;
            }
        }
    }
}
