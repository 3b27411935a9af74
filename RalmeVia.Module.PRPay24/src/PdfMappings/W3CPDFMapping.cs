/*
 * Builds the field map for a W-3C PDF from a W3CPdf input. It adds an optional sample watermark,
 * employer identity, a kind-of-payer checkbox, _O, _C and _D columns of wage, tax and tip figures,
 * contact details, a credit line and an optional print date. Each call fills one new
 * MapDefinitions and changes nothing outside it.
 */
namespace RalmeVia.Module.PRPay24.PdfMappings
{
    using System;

    using global::RalmeVia.Module.PRPay24.PdfMappings.Entities;

    using PdfEngine;

    using Utils.Extensions;

    internal static class W3CPdfMapping
    {
        public static MapDefinitions GetMaps(W3CPdf pdf)
        {
            MapDefinitions maps = new MapDefinitions();

            // Unlike the W-2 mapping, the watermark here depends only on ForceWatermark and never
            // on a confirmation number.
            if (pdf.ForceWatermark)
            {
                maps.Add("_SAMPLE", "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE");
            }

            maps
                .Add("YEAR", pdf.Year)
                .Add("COMPANY", pdf.EmployerName)
                .Add("ADDRESS", pdf.EmployerAddress1)
                .Add("ADDRESS2", pdf.EmployerAddress2)
                .Add("COMPANYCSZ", pdf.EmployerCityStateZip)
                .Add("NO_W2", pdf.NumberOfW2.ToString())
                ;
            // At most one payer checkbox is set. "R", "A", "F" and "H" each map to one field, and
            // any other code, including null, sets none. There is no "Q" case here, unlike
            // W3PdfMapping.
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
            }
            // The sick-pay flag is passed through as is, so a false value is added too. The EIN
            // goes through ToEIN. Phone and fax are formatted only when not null; otherwise null
            // is added. Each _O, _C and _D field takes the property with the same suffix.
            maps
                .AddCheckbox("3RDPARTYSICKPAYIND", pdf.ThirdPartySickIndicator)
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
                .Add("_NORRARA", "NorraRa, Inc (www.norrara.com)")
            ;
            // DATE uses the local clock at mapping time. In a .NET custom format the slash is the
            // current culture's date separator, so it may not print as '/'.
            if (pdf.PrintSystemDate)
            {
                maps.Add("DATE", DateTime.Now.ToString("MM/dd/yyyy"));
            }
            ;

            return maps;
        }
    }
}
