/*
 * Registers three AutoMapper maps on the static Mapper that turn payroll data into the record and
 * header types of a W-2 magnetic-media output: a W2C correction into a record's C-suffixed fields,
 * a Company into the header, and a W2 into a record's regular amount fields. Both W2 and W2C
 * target W2MagicRecord, each filling its own set of members. Amounts leave as strings in the "N2"
 * format: current-culture group separators and two decimals, so 1234.5 becomes "1,234.50" under
 * en-US. Because the maps live in global configuration, the constructor must run before any Map
 * call for these type pairs.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using FluentValidation;
using RalmeVia.Data.Validation;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Mappings
{
    public partial class W2Mapping
    {
        /// <summary>
        /// Each construction calls CreateMap again for all three pairs on the static Mapper, so the
        /// registrations do not belong to the instance.
        /// </summary>
        public W2Mapping()
        {
            // Only CorrectAmount of each correction field is used; an absent value becomes 0 and
            // renders as "0.00". Law324C adds Law324 and Law324A before formatting, so 100 and
            // 25.5 give "125.50", and 100 with no Law324A gives "100.00". Members not listed here
            // are left to AutoMapper's name matching.
            Mapper.CreateMap<W2C, W2MagicRecord>()
                .ForMember(m => m.TipIncomeC, opt => opt.MapFrom(s => s.Data.Tips.CorrectAmount.GetValueOrDefault(0).ToString("N2")))
                .ForMember(m => m.TotalC, opt => opt.MapFrom(s => s.Data.Total.CorrectAmount.GetValueOrDefault(0).ToString("N2")))
                .ForMember(m => m.ReimbursementC, opt => opt.MapFrom(s => s.Data.Reimbursement.CorrectAmount.GetValueOrDefault(0).ToString("N2")))
                .ForMember(m => m.WithholdingC, opt => opt.MapFrom(s => s.Data.Withholding.CorrectAmount.GetValueOrDefault(0).ToString("N2")))
                .ForMember(m => m.OtherRetirementC, opt => opt.MapFrom(s => s.Data.OtherRetirement.CorrectAmount.GetValueOrDefault(0).ToString("N2")))
                .ForMember(m => m.CODA401KC, opt => opt.MapFrom(s => s.Data.CODA401K.CorrectAmount.GetValueOrDefault(0).ToString("N2")))
                .ForMember(m => m.Law324C, opt => opt.MapFrom(s => (s.Data.Law324.CorrectAmount.GetValueOrDefault(0) + s.Data.Law324A.CorrectAmount.GetValueOrDefault(0)).ToString("N2")))
                .ForMember(m => m.RetirementSavingContributionC, opt => opt.MapFrom(s => s.Data.SavingProgram.CorrectAmount.GetValueOrDefault(0).ToString("N2")))
                .ForMember(m => m.SerialNumber, opt => opt.MapFrom(s => (int)s.SerialNumber));
            // The authorized representative is the first contact whose Id equals
            // W2CompanyInfo.AuthorizedRepresentativeId. If none matches, name, title and phone all
            // become empty strings. The lookup is repeated once for the null test and again for
            // the value in each of the three members. PhysicalAddressLine1 to PhysicalAddressLine3
            // are taken from the W2CompanyInfo address, while PhysicalAddress and
            // PhysicalCityStateZip are taken from the company's own PhysicalAddress. Both city
            // lines use the layout "City, State Zip", with the zip passed through ToZipCode.
            Mapper.CreateMap<Company, W2MagicHeader>()
                .ForMember(m => m.RepresentativeName, opt => opt.MapFrom(s => s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId) == null ?
                    string.Empty :
                    s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId).CompleteName))
                .ForMember(m => m.RepresentativeTitle, opt => opt.MapFrom(s => s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId) == null ?
                    string.Empty :
                    s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId).Title))
                .ForMember(m => m.IRSEIN, opt => opt.MapFrom(s => s.EIN.ToEIN()))
                .ForMember(m => m.RepresentativePhone, opt => opt.MapFrom(s => s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId) == null ?
                    string.Empty :
                    s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId).MainPhone.PhoneFormat()))
                .ForMember(m => m.RegularName, opt => opt.MapFrom(s => s.Name))
                .ForMember(m => m.FirstDateOfOperations, opt => opt.MapFrom(s => s.AnnualInformation.PRTreasuryDepartment.FirstDateOfOperations))
                .ForMember(m => m.OperationsCeaseDate, opt => opt.MapFrom(s => s.AnnualInformation.W2CompanyInfo.OperationsCeaseDate))
                .ForMember(m => m.PhysicalAddressLine1, opt => opt.MapFrom(s => s.AnnualInformation.W2CompanyInfo.Address.Street))
                .ForMember(m => m.PhysicalAddressLine2, opt => opt.MapFrom(s => s.AnnualInformation.W2CompanyInfo.Address.Urbanization))
                .ForMember(m => m.PhysicalAddressLine3, opt => opt.MapFrom(s => string.Format("{0}, {1} {2}", s.AnnualInformation.W2CompanyInfo.Address.City,
                    s.AnnualInformation.W2CompanyInfo.Address.State, s.AnnualInformation.W2CompanyInfo.Address.Zip.ToZipCode())))
                .ForMember(m => m.PhysicalAddress, opt => opt.MapFrom(s => s.PhysicalAddress.Street + " " + s.PhysicalAddress.Urbanization))
                .ForMember(m => m.PhysicalCityStateZip, opt => opt.MapFrom(s => string.Format("{0}, {1} {2}", s.PhysicalAddress.City, s.PhysicalAddress.State, s.PhysicalAddress.Zip.ToZipCode())));
            // Fills the original, uncorrected amounts by formatting each Data value directly with
            // "N2", with no default applied. The same W2MagicRecord type also receives the
            // C-suffixed correction fields from the W2C map above.
            Mapper.CreateMap<W2, W2MagicRecord>()
                .ForMember(m => m.Wages, opt => opt.MapFrom(s => s.Data.Wages.ToString("N2")))
                .ForMember(m => m.Commisions, opt => opt.MapFrom(s => s.Data.Commissions.ToString("N2")))
                .ForMember(m => m.Allowances, opt => opt.MapFrom(s => s.Data.Allowances.ToString("N2")))
                .ForMember(m => m.TipIncome, opt => opt.MapFrom(s => s.Data.Tips.ToString("N2")))
                .ForMember(m => m.Total, opt => opt.MapFrom(s => s.Data.Total.ToString("N2")))
                .ForMember(m => m.Reimbursement, opt => opt.MapFrom(s => s.Data.Reimbursement.ToString("N2")))
                .ForMember(m => m.Withholding, opt => opt.MapFrom(s => s.Data.Withholding.ToString("N2")))
                .ForMember(m => m.OtherRetirement, opt => opt.MapFrom(s => s.Data.OtherRetirement.ToString("N2")))
                .ForMember(m => m.CODA401K, opt => opt.MapFrom(s => s.Data.CODA401K.ToString("N2")))
                .ForMember(m => m.SocialSecurityWages, opt => opt.MapFrom(s => s.Data.SocialSecurityWages.ToString("N2")))
                .ForMember(m => m.SocialSecurity, opt => opt.MapFrom(s => s.Data.SocialSecurity.ToString("N2")))
                .ForMember(m => m.MedicareWages, opt => opt.MapFrom(s => s.Data.MedicareWages.ToString("N2")))
                .ForMember(m => m.Medicare, opt => opt.MapFrom(s => s.Data.Medicare.ToString("N2")))
                .ForMember(m => m.SS_Tips, opt => opt.MapFrom(s => s.Data.SSTips.ToString("N2")))
                .ForMember(m => m.UncollectedSS_Tax, opt => opt.MapFrom(s => s.Data.UncollectedSSTaxTips.ToString("N2")))
                .ForMember(m => m.UncollectedMC_Tax, opt => opt.MapFrom(s => s.Data.UncollectedMCTaxTips.ToString("N2")))
                .ForMember(m => m.SerialNumber, opt => opt.MapFrom(s => (int)s.SerialNumber));
        }
    }
}
