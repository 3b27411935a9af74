/*
 * Carries everything needed to fill one I480_30 PDF: the I480_30NewModel form, the filer's
 * identifiers, postal and physical addresses, contact people, the preparer, and the print
 * switches. Every member is a plain settable property, so nothing here checks, derives or formats
 * values; the caller must supply consistent text.
 */
#region

using System;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.I480;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class I480_30Pdf
    {
        public I480_30NewModel Form { get; set; }

        public string EIN { get; set; }

        public string Name { get; set; }

        public Address PostalAddress { get; set; }

        public Address PhysicalAddress { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public string IndustrialCodeId { get; set; }

        public string NAICSCodeId { get; set; }

        public string MunicipalCodeId { get; set; }

        public string ContactName { get; set; }

        public string ContactPhone { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// May be null; this class does not require a preparer to be set.
        /// </summary>
        public Preparer Preparer { get; set; }

        public string Year { get; set; }

        /// <summary>
        /// Only a flag. The class does not clear FormDate when it is false or demand a date when it
        /// is true.
        /// </summary>
        public bool SetupPrintDateOnForms { get; set; }

        public bool HasWatermark { get; set; }

        /// <summary>
        ///     This date will ONLY be printed on forms if SetupPrintDateOnForms is set to "True"
        /// </summary>
        public DateTime? FormDate { get; set; }
    }
}
