/*
 * Builds the field map for a 941 Schedule B. It adds the header fields and the overall MonthTotal
 * first. A nested loop then adds one money field per entry in each month's Amounts, plus a total
 * field per month, with keys generated from the loop indexes.
 */
using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    public class IRS941ScheduleBPdfMapping
    {
        public static MapDefinitions GetMaps(IRS941ScheduleBPdf pdf)
        {
            var maps = new MapDefinitions();

            maps.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.eFileMessage)
                .AddCheckbox("QUARTER1", (pdf.TaxReport.Quarter == 1))
                .AddCheckbox("QUARTER2", (pdf.TaxReport.Quarter == 2))
                .AddCheckbox("QUARTER3", (pdf.TaxReport.Quarter == 3))
                .AddCheckbox("QUARTER4", (pdf.TaxReport.Quarter == 4))
                .AddSplitString("EID", pdf.TaxReport.CompanyInformation.EIN, 1)
                .Add("COMPANY", pdf.TaxReport.CompanyInformation.CompanyName)
                .Add("YEAR", pdf.TaxReport.Year.ToString())
                .AddSplitMoney("TOTAL", pdf.TaxReport.ScheduleB.MonthTotal);

            for (int i = 0; i < pdf.TaxReport.ScheduleB.Months.Length; i++)
            {
                // Keys are 1-based and the amount index is padded to two digits, so month i=0 with
                // amount j=4 gives "M105", and the third month's total is "M3TOTAL". Counts follow
                // the Months and Amounts array lengths.
                for (int j = 0; j < pdf.TaxReport.ScheduleB.Months[i].Amounts.Length; j++)
                    maps.AddSplitMoney(string.Format("M{0}{1:00}", (i + 1), (j + 1)),
                        pdf.TaxReport.ScheduleB.Months[i].Amounts[j]);

                maps.AddSplitMoney(string.Format("M{0}TOTAL", (i + 1)), pdf.TaxReport.ScheduleB.Months[i].Total);
            }

            return maps;
        }
        

    }
}
