/*
 * Supplies AutoMapper member configuration for W-2 and W-2C mappings. Each method takes the
 * configuration expression for one destination member and tells AutoMapper how to compute that
 * member from a source object. The sources are W2C data entities, W2C data models, W2C
 * search-index results, and W2 and W2C entities. Most methods copy a single field, but some
 * reshape it: they format a date, drop blank or unqualified birth dates, pad serial numbers, join
 * name parts or supply a constant. The methods hold no state, so they can be applied in any order.
 */
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models.W2;
using RalmeVia.Utils.Extensions;
using W2Data = RalmeVia.Module.PRPay22.Data.Entities.W2Data;
using W2 = RalmeVia.Module.PRPay22.Data.Entities.W2;
using W2CData = RalmeVia.Module.PRPay22.Data.Entities.W2CData;
using W2C = RalmeVia.Module.PRPay22.Data.Entities.W2C;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public partial class W2Mapping
    {
        private sealed partial class MemberMaps
        {
            /// <summary>
            /// Turns the nullable corrected birth date into a "yyyy-MM-dd" string, for example year
            /// 1980, month 5, day 1 gives "1980-05-01". A missing date maps to null rather than an
            /// empty string.
            /// </summary>
            internal void MapCorrectEmployeeBirthDate(IMemberConfigurationExpression<W2CData> m)
            {
                m.MapFrom<string>(s => s.CorrectEmployeeBirthDate.HasValue ? s.CorrectEmployeeBirthDate.Value.ToString("yyyy-MM-dd") : null);
            }

            /// <summary>
            /// Passes the original birth date through only when it is non-blank and the original
            /// exempt salary code contains "E" (an ordinal, case-sensitive match). For example,
            /// "1980-05-01" with code "E" is kept, while the same date with code "" maps to null.
            /// The blank check comes first, so a blank date yields null without the code being
            /// read.
            /// </summary>
            internal void MapModelOriginalEmployeeBirthDate(IMemberConfigurationExpression<W2CDataModel> m)
            {
                m.MapFrom<string>(s => !string.IsNullOrWhiteSpace(s.OriginalEmployeeBirthDate) && s.OriginalExemptSalaryCode.Contains("E") ? s.OriginalEmployeeBirthDate : null);
            }

            /// <summary>
            /// Normalizes whitespace-only or empty input to null. Non-blank values pass through
            /// unchanged and are not trimmed or reformatted.
            /// </summary>
            internal void MapModelCorrectEmployeeBirthDate(IMemberConfigurationExpression<W2CDataModel> m)
            {
                m.MapFrom<string>(s => !string.IsNullOrWhiteSpace(s.CorrectEmployeeBirthDate) ? s.CorrectEmployeeBirthDate : null);
            }

            /// <summary>
            /// The search-index result stores the data fields flattened under a "Data_" prefix.
            /// This method and the ones down to MapSearchEmployeeId copy each flattened field
            /// straight to the matching destination member, with no formatting.
            /// </summary>
            internal void MapSearchOriginalEmployeeFirstName(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
            {
                m.MapFrom<string>(s => s.Data_OriginalEmployeeFirstName);
            }

            internal void MapSearchOriginalEmployeeLastName(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
            {
                m.MapFrom<string>(s => s.Data_OriginalEmployeeLastName);
            }

            internal void MapSearchOriginalEmployeeSocialSecurity(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
            {
                m.MapFrom<string>(s => s.Data_OriginalEmployeeSocialSecurity);
            }

            internal void MapSearchCorrectEmployeeFirstName(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
            {
                m.MapFrom<string>(s => s.Data_CorrectEmployeeFirstName);
            }

            internal void MapSearchCorrectEmployeeLastName(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
            {
                m.MapFrom<string>(s => s.Data_CorrectEmployeeLastName);
            }

            internal void MapSearchCorrectEmployeeSocialSecurity(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
            {
                m.MapFrom<string>(s => s.Data_CorrectEmployeeSocialSecurity);
            }

            internal void MapSearchEmployeeNumber(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
            {
                m.MapFrom<string>(s => s.Data_EmployeeNumber);
            }

            internal void MapSearchEmployeeLocation(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
            {
                m.MapFrom<string>(s => s.Data_EmployeeLocation);
            }

            internal void MapSearchEmployeeId(IMemberConfigurationExpression<W2CSearchIndex.Result> m)
            {
                m.MapFrom<string>(s => s.Data_EmployeeId);
            }

            /// <summary>
            /// Reads the SSN from the nested Data object and passes it through the ToSSN extension
            /// from RalmeVia.Utils.Extensions, so the destination gets that extension's output
            /// rather than the raw stored value.
            /// </summary>
            internal void MapW2SocialSecurity(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<string>(s => s.Data.EmployeeSocialSecurity.ToSSN());
            }

            /// <summary>
            /// Builds "Last, First Middle" by plain concatenation. In C#, a null part joins as an
            /// empty string, so last "A", first "B" and a null middle name give "A, B " with a
            /// trailing space.
            /// </summary>
            internal void MapW2EmployeeName(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<string>(s => s.Data.EmployeeLastName + ", " + s.Data.EmployeeFirstName + " " + s.Data.EmployeeMiddleName);
            }

            internal void MapW2EmployeeNumber(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<string>(s => s.Data.EmployeeNumber);
            }

            /// <summary>
            /// Left-pads the serial number's text to nine characters with zeros, so 12345 becomes
            /// "000012345". PadLeft never truncates, so a value already nine or more characters
            /// long is returned as is.
            /// </summary>
            internal void MapW2SerialNumber(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<string>(s => s.SerialNumber.ToString().PadLeft(9, '0'));
            }

            internal void MapW2HealthPlan(IMemberConfigurationExpression<W2> m)
            {
                // Each decimal member from here to MapW2UncollectedMCTaxTips is copied directly
                // from the same-named field on Data, with no rounding or conversion.
                m.MapFrom<decimal>(s => s.Data.HealthPlan);
            }

            internal void MapW2CharityContribution(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.CharityContribution);
            }

            internal void MapW2Wages(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.Wages);
            }

            internal void MapW2Commissions(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.Commissions);
            }

            internal void MapW2Allowances(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.Allowances);
            }

            internal void MapW2Tips(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.Tips);
            }

            internal void MapW2Total(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.Total);
            }

            internal void MapW2Reimbursement(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.Reimbursement);
            }

            internal void MapW2Withholding(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.Withholding);
            }

            internal void MapW2OtherRetirement(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.OtherRetirement);
            }

            internal void MapW2CODA401K(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.CODA401K);
            }

            internal void MapW2Law324(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.Law324);
            }

            /// <summary>
            /// The exempt salary code is copied as a raw string. The Law324, Law324A and Law324B
            /// amounts each have their own code member (ExemptSalaryCode, ExemptSalaryCodeA,
            /// ExemptSalaryCodeB), and these mappings keep them separate.
            /// </summary>
            internal void MapW2ExemptSalaryCode(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<string>(s => s.Data.ExemptSalaryCode);
            }

            internal void MapW2Law324A(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.Law324A);
            }

            internal void MapW2ExemptSalaryCodeA(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<string>(s => s.Data.ExemptSalaryCodeA);
            }

            internal void MapW2Law324B(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.Law324B);
            }

            internal void MapW2ExemptSalaryCodeB(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<string>(s => s.Data.ExemptSalaryCodeB);
            }

            internal void MapW2SavingProgram(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.SavingProgram);
            }

            internal void MapW2SocialSecurityWages(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.SocialSecurityWages);
            }

            /// <summary>
            /// The source field name differs from the destination here: the tax amount comes from
            /// Data.SocialSecurity, not from a field named SocialSecurityTax. SocialSecurityWages
            /// maps separately above.
            /// </summary>
            internal void MapW2SocialSecurityTax(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.SocialSecurity);
            }

            internal void MapW2MedicareWages(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.MedicareWages);
            }

            internal void MapW2Medicare(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.Medicare);
            }

            internal void MapW2SSTips(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.SSTips);
            }

            internal void MapW2UncollectedSSTaxTips(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.UncollectedSSTaxTips);
            }

            internal void MapW2UncollectedMCTaxTips(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.UncollectedMCTaxTips);
            }

            /// <summary>
            /// Unlike most W2 members, the confirmation number is read from the W2 entity itself,
            /// not from its nested Data object.
            /// </summary>
            internal void MapW2EFileConfirmationNumber(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<string>(s => s.EFileConfirmationNumber);
            }

            /// <summary>
            /// For W-2C entities, the SSN comes from the Original fields of the data, not the
            /// corrected ones, and passes through ToSSN the same way the W2 mapping does.
            /// </summary>
            internal void MapW2COriginalSocialSecurity(IMemberConfigurationExpression<W2C> m)
            {
                m.MapFrom<string>(s => s.Data.OriginalEmployeeSocialSecurity.ToSSN());
            }

            internal void MapW2COriginalEmployeeName(IMemberConfigurationExpression<W2C> m)
            {
                // Uses the same "Last, First Middle" concatenation as the W2 name, built from the
                // original name parts, so a null middle name again leaves a trailing space.
                m.MapFrom<string>(s => s.Data.OriginalEmployeeLastName + ", " + s.Data.OriginalEmployeeFirstName + " " + s.Data.OriginalEmployeeMiddleName);
            }

            internal void MapW2CSerialNumber(IMemberConfigurationExpression<W2C> m)
            {
                // Uses the same nine-digit zero padding as the W2 serial number, so W2 and W2C
                // serials line up in width.
                m.MapFrom<string>(s => s.SerialNumber.ToString().PadLeft(9, '0'));
            }

            internal void MapW2CEFileConfirmationNumber(IMemberConfigurationExpression<W2C> m)
            {
                // Read directly from the W2C entity rather than from its Data.
                m.MapFrom<string>(s => s.EFileConfirmationNumber);
            }

            internal void MapFormOriginalType(IMemberConfigurationExpression<W2> m)
            {
                // Ignores the source and always writes the constant "Original" to the destination
                // member.
                m.UseValue<string>("Original");
            }

            /// <summary>
            /// From here to the end, the Form methods repeat the W2 methods above expression for
            /// expression. A change to one set does not carry over to the other.
            /// </summary>
            internal void MapFormSocialSecurity(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<string>(s => s.Data.EmployeeSocialSecurity.ToSSN());
            }

            internal void MapFormEmployeeName(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<string>(s => s.Data.EmployeeLastName + ", " + s.Data.EmployeeFirstName + " " + s.Data.EmployeeMiddleName);
            }

            internal void MapFormEmployeeNumber(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<string>(s => s.Data.EmployeeNumber);
            }

            internal void MapFormSerialNumber(IMemberConfigurationExpression<W2> m)
            {
                // Same nine-character zero padding as MapW2SerialNumber, for example 7 becomes
                // "000000007".
                m.MapFrom<string>(s => s.SerialNumber.ToString().PadLeft(9, '0'));
            }

            internal void MapFormHealthPlan(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.HealthPlan);
            }

            internal void MapFormCharityContribution(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.CharityContribution);
            }

            internal void MapFormWages(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.Wages);
            }

            internal void MapFormCommissions(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.Commissions);
            }

            internal void MapFormAllowances(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.Allowances);
            }

            internal void MapFormTips(IMemberConfigurationExpression<W2> m)
            {
                m.MapFrom<decimal>(s => s.Data.Tips);
            }

            internal void MapFormTotal(IMemberConfigurationExpression<W2> m)
            {
                // Copies the stored Data.Total. The total is not recomputed from the wage,
                // commission, allowance and tip members mapped alongside it.
                m.MapFrom<decimal>(s => s.Data.Total);
            }
        }
    }
}
