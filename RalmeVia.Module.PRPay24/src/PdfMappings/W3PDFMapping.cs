/*
 * Builds the field map for a W-3 PDF from a W3Pdf input. It adds employer and contact fields,
 * numbered total fields, the e-file confirmation number and a credit line. After those come the
 * optional watermark, print date and payer and sick-pay checkboxes, all in one new MapDefinitions
 * per call.
 */
namespace RalmeVia.Module.PRPay24.PdfMappings
{
    using System;

    using global::RalmeVia.Module.PRPay24.PdfMappings.Entities;

    using PdfEngine;

    using Utils.Extensions;

    internal static class W3PdfMapping
    {
        public static MapDefinitions GetMaps(W3Pdf pdf)
        {
            MapDefinitions maps = new MapDefinitions();
            ;
            // NumberOfW2 is turned into text with its default ToString. Both the main and the
            // other EIN go through ToEIN, and phone and fax are formatted only when not null. The
            // underscore field names end with a number after the item name, such as _WAGES8.
            maps
                .Add("NO_W2", pdf.NumberOfW2.ToString())
                .Add("EID", pdf.EmployerEIN.ToEIN())
                .Add("COMPANY", pdf.EmployerName)
                .Add("ADDRESS", pdf.EmployerAddress1)
                .Add("ADDRESS2", pdf.EmployerAddress2)
                .Add("COMPANYCSZ", pdf.EmployerCityStateZip)
                .Add("OTHEREID", pdf.EmployerOtherEin.ToEIN())
                .Add("CONTACTNAME", pdf.ContactName)
                .Add("SIGN_TITLE", pdf.ContactTitle)
                .Add("PHONE", pdf.ContactPhone?.PhoneFormat())
                .Add("FAX", pdf.ContactFax?.PhoneFormat())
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
                .Add("_NORRARA", "NorraRa, Inc (www.norrara.com)")
            ;
            // The watermark depends only on ForceWatermark and is added after the data fields,
            // whereas the W-2 and W-3C mappings add it first.
            if (pdf.ForceWatermark)
            {
                maps.Add("_SAMPLE", "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE");
            }

            // Same local-clock date as in W3CPdfMapping, so the slash also follows the current
            // culture's separator.
            if (pdf.PrintSystemDate)
            {
                maps.Add("DATE", DateTime.Now.ToString("MM/dd/yyyy"));
            }
            ;
            // Same payer codes as W3CPdfMapping, plus "Q" for KOP_MEDICARE. Unknown or null codes
            // set no checkbox.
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
                case "Q":
                    maps.AddCheckbox("KOP_MEDICARE", true);
                    break;
            }
            // The sick-pay checkbox is added only when true. With false the field is left out of
            // the map, whereas W3CPdfMapping adds it with a false value.
            if (pdf.ThirdPartySickIndicator)
            {
                maps.AddCheckbox("3RDPARTYSICKPAYIND", true);
            }

            return maps;
        }
    }
}
