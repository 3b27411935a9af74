/*
 * Holds one CFSE classification code with its group, a decimal rate, and English and Spanish
 * descriptions. It also carries inactive and deleted flags and a Checked flag used for selection.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// Model view of codes for CFSE
    /// </summary>
    public class CodesCFSEModel
    {
        public string Code { get; set; }
        public string Group { get; set; }
        public decimal Rate { get; set; }
        public string English { get; set; }
        public string Spanish { get; set; }
        public bool IsInactive { get; set; }
        public bool IsDeleted { get; set; }
        public string LocaleKey { get; set; }
        
        //Not visible
        public bool Checked { get; set; }
    }
}
