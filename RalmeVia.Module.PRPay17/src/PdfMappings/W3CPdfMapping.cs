/*
 * Builds the field map for a W3CPdf summary: employer identity, a kind-of-payer checkbox, the
 * third-party sick pay checkbox, original, corrected and difference triples for Social Security
 * and Medicare totals, and contact details. Unlike the W-2 style mappings, the watermark depends
 * only on ForceWatermark, not on an e-file confirmation number. The print date is added only on
 * request and uses month-first formatting.
 */
using System;
using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    internal static class W3CPdfMapping
    {
        public static MapDefinitions GetMaps(W3CPdf pdf)
        {
            var m = new MapDefinitions();

            // No confirmation number is checked here, so an unforced form never gets the sample
            // text.
            if (pdf.ForceWatermark)
            {
                m.Add("_SAMPLE", "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE");
            }

            // NumberOfW2 is turned into text with the current culture's default formatting.
            m.Add("YEAR", pdf.Year)
            .Add("COMPANY", pdf.EmployerName)
            .Add("ADDRESS", pdf.EmployerAddress1)
            .Add("ADDRESS2", pdf.EmployerAddress2)
            .Add("COMPANYCSZ", pdf.EmployerCityStateZip)
            .Add("NO_W2", pdf.NumberOfW2.ToString());

            // Exactly one payer checkbox is added for each of the four codes; any other value,
            // including null, matches no case, and no payer box is added.
            switch (pdf.KindOfPayer)
            {
                case "R": m.AddCheckbox("KOP_941", true); break;
                case "A": m.AddCheckbox("KOP_943", true); break;
                case "F": m.AddCheckbox("KOP_944", true); break;
                case "H": m.AddCheckbox("KOP_HOUSEHOLD", true); break;
            }

            m.AddCheckbox("3RDPARTYSICKPAYIND", pdf.ThirdPartySickIndicator)
            .Add("EIN", pdf.EmployerEIN.ToEIN())
            .Add("SSWAGES_O", pdf.SSWagesO)
            .Add("SSWAGES_C", pdf.SSWagesC)
            .Add("SSWAGES_D", pdf.SSWagesD)
            .Add("SSTAX_O", pdf.SSWithholdingO)
            .Add("SSTAX_C", pdf.SSWithholdingC)
            .Add("SSTAX_D", pdf.SSWithholdingD)
            .Add("MCWAGES_O", pdf.MedicareWagesO)
            .Add("MCWAGES_C", pdf.MedicareWagesC)
            .Add("MCWAGES_D", pdf.MedicareWagesD)
            .Add("MCTAX_O", pdf.MCWithheldO)
            .Add("MCTAX_C", pdf.MCWithheldC)
            .Add("MCTAX_D", pdf.MCWithheldD)
            .Add("SSTIPS_O", pdf.SocialSecurityTipsO)
            .Add("SSTIPS_C", pdf.SocialSecurityTipsC)
            .Add("SSTIPS_D", pdf.SocialSecurityTipsD)
            .Add("UNCSSTIPS_O", pdf.UncollectedSSTipsO)
            .Add("UNCSSTIPS_C", pdf.UncollectedSSTipsC)
            .Add("UNCSSTIPS_D", pdf.UncollectedSSTipsD)
            .Add("UNCMCTIPS_O", pdf.UncollectedMCTipsO)
            .Add("UNCMCTIPS_C", pdf.UncollectedMCTipsC)
            .Add("UNCMCTIPS_D", pdf.UncollectedMCTipsD)
            .Add("CONTACTNAME", pdf.ContactName)
            .Add("PHONE", pdf.ContactPhone?.PhoneFormat())
            .Add("FAX", pdf.ContactFax?.PhoneFormat())
            .Add("EMAIL", pdf.ContactEmail)
            .Add("SIGN_TITLE", pdf.ContactTitle)
            .Add("_NORRARA", "Vendor Software, Inc (www.vendor.example)");

            // The date uses month/day/year, e.g. 07/04/2024 style, while the correction form signs
            // with day-month-year; both use the local clock at the time of mapping.
            if (pdf.PrintSystemDate)
            {
                m.Add("DATE", DateTime.Now.ToString("MM/dd/yyyy"));
            }

            return m;
        }
    }
}
