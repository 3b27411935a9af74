/*
 * Copies Worksheet 1 amounts from pdf.TaxReport into a MapDefinitions keyed by worksheet line
 * labels, covering step one (1a–1l), step two (2a–2k) and step three (3a–3i), and returns it.
 * Values come partly from the report's Part1 and Part3 sections and partly from precomputed
 * Worksheet1Step properties, so this method does no arithmetic of its own.
 */
using PdfEngine;
using RalmeVia.Module.PRPay21.PdfMappings.Entities;


namespace RalmeVia.Module.PRPay21.PdfMappings {
    public class IRS941Worksheet1PdfMapping {
        public static MapDefinitions GetMaps(IRS941Worksheet1Pdf pdf) {
            var result = new MapDefinitions();
            // Standard .NET custom numeric pattern: a value of 1234.5 renders as "1,234.50", with
            // a group separator and always two decimals; it is set before any field is added.
            result.DefaultMoneyFormat = "#,##0.00";
            result.AddMoney("1a", pdf.TaxReport.Part1.TaxableSocialSecurityWagesTotal);
            result.AddMoney("1b", pdf.TaxReport.Part1.TaxableSocialSecurityTipsTotal);
            result.AddMoney("1c", pdf.TaxReport.Worksheet1StepOne1C);
            result.AddMoney("1d", pdf.TaxReport.Worksheet1StepOne1D);
            result.AddMoney("1e", pdf.TaxReport.Worksheet1StepOne1E);
            result.AddMoney("1f", pdf.TaxReport.Worksheet1StepOne1F);
            result.AddMoney("1g", pdf.TaxReport.Worksheet1StepOne1G);
            result.AddMoney("1h", pdf.TaxReport.Worksheet1StepOne1H);
            result.AddMoney("1i", pdf.TaxReport.Part1.QualifiedSmallBusinessPayrollTaxCredit);
            result.AddMoney("1j", pdf.TaxReport.Worksheet1StepOne1J);
            result.AddMoney("1ji", pdf.TaxReport.Worksheet1StepOne1Ji);
            result.AddMoney("1k", pdf.TaxReport.Worksheet1StepOne1K);
            result.AddMoney("1l", pdf.TaxReport.Worksheet1StepOne1L);

            result.AddMoney("2a", pdf.TaxReport.Part1.QualifiedSickLeaveWages);
            result.AddMoney("2ai", pdf.TaxReport.Worksheet1StepTwo2Ai);
            result.AddMoney("2aii", pdf.TaxReport.Worksheet1StepTwo2Aii);
            result.AddMoney("2aiii", pdf.TaxReport.Worksheet1StepTwo2Aiii);
            result.AddMoney("2b", pdf.TaxReport.Part3.QualifiedHealthPlanSickLeave);
            result.AddMoney("2c", pdf.TaxReport.Worksheet1StepTwo2C);
            result.AddMoney("2d", pdf.TaxReport.Worksheet1StepTwo2D);
            result.AddMoney("2e", pdf.TaxReport.Part1.QualifiedFamilyLeaveWages);
            result.AddMoney("2ei", pdf.TaxReport.Worksheet1StepTwo2Ei);
            result.AddMoney("2eii", pdf.TaxReport.Worksheet1StepTwo2Eii);
            result.AddMoney("2eiii", pdf.TaxReport.Worksheet1StepTwo2Eiii);
            result.AddMoney("2f", pdf.TaxReport.Part3.QualifiedHealthPlanFamilyLeave);
            result.AddMoney("2g", pdf.TaxReport.Worksheet1StepTwo2G);
            result.AddMoney("2h", pdf.TaxReport.Worksheet1StepTwo2H);
            result.AddMoney("2i", pdf.TaxReport.Worksheet1StepTwo2I);
            result.AddMoney("2j", pdf.TaxReport.Worksheet1StepTwo2J);
            result.AddMoney("2k", pdf.TaxReport.Worksheet1StepTwo2K);

            result.AddMoney("3a", pdf.TaxReport.Part3.QualifiedWagesEmployeeRetentionCredit);
            result.AddMoney("3b", pdf.TaxReport.Part3.QualifiedHealthPlanOnLine21);
            result.AddMoney("3c", pdf.TaxReport.Worksheet1StepThree3C);
            result.AddMoney("3d", pdf.TaxReport.Worksheet1StepThree3D);
            result.AddMoney("3e", pdf.TaxReport.Worksheet1StepOne1L);
            result.AddMoney("3f", pdf.TaxReport.Worksheet1StepTwo2J);
            result.AddMoney("3g", pdf.TaxReport.Worksheet1StepThree3G);
            result.AddMoney("3h", pdf.TaxReport.Worksheet1StepThree3H);
            result.AddMoney("3i", pdf.TaxReport.Worksheet1StepThree3I);

            return result;
        }
    }
}
