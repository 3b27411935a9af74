/*
 * Builds the named entries for a Form 941 Schedule B: the watermark or e-file text, quarter
 * checkboxes, EIN, company name, year, the grand total, then every daily amount and monthly total
 * from ScheduleB.Months.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    public class IRS941ScheduleBPdfMapping
    {
        /// <summary>
        /// Create the maps.
        /// </summary>
        /// <param name="pdf">The pdf.</param>
        /// <returns>MapDefinitions</returns>
        public static MapDefinitions GetMaps(IRS941ScheduleBPdf pdf)
        {
            var maps = new MapDefinitions();

            maps.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.eFileMessage);

            maps.AddCheckbox("QUARTER1", pdf.TaxReport.Quarter == 1);
            maps.AddCheckbox("QUARTER2", pdf.TaxReport.Quarter == 2);
            maps.AddCheckbox("QUARTER3", pdf.TaxReport.Quarter == 3);
            maps.AddCheckbox("QUARTER4", pdf.TaxReport.Quarter == 4);

            maps.AddSplitString("EID", pdf.TaxReport.CompanyInformation.EIN, 1);
            maps.Add("COMPANY", pdf.TaxReport.CompanyInformation.CompanyName);
            maps.Add("YEAR", pdf.TaxReport.Year.ToString());

            maps.AddSplitMoney("TOTAL", pdf.TaxReport.ScheduleB.MonthTotal);

            for (var i = 0; i < pdf.TaxReport.ScheduleB.Months.Length; i++)
            {
                for (var j = 0; j < pdf.TaxReport.ScheduleB.Months[i].Amounts.Length; j++)
                {
                    // The key is "M", then the 1-based month index, then the 1-based position as
                    // two digits. For example, i = 1 and j = 8 give "M209". The number of
                    // positions follows each month's Amounts length.
                    maps.AddSplitMoney($"M{i + 1}{(j + 1):00}", pdf.TaxReport.ScheduleB.Months[i].Amounts[j]);
                }
                maps.AddSplitMoney($"M{i + 1}TOTAL", pdf.TaxReport.ScheduleB.Months[i].Total);
            }


            return maps;
        }
    }
}
