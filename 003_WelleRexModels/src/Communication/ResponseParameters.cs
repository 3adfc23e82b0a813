/*
 * Reads the ResponseParameterValues resources into ResponseParameter objects, with the key as Id
 * and the value as Text. The resource manager and resource set are static and filled lazily, so
 * all callers share one set, loaded for the culture current at the first GetAll call. GetById and
 * GetActionById both start from a fresh GetAll list. GetActionById then reads a companion entry
 * named Id plus "_Act" and expands its semicolon-separated actions into one ResponseParameter per
 * action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Text;
using WelleRex.Properties;

namespace WelleRex.Models.Communication
{
    public class ResponseParameters
    {
        #region - Fields -
        private static ResourceManager _resm;
        private static ResourceSet _resxSet;
        #endregion

        #region - Methods -
        public static List<ResponseParameter> GetAll()
        {
            if(_resm == null)
            {
                _resm = new ResourceManager("WelleRex.Properties.ResponseParameterValues", typeof(ResponseParameterValues).Assembly);
            }

            if(_resxSet == null)
            {
                _resxSet = _resm.GetResourceSet(CultureInfo.CurrentCulture, true, true);
            }



            List<ResponseParameter> responseParameters = new List<ResponseParameter>();
            ResponseParameter responseParameter = null;
            // Every entry becomes a parameter, including the "_Act" companion entries; a
            // non-string value would fail the cast with InvalidCastException.
            foreach (DictionaryEntry entry in _resxSet)
            {
                responseParameter = new ResponseParameter()
                {
                    Text = (string)entry.Value,
                    Id = (string)entry.Key
                };

                responseParameters.Add(responseParameter);
            }

            return responseParameters;
        }

        /// <summary>
        /// Exact, case-sensitive match; null when the key is absent.
        /// </summary>
        public static ResponseParameter GetById(string id)
        {
            return GetAll().Where(p => p.Id == id)
                                 .FirstOrDefault();
        }

        /// <summary>
        /// Meldungen, die mit einer EPC-Aktion in Verbingung stehen.
        /// Im Datensatz ResponseParameterValues.Resx mit der Endung _Act gekenzeichnet.
        /// Nur diese werden einer Epc-Aktion zugeordnet.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static List<ResponseParameter> GetActionById(string id)
        {
            // Stays empty when the id is unknown, when the found Id is empty, or when no non-empty
            // "_Act" entry exists.
            List<ResponseParameter> responseParameters = new List<ResponseParameter>();
            ResponseParameter responseParameter = GetAll().Where(p => p.Id == id)
                                 .FirstOrDefault();

            if (responseParameter != null && !string.IsNullOrEmpty(responseParameter.Id))
            {
                // GetString(name) resolves against CultureInfo.CurrentUICulture, whereas the
                // cached set was loaded for CultureInfo.CurrentCulture.
                string resStrings = ResponseParameterValues.ResourceManager.GetString(responseParameter.Id + "_Act");
                if(!string.IsNullOrEmpty(resStrings))
                {
                    List<string> actions = new List<string>();
                    // Example: "Open;Close" gives two results with the same Id and Text and the
                    // Actions "Open" and "Close"; a trailing ';' would add an empty action.
                    if (resStrings.Contains(';'))
                        actions.AddRange(resStrings.Split(';'));
                    else
                        actions.Add(resStrings);

                    foreach (string action in actions)
                    {
                        responseParameters.Add(new ResponseParameter()
                        {
                            Id = responseParameter.Id,
                            Text = responseParameter.Text,
                            Action = action
                        });
                    }
                }               
            }

            return responseParameters;
        }
        #endregion
    }
}
