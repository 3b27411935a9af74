/*
 * Turns a Schedule B tax report into named field values for filling a PDF form. One static method
 * reads the report's quarter, company details, year and three months of per-entry amounts, then
 * chains Add, AddCheckbox, AddSplitString and AddSplitMoney calls onto a single MapDefinitions
 * object. Field names follow a fixed pattern: M, the month position 1 to 3, then a two-digit entry
 * number, with TOTAL names for the sums. Nothing is calculated or checked here, so amounts and
 * totals appear exactly as the report holds them.
 */
namespace RalmeVia.Module.PRPay15.PdfMappings {
    using PdfEngine;
    using Entities;
    using RalmeVia.Utils.Extensions;

    /// <summary>
    /// With no access modifier the class is internal, so only code in this assembly can call it. It
    /// holds no fields, so concurrent calls share no state.
    /// </summary>
    static class IRS941ScheduleBPdfMapping {
        /// <summary>
        /// The report, its CompanyInformation and its ScheduleB must all be non-null, or a
        /// dereference in the chain throws a NullReferenceException. Months must have at least
        /// three elements, and each month's Amounts at least 28. Entries 0 to 27 are indexed
        /// without a length check, so a shorter array throws an out-of-range exception part-way
        /// through building the map. Months after the third and amounts after the 31st are never
        /// read and do not reach the form.
        /// </summary>
        public static MapDefinitions GetMaps(IRS941ScheduleBPdf pdf) {
            // A new map is created on every call, so a caller can change or discard the result
            // without affecting later calls.
            var maps = new MapDefinitions();

            // The _SAMPLE field carries either the repeated SAMPLE text or eFileMessage, never
            // both. Exactly one QUARTER box is ticked for a Quarter of 1 to 4, and none for any
            // other value. Field names come from month index plus one, then amount index plus one
            // padded to two digits. For example, Months[1].Amounts[4] fills M205. Entries 28 to 30
            // are guarded by Amounts.Length. With 30 amounts, M129/M129DEC and M130/M130DEC are
            // filled, while M131 and M131DEC get string.Empty. Those entries write the integer
            // part and the two-place decimal part as separate text fields.
            maps.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.eFileMessage)
                .AddCheckbox("QUARTER1", pdf.TaxReport.Quarter == 1)
                .AddCheckbox("QUARTER2", pdf.TaxReport.Quarter == 2)
                .AddCheckbox("QUARTER3", pdf.TaxReport.Quarter == 3)
                .AddCheckbox("QUARTER4", pdf.TaxReport.Quarter == 4)
                .AddSplitString("EID", pdf.TaxReport.CompanyInformation.EIN, 1)
                .Add("COMPANY", pdf.TaxReport.CompanyInformation.CompanyName)
                .Add("YEAR", pdf.TaxReport.Year.ToString())
                .AddSplitMoney("M101", pdf.TaxReport.ScheduleB.Months[0].Amounts[0])
                .AddSplitMoney("M102", pdf.TaxReport.ScheduleB.Months[0].Amounts[1])
                .AddSplitMoney("M103", pdf.TaxReport.ScheduleB.Months[0].Amounts[2])
                .AddSplitMoney("M104", pdf.TaxReport.ScheduleB.Months[0].Amounts[3])
                .AddSplitMoney("M105", pdf.TaxReport.ScheduleB.Months[0].Amounts[4])
                .AddSplitMoney("M106", pdf.TaxReport.ScheduleB.Months[0].Amounts[5])
                .AddSplitMoney("M107", pdf.TaxReport.ScheduleB.Months[0].Amounts[6])
                .AddSplitMoney("M108", pdf.TaxReport.ScheduleB.Months[0].Amounts[7])
                .AddSplitMoney("M109", pdf.TaxReport.ScheduleB.Months[0].Amounts[8])
                .AddSplitMoney("M110", pdf.TaxReport.ScheduleB.Months[0].Amounts[9])
                .AddSplitMoney("M111", pdf.TaxReport.ScheduleB.Months[0].Amounts[10])
                .AddSplitMoney("M112", pdf.TaxReport.ScheduleB.Months[0].Amounts[11])
                .AddSplitMoney("M113", pdf.TaxReport.ScheduleB.Months[0].Amounts[12])
                .AddSplitMoney("M114", pdf.TaxReport.ScheduleB.Months[0].Amounts[13])
                .AddSplitMoney("M115", pdf.TaxReport.ScheduleB.Months[0].Amounts[14])
                .AddSplitMoney("M116", pdf.TaxReport.ScheduleB.Months[0].Amounts[15])
                .AddSplitMoney("M117", pdf.TaxReport.ScheduleB.Months[0].Amounts[16])
                .AddSplitMoney("M118", pdf.TaxReport.ScheduleB.Months[0].Amounts[17])
                .AddSplitMoney("M119", pdf.TaxReport.ScheduleB.Months[0].Amounts[18])
                .AddSplitMoney("M120", pdf.TaxReport.ScheduleB.Months[0].Amounts[19])
                .AddSplitMoney("M121", pdf.TaxReport.ScheduleB.Months[0].Amounts[20])
                .AddSplitMoney("M122", pdf.TaxReport.ScheduleB.Months[0].Amounts[21])
                .AddSplitMoney("M123", pdf.TaxReport.ScheduleB.Months[0].Amounts[22])
                .AddSplitMoney("M124", pdf.TaxReport.ScheduleB.Months[0].Amounts[23])
                .AddSplitMoney("M125", pdf.TaxReport.ScheduleB.Months[0].Amounts[24])
                .AddSplitMoney("M126", pdf.TaxReport.ScheduleB.Months[0].Amounts[25])
                .AddSplitMoney("M127", pdf.TaxReport.ScheduleB.Months[0].Amounts[26])
                .AddSplitMoney("M128", pdf.TaxReport.ScheduleB.Months[0].Amounts[27])
                .Add("M129", pdf.TaxReport.ScheduleB.Months[0].Amounts.Length >= 29 ? pdf.TaxReport.ScheduleB.Months[0].Amounts[28].GetIntegerPart() : string.Empty)
                .Add("M129DEC", pdf.TaxReport.ScheduleB.Months[0].Amounts.Length >= 29 ? pdf.TaxReport.ScheduleB.Months[0].Amounts[28].GetDecimalPart(2) : string.Empty)
                .Add("M130", pdf.TaxReport.ScheduleB.Months[0].Amounts.Length >= 30 ? pdf.TaxReport.ScheduleB.Months[0].Amounts[29].GetIntegerPart() : string.Empty)
                .Add("M130DEC", pdf.TaxReport.ScheduleB.Months[0].Amounts.Length >= 30 ? pdf.TaxReport.ScheduleB.Months[0].Amounts[29].GetDecimalPart(2) : string.Empty)
                .Add("M131", pdf.TaxReport.ScheduleB.Months[0].Amounts.Length >= 31 ? pdf.TaxReport.ScheduleB.Months[0].Amounts[30].GetIntegerPart() : string.Empty)
                .Add("M131DEC", pdf.TaxReport.ScheduleB.Months[0].Amounts.Length >= 31 ? pdf.TaxReport.ScheduleB.Months[0].Amounts[30].GetDecimalPart(2) : string.Empty)
                .AddSplitMoney("M1TOTAL", pdf.TaxReport.ScheduleB.Months[0].Total)
                .AddSplitMoney("M201", pdf.TaxReport.ScheduleB.Months[1].Amounts[0])
                .AddSplitMoney("M202", pdf.TaxReport.ScheduleB.Months[1].Amounts[1])
                .AddSplitMoney("M203", pdf.TaxReport.ScheduleB.Months[1].Amounts[2])
                .AddSplitMoney("M204", pdf.TaxReport.ScheduleB.Months[1].Amounts[3])
                .AddSplitMoney("M205", pdf.TaxReport.ScheduleB.Months[1].Amounts[4])
                .AddSplitMoney("M206", pdf.TaxReport.ScheduleB.Months[1].Amounts[5])
                .AddSplitMoney("M207", pdf.TaxReport.ScheduleB.Months[1].Amounts[6])
                .AddSplitMoney("M208", pdf.TaxReport.ScheduleB.Months[1].Amounts[7])
                .AddSplitMoney("M209", pdf.TaxReport.ScheduleB.Months[1].Amounts[8])
                .AddSplitMoney("M210", pdf.TaxReport.ScheduleB.Months[1].Amounts[9])
                .AddSplitMoney("M211", pdf.TaxReport.ScheduleB.Months[1].Amounts[10])
                .AddSplitMoney("M212", pdf.TaxReport.ScheduleB.Months[1].Amounts[11])
                .AddSplitMoney("M213", pdf.TaxReport.ScheduleB.Months[1].Amounts[12])
                .AddSplitMoney("M214", pdf.TaxReport.ScheduleB.Months[1].Amounts[13])
                .AddSplitMoney("M215", pdf.TaxReport.ScheduleB.Months[1].Amounts[14])
                .AddSplitMoney("M216", pdf.TaxReport.ScheduleB.Months[1].Amounts[15])
                .AddSplitMoney("M217", pdf.TaxReport.ScheduleB.Months[1].Amounts[16])
                .AddSplitMoney("M218", pdf.TaxReport.ScheduleB.Months[1].Amounts[17])
                .AddSplitMoney("M219", pdf.TaxReport.ScheduleB.Months[1].Amounts[18])
                .AddSplitMoney("M220", pdf.TaxReport.ScheduleB.Months[1].Amounts[19])
                .AddSplitMoney("M221", pdf.TaxReport.ScheduleB.Months[1].Amounts[20])
                .AddSplitMoney("M222", pdf.TaxReport.ScheduleB.Months[1].Amounts[21])
                .AddSplitMoney("M223", pdf.TaxReport.ScheduleB.Months[1].Amounts[22])
                .AddSplitMoney("M224", pdf.TaxReport.ScheduleB.Months[1].Amounts[23])
                .AddSplitMoney("M225", pdf.TaxReport.ScheduleB.Months[1].Amounts[24])
                .AddSplitMoney("M226", pdf.TaxReport.ScheduleB.Months[1].Amounts[25])
                .AddSplitMoney("M227", pdf.TaxReport.ScheduleB.Months[1].Amounts[26])
                .AddSplitMoney("M228", pdf.TaxReport.ScheduleB.Months[1].Amounts[27])
                .Add("M229", pdf.TaxReport.ScheduleB.Months[1].Amounts.Length >= 29 ? pdf.TaxReport.ScheduleB.Months[1].Amounts[28].GetIntegerPart() : string.Empty)
                .Add("M229DEC", pdf.TaxReport.ScheduleB.Months[1].Amounts.Length >= 29 ? pdf.TaxReport.ScheduleB.Months[1].Amounts[28].GetDecimalPart(2) : string.Empty)
                .Add("M230", pdf.TaxReport.ScheduleB.Months[1].Amounts.Length >= 30 ? pdf.TaxReport.ScheduleB.Months[1].Amounts[29].GetIntegerPart() : string.Empty)
                .Add("M230DEC", pdf.TaxReport.ScheduleB.Months[1].Amounts.Length >= 30 ? pdf.TaxReport.ScheduleB.Months[1].Amounts[29].GetDecimalPart(2) : string.Empty)
                .Add("M231", pdf.TaxReport.ScheduleB.Months[1].Amounts.Length >= 31 ? pdf.TaxReport.ScheduleB.Months[1].Amounts[30].GetIntegerPart() : string.Empty)
                .Add("M231DEC", pdf.TaxReport.ScheduleB.Months[1].Amounts.Length >= 31 ? pdf.TaxReport.ScheduleB.Months[1].Amounts[30].GetDecimalPart(2) : string.Empty)
                .AddSplitMoney("M2TOTAL", pdf.TaxReport.ScheduleB.Months[1].Total)
                .AddSplitMoney("M301", pdf.TaxReport.ScheduleB.Months[2].Amounts[0])
                .AddSplitMoney("M302", pdf.TaxReport.ScheduleB.Months[2].Amounts[1])
                .AddSplitMoney("M303", pdf.TaxReport.ScheduleB.Months[2].Amounts[2])
                .AddSplitMoney("M304", pdf.TaxReport.ScheduleB.Months[2].Amounts[3])
                .AddSplitMoney("M305", pdf.TaxReport.ScheduleB.Months[2].Amounts[4])
                .AddSplitMoney("M306", pdf.TaxReport.ScheduleB.Months[2].Amounts[5])
                .AddSplitMoney("M307", pdf.TaxReport.ScheduleB.Months[2].Amounts[6])
                .AddSplitMoney("M308", pdf.TaxReport.ScheduleB.Months[2].Amounts[7])
                .AddSplitMoney("M309", pdf.TaxReport.ScheduleB.Months[2].Amounts[8])
                .AddSplitMoney("M310", pdf.TaxReport.ScheduleB.Months[2].Amounts[9])
                .AddSplitMoney("M311", pdf.TaxReport.ScheduleB.Months[2].Amounts[10])
                .AddSplitMoney("M312", pdf.TaxReport.ScheduleB.Months[2].Amounts[11])
                .AddSplitMoney("M313", pdf.TaxReport.ScheduleB.Months[2].Amounts[12])
                .AddSplitMoney("M314", pdf.TaxReport.ScheduleB.Months[2].Amounts[13])
                .AddSplitMoney("M315", pdf.TaxReport.ScheduleB.Months[2].Amounts[14])
                .AddSplitMoney("M316", pdf.TaxReport.ScheduleB.Months[2].Amounts[15])
                .AddSplitMoney("M317", pdf.TaxReport.ScheduleB.Months[2].Amounts[16])
                .AddSplitMoney("M318", pdf.TaxReport.ScheduleB.Months[2].Amounts[17])
                .AddSplitMoney("M319", pdf.TaxReport.ScheduleB.Months[2].Amounts[18])
                .AddSplitMoney("M320", pdf.TaxReport.ScheduleB.Months[2].Amounts[19])
                .AddSplitMoney("M321", pdf.TaxReport.ScheduleB.Months[2].Amounts[20])
                .AddSplitMoney("M322", pdf.TaxReport.ScheduleB.Months[2].Amounts[21])
                .AddSplitMoney("M323", pdf.TaxReport.ScheduleB.Months[2].Amounts[22])
                .AddSplitMoney("M324", pdf.TaxReport.ScheduleB.Months[2].Amounts[23])
                .AddSplitMoney("M325", pdf.TaxReport.ScheduleB.Months[2].Amounts[24])
                .AddSplitMoney("M326", pdf.TaxReport.ScheduleB.Months[2].Amounts[25])
                .AddSplitMoney("M327", pdf.TaxReport.ScheduleB.Months[2].Amounts[26])
                .AddSplitMoney("M328", pdf.TaxReport.ScheduleB.Months[2].Amounts[27])
                .Add("M329", pdf.TaxReport.ScheduleB.Months[2].Amounts.Length >= 29 ? pdf.TaxReport.ScheduleB.Months[2].Amounts[28].GetIntegerPart() : string.Empty)
                .Add("M329DEC", pdf.TaxReport.ScheduleB.Months[2].Amounts.Length >= 29 ? pdf.TaxReport.ScheduleB.Months[2].Amounts[28].GetDecimalPart(2) : string.Empty)
                .Add("M330", pdf.TaxReport.ScheduleB.Months[2].Amounts.Length >= 30 ? pdf.TaxReport.ScheduleB.Months[2].Amounts[29].GetIntegerPart() : string.Empty)
                .Add("M330DEC", pdf.TaxReport.ScheduleB.Months[2].Amounts.Length >= 30 ? pdf.TaxReport.ScheduleB.Months[2].Amounts[29].GetDecimalPart(2) : string.Empty)
                .Add("M331", pdf.TaxReport.ScheduleB.Months[2].Amounts.Length >= 31 ? pdf.TaxReport.ScheduleB.Months[2].Amounts[30].GetIntegerPart() : string.Empty)
                .Add("M331DEC", pdf.TaxReport.ScheduleB.Months[2].Amounts.Length >= 31 ? pdf.TaxReport.ScheduleB.Months[2].Amounts[30].GetDecimalPart(2) : string.Empty)
                .AddSplitMoney("M3TOTAL", pdf.TaxReport.ScheduleB.Months[2].Total)
                .AddSplitMoney("TOTAL", pdf.TaxReport.ScheduleB.MonthTotal);

            // The caller receives the fully populated map. Because the chain is evaluated before
            // this return, any out-of-range or null failure above surfaces as an exception and no
            // partial map is returned.
            return maps;
        }
    }
}
