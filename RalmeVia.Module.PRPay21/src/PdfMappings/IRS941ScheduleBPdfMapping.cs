/*
 * Maps a tax report onto named Schedule B PDF fields: watermark or e-file text, quarter
 * checkboxes, EIN, company, year and grand total, then per-day amounts and monthly totals, all
 * read from pdf.TaxReport into one returned MapDefinitions.
 */
using PdfEngine;
using RalmeVia.Module.PRPay21.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay21.PdfMappings {
    public class IRS941ScheduleBPdfMapping {
        public static MapDefinitions GetMaps(IRS941ScheduleBPdf pdf) {
            MapDefinitions maps = new MapDefinitions();

            maps
                .Add("_SAMPLE", (pdf.HasWatermark) ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.eFileMessage)
                .AddCheckbox("QUARTER1", pdf.TaxReport.Quarter == 1)
                .AddCheckbox("QUARTER2", pdf.TaxReport.Quarter == 2)
                .AddCheckbox("QUARTER3", pdf.TaxReport.Quarter == 3)
                .AddCheckbox("QUARTER4", pdf.TaxReport.Quarter == 4)
                .AddSplitString("EID", pdf.TaxReport.CompanyInformation.EIN, 1)
                .Add("COMPANY", pdf.TaxReport.CompanyInformation.CompanyName)
                .Add("YEAR", pdf.TaxReport.Year.ToString())
                .AddSplitMoney("TOTAL", pdf.TaxReport.ScheduleB.MonthTotal, "DEC", 2)
            ;

            for (int m = 0; m < pdf.TaxReport.ScheduleB.Months.Length; m++) {
                for (int d = 0; d < pdf.TaxReport.ScheduleB.Months[m].Amounts.Length; d++) {
                    // Day field names join the one-based month with a two-digit day, so m = 0 and
                    // d = 4 yields "M105"; the loops cover as many months and days as the arrays
                    // hold.
                    maps.AddSplitMoney(string.Format("M{0}{1:00}", m + 1, d + 1), pdf.TaxReport.ScheduleB.Months[m].Amounts[d], "DEC", 2);
                }

                maps.AddSplitMoney(string.Format("M{0}TOTAL", m + 1), pdf.TaxReport.ScheduleB.Months[m].Total, "DEC", 2);
            }

            return maps;
        }
    }
}
