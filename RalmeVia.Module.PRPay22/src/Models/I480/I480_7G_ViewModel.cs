/*
 * Models a form line by line: Line1 and Line3 are flags, Line2, Line2Other and Line7 are text, and
 * the amounts for lines four to six sit in a nested object with their Total. The constructor
 * creates that nested object.
 */
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_7GViewModel
    {
        public I480_7GViewModel()
        {
            AmountPaid = new I480_7GAmountPaidViewModel();
        }
        public I480_7GAmountPaidViewModel AmountPaid { get; set; }
        public string SubYTDServicesTotal { get; set; }
        public string SubYTDPaidTotal { get; set; }
        public string SubYTDWithheldTotal { get; set; }
        public string YTDWithheldTotal { get; set; }
        public string YTDPaidTotal { get; set; }
        public bool Line1 { get; set; }
        public string Line2 { get; set; }
        /// <summary>
        /// Kept beside Line2 as a separate string; nothing here ties the two together.
        /// </summary>
        public string Line2Other { get; set; }
        public bool Line3 { get; set; }
        public string Line7 { get; set; }
    }

    public class I480_7GAmountPaidViewModel
    {
        public string Line4 { get; set; }
        public string Line5 { get; set; }
        public string Line6 { get; set; }
        public string Total { get; set; }
    }
}
