/*
 * Registers AutoMapper maps from the W2 and W2C payroll entities, and from W2C amount info, to
 * their model types, and holds static helpers that each configure one destination member from an
 * entity. The W2 helpers mostly copy a value from the entity's Data object or render a number as
 * N2 text. The W2C helpers read the CorrectAmount of each corrected field, so the model carries
 * the corrected values rather than the original ones. A few helpers build text instead: a fixed
 * status, a formatted SSN, a joined name and a zero-padded serial number. Each helper receives the
 * member expression AutoMapper passes in and sets its source with MapFrom or UseValue.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Mappings;

namespace RalmeVia.Module.PRPay17.Mappings
{
    public partial class W2Mapping
    {
        /// <summary>
        /// AutoMapper cannot convert an entity type that has no registered map, so each pair that
        /// callers map needs its CreateMap line.
        /// </summary>
        public W2Mapping() {
            // This uses the default member list, so configuration validation expects every
            // destination member of the W2 model to be matched by name or configured explicitly.
            this.CreateMap<RalmeVia.Module.PRPay17.Data.Entities.W2, RalmeVia.Module.PRPay17.Models.W2.W2>();
            // MemberList.None turns off the unmapped-member check for W2C. Model members with no
            // matching source keep their defaults instead of failing validation.
            this.CreateMap<RalmeVia.Module.PRPay17.Data.Entities.W2C, RalmeVia.Module.PRPay17.Models.W2.W2C>(MemberList.None);
            this.CreateMap<RalmeVia.Module.PRPay17.Data.Entities.W2CAmountInfo, RalmeVia.Module.PRPay17.Models.W2.W2CAmountInfo>();
        }

        // Wage statement values
        private static void MapExemptSalaryCode(IMemberConfigurationExpression<W2> m) {
            // W2 here resolves to the Data.Entities type through the using directive, and the wage
            // statement values sit on its nested Data object.
            m.MapFrom(s => s.Data.ExemptSalaryCode);
        }

        private static void MapLaw324A(IMemberConfigurationExpression<W2> m) {
            // Law324A is copied on its own here; the Law324 total text helper further down adds it
            // to Law324.
            m.MapFrom(s => s.Data.Law324A);
        }

        private static void MapExemptSalaryCodeA(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.ExemptSalaryCodeA);
        }

        private static void MapSavingProgram(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.SavingProgram);
        }

        private static void MapSocialSecurityWages(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.SocialSecurityWages);
        }

        private static void MapSocialSecurity(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.SocialSecurity);
        }

        private static void MapMedicareWages(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.MedicareWages);
        }

        private static void MapMedicare(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.Medicare);
        }

        private static void MapSSTips(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.SSTips);
        }

        private static void MapUncollectedSSTaxTips(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.UncollectedSSTaxTips);
        }

        private static void MapUncollectedMCTaxTips(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.UncollectedMCTaxTips);
        }

        private static void MapEmployeeLocation(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.EmployeeLocation);
        }

        private static void MapInactiveEmployee(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.InactiveEmployee);
        }

        private static void MapEFileConfirmationNumber(IMemberConfigurationExpression<W2> m) {
            // Unlike the other W2 values, the confirmation number is read from the entity itself,
            // not from Data.
            m.MapFrom(s => s.EFileConfirmationNumber);
        }

        // Correction form values
        private static void MapCorrectedStatus(IMemberConfigurationExpression<W2C> m) {
            // This is a constant: every mapped W2C gets the status text Corrected, whatever the
            // source holds.
            m.UseValue("Corrected");
        }

        private static void MapCorrectionOriginalSocialSecurity(IMemberConfigurationExpression<W2C> m) {
            // Formats the original social security value through the ToSSN extension from the
            // utilities namespace.
            m.MapFrom(s => s.Data.OriginalEmployeeSocialSecurity.ToSSN());
        }

        private static void MapCorrectionOriginalEmployeeName(IMemberConfigurationExpression<W2C> m) {
            // Builds "Last, First Middle". When the middle name is empty, the result still ends in
            // the space that precedes it.
            m.MapFrom(s => s.Data.OriginalEmployeeLastName + ", " + s.Data.OriginalEmployeeFirstName + " " + s.Data.OriginalEmployeeMiddleName);
        }

        private static void MapCorrectionEmployeeNumber(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.EmployeeNumber);
        }

        private static void MapCorrectionSerialNumber(IMemberConfigurationExpression<W2C> m) {
            // Renders the serial number as at least nine digits with leading zeros, so 1234
            // becomes 000001234. A number that already has nine or more digits is left as is, not
            // truncated.
            m.MapFrom(s => s.SerialNumber.ToString().PadLeft(9, '0'));
        }

        private static void MapCorrectionHealthPlan(IMemberConfigurationExpression<W2C> m) {
            // Each corrected amount field is an object holding a CorrectAmount, and only that
            // corrected value is copied. As the text helpers at the end show, it can be null.
            m.MapFrom(s => s.Data.HealthPlan.CorrectAmount);
        }

        private static void MapCorrectionCharityContribution(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.CharityContribution.CorrectAmount);
        }

        private static void MapCorrectionWages(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.Wages.CorrectAmount);
        }

        private static void MapCorrectionCommissions(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.Commissions.CorrectAmount);
        }

        private static void MapCorrectionAllowances(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.Allowances.CorrectAmount);
        }

        private static void MapCorrectionTips(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.Tips.CorrectAmount);
        }

        private static void MapCorrectionTotal(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.Total.CorrectAmount);
        }

        private static void MapCorrectionReimbursement(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.Reimbursement.CorrectAmount);
        }

        private static void MapCorrectionWithholding(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.Withholding.CorrectAmount);
        }

        private static void MapCorrectionOtherRetirement(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.OtherRetirement.CorrectAmount);
        }

        private static void MapCorrectionCODA401K(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.CODA401K.CorrectAmount);
        }

        private static void MapCorrectionLaw324(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.Law324.CorrectAmount);
        }

        /// <summary>
        /// Exempt salary codes are not amount objects; their corrected value is a separate property
        /// on Data.
        /// </summary>
        private static void MapCorrectionExemptSalaryCode(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.CorrectExemptSalaryCode);
        }

        private static void MapCorrectionLaw324A(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.Law324A.CorrectAmount);
        }

        private static void MapCorrectionExemptSalaryCodeA(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.CorrectExemptSalaryCodeA);
        }

        private static void MapCorrectionSavingProgram(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.SavingProgram.CorrectAmount);
        }

        private static void MapCorrectionSocialSecurityWages(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.SocialSecurityWages.CorrectAmount);
        }

        private static void MapCorrectionSocialSecurity(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.SocialSecurity.CorrectAmount);
        }

        private static void MapCorrectionMedicareWages(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.MedicareWages.CorrectAmount);
        }

        private static void MapCorrectionMedicare(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.Medicare.CorrectAmount);
        }

        private static void MapCorrectionSSTips(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.SSTips.CorrectAmount);
        }

        private static void MapCorrectionUncollectedSSTaxTips(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.UncollectedSSTaxTips.CorrectAmount);
        }

        private static void MapCorrectionUncollectedMCTaxTips(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.UncollectedMCTaxTips.CorrectAmount);
        }

        private static void MapCorrectionEmployeeLocation(IMemberConfigurationExpression<W2C> m) {
            // The location and the inactive flag are copied as stored, since they have no
            // correction variant.
            m.MapFrom(s => s.Data.EmployeeLocation);
        }

        private static void MapCorrectionInactiveEmployee(IMemberConfigurationExpression<W2C> m) {
            m.MapFrom(s => s.Data.InactiveEmployee);
        }

        private static void MapCorrectionEFileConfirmationNumber(IMemberConfigurationExpression<W2C> m) {
            // As on the W2 map, this value is read from the entity root rather than from Data.
            m.MapFrom(s => s.EFileConfirmationNumber);
        }

        // Formatted wage statement amounts
        private static void MapWagesText(IMemberConfigurationExpression<W2> m) {
            // The N2 format gives group separators and two decimals in the current culture. For
            // example, 12345.678 shows as 12,345.68 where a comma groups digits and a period marks
            // decimals.
            m.MapFrom(s => s.Data.Wages.ToString("N2"));
        }

        private static void MapCommissionsText(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.Commissions.ToString("N2"));
        }

        private static void MapAllowancesText(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.Allowances.ToString("N2"));
        }

        private static void MapTipsText(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.Tips.ToString("N2"));
        }

        private static void MapTotalText(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.Total.ToString("N2"));
        }

        private static void MapReimbursementText(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.Reimbursement.ToString("N2"));
        }

        private static void MapWithholdingText(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.Withholding.ToString("N2"));
        }

        private static void MapOtherRetirementText(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.OtherRetirement.ToString("N2"));
        }

        private static void MapCODA401KText(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.CODA401K.ToString("N2"));
        }

        private static void MapLaw324TotalText(IMemberConfigurationExpression<W2> m) {
            // Adds both Law324 amounts before formatting, so 100.50 and 25 show as a single total
            // of 125.50.
            m.MapFrom(s => (s.Data.Law324 + s.Data.Law324A).ToString("N2"));
        }

        private static void MapSavingProgramText(IMemberConfigurationExpression<W2> m) {
            m.MapFrom(s => s.Data.SavingProgram.ToString("N2"));
        }

        private static void MapSerialNumber(IMemberConfigurationExpression<W2> m) {
            // The W2 serial number goes out as an int, whereas the W2C serial number above becomes
            // padded text.
            m.MapFrom(s => (int)s.SerialNumber);
        }

        // Formatted correction amounts
        private static void MapCorrectionWagesText(IMemberConfigurationExpression<W2C> m) {
            // A null corrected amount falls back to zero, so the text reads 0.00 instead of being
            // empty.
            m.MapFrom(s => s.Data.Wages.CorrectAmount.GetValueOrDefault(0m).ToString("N2"));
        }

        private static void MapCorrectionCommissionsText(IMemberConfigurationExpression<W2C> m) {
            // Commissions follow the same rule: a missing corrected value prints as 0.00.
            m.MapFrom(s => s.Data.Commissions.CorrectAmount.GetValueOrDefault(0m).ToString("N2"));
        }

        private static void MapCorrectionAllowancesText(IMemberConfigurationExpression<W2C> m) {
            // Allowances also print as zero when no corrected value is set.
            m.MapFrom(s => s.Data.Allowances.CorrectAmount.GetValueOrDefault(0m).ToString("N2"));
        }
    }
}
