/*
 * Builds the field map for an annual reconciliation form from an I480_7B1Pdf entity, filling one
 * map in five stages. The stages are filer identity and addresses, Part1 withholding amounts,
 * Part2 amounts, then the monthly amounts under each part's Part3. Part1 feeds the fields prefixed
 * PART1 and 7, and Part2 those prefixed PART2 and 7B. Identity fields use Add and every money
 * field uses AddMoney on the map whose DefaultMoneyFormat is set at creation.
 */
using PdfEngine;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class I480_7B1PdfMapping
    {
        public static MapDefinitions GetMaps(I480_7B1Pdf pdf)
        {
            // This uses the same "#,##0.00" pattern as the SP2 summary map, so 1234.5 would read
            // "1,234.50".
            var maps = new MapDefinitions { DefaultMoneyFormat = "#,##0.00" };

            // Each HAS_ checkbox is checked only when its part's TotalCount is non-null and parses
            // to a number above zero. Non-numeric text such as "" makes int.Parse throw
            // FormatException. The count fields show TotalCount as given except "0", which becomes
            // empty, so "12" prints, "0" leaves the field blank and a null count stays null. Part1
            // and Part2 are dereferenced directly in the checkbox tests, so both must be set even
            // though later lines use ?.
            maps.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE " : string.Empty)
                .Add("EID", pdf.EIN.ToEIN())
                .Add("CYEAR", pdf.Year)
                .Add("COMPANY", pdf.Name)
                .Add("TITLE", pdf.Title)
                .Add("IND_CODE", pdf.IndustrialCodeId)
                .Add("ADDRESS", pdf.PostalAddress.Street)
                .Add("ADDRESS2", pdf.PostalAddress.Urbanization)
                .Add("COMPANYCS", $"{pdf.PostalAddress.City}, {pdf.PostalAddress.State}")
                .Add("COMPANYZIP", pdf.PostalAddress.Zip.ToZipCode())
                .Add("PHYSADDRESS", pdf.PhysicalAddress?.Street)
                .Add("PHYSADDRESS2", pdf.PhysicalAddress?.Urbanization)
                .Add("PHYSCSZ", $"{pdf.PhysicalAddress?.City}, {pdf.PhysicalAddress?.State} {pdf.PhysicalAddress?.Zip.ToZipCode()}")
                .Add("EMAIL", pdf.Email)
                .Add("DATE", pdf.FormDate?.ToString("MM/dd/yyyy"))
                .AddCheckbox("HAS_480_7", pdf.Part1.TotalCount != null && int.Parse(pdf.Part1.TotalCount) > 0)
                .AddCheckbox("HAS_480_7B", pdf.Part2.TotalCount != null && int.Parse(pdf.Part2.TotalCount) > 0)
                .Add("TOTAL_COUNT_7", pdf.Part1?.TotalCount != "0" ? pdf.Part1?.TotalCount : "")
                .Add("TOTAL_COUNT_7B", pdf.Part2?.TotalCount != "0" ? pdf.Part2?.TotalCount : "");

            // Part1 lines one to six each map a single withholding property, and its Total goes to
            // PART1_WITH7.
            maps.AddMoney("PART1_WITH1", pdf.Part1?.Interests17Prc, null)
                .AddMoney("PART1_WITH2", pdf.Part1?.IncomeFromSourcesWithingPr17Prc, null)
                .AddMoney("PART1_WITH3", pdf.Part1?.IncomeFromGovermentPensioners, null)
                .AddMoney("PART1_WITH4", pdf.Part1?.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency, null)
                .AddMoney("PART1_WITH5", pdf.Part1?.Nonresidents, null)
                .AddMoney("PART1_WITH6", pdf.Part1?.PenaltyWithheld, null)
                .AddMoney("PART1_WITH7", pdf.Part1?.Total, null);

            // PART2_WITH4 is not read from any Part2 total. It is Part1's Total joined with + to
            // Part2's educational contribution subtotal, so its value depends on both parts.
            maps.AddMoney("PART2_WITH1", pdf.Part2?.Interests17Prc, null)
                .AddMoney("PART2_WITH2", pdf.Part2?.IncomeFromSourcesWithingPr17Prc, null)
                .AddMoney("PART2_WITH3", pdf.Part2?.SubtotalTaxWithheldEducationalContributionAccounts, null)
                .AddMoney("PART2_WITH4", pdf.Part1?.Total + pdf.Part2?.SubtotalTaxWithheldEducationalContributionAccounts, null);

            // Part1's monthly amounts come from Part1.Part3, twelve months then the total, so
            // Part1 and its Part3 must be non-null here.
            maps.AddMoney("7JANWI", pdf.Part1.Part3.January, null)
                .AddMoney("7FEBWI", pdf.Part1.Part3.February, null)
                .AddMoney("7MARWI", pdf.Part1.Part3.March, null)
                .AddMoney("7APRWI", pdf.Part1.Part3.April, null)
                .AddMoney("7MAYWI", pdf.Part1.Part3.May, null)
                .AddMoney("7JUNWI", pdf.Part1.Part3.June, null)
                .AddMoney("7JULWI", pdf.Part1.Part3.July, null)
                .AddMoney("7AUGWI", pdf.Part1.Part3.August, null)
                .AddMoney("7SEPWI", pdf.Part1.Part3.September, null)
                .AddMoney("7OCTWI", pdf.Part1.Part3.October, null)
                .AddMoney("7NOVWI", pdf.Part1.Part3.November, null)
                .AddMoney("7DECWI", pdf.Part1.Part3.December, null)
                .AddMoney("7TOTWI", pdf.Part1.Part3.Total, null);

            // Part2's monthly amounts mirror the Part1 block, read from Part2.Part3 under the 7B
            // prefix, so Part2 and its Part3 must also be non-null.
            maps.AddMoney("7BJANWI", pdf.Part2.Part3.January, null)
                .AddMoney("7BFEBWI", pdf.Part2.Part3.February, null)
                .AddMoney("7BMARWI", pdf.Part2.Part3.March, null)
                .AddMoney("7BAPRWI", pdf.Part2.Part3.April, null)
                .AddMoney("7BMAYWI", pdf.Part2.Part3.May, null)
                .AddMoney("7BJUNWI", pdf.Part2.Part3.June, null)
                .AddMoney("7BJULWI", pdf.Part2.Part3.July, null)
                .AddMoney("7BAUGWI", pdf.Part2.Part3.August, null)
                .AddMoney("7BSEPWI", pdf.Part2.Part3.September, null)
                .AddMoney("7BOCTWI", pdf.Part2.Part3.October, null)
                .AddMoney("7BNOVWI", pdf.Part2.Part3.November, null)
                .AddMoney("7BDECWI", pdf.Part2.Part3.December, null)
                .AddMoney("7BTOTWI", pdf.Part2.Part3.Total, null);

            return maps;
        }
    }
}
