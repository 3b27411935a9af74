/*
 * Each private static helper here is an AutoMapper member-configuration callback that tells one
 * destination member which value to read from a W2CDataModel, a W2CSearchIndex.Result, a W2 or a
 * W2C source. Most helpers copy a value straight through. A few reshape it: blank birth dates
 * become null, SSNs pass through the ToSSN extension, names are joined as "Last, First Middle",
 * serial numbers become nine-character zero-padded control numbers, and one member receives the
 * constant "Original". The helpers hold no state, so the order in which they are registered does
 * not matter.
 */
namespace RalmeVia.Module.PRPay17.Mappings
{
    using AutoMapper;

    using RalmeVia.Module.PRPay17.Models;

    using RalmeVia.Utils.Extensions;
    using RalmeVia.Module.PRPay17.Data.Entities;
    using RalmeVia.Module.PRPay17.Data.Indexes;

    public partial class W2Mapping
    {
        /// <summary>
        /// An empty or whitespace-only birth date becomes null, so the destination never gets a
        /// blank string. For example, "   " maps to null, while any other text is passed on
        /// unchanged, including any leading or trailing spaces.
        /// </summary>
        private static void MapCorrectEmployeeBirthDate(IMemberConfigurationExpression<W2CDataModel> m)
        {
            m.MapFrom(s => !string.IsNullOrWhiteSpace(s.CorrectEmployeeBirthDate) ? s.CorrectEmployeeBirthDate : null);
        }

        /// <summary>
        /// The search helpers read the flattened, Data_-prefixed properties of the index result and
        /// copy them unchanged, with no SSN formatting or name joining.
        /// </summary>
        private static void MapSearchOriginalEmployeeFirstName(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
        {
            m.MapFrom(s => s.Data_OriginalEmployeeFirstName);
        }

        private static void MapSearchOriginalEmployeeLastName(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
        {
            m.MapFrom(s => s.Data_OriginalEmployeeLastName);
        }

        private static void MapSearchOriginalEmployeeSocialSecurity(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
        {
            m.MapFrom(s => s.Data_OriginalEmployeeSocialSecurity);
        }

        private static void MapSearchCorrectEmployeeFirstName(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
        {
            m.MapFrom(s => s.Data_CorrectEmployeeFirstName);
        }

        private static void MapSearchCorrectEmployeeLastName(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
        {
            m.MapFrom(s => s.Data_CorrectEmployeeLastName);
        }

        private static void MapSearchCorrectEmployeeSocialSecurity(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
        {
            m.MapFrom(s => s.Data_CorrectEmployeeSocialSecurity);
        }

        private static void MapSearchEmployeeNumber(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
        {
            m.MapFrom(s => s.Data_EmployeeNumber);
        }

        private static void MapSearchEmployeeLocation(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
        {
            m.MapFrom(s => s.Data_EmployeeLocation);
        }

        private static void MapSearchEmployeeId(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
        {
            m.MapFrom(s => s.Data_EmployeeId);
        }

        /// <summary>
        /// The raw SSN is passed through the ToSSN extension from RalmeVia.Utils.Extensions; the
        /// output format is defined by that method, not here.
        /// </summary>
        private static void MapW2EmployeeSocialSecurity(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.EmployeeSocialSecurity.ToSSN());
        }

        /// <summary>
        /// The name is built as last name, comma and space, first name, space, middle name. With
        /// parts "L", "F" and "M" the result is "L, F M". An empty middle name leaves a trailing
        /// space ("L, F "). C# string concatenation treats a null part as empty, so a missing part
        /// does not throw.
        /// </summary>
        private static void MapW2EmployeeName(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.EmployeeLastName + ", " + s.Data.EmployeeFirstName + " " + s.Data.EmployeeMiddleName);
        }

        private static void MapW2EmployeeNumber(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.EmployeeNumber);
        }

        /// <summary>
        /// The serial number's default string form is left-padded with '0' to nine characters, so
        /// 1234 becomes "000001234". PadLeft never truncates, so a value already longer than nine
        /// characters is returned as is.
        /// </summary>
        private static void MapW2ControlNumber(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.SerialNumber.ToString().PadLeft(9, '0'));
        }

        /// <summary>
        /// The amount and code helpers from here on copy the value from Data with no rounding,
        /// conversion or null handling. Any formatting must happen on the destination side.
        /// </summary>
        private static void MapW2HealthPlan(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.HealthPlan);
        }

        private static void MapW2CharityContribution(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.CharityContribution);
        }

        private static void MapW2Wages(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Wages);
        }

        private static void MapW2Commissions(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Commissions);
        }

        private static void MapW2Allowances(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Allowances);
        }

        private static void MapW2Tips(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Tips);
        }

