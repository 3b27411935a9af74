/*
 * Builds the field mappings for a W3Pdf model: all text fields and amounts go in one fluent chain,
 * then the optional watermark, system date and checkboxes are added according to the model's
 * flags, and the builder is returned. Nothing is kept between calls.
 */
using PdfEngine;
using System;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class W3PdfMapping
    {
        public static MapDefinitions GetMaps(W3Pdf pdf)
        {
            // Here is where we map an object of type W3Pdf with all the info to fill the PDF form.
            var maps = new MapDefinitions();

            // Amounts pass through as the strings the model already holds; only the W-2 count, the
            // two EINs and the phone and fax numbers are converted here, the phones only when not
            // null.
            maps.Add("NO_W2", pdf.NumberOfW2.ToString())
                .Add("EID", pdf.EmployerEIN.ToEIN())
                .Add("COMPANY", pdf.EmployerName)
                .Add("ADDRESS", pdf.EmployerAddress1)
                .Add("ADDRESS2", pdf.EmployerAddress2)
                .Add("COMPANYCSZ", pdf.EmployerCityStateZip)
                .Add("OTHEREID", pdf.EmployerOtherEin.ToEIN())
                .Add("CONTACTNAME", pdf.ContactName)
                .Add("SIGN_TITLE", pdf.ContactTitle)
                .Add("PHONE", pdf.ContactPhone?.PhoneFormat()).Add("FAX", pdf.ContactFax?.PhoneFormat())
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
                .Add("_NORRARA", "Sample Payroll, Inc (www.payroll.example)");

            // Here the watermark is added after the regular fields, the reverse of the order in
            // W3CPdfMapping.
            if (pdf.ForceWatermark)
                maps.Add("_SAMPLE", "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE");
            // DATE uses the local clock in MM/dd/yyyy form and is left unmapped when
            // PrintSystemDate is false.
            if (pdf.PrintSystemDate)
                maps.Add("DATE", DateTime.Now.ToString("MM/dd/yyyy"));
            // Only an exact uppercase code ticks a box, and at most one box is ticked; null or any
            // unlisted value falls to default and ticks none.
            switch (pdf.KindOfPayer)
            {
                case "R":
                    maps.AddCheckbox("KOP_941", true);
                    break;
                case "A":
                    maps.AddCheckbox("KOP_943", true);
                    break;
                case "F":
                    maps.AddCheckbox("KOP_944", true);
                    break;
                case "H":
                    maps.AddCheckbox("KOP_HOUSEHOLD", true);
                    break;
                // "Q" ticks KOP_MEDICARE, a case that W3CPdfMapping does not have.
                case "Q":
                    maps.AddCheckbox("KOP_MEDICARE", true);

                    break;
                default:
                    break;
            }
            // Unlike W3CPdfMapping, the sick-pay checkbox is mapped only when true; false leaves
            // the field out instead of setting it unchecked.
            if (pdf.ThirdPartySickIndicator)
                maps.AddCheckbox("3RDPARTYSICKPAYIND", true);

            return maps;
        }

    }
}
