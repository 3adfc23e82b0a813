/*
 * Turns each entry of the RequestParameterValues resources for CultureInfo.CurrentCulture into a
 * RequestParameter, with the key as Id and the value as Text. GetById filters that list, so every
 * lookup rebuilds the full list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using WelleRex.Properties;

namespace WelleRex.Models.Communication
{
    public class RequestParameters
    {
        #region - Fields -
        /// <summary>
        /// Both fields are created lazily by the first GetAll call and kept per instance. The
        /// resource set loaded for the culture current at that first call is reused by every later
        /// call on the same instance.
        /// </summary>
        private ResourceManager _resm;
        private ResourceSet _resxSet;
        #endregion

        #region - Methods -
        public List<RequestParameter> GetAll()
        {
            if (_resm == null)
            {
                _resm = new ResourceManager("WelleRex.Properties.RequestParameterValues", typeof(RequestParameterValues).Assembly);
            }

            if (_resxSet == null)
            {
                _resxSet = _resm.GetResourceSet(CultureInfo.CurrentCulture, true, true);
            }

            List<RequestParameter> requestParameters = new List<RequestParameter>();
            RequestParameter requestParameter = null;
            foreach (DictionaryEntry entry in _resxSet)
            {
                requestParameter = new RequestParameter()
                {
                    Text = (string)entry.Value,
                    Id = (string)entry.Key
                };

                requestParameters.Add(requestParameter);
            }

            return requestParameters;
        }

        /// <summary>
        /// Linear scan by exact, case-sensitive key; returns null when no entry matches.
        /// </summary>
        public RequestParameter GetById(string id)
        {
            return GetAll().Where(p => p.Id == id)
                                 .FirstOrDefault();
        }
        #endregion
    }
}
