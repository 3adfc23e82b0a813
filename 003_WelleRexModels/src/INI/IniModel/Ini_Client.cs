/*
 * Carries the client section of the settings document as plain XML-serialized properties. The two
 * CreateClient overloads differ only in whether CompanyName is set.
 */
using System;
using System.Xml.Serialization;

namespace WelleRex.Models.INI.IniModel
{
    /// <summary>
    /// Used only when this class is the root being serialized. As a property of Ini, the element
    /// takes the property name instead.
    /// </summary>
    [XmlRootAttribute("Client", Namespace = "")]
    public class Ini_Client
    {
        #region PROPERTIES
        /// <summary>
        /// Not serialized, so Caption is null after deserialization.
        /// </summary>
        [XmlIgnoreAttribute]
        public string Caption { get; set; }     
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string Commune { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }
        public string Language { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// An integer, so a document without this element deserializes to 0.
        /// </summary>
        public int Newsletter { get; set; }
        public string CompanyName { get; set; }
        #endregion


        #region STATIC FUNCTIONS
        /// <summary>
        /// Leaves CompanyName null, and ShouldSerializeCompanyName then omits its element.
        /// </summary>
        public static Ini_Client CreateClient(
            string caption,
            string lastName,
            string firstName,
            string commune,
            string postCode,
            string country,
            string language,
            string email,
            int newsletter)
        {
            return (new Ini_Client()
                {
                    Caption = caption,
                    LastName = lastName,
                    FirstName = firstName,
                    Commune = commune,
                    PostCode = postCode,
                    Country = country,
                    Language = language,
                    Email = email,
                    Newsletter = newsletter
                });
        }
        public static Ini_Client CreateClient(
            string caption,
            string lastName,
            string firstName,
            string commune,
            string postCode,
            string country,
            string language,
            string email,
            int newsletter,
            string companyName)
        {
            return (new Ini_Client()
            {
                Caption = caption,
                LastName = lastName,
                FirstName = firstName,
                Commune = commune,
                PostCode = postCode,
                Country = country,
                Language = language,
                Email = email,
                Newsletter = newsletter,
                CompanyName = companyName
            });
        }
        #endregion
        /// <summary>
        /// Follows XmlSerializer's ShouldSerialize pattern: the CompanyName element is written only
        /// for a non-empty value. Reading a document without it leaves the property null.
        /// </summary>
        public bool ShouldSerializeCompanyName()
        {
            return (!String.IsNullOrEmpty(CompanyName));
        }
    }
}
