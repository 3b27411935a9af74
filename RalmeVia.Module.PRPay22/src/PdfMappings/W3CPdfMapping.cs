/*
 * Turns a W3CPdf model into PDF field mappings: a MapDefinitions builder collects form field names
 * with their values, checkbox states and optional extras, and GetMaps returns it. It only reads
 * the model and keeps no state between calls.
 */
using PdfEngine;
using System;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class W3CPdfMapping
    {
        public static MapDefinitions GetMaps(W3CPdf pdf)
        {
            // Here is where we map an object of type W3CPdf with all the info to fill the PDF form.
            var maps = new MapDefinitions();
            // The sample watermark is added first, ahead of every other field, and only when
            // ForceWatermark is true.
            if (pdf.ForceWatermark)
                maps.Add("_SAMPLE", "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE");

            maps.Add("YEAR", pdf.Year)
                .Add("COMPANY", pdf.EmployerName)
                .Add("ADDRESS", pdf.EmployerAddress1)
                .Add("ADDRESS2", pdf.EmployerAddress2)
                .Add("COMPANYCSZ", pdf.EmployerCityStateZip)
                .Add("NO_W2", pdf.NumberOfW2.ToString());
            // Case-sensitive match on a one-letter code: "R" ticks KOP_941, "A" KOP_943, "F"
            // KOP_944, "H" KOP_HOUSEHOLD; at most one box is set.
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

                // Any other value, including null or a lowercase letter, leaves every
                // kind-of-payer box unticked; unlike W3PdfMapping there is no "Q" case here.
                default:
                    break;
            }
            // The sick-pay checkbox is always written with the flag as its state, so false is
            // mapped explicitly rather than omitted.
            maps.AddCheckbox("3RDPARTYSICKPAYIND", pdf.ThirdPartySickIndicator)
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
            .Add("PHONE", pdf.ContactPhone?.PhoneFormat()).Add("FAX", pdf.ContactFax?.PhoneFormat())
            .Add("EMAIL", pdf.ContactEmail)
            .Add("SIGN_TITLE", pdf.ContactTitle)
            .Add("_NORRARA", "Sample Payroll, Inc (www.payroll.example)");

            // Uses the local clock at mapping time in month/day/year form, so the fifth of March
            // becomes 03/05 followed by the four-digit year; without the flag the DATE field is
            // not mapped.
            if (pdf.PrintSystemDate)
                maps.Add("DATE", DateTime.Now.ToString("MM/dd/yyyy"));

            return maps;
        }

    }
}
