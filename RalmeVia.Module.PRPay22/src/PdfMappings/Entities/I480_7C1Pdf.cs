#region

using System;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.I480;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Summary holder for a 480.7C1. Figures come from the Form model, and the filer details come
    /// from the flat fields.
    /// </summary>
    public class I480_7C1Pdf
    {
        public I480_7C1NewModel Form { get; set; }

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

        /// <summary>
        /// FormDate is printed only when this flag is true.
        /// </summary>
        public bool SetupPrintDateOnForms { get; set; }

        /// <summary>
        /// Named HasWatermark on summary forms, and PrintWatermark on the per-recipient forms.
        /// </summary>
        public bool HasWatermark { get; set; }

        /// <summary>
        ///     If SetupPrintDateOnForms is "True" this value will be printed on the form.
        /// </summary>
        public DateTime? FormDate { get; set; }
    }
}
