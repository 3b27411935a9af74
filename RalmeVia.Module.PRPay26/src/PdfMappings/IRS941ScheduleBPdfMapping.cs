/*
 * Builds the field map for a monthly liability schedule. It fills header fields and the overall
 * total, then adds one split-money field per day of each month followed by that month's total,
 * with keys built from loop indices.
 */
using PdfEngine;
using RalmeVia.Models.Entity;
using RalmeVia.Module.PRPay26.Data.Entities;
using RalmeVia.Module.PRPay26.Data.Report;
using RalmeVia.Module.PRPay26.Data.Enums;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay26.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay26.PdfMappings
{
    public class IRS941ScheduleBPdfMapping
    {
        public static MapDefinitions GetMaps(IRS941ScheduleBPdf pdf)
        {
            MapDefinitions md = new MapDefinitions();
            md.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.eFileMessage);
            md.AddCheckbox("QUARTER1", pdf.TaxReport.Quarter == 1)
                .AddCheckbox("QUARTER2", pdf.TaxReport.Quarter == 2)
                .AddCheckbox("QUARTER3", pdf.TaxReport.Quarter == 3)
                .AddCheckbox("QUARTER4", pdf.TaxReport.Quarter == 4)
                .AddSplitString("EID", pdf.TaxReport.CompanyInformation.EIN, 1)
                .Add("COMPANY", pdf.TaxReport.CompanyInformation.CompanyName)
                .Add("YEAR", pdf.TaxReport.Year.ToString())
                .AddSplitMoney("TOTAL", pdf.TaxReport.ScheduleB.MonthTotal, moneyFormat: "DEC");

            // The number of months comes from the array length, not a fixed three.
            for (int m = 0; m < pdf.TaxReport.ScheduleB.Months.Length; m++)
            {
                    for (int d = 0; d < pdf.TaxReport.ScheduleB.Months[m].Amounts.Length; d++)
                    {
                        // Indices become 1-based and the day is zero-padded, so m=0, d=4 gives
                        // "M105" and m=2, d=30 gives "M331". Each generated key needs a matching
                        // PDF field.
                        md.AddSplitMoney(string.Format("M{0}{1:00}", (m + 1), (d + 1)), pdf.TaxReport.ScheduleB.Months[m].Amounts[d], moneyFormat: "DEC");
                    }

                // The month total comes from Total on the data, not from summing the day amounts
                // here.
                md.AddSplitMoney(string.Format("M{0}TOTAL", (m + 1)), pdf.TaxReport.ScheduleB.Months[m].Total, moneyFormat: "DEC");
            }

            return md;
        }
    }
}
