/*
 * Base for accordion rows that carry a header and content text and notify bindings through
 * PropertyChanged; in debug builds each raised name is first checked against the object's public
 * properties.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace TachiFox.GUI.ViewData.UserControlData.Accordion
{
    public abstract class AccordionBaseItem : INotifyPropertyChanged
    {
        public string Header { get; set; }

        public string Content { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            VerifyPropertyName(propertyName);

            // Copying the delegate to a local means the null check and the call use the same
            // handler list.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Calls to this method are compiled away unless DEBUG is defined, so release builds skip
        /// the property lookup.
        /// </summary>
        [Conditional("DEBUG")]
        public void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Ungültiger Eigenschaftsname: " + propertyName;

                // Unless a subclass overrides this to return true, a bad name is reported with
                // Debug.Fail instead of thrown.
                if (ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
                else
                {
                    Debug.Fail(msg);
                }
            }
        }

        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
    }
}
