/*
 * Plain data holder for one Imports row, filled and saved by CardDBManager; every field may be
 * null.
 */
using System;

namespace WelleRex.Models.SmartCard
{
    public class CardImport
    {
        public string CardNumber { get; set; }
        public DateTime? TimeStamp { get; set; }
        public int? NumberOfRecords { get; set; }
        public string FileName { get; set; }
    }
}
