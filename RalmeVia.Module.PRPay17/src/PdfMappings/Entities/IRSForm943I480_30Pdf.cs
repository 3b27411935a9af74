/*
 * Holds the values for two form PDFs, each built from a form model plus company identity,
 * addresses, industry and municipal codes, contact details, year, print-date and watermark flags
 * and a form date. The two classes differ in their model types. The I480_30 one also carries a
 * contact phone and a preparer, which the I480_6B1 one lacks. Neither has any logic, and the codes
 * and the year are kept as strings.
 */
using System;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;

namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    public class I480_30Pdf
    {
        /// <summary>
        /// Holds the I480_30NewModel that carries the form's own figures, while the properties
        /// below carry the filer's details.
        /// </summary>
        public I480_30NewModel Form { get; set; }

        public string EIN { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Postal and physical addresses are kept separately, so either may be null when only one
        /// is known.
        /// </summary>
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

        public Preparer Preparer { get; set; }
        public string Year { get; set; }
        /// <summary>
        /// A flag for whether a print date goes on the form; FormDate below is nullable and may
        /// stay unset.
        /// </summary>
        public bool SetupPrintDateOnForms { get; set; }
        public bool HasWatermark { get; set; }

        public DateTime? FormDate { get; set; }
    }

    /// <summary>
    /// Same shape as I480_30Pdf, with an I480_6B1NewModel and without ContactPhone or Preparer.
    /// </summary>
    public class I480_6B1Pdf
    {
        public I480_6B1NewModel Form { get; set; }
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
        public string Title { get; set; }
        public string Year { get; set; }
        public bool SetupPrintDateOnForms { get; set; }
        public bool HasWatermark { get; set; }
        public DateTime? FormDate { get; set; }
    }
}
