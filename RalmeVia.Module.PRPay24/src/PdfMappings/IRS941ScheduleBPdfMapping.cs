/*
 * Builds the PDF field map for a 941 Schedule B. It adds the header fields, then one money field
 * per daily amount and a total per month. Field names are derived from the month and day indexes.
 */
using PdfEngine;
using RalmeVia.Module.PRPay24.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay24.PdfMappings
{
    public class IRS941ScheduleBPdfMapping
    {
        public static MapDefinitions GetMaps(IRS941ScheduleBPdf pdf)
        {
            MapDefinitions maps = new MapDefinitions();

            maps.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.eFileMessage)
                .AddCheckbox("QUARTER1", pdf.TaxReport.Quarter == 1)
                .AddCheckbox("QUARTER2", pdf.TaxReport.Quarter == 2)
                .AddCheckbox("QUARTER3", pdf.TaxReport.Quarter == 3)
                .AddCheckbox("QUARTER4", pdf.TaxReport.Quarter == 4)

                .AddSplitString("EID", pdf.TaxReport.CompanyInformation.EIN)
                .Add("COMPANY", pdf.TaxReport.CompanyInformation.CompanyName)
                .Add("YEAR", pdf.TaxReport.Year.ToString())
                .AddSplitMoney("TOTAL", pdf.TaxReport.ScheduleB.MonthTotal);
            // Loops over however many months and daily amounts the schedule holds, turning the
            // 0-based indexes into 1-based numbers in the field names.
            for (int m = 0; m < pdf.TaxReport.ScheduleB.Months.Length; m++)
            {
                for (int d = 0; d < pdf.TaxReport.ScheduleB.Months[m].Amounts.Length; d++)
                {
                    // Month index 0 and day index 4 give M105, and month index 1 and day index 11
                    // give M212, because the day is zero-padded to two digits.
                    maps.AddSplitMoney(string.Format("M{0}{1:00}", m + 1, d + 1), pdf.TaxReport.ScheduleB.Months[m].Amounts[d]);
                }
                maps.AddSplitMoney(string.Format("M{0}TOTAL", m + 1), pdf.TaxReport.ScheduleB.Months[m].Total);
            }

            return maps;
        }
    }
}
