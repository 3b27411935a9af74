/*
 * Builds the field map for an employer-level annual summary from a W3Pdf. It covers payer-kind
 * checkboxes, the W-2 count, employer and contact details, and summed wage and tax totals. The
 * EINs, phone and fax are reformatted, and every total passes through unchanged, so W3Pdf has to
 * hold them as display-ready values.
 */
using PdfEngine;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    internal static class W3PdfMapping
    {
        #region Methods

        /// <summary>
        /// The watermark depends only on ForceWatermark. The five payer-kind boxes each compare
        /// KindOfPayer to one letter with case-sensitive equality, so at most one box is checked.
        /// "Q" checks KOP_MEDICARE, and an unknown or null value checks none.
        /// </summary>
        public static MapDefinitions GetMaps(W3Pdf pdf)
        {
            // OTHEREID, PHONE and FAX are formatted only when their source is not blank, and
            // otherwise print empty. EID always goes through ToEIN. EFILECONFIRMATION is printed
            // as given and has no effect on the watermark.
            return new MapDefinitions()
                .Add("_SAMPLE", pdf.ForceWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .AddCheckbox("KOP_941", pdf.KindOfPayer == "R")
                .AddCheckbox("KOP_943", pdf.KindOfPayer == "A")
                .AddCheckbox("KOP_944", pdf.KindOfPayer == "F")
                .AddCheckbox("KOP_HOUSEHOLD", pdf.KindOfPayer == "H")
                .AddCheckbox("KOP_MEDICARE", pdf.KindOfPayer == "Q")
                .AddCheckbox("3RDPARTYSICKPAYIND", pdf.ThirdPartySickIndicator)
                .Add("DATE", pdf.PrintSystemDate ? System.DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
                .Add("NO_W2", pdf.NumberOfW2.ToString())
                .Add("EID", pdf.EmployerEIN.ToEIN())
                .Add("COMPANY", pdf.EmployerName)
                .Add("ADDRESS", pdf.EmployerAddress1)
                .Add("ADDRESS2", pdf.EmployerAddress2)
                .Add("COMPANYCSZ", pdf.EmployerCityStateZip)
                .Add("OTHEREID", !string.IsNullOrWhiteSpace(pdf.EmployerOtherEin) ? pdf.EmployerOtherEin.ToEIN() : string.Empty)
                .Add("CONTACTNAME", pdf.ContactName)
                .Add("SIGN_TITLE", pdf.ContactTitle)
                .Add("PHONE", !string.IsNullOrWhiteSpace(pdf.ContactPhone) ? pdf.ContactPhone.PhoneFormat() : string.Empty)
                .Add("FAX", !string.IsNullOrWhiteSpace(pdf.ContactFax) ? pdf.ContactFax.PhoneFormat() : string.Empty)
                .Add("EMAIL", pdf.ContactEmail)
                .Add("_WAGES8", pdf.Wages)
                .Add("_COMMISSIONS9", pdf.Commissions)
                .Add("_ALLOWANCES10", pdf.Allowances)
                .Add("_TIPS11", pdf.Tips)
                .Add("_TOTAL12", pdf.Total)
                .Add("_REIMBURSEDEXP13", pdf.Reimbursement)
                .Add("_TAXWITHHELD14", pdf.Withholding)
                .Add("_RETIREMENTFUND15", pdf.Retirement)
                .Add("_CODACONTRIBUTIONS16", pdf.Coda)
                .Add("_SOCSECWAGES18", pdf.SocialSecurityWages)
                .Add("_SOCSECWITHHELD19", pdf.SSWithholding)
                .Add("_MEDICAREWAGES20", pdf.MedicareWages)
                .Add("_MEDICAREWITHHELD21", pdf.MCWithheld)
                .Add("_SOCSECTIPS22", pdf.SocialSecurityTips)
                .Add("_UNCOLLECTEDSSTIPS23", pdf.UncollectedSSTips)
                .Add("_UNCOLLECTEDMEDTIPS24", pdf.UncollectedMCTips)
                .Add("EFILECONFIRMATION", pdf.EFileConfirmationNumber)
                .Add("_NORRARA", "Sample Payroll Vendor, Inc (www.payroll-vendor.example)");
        }

        #endregion Methods
    }
}
