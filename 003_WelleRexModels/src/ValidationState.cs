/*
 * Plain name-and-ID pair with no behaviour of its own.
 */
using System;

namespace WelleRex.Models
{
    public class ValidationState
    {
        #region PROPERTIES
        public String Name { get; set; }
        public int ID { get; set; }
        #endregion
    }
}
