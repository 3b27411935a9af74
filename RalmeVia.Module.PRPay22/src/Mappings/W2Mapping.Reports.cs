/*
 * Registers the AutoMapper maps that the W-2 and W-2c reports and the W-2c search read through the
 * static Mapper. One map turns a W-2c search index row into W2CData. Two generic helpers build the
 * W-2 and W-2c row maps, and each runs for both report models. The helpers return their mapping
 * expression, so the call site can add the two members that only the combined W-2/W-2c model has.
 * Every map gets the same MemberMaps instance. ConfigReports has to run before anything maps these
 * types, or Mapper has no configuration for them.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models.Reports.Employee;
using W2 = RalmeVia.Module.PRPay22.Data.Entities.W2;
using W2C = RalmeVia.Module.PRPay22.Data.Entities.W2C;
using W2CData = RalmeVia.Module.PRPay22.Data.Entities.W2CData;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public partial class W2Mapping
    {
        /// <summary>
        /// The maps W2ReportModule's reports (W-2 and W-2c rows) and W2CSearchQuery (index row to
        /// W2CData) use, which Config holds only on another revision's members (F1 boxes,
        /// Employee): they take the member maps of W2Mapping.MemberMaps, and for a W-2c its corrected
        /// amounts (as PRPay17's W2Mapping.5 reads them).
        /// </summary>
        internal static void ConfigReports()
        {
            // One instance serves the search map and all four report maps, so each member map is
            // defined once and reused across them.
            var maps = new MemberMaps();

            // Names, SSNs, employee number, location and id come through MemberMaps members, in
            // both their original and corrected forms. Every other W2CData member falls back to
            // AutoMapper's same-name matching against the index row.
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>()
                .ForMember(d => d.OriginalEmployeeFirstName, maps.MapSearchOriginalEmployeeFirstName)
                .ForMember(d => d.OriginalEmployeeLastName, maps.MapSearchOriginalEmployeeLastName)
                .ForMember(d => d.OriginalEmployeeSocialSecurity, maps.MapSearchOriginalEmployeeSocialSecurity)
                .ForMember(d => d.CorrectEmployeeFirstName, maps.MapSearchCorrectEmployeeFirstName)
                .ForMember(d => d.CorrectEmployeeLastName, maps.MapSearchCorrectEmployeeLastName)
                .ForMember(d => d.CorrectEmployeeSocialSecurity, maps.MapSearchCorrectEmployeeSocialSecurity)
                .ForMember(d => d.EmployeeNumber, maps.MapSearchEmployeeNumber)
                .ForMember(d => d.EmployeeLocation, maps.MapSearchEmployeeLocation)
                .ForMember(d => d.EmployeeId, maps.MapSearchEmployeeId);

            // The plain W-2 report model takes the helper's map with no additions.
            W2ReportMap<W2ReportModel>(maps);
            // The combined model also carries a W2Type, which is an empty string for a W-2 row,
            // and InactiveEmployee, which is read straight from the entity's Data.
            W2ReportMap<W2W2CReportModel>(maps)
                .ForMember(d => d.W2Type, m => m.MapFrom(s => ""))
                .ForMember(d => d.InactiveEmployee, m => m.MapFrom(s => s.Data.InactiveEmployee));

            // The W-2c rows go into the plain W-2 report model unchanged, with the same columns as
            // a W-2 row.
            W2CReportMap<W2ReportModel>(maps);
            // In the combined report, W2Type "X" marks a row as a W-2c, and an empty string marks
            // a W-2. This lets the two kinds be told apart once they share one list.
            W2CReportMap<W2W2CReportModel>(maps)
                .ForMember(d => d.W2Type, m => m.MapFrom(s => "X"))
                .ForMember(d => d.InactiveEmployee, m => m.MapFrom(s => s.Data.InactiveEmployee));
        }

        /// <summary>
        /// A W-2's report row (same member names on both report models).
        /// </summary>
        static IMappingExpression<W2, TReport> W2ReportMap<TReport>(MemberMaps maps)
        {
            // Members are named by strings so that one helper can fill both report models, which
            // means a renamed report member is not caught at compile time.
            // "EmployeeSocialSecurity" is the SSN and comes from MapW2SocialSecurity.
            // "SocialSecurity" is the tax amount and comes from MapW2SocialSecurityTax.
            // EmployeeLocation and RemunerationPayments are read directly from Data.
            return Mapper.CreateMap<W2, TReport>()
                .ForMember("EmployeeSocialSecurity", maps.MapW2SocialSecurity)
                .ForMember("EmployeeName", maps.MapW2EmployeeName)
                .ForMember("EmployeeNumber", maps.MapW2EmployeeNumber)
                .ForMember("EmployeeLocation", m => m.MapFrom(s => s.Data.EmployeeLocation))
                .ForMember("SerialNumber", maps.MapW2SerialNumber)
                .ForMember("HealthPlan", maps.MapW2HealthPlan)
                .ForMember("CharityContribution", maps.MapW2CharityContribution)
                .ForMember("Wages", maps.MapW2Wages)
                .ForMember("Commissions", maps.MapW2Commissions)
                .ForMember("Allowances", maps.MapW2Allowances)
                .ForMember("Tips", maps.MapW2Tips)
                .ForMember("Total", maps.MapW2Total)
                .ForMember("Reimbursement", maps.MapW2Reimbursement)
                .ForMember("Withholding", maps.MapW2Withholding)
                .ForMember("OtherRetirement", maps.MapW2OtherRetirement)
                .ForMember("CODA401K", maps.MapW2CODA401K)
                .ForMember("Law324", maps.MapW2Law324)
                .ForMember("ExemptSalaryCode", maps.MapW2ExemptSalaryCode)
                .ForMember("Law324A", maps.MapW2Law324A)
                .ForMember("ExemptSalaryCodeA", maps.MapW2ExemptSalaryCodeA)
                .ForMember("Law324B", maps.MapW2Law324B)
                .ForMember("ExemptSalaryCodeB", maps.MapW2ExemptSalaryCodeB)
                .ForMember("SavingProgram", maps.MapW2SavingProgram)
                .ForMember("SocialSecurityWages", maps.MapW2SocialSecurityWages)
                .ForMember("SocialSecurity", maps.MapW2SocialSecurityTax)
                .ForMember("MedicareWages", maps.MapW2MedicareWages)
                .ForMember("Medicare", maps.MapW2Medicare)
                .ForMember("SSTips", maps.MapW2SSTips)
                .ForMember("UncollectedSSTaxTips", maps.MapW2UncollectedSSTaxTips)
                .ForMember("UncollectedMCTaxTips", maps.MapW2UncollectedMCTaxTips)
                .ForMember("EFileConfirmationNumber", maps.MapW2EFileConfirmationNumber)
                .ForMember("RemunerationPayments", m => m.MapFrom(s => s.Data.RemunerationPayments));
        }

        /// <summary>
        /// A W-2c's report row: the employee as first reported (the W-2/W-2c report pairs a W-2c
        /// with its W-2 by that SSN) and the corrected amounts.
        /// </summary>
        static IMappingExpression<W2C, TReport> W2CReportMap<TReport>(MemberMaps maps)
        {
            // Every amount is taken from its box's CorrectAmount, so a W-2c row shows the
            // corrected figures rather than the originals. The exempt salary codes likewise come
            // from the Correct* members. The SSN and name, however, are the original ones, read
            // through MemberMaps. EmployeeNumber, EmployeeLocation and RemunerationPayments are
            // read straight from Data.
            return Mapper.CreateMap<W2C, TReport>()
                .ForMember("EmployeeSocialSecurity", maps.MapW2COriginalSocialSecurity)
                .ForMember("EmployeeName", maps.MapW2COriginalEmployeeName)
                .ForMember("EmployeeNumber", m => m.MapFrom(s => s.Data.EmployeeNumber))
                .ForMember("EmployeeLocation", m => m.MapFrom(s => s.Data.EmployeeLocation))
                .ForMember("SerialNumber", maps.MapW2CSerialNumber)
                .ForMember("HealthPlan", m => m.MapFrom(s => s.Data.HealthPlan.CorrectAmount))
                .ForMember("CharityContribution", m => m.MapFrom(s => s.Data.CharityContribution.CorrectAmount))
                .ForMember("Wages", m => m.MapFrom(s => s.Data.Wages.CorrectAmount))
                .ForMember("Commissions", m => m.MapFrom(s => s.Data.Commissions.CorrectAmount))
                .ForMember("Allowances", m => m.MapFrom(s => s.Data.Allowances.CorrectAmount))
                .ForMember("Tips", m => m.MapFrom(s => s.Data.Tips.CorrectAmount))
                .ForMember("Total", m => m.MapFrom(s => s.Data.Total.CorrectAmount))
                .ForMember("Reimbursement", m => m.MapFrom(s => s.Data.Reimbursement.CorrectAmount))
                .ForMember("Withholding", m => m.MapFrom(s => s.Data.Withholding.CorrectAmount))
                .ForMember("OtherRetirement", m => m.MapFrom(s => s.Data.OtherRetirement.CorrectAmount))
                .ForMember("CODA401K", m => m.MapFrom(s => s.Data.CODA401K.CorrectAmount))
                .ForMember("Law324", m => m.MapFrom(s => s.Data.Law324.CorrectAmount))
                .ForMember("ExemptSalaryCode", m => m.MapFrom(s => s.Data.CorrectExemptSalaryCode))
                .ForMember("Law324A", m => m.MapFrom(s => s.Data.Law324A.CorrectAmount))
                .ForMember("ExemptSalaryCodeA", m => m.MapFrom(s => s.Data.CorrectExemptSalaryCodeA))
                .ForMember("Law324B", m => m.MapFrom(s => s.Data.Law324B.CorrectAmount))
                .ForMember("ExemptSalaryCodeB", m => m.MapFrom(s => s.Data.CorrectExemptSalaryCodeB))
                .ForMember("SavingProgram", m => m.MapFrom(s => s.Data.SavingProgram.CorrectAmount))
                .ForMember("SocialSecurityWages", m => m.MapFrom(s => s.Data.SocialSecurityWages.CorrectAmount))
                .ForMember("SocialSecurity", m => m.MapFrom(s => s.Data.SocialSecurity.CorrectAmount))
                .ForMember("MedicareWages", m => m.MapFrom(s => s.Data.MedicareWages.CorrectAmount))
                .ForMember("Medicare", m => m.MapFrom(s => s.Data.Medicare.CorrectAmount))
                .ForMember("SSTips", m => m.MapFrom(s => s.Data.SSTips.CorrectAmount))
                .ForMember("UncollectedSSTaxTips", m => m.MapFrom(s => s.Data.UncollectedSSTaxTips.CorrectAmount))
                .ForMember("UncollectedMCTaxTips", m => m.MapFrom(s => s.Data.UncollectedMCTaxTips.CorrectAmount))
                .ForMember("EFileConfirmationNumber", maps.MapW2CEFileConfirmationNumber)
                .ForMember("RemunerationPayments", m => m.MapFrom(s => s.Data.RemunerationPayments));
        }
    }
}
