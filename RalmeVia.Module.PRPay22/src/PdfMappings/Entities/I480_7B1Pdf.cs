/*
 * Holds the data for one I480_7B1 PDF, split into two form models, Part1 and Part2, alongside the
 * filer's identity, addresses, codes, contact and print switches. It only stores values and checks
 * nothing.
 */
#region

using System;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.I480;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class I480_7B1Pdf
    {
        /// <summary>
        /// Part1 and Part2 use different model types and are set separately; either may be null if
        /// the caller leaves it unset.
        /// </summary>
        public I480_7B17NewModel Part1 { get; set; }

        public I480_7B17BNewModel Part2 { get; set; }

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

        /// <summary>
        ///     If SetupPrintDateOnForms is "True" this value will be printed on the form.
        /// </summary>
        public DateTime? FormDate { get; set; }
    }
}
