/*
 * Extends a W2C record with employer identity and contact fields, operation start and cease dates,
 * an authorized contact and print flags for a correction PDF.
 */
using System;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Inherits W2C, so every W2C member is available alongside the employer fields added here.
    /// </summary>
    public class W2CPdf : W2C
    {
        public bool ForceWatermark { get; set; }
        public string EmployerAddress1 { get; set; }
        public string EmployerAddress2 { get; set; }
        public string EmployerCityStateZip { get; set; }
        public string EmployerEIN { get; set; }
        public string EmployerName { get; set; }
        public string EmployerPhone { get; set; }
        public string EmployerEmail { get; set; }
        /// <summary>
        /// Both dates are nullable, so a missing cease or start date stays null rather than a
        /// default date.
        /// </summary>
        public DateTime? OperationsCeaseDate { get; set; }
        public DateTime? FirstDateOfOperations { get; set; }
        public string AuthorizedContactName { get; set; }
        public string AuthorizedContactTitle { get; set; }
        /// <summary>
        /// Controls the signature date separately from the forced watermark flag.
        /// </summary>
        public bool PrintSignatureDate { get; set; }
    }
}
