/*
 * Carries one Cards row with the same fields that CardDBManager reads and writes, and builds such
 * a row from a CompanyData object.
 */
using System;
using TachiFox_Library.Models.TachoDrive.RemoteCard;

namespace WelleRex.Models.SmartCard
{
    public class DBCard
    {
        public string CardChipIC { get; set; }
        public string CardNumber { get; set; }
        public int? CardIssuingMemberState { get; set; }
        public string CardIssuingAuthorityName { get; set; }
        public DateTime? CardIssueDate { get; set; }
        public DateTime? CardValidityBegin { get; set; }
        public DateTime? CardExpiryDate { get; set; }
        public string CompanyName { get; set; }
        public string CompanyAddress { get; set; }
        public string CardHolderPreferredLanguage { get; set; }

        /// <summary>
        /// Only CardChipIC is filled, from the first CardApprovalNumber value of Items[0]. Items[1]
        /// must also cast to CompanyDataIC. Any failure there or earlier is printed to debug output
        /// and leaves every field null.
        /// </summary>
        public static DBCard convertFrom(CompanyData companyData)
        {
            DBCard resultCard = new DBCard();
            try
            {
                CompanyDataICC companyDataICC = (CompanyDataICC)companyData.Items[0];
                CompanyDataIC companyDataIC = (CompanyDataIC)companyData.Items[1];

                #region contents A_CONTENT_DataEF_Card_ICC
                resultCard.CardChipIC = Convert.ToString(companyDataICC.CardApprovalNumber[0].Value);
                #endregion
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.Print(ex.ToString());
            }

            return resultCard;
        }


    }
}
