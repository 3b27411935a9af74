/*
 * Builds the field-name-to-value map that fills a signature-authorization PDF for a 940 or 941
 * filing. Company identity, the form-type checkboxes and signer details are always added. Period
 * fields and line amounts are added only for the form flags that are set.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    public class Form8879PdfMapping
    {
        public static MapDefinitions GetMaps(Form8879Pdf pdf)
        {
            MapDefinitions md = new MapDefinitions();
            // Under .NET custom numeric formatting this pattern turns 1234.5 into 1,234.50.
            md.DefaultMoneyFormat = @"#,##0.00";

            md.Add("Year", pdf.Year)
              .Add("CompanyName", pdf.CompanyName)
              .Add("EIN", pdf.Ein.ToEIN())
              .AddCheckbox("IsForm940", pdf.Is940Form)
              .AddCheckbox("IsForm941", pdf.Is941Form)
              .Add("SignaturePIN", pdf.SignatureInfo.SignaturePin)
              .Add("SignatureDate", pdf.SignatureInfo.SignatureDate.HasValue ? pdf.SignatureInfo.SignatureDate.Value.ToString("MM/dd/yyyy") : "")
              .Add("NameAndTitle", pdf.SignatureInfo.SignatureName + ", " + pdf.SignatureInfo.SignatureTitle)
              .Add("PractitionerPIN", pdf.SignatureInfo.Efin + pdf.SignatureInfo.PractitionerPin);

            if(pdf.Is940Form)
            {
              md.Add("From", pdf.Get940FromField())
                .Add("To", pdf.Get940ToField())
                .AddMoney("Line1B", pdf.Line1B)
                .AddMoney("Line1C", pdf.Line1C);
            }

            if(pdf.Is941Form)
            {
              md.Add("From", pdf.Get941FromField())
                .Add("To", pdf.Get941ToField())
                .AddMoney("Line2B", pdf.Line2B)
                .AddMoney("Line2C", pdf.Line2C);
            }

            return md;
        }
    }
}