        private static void MapW2Total(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Total);
        }

        private static void MapW2Reimbursement(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Reimbursement);
        }

        private static void MapW2Withholding(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Withholding);
        }

        private static void MapW2OtherRetirement(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.OtherRetirement);
        }

        private static void MapW2CODA401K(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.CODA401K);
        }

        private static void MapW2Law324(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Law324);
        }

        private static void MapW2ExemptSalaryCode(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.ExemptSalaryCode);
        }

        private static void MapW2Law324A(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Law324A);
        }

        private static void MapW2ExemptSalaryCodeA(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.ExemptSalaryCodeA);
        }

        private static void MapW2SavingProgram(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.SavingProgram);
        }

        private static void MapW2SocialSecurityWages(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.SocialSecurityWages);
        }

        private static void MapW2SocialSecurity(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.SocialSecurity);
        }

        private static void MapW2MedicareWages(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.MedicareWages);
        }

        private static void MapW2Medicare(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Medicare);
        }

        private static void MapW2SSTips(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.SSTips);
        }

        private static void MapW2UncollectedSSTaxTips(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.UncollectedSSTaxTips);
        }

        private static void MapW2UncollectedMCTaxTips(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.UncollectedMCTaxTips);
        }

        /// <summary>
        /// The confirmation number is read from the entity itself rather than from its Data
        /// payload, unlike the amount fields above.
        /// </summary>
        private static void MapW2EFileConfirmationNumber(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.EFileConfirmationNumber);
        }

        /// <summary>
        /// The W2C helpers read the Original-prefixed fields of Data and apply the same SSN
        /// formatting as the W2 version.
        /// </summary>
        private static void MapW2COriginalEmployeeSocialSecurity(IMemberConfigurationExpression<W2C> m)
        {
            m.MapFrom(s => s.Data.OriginalEmployeeSocialSecurity.ToSSN());
        }

        /// <summary>
        /// The name is joined the same way as in MapW2EmployeeName, using the Original-prefixed
        /// name parts, so an empty middle name again leaves a trailing space.
        /// </summary>
        private static void MapW2COriginalEmployeeName(IMemberConfigurationExpression<W2C> m)
        {
            m.MapFrom(s => s.Data.OriginalEmployeeLastName + ", " + s.Data.OriginalEmployeeFirstName + " " + s.Data.OriginalEmployeeMiddleName);
        }

        /// <summary>
        /// The padding rule is the same as for W2: nine characters, left-padded with '0', never
        /// truncated.
        /// </summary>
        private static void MapW2CControlNumber(IMemberConfigurationExpression<W2C> m)
        {
            m.MapFrom(s => s.SerialNumber.ToString().PadLeft(9, '0'));
        }

        /// <summary>
        /// As with W2, this value comes from the entity rather than from Data.
        /// </summary>
        private static void MapW2CEFileConfirmationNumber(IMemberConfigurationExpression<W2C> m)
        {
            m.MapFrom(s => s.EFileConfirmationNumber);
        }

        /// <summary>
        /// UseValue assigns the fixed string "Original" to this member for every source and does
        /// not read the source at all.
        /// </summary>
        private static void MapOriginalType(IMemberConfigurationExpression<W2> m)
        {
            m.UseValue("Original");
        }

        /// <summary>
        /// The Original helpers repeat the corresponding W2 helpers expression for expression.
        /// Because they are separate copies, a change to one set does not carry over to the other;
        /// edit both if the two outputs must stay in step.
        /// </summary>
        private static void MapOriginalEmployeeSocialSecurity(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.EmployeeSocialSecurity.ToSSN());
        }

        /// <summary>
        /// The name format matches MapW2EmployeeName: "L, F M", with a trailing space when the
        /// middle name is empty.
        /// </summary>
        private static void MapOriginalEmployeeName(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.EmployeeLastName + ", " + s.Data.EmployeeFirstName + " " + s.Data.EmployeeMiddleName);
        }

        private static void MapOriginalEmployeeNumber(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.EmployeeNumber);
        }

        /// <summary>
        /// The control number is the serial number padded to nine characters with leading zeros, so
        /// 42 becomes "000000042".
        /// </summary>
        private static void MapOriginalControlNumber(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.SerialNumber.ToString().PadLeft(9, '0'));
        }

        /// <summary>
        /// The amount helpers that follow are straight copies from Data, the same as their W2
        /// counterparts.
        /// </summary>
        private static void MapOriginalHealthPlan(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.HealthPlan);
        }

        private static void MapOriginalCharityContribution(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.CharityContribution);
        }

        private static void MapOriginalWages(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Wages);
        }

        private static void MapOriginalCommissions(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Commissions);
        }

        private static void MapOriginalAllowances(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Allowances);
        }

        private static void MapOriginalTips(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Tips);
        }

        private static void MapOriginalTotal(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Total);
        }

        private static void MapOriginalReimbursement(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Reimbursement);
        }

        private static void MapOriginalWithholding(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Withholding);
        }

        private static void MapOriginalOtherRetirement(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.OtherRetirement);
        }

        private static void MapOriginalCODA401K(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.CODA401K);
        }

        /// <summary>
        /// This is a straight copy of Law324 from Data, like MapW2Law324.
        /// </summary>
        private static void MapOriginalLaw324(IMemberConfigurationExpression<W2> m)
        {
            m.MapFrom(s => s.Data.Law324);
        }
    }
}
