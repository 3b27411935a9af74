/*
 * Builds the named money entries for Worksheet 1 of Form 941. It sets a default money format, then
 * maps step one and step two lines one by one. Most values are precomputed Worksheet1 properties
 * on the tax report, while a few are read straight from Part1 or Part3. No state is kept between
 * calls.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    public class IRS941Worksheet1PdfMapping
    {
        /// <summary>
        /// Create the maps.
        /// </summary>
        /// <param name="pdf">The pdf.</param>
        /// <returns>MapDefinitions</returns>
        public static MapDefinitions GetMaps(IRS941Worksheet1Pdf pdf)
        {
            var maps = new MapDefinitions();

            // "#,##0.00" adds group separators and always shows two decimals, so 1234.5 reads
            // "1,234.50" in an en-US culture. It is set before any AddMoney call below.
            maps.DefaultMoneyFormat = "#,##0.00";

            maps.AddMoney("1a", pdf.TaxReport.Part1.TaxableSocialSecurityWagesTotal);
            maps.AddMoney("1b", pdf.TaxReport.Part1.TaxableSocialSecurityTipsTotal);
            maps.AddMoney("1c", pdf.TaxReport.Worksheet1StepOne1C);
            maps.AddMoney("1d", pdf.TaxReport.Worksheet1StepOne1D);
            maps.AddMoney("1e", pdf.TaxReport.Worksheet1StepOne1E);
            maps.AddMoney("1f", pdf.TaxReport.Worksheet1StepOne1F);
            maps.AddMoney("1g", pdf.TaxReport.Worksheet1StepOne1G);
            maps.AddMoney("1h", pdf.TaxReport.Worksheet1StepOne1H);
            maps.AddMoney("1i", pdf.TaxReport.Part1.Line11A);
            maps.AddMoney("1j", pdf.TaxReport.Worksheet1StepOne1J);
            maps.AddMoney("1ji", pdf.TaxReport.Worksheet1StepOne1Ji);
            maps.AddMoney("1k", pdf.TaxReport.Worksheet1StepOne1K);
            maps.AddMoney("1l", pdf.TaxReport.Worksheet1StepOne1L);

            maps.AddMoney("2a", pdf.TaxReport.Part1.QualifiedSickLeaveWages);
            maps.AddMoney("2ai", pdf.TaxReport.Worksheet1StepTwo2Ai);
            maps.AddMoney("2aii", pdf.TaxReport.Worksheet1StepTwo2Aii);
            maps.AddMoney("2aiii", pdf.TaxReport.Worksheet1StepTwo2Aiii);
            maps.AddMoney("2b", pdf.TaxReport.Part3.QualifiedHealthPlanSickLeave);
            maps.AddMoney("2c", pdf.TaxReport.Worksheet1StepTwo2C);
            maps.AddMoney("2d", pdf.TaxReport.Worksheet1StepTwo2D);
            maps.AddMoney("2e", pdf.TaxReport.Part1.QualifiedFamilyLeaveWages);
            maps.AddMoney("2ei", pdf.TaxReport.Worksheet1StepTwo2Ei);
            maps.AddMoney("2eii", pdf.TaxReport.Worksheet1StepTwo2Eii);
            maps.AddMoney("2eiii", pdf.TaxReport.Worksheet1StepTwo2Eiii);
            maps.AddMoney("2f", pdf.TaxReport.Part3.QualifiedHealthPlanFamilyLeave);
            maps.AddMoney("2g", pdf.TaxReport.Worksheet1StepTwo2G);
            maps.AddMoney("2h", pdf.TaxReport.Worksheet1StepTwo2H);
            maps.AddMoney("2i", pdf.TaxReport.Worksheet1StepTwo2I);
            maps.AddMoney("2j", pdf.TaxReport.Worksheet1StepTwo2J);
            maps.AddMoney("2k", pdf.TaxReport.Worksheet1StepTwo2K);

            return maps;
        }
    }
}
