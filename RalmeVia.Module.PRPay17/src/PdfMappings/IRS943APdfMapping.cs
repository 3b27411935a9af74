/*
 * Builds the field map for an IRS 943-A PDF. It fills a watermark and header fields, then one
 * money field per day of each month, month totals and a year total. All money fields use the
 * "#,##0.00" format.
 */
using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using System;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    internal static class IRS943APdfMapping
    {
        public static MapDefinitions GetMaps(IRS943_APdf pdf)
        {
            var maps = new MapDefinitions();

            maps.DefaultMoneyFormat = "#,##0.00";

            // _SAMPLE holds repeated "SAMPLE" text when HasWatermark is set, otherwise
            // WatermarkMessage.
            maps.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.WatermarkMessage)
                .Add("EID", pdf.TaxReturn.CompanyInformation.EIN.ToEIN())
                .Add("COMPANY", pdf.TaxReturn.CompanyInformation.CompanyName.ToUpper())
                .Add("YEAR", pdf.TaxReturn.Year.ToString());

            // Field names follow the "M" + month + two-digit day pattern, so i=1, j=6 gives
            // "M207".
            for (int i = 0; i < pdf.TaxReturn.IRS943A.Months.Length; i++)
            {
                for (int j = 0; j < pdf.TaxReturn.IRS943A.Months[i].Amounts.Length; j++)
                {
                    maps.AddMoney($"M{i + 1}{(j + 1):00}", pdf.TaxReturn.IRS943A.Months[i].Amounts[j]);
                }
                maps.AddMoney($"M{i + 1}TOTAL", pdf.TaxReturn.IRS943A.Months[i].Total);
            }

            maps.AddMoney("TOTAL", pdf.TaxReturn.IRS943A.YearTotal);

            return maps;
        }
    }
}
