/*
 * Builds the AutoMapper maps from W-2 summaries and from a company to the text fields of the
 * 499R-3, amended 499R-3, W-3 and W-3c forms. Every amount passes through Money and every city
 * line through CityStateZip, so a missing value becomes a null field rather than a zero or a stray
 * comma. Two generic helpers hold the members the forms share by name. W2AmountsMap returns its
 * expression so each form can chain its own extra members, while W3EmployerMap is complete as it
 * stands.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// A null amount stays null, so a blank box on the form stays blank instead of printing a
        /// zero; any other amount is formatted with W2Mapping.MoneyFormat.
        /// </summary>
        static string Money(decimal? amount) => amount?.ToString(W2Mapping.MoneyFormat);

        /// <summary>
        /// A null address gives null. Otherwise the three parts join as City, State Zip, so City
        /// Ponce, State PR and Zip 00716 give "Ponce, PR 00716". A null part inside a present
        /// address prints as empty text and leaves its separator in place.
        /// </summary>
        static string CityStateZip(Address address) => address == null ? null : $"{address.City}, {address.State} {address.Zip}";

        /// <summary>
        /// The maps W2ReportModule's 499R-3 (and amended 499R-3), W-3 and W-3c use
        /// (Mapper.Map&lt;W2, H499R3Pdf&gt;(summary), then Mapper.Map(company, data)), which the
        /// mapping pieces hold only on another revision's members (W2Mapping.cs of PRPay17 and PRPay22): the
        /// amounts come from the summary's Data, the number of forms from its SerialNumber (the
        /// summary queries count the forms there), and the employer block from the company's W-2
        /// information and W-2 contact.
        /// </summary>
        static void W2ReportFormsMap()
        {
            // The shared amount members come from W2AmountsMap. The 499R-3 adds the exempt
            // salaries, the savings program amount and the form count, which is taken from
            // SerialNumber and cast to the form's int member.
            W2AmountsMap<H499R3Pdf>()
                .ForMember(d => d.ExemptSalaries, o => o.MapFrom(s => Money(s.Data.Law324)))
                .ForMember(d => d.SavingsProgram, o => o.MapFrom(s => Money(s.Data.SavingProgram)))
                .ForMember(d => d.NumberOfW2S, o => o.MapFrom(s => (int)s.SerialNumber));

            // The W-3 adds the social security and Medicare wages, the amounts withheld and the
            // tip columns to the same shared amounts. Its form count goes under NumberOfW2 rather
            // than NumberOfW2S.
            W2AmountsMap<W3Pdf>()
                .ForMember(d => d.SocialSecurityWages, o => o.MapFrom(s => Money(s.Data.SocialSecurityWages)))
                .ForMember(d => d.SSWithholding, o => o.MapFrom(s => Money(s.Data.SocialSecurity)))
                .ForMember(d => d.MedicareWages, o => o.MapFrom(s => Money(s.Data.MedicareWages)))
                .ForMember(d => d.MCWithheld, o => o.MapFrom(s => Money(s.Data.Medicare)))
                .ForMember(d => d.SocialSecurityTips, o => o.MapFrom(s => Money(s.Data.SSTips)))
                .ForMember(d => d.UncollectedSSTips, o => o.MapFrom(s => Money(s.Data.UncollectedSSTaxTips)))
                .ForMember(d => d.UncollectedMCTips, o => o.MapFrom(s => Money(s.Data.UncollectedMCTaxTips)))
                .ForMember(d => d.NumberOfW2, o => o.MapFrom(s => (int)s.SerialNumber));

            // The amended 499R-3 prints the corrected amounts the W-2c summary adds up.
            Mapper.CreateMap<W2C, H499R3Pdf>()
                .ForMember(d => d.Wages, o => o.MapFrom(s => Money(s.Data.Wages.CorrectAmount)))
                .ForMember(d => d.Commissions, o => o.MapFrom(s => Money(s.Data.Commissions.CorrectAmount)))
                .ForMember(d => d.Allowances, o => o.MapFrom(s => Money(s.Data.Allowances.CorrectAmount)))
                .ForMember(d => d.Tips, o => o.MapFrom(s => Money(s.Data.Tips.CorrectAmount)))
                .ForMember(d => d.Total, o => o.MapFrom(s => Money(s.Data.Total.CorrectAmount)))
                .ForMember(d => d.Reimbursement, o => o.MapFrom(s => Money(s.Data.Reimbursement.CorrectAmount)))
                .ForMember(d => d.Withholding, o => o.MapFrom(s => Money(s.Data.Withholding.CorrectAmount)))
                .ForMember(d => d.Retirement, o => o.MapFrom(s => Money(s.Data.OtherRetirement.CorrectAmount)))
                .ForMember(d => d.Coda, o => o.MapFrom(s => Money(s.Data.CODA401K.CorrectAmount)))
                .ForMember(d => d.ExemptSalaries, o => o.MapFrom(s => Money(s.Data.Law324.CorrectAmount)))
                .ForMember(d => d.SavingsProgram, o => o.MapFrom(s => Money(s.Data.SavingProgram.CorrectAmount)))
                .ForMember(d => d.NumberOfW2S, o => o.MapFrom(s => (int)s.SerialNumber));

            // Each W-3c amount in its three columns: as first reported (O), corrected (C) and the
            // difference (D).
            Mapper.CreateMap<W2C, W3CPdf>()
                .ForMember(d => d.SSWagesO, o => o.MapFrom(s => Money(s.Data.SocialSecurityWages.OriginalAmount)))
                .ForMember(d => d.SSWagesC, o => o.MapFrom(s => Money(s.Data.SocialSecurityWages.CorrectAmount)))
                .ForMember(d => d.SSWagesD, o => o.MapFrom(s => Money(s.Data.SocialSecurityWages.Difference)))
                .ForMember(d => d.SSWithholdingO, o => o.MapFrom(s => Money(s.Data.SocialSecurity.OriginalAmount)))
                .ForMember(d => d.SSWithholdingC, o => o.MapFrom(s => Money(s.Data.SocialSecurity.CorrectAmount)))
                .ForMember(d => d.SSWithholdingD, o => o.MapFrom(s => Money(s.Data.SocialSecurity.Difference)))
                .ForMember(d => d.MedicareWagesO, o => o.MapFrom(s => Money(s.Data.MedicareWages.OriginalAmount)))
                .ForMember(d => d.MedicareWagesC, o => o.MapFrom(s => Money(s.Data.MedicareWages.CorrectAmount)))
                .ForMember(d => d.MedicareWagesD, o => o.MapFrom(s => Money(s.Data.MedicareWages.Difference)))
                .ForMember(d => d.MCWithheldO, o => o.MapFrom(s => Money(s.Data.Medicare.OriginalAmount)))
                .ForMember(d => d.MCWithheldC, o => o.MapFrom(s => Money(s.Data.Medicare.CorrectAmount)))
                .ForMember(d => d.MCWithheldD, o => o.MapFrom(s => Money(s.Data.Medicare.Difference)))
                .ForMember(d => d.SocialSecurityTipsO, o => o.MapFrom(s => Money(s.Data.SSTips.OriginalAmount)))
                .ForMember(d => d.SocialSecurityTipsC, o => o.MapFrom(s => Money(s.Data.SSTips.CorrectAmount)))
                .ForMember(d => d.SocialSecurityTipsD, o => o.MapFrom(s => Money(s.Data.SSTips.Difference)))
                .ForMember(d => d.UncollectedSSTipsO, o => o.MapFrom(s => Money(s.Data.UncollectedSSTaxTips.OriginalAmount)))
                .ForMember(d => d.UncollectedSSTipsC, o => o.MapFrom(s => Money(s.Data.UncollectedSSTaxTips.CorrectAmount)))
                .ForMember(d => d.UncollectedSSTipsD, o => o.MapFrom(s => Money(s.Data.UncollectedSSTaxTips.Difference)))
                .ForMember(d => d.UncollectedMCTipsO, o => o.MapFrom(s => Money(s.Data.UncollectedMCTaxTips.OriginalAmount)))
                .ForMember(d => d.UncollectedMCTipsC, o => o.MapFrom(s => Money(s.Data.UncollectedMCTaxTips.CorrectAmount)))
                .ForMember(d => d.UncollectedMCTipsD, o => o.MapFrom(s => Money(s.Data.UncollectedMCTaxTips.Difference)))
                .ForMember(d => d.NumberOfW2, o => o.MapFrom(s => (int)s.SerialNumber));

            // Each contact member calls MiscHelpers.GetW2Contact twice, once to test for null and
            // once to read, so a company without a W-2 contact leaves ContactName and ContactTitle
            // null. The mailing lines come from the address in the W-2 company information and the
            // physical lines from PhysicalAddress, and each is guarded for a null address. Unlike
            // the W-3 employer block, this one also carries the operation dates and the physical
            // address.
            Mapper.CreateMap<Company, H499R3Pdf>()
                .ForMember(d => d.EmployerEIN, o => o.MapFrom(s => s.EIN))
                .ForMember(d => d.EmployerPhone, o => o.MapFrom(s => s.Phone))
                .ForMember(d => d.EmployerName, o => o.MapFrom(s => s.Name))
                .ForMember(d => d.FirstOperationDate, o => o.MapFrom(s => s.AnnualInformation.W2CompanyInfo.FirstDateOfOperations))
                .ForMember(d => d.CeaseOperationsDate, o => o.MapFrom(s => s.AnnualInformation.W2CompanyInfo.OperationsCeaseDate))
                .ForMember(d => d.ContactName, o => o.MapFrom(s => MiscHelpers.GetW2Contact(s, false) == null ? null : MiscHelpers.GetW2Contact(s, false).CompleteName))
                .ForMember(d => d.ContactTitle, o => o.MapFrom(s => MiscHelpers.GetW2Contact(s, false) == null ? null : MiscHelpers.GetW2Contact(s, false).Title))
                .ForMember(d => d.EmployerAddress1, o => o.MapFrom(s => s.AnnualInformation.W2CompanyInfo.Address == null ? null : s.AnnualInformation.W2CompanyInfo.Address.Street))
                .ForMember(d => d.EmployerAddress2, o => o.MapFrom(s => s.AnnualInformation.W2CompanyInfo.Address == null ? null : s.AnnualInformation.W2CompanyInfo.Address.Urbanization))
                .ForMember(d => d.EmployerCityStateZip, o => o.MapFrom(s => CityStateZip(s.AnnualInformation.W2CompanyInfo.Address)))
                .ForMember(d => d.EmployerPhysicalAddress, o => o.MapFrom(s => s.PhysicalAddress == null ? null : s.PhysicalAddress.Street))
                .ForMember(d => d.EmployerPhysicalCityStateZip, o => o.MapFrom(s => CityStateZip(s.PhysicalAddress)));

            // The W-3 and the W-3c take the same employer block, so one generic body is registered
            // once for each form type.
            W3EmployerMap<W3Pdf>();
            W3EmployerMap<W3CPdf>();
        }

        /// <summary>
        /// The employer block of the W-3 and the W-3c (same member names on both forms).
        /// </summary>
        static void W3EmployerMap<TForm>()
        {
            // Members are named by string because TForm is generic and no lambda can reach them,
            // so a rename on either form must be mirrored here. The contact phone and email are
            // the company's own Phone and Email, not the W-2 contact's. KindOfPayer is the
            // employment code of the company's IRS department information.
            Mapper.CreateMap<Company, TForm>()
                .ForMember("EmployerEIN", o => o.MapFrom(s => s.EIN))
                .ForMember("EmployerName", o => o.MapFrom(s => s.Name))
                .ForMember("ContactName", o => o.MapFrom(s => MiscHelpers.GetW2Contact(s, false) == null ? null : MiscHelpers.GetW2Contact(s, false).CompleteName))
                .ForMember("ContactTitle", o => o.MapFrom(s => MiscHelpers.GetW2Contact(s, false) == null ? null : MiscHelpers.GetW2Contact(s, false).Title))
                .ForMember("ContactPhone", o => o.MapFrom(s => s.Phone))
                .ForMember("ContactEmail", o => o.MapFrom(s => s.Email))
                .ForMember("KindOfPayer", o => o.MapFrom(s => s.AnnualInformation.IRSDepartment.EmploymentCode))
                .ForMember("EmployerAddress1", o => o.MapFrom(s => s.AnnualInformation.W2CompanyInfo.Address == null ? null : s.AnnualInformation.W2CompanyInfo.Address.Street))
                .ForMember("EmployerAddress2", o => o.MapFrom(s => s.AnnualInformation.W2CompanyInfo.Address == null ? null : s.AnnualInformation.W2CompanyInfo.Address.Urbanization))
                .ForMember("EmployerCityStateZip", o => o.MapFrom(s => CityStateZip(s.AnnualInformation.W2CompanyInfo.Address)));
        }

        /// <summary>
        /// The amounts the 499R-3 and the W-3 share (same member names on both forms).
        /// </summary>
        static IMappingExpression<W2, TForm> W2AmountsMap<TForm>()
        {
            // Member names are strings for the same reason as in W3EmployerMap. The expression is
            // returned unfinished so that the 499R-3 and the W-3 can chain their own members onto
            // this same map. Each amount is the summary Data's figure for that box, formatted by
            // Money.
            return Mapper.CreateMap<W2, TForm>()
                .ForMember("Wages", o => o.MapFrom(s => Money(s.Data.Wages)))
                .ForMember("Commissions", o => o.MapFrom(s => Money(s.Data.Commissions)))
                .ForMember("Allowances", o => o.MapFrom(s => Money(s.Data.Allowances)))
                .ForMember("Tips", o => o.MapFrom(s => Money(s.Data.Tips)))
                .ForMember("Total", o => o.MapFrom(s => Money(s.Data.Total)))
                .ForMember("Reimbursement", o => o.MapFrom(s => Money(s.Data.Reimbursement)))
                .ForMember("Withholding", o => o.MapFrom(s => Money(s.Data.Withholding)))
                .ForMember("Retirement", o => o.MapFrom(s => Money(s.Data.OtherRetirement)))
                .ForMember("Coda", o => o.MapFrom(s => Money(s.Data.CODA401K)));
        }
    }
}
