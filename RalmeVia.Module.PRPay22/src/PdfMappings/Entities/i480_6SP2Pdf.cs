using System;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Model for the PDF on the PRPay22 module
    /// </summary>
    public class I480_6SP2Pdf
    {

        /// <summary>
        /// Holds the form model whole; the company fields below sit alongside it and are not read
        /// from it.
        /// </summary>
        public I480_6SP2NewModel Form { get; set; }

        public string EIN { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The postal and physical addresses are kept separate and either one can be null.
        /// </summary>
        public Address PostalAddress { get; set; }

        public Address PhysicalAddress { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        /// <summary>
        /// The industrial, NAICS and municipal codes are held as text ids.
        /// </summary>
        public string IndustrialCodeId { get; set; }

        public string NAICSCodeId { get; set; }

        public string MunicipalCodeId { get; set; }

        public string ContactName { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// The year is held as text.
        /// </summary>
        public string Year { get; set; }

        /// <summary>
        /// Should print date of the system on form -> true
        /// </summary>
        public bool SetupPrintDateOnForms { get; set; }

        /// <summary>
        /// Should not have watermark -> false
        /// </summary>
        public bool HasWatermark { get; set; }

        /// <summary>
        /// Nullable, so the form date may be left unset.
        /// </summary>
        public DateTime? FormDate { get; set; }
    }
}
