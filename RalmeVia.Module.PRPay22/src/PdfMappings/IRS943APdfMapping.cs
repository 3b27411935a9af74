/*
 * Builds the field map for a yearly schedule PDF: watermark, formatted EIN, upper-cased company
 * name and year, then each monthly amount, monthly total and the year total as money fields.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class IRS943APdfMapping
    {
        public static MapDefinitions GetMaps(IRS943_APdf pdf)
        {
            var maps = new MapDefinitions();
            // In .NET notation "#,##0.00" renders 1234.5 as "1,234.50".
            maps.DefaultMoneyFormat = "#,##0.00";
            // With HasWatermark set, _SAMPLE gets the repeated word SAMPLE; otherwise it gets
            // WatermarkMessage.
            maps.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.WatermarkMessage)
                .Add("EID", pdf.TaxReturn.CompanyInformation.EIN.ToEIN())
                .Add("COMPANY", pdf.TaxReturn.CompanyInformation.CompanyName.ToUpper())
                .Add("YEAR", pdf.TaxReturn.Year.ToString());

            //For para colocar los montos totales
            for (var i = 0; i < pdf.TaxReturn.IRS943A.Months.Length; i++)
            {
                // Months are read without null checks, and Months[0].Amounts[11] fills "M112".
                for (var x = 0; x < pdf.TaxReturn.IRS943A.Months[i].Amounts.Length; x++)
                {
                    maps.AddMoney($"M{i + 1}{x + 1:00}", pdf.TaxReturn.IRS943A.Months[i].Amounts[x]);
                }

                maps.AddMoney($"M{i + 1}TOTAL", pdf.TaxReturn.IRS943A.Months[i].Total);
            }

            maps.AddMoney("TOTAL", pdf.TaxReturn.IRS943A.YearTotal);
            return maps;
        }
    }
}
