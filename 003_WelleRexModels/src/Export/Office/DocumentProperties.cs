/*
 * XML-serializable holder for four text properties of an Office document: author, last author,
 * creation value and version, each a plain get/set over a private field. XmlRoot puts the element
 * in the Office "office" namespace, which Serializer maps to the "o" prefix.
 */
using System.Xml.Serialization;

namespace WelleRex.Models.Export.Office
{
    [XmlRoot(Namespace = "urn:schemas-microsoft-com:office:office", IsNullable = false)]
    public class DocumentProperties
    {
        private string _authorField;
        private string _lastAuthorField;
        /// <summary>
        /// Created is stored as a string, so its formatting is left to the caller.
        /// </summary>
        private string _createdField;
        private string _versionField;

        public string Author
        {
          get {
            return this._authorField;
          }
          set {
            this._authorField = value;
          }
        }

        public string LastAuthor
        {
          get {
            return this._lastAuthorField;
          }
          set {
            this._lastAuthorField = value;
          }
        }

        public string Created
        {
          get {
            return this._createdField;
          }
          set {
            this._createdField = value;
          }
        }

        public string Version
        {
          get {
            return this._versionField;
          }
          set {
            this._versionField = value;
          }
        }
    }
}
