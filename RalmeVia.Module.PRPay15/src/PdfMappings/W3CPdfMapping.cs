/*
 * Builds the field map for an employer-level correction form from a W3CPdf. It covers the employer
 * header, payer-kind checkboxes, original, corrected and difference triples for social security
 * and Medicare figures, and contact details. Only the EIN and the phone and fax numbers are
 * reformatted here, and the triples pass through exactly as given.
 */
using PdfEngine;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    internal static class W3CPdfMapping
    {
        #region Methods

        /// <summary>
        /// The watermark depends only on ForceWatermark, not on any confirmation number. Each
        /// payer-kind box is checked only when KindOfPayer equals its letter exactly, with a
        /// case-sensitive comparison. For example, "R" checks KOP_941, while any other value,
        /// including null or "r", leaves all four boxes unchecked.
        /// </summary>
        public static MapDefinitions GetMaps(W3CPdf pdf)
        {
            // DATE prints today's local date as MM/dd/yyyy only when PrintSystemDate is set. Phone
            // and fax are formatted only when not blank and are otherwise empty, whereas
            // EmployerEIN goes to ToEIN with no such guard.
            return new MapDefinitions()
                .Add("_SAMPLE", pdf.ForceWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("YEAR", pdf.Year)
                .Add("COMPANY", pdf.EmployerName)
                .Add("ADDRESS", pdf.EmployerAddress1)
                .Add("ADDRESS2", pdf.EmployerAddress2)
                .Add("COMPANYCSZ", pdf.EmployerCityStateZip)
                .Add("NO_W2", pdf.NumberOfW2.ToString())
                .AddCheckbox("KOP_941", pdf.KindOfPayer == "R")
                .AddCheckbox("KOP_943", pdf.KindOfPayer == "A")
                .AddCheckbox("KOP_944", pdf.KindOfPayer == "F")
                .AddCheckbox("KOP_HOUSEHOLD", pdf.KindOfPayer == "H")
                .AddCheckbox("3RDPARTYSICKPAYIND", pdf.ThirdPartySickIndicator)
                .Add("DATE", pdf.PrintSystemDate ? System.DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
                .Add("EIN", pdf.EmployerEIN.ToEIN())

                .Add("SSWAGES_O", pdf.SSWagesO).Add("SSWAGES_C", pdf.SSWagesC).Add("SSWAGES_D", pdf.SSWagesD)
                .Add("SSTAX_O", pdf.SSWithholdingO).Add("SSTAX_C", pdf.SSWithholdingC).Add("SSTAX_D", pdf.SSWithholdingD)
                .Add("MCWAGES_O", pdf.MedicareWagesO).Add("MCWAGES_C", pdf.MedicareWagesC).Add("MCWAGES_D", pdf.MedicareWagesD)
                .Add("MCTAX_O", pdf.MCWithheldO).Add("MCTAX_C", pdf.MCWithheldC).Add("MCTAX_D", pdf.MCWithheldD)
                .Add("SSTIPS_O", pdf.SocialSecurityTipsO).Add("SSTIPS_C", pdf.SocialSecurityTipsC).Add("SSTIPS_D", pdf.SocialSecurityTipsD)
                .Add("UNCSSTIPS_O", pdf.UncollectedSSTipsO).Add("UNCSSTIPS_C", pdf.UncollectedSSTipsC).Add("UNCSSTIPS_D", pdf.UncollectedSSTipsD)
                .Add("UNCMCTIPS_O", pdf.UncollectedMCTipsO).Add("UNCMCTIPS_C", pdf.UncollectedMCTipsC).Add("UNCMCTIPS_D", pdf.UncollectedMCTipsD)
                .Add("CONTACTNAME", pdf.ContactName)
                .Add("PHONE", !string.IsNullOrWhiteSpace(pdf.ContactPhone) ? pdf.ContactPhone.PhoneFormat() : string.Empty)
                .Add("FAX", !string.IsNullOrWhiteSpace(pdf.ContactFax) ? pdf.ContactFax.PhoneFormat() : string.Empty)
                .Add("EMAIL", pdf.ContactEmail)
                .Add("SIGN_TITLE", pdf.ContactTitle)
                .Add("_NORRARA", "Sample Payroll Vendor, Inc (www.payroll-vendor.example)");
        }

        #endregion Methods
    }
}
