/*
 * Registers the payroll W2 maps in AutoMapper's static Mapper, so Configure must run before any
 * Mapper.Map call on these type pairs. There are four registrations. The first copies a W2 onto
 * another W2. The second turns a W2 into the DEWrapper.W2 row with amounts as "N2" strings. The
 * third turns a W2C correction into FEWrapper.W2 original, corrected and difference columns. The
 * fourth builds the FEWrapper.W2Header from a Company, and it is registered twice. Destination
 * members that no ForMember sets are left to AutoMapper's same-name convention.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Utils.Extensions;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Mappings {
    public partial class W2Mapping {
        /// <summary>
        /// Create Maps for Mappings on Servers and Client side.
        /// </summary>
        public static void Configure() {
            // The identity map lets one W2 be copied member by member onto another W2 instance. In
            // the DEWrapper map after it, each amount is read from Data and formatted with "N2",
            // which uses the current thread culture. For example, 1234.5 becomes "1,234.50" under
            // en-US, with the separators changing under other cultures. Destination and source
            // names do not always match: PaymentAmount comes from Data.Tips and SocialSecurityTips
            // from Data.SSTips. SerialNumber goes through an explicit int cast.
            Mapper.CreateMap<W2, W2>();

            /* W2Sorter Mapping */
            Mapper.CreateMap<W2, RalmeVia.Module.PRPay22.DEWrapper.W2>()
                .ForMember(dest => dest.PaymentAmount, m => m.MapFrom(s => s.Data.Tips.ToString("N2")))
                .ForMember(dest => dest.Total, m => m.MapFrom(s => s.Data.Total.ToString("N2")))
                .ForMember(dest => dest.Reimbursement, m => m.MapFrom(s => s.Data.Reimbursement.ToString("N2")))
                .ForMember(dest => dest.Withholding, m => m.MapFrom(s => s.Data.Withholding.ToString("N2")))
                .ForMember(dest => dest.OtherRetirement, m => m.MapFrom(s => s.Data.OtherRetirement.ToString("N2")))
                .ForMember(dest => dest.CODA401K, m => m.MapFrom(s => s.Data.CODA401K.ToString("N2")))
                .ForMember(dest => dest.SocialSecurityWages, m => m.MapFrom(s => s.Data.SocialSecurityWages.ToString("N2")))
                .ForMember(dest => dest.SocialSecurity, m => m.MapFrom(s => s.Data.SocialSecurity.ToString("N2")))
                .ForMember(dest => dest.MedicareWages, m => m.MapFrom(s => s.Data.MedicareWages.ToString("N2")))
                .ForMember(dest => dest.Medicare, m => m.MapFrom(s => s.Data.Medicare.ToString("N2")))
                .ForMember(dest => dest.SocialSecurityTips, m => m.MapFrom(s => s.Data.SSTips.ToString("N2")))
                .ForMember(dest => dest.UncollectedSSTaxTips, m => m.MapFrom(s => s.Data.UncollectedSSTaxTips.ToString("N2")))
                .ForMember(dest => dest.UncollectedMCTaxTips, m => m.MapFrom(s => s.Data.UncollectedMCTaxTips.ToString("N2")))
                .ForMember(dest => dest.SerialNumber, m => m.MapFrom(s => (int)s.SerialNumber));

            /* W2 File Mappings */
            Mapper.CreateMap<Company, RalmeVia.Module.PRPay22.FEWrapper.W2Header>()
                 .ForMember(dest => dest.ContactPerson, m => m.MapFrom(s => s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId) == null ? string.Empty : s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId).CompleteName))
                 .ForMember(dest => dest.ContactPhone, m => m.MapFrom(s => s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId) == null ? string.Empty : s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId).MainPhone.PhoneFormat()))
                 .ForMember(dest => dest.ContactFax, m => m.MapFrom(s => s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId) == null ? string.Empty : s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId).Fax.PhoneFormat()))
                 .ForMember(dest => dest.ContactTitle, m => m.MapFrom(s => s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId) == null ? string.Empty : s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId).Title))
                 .ForMember(dest => dest.CompanyEIN, m => m.MapFrom(s => s.EIN.ToEIN()))
                 .ForMember(dest => dest.CompanyOtherEIN, m => m.MapFrom(s => s.AnnualInformation.IRSDepartment.OtherEINUsed.ToEIN()))
                 .ForMember(dest => dest.ContactEmail, m => m.MapFrom(s => s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId) == null ? string.Empty : s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId).Email))
                 .ForMember(dest => dest.CompanyName, m => m.MapFrom(s => s.Name))
                 .ForMember(dest => dest.CompanyEmployeeNum, m => m.MapFrom(s => s.AnnualInformation.IRSDepartment.EmploymentCode))
                 .ForMember(dest => dest.CompanyIsThirdPartyPayer, m => m.MapFrom(s => s.AnnualInformation.IRSDepartment.ThirdPartySickPayIndicator))
                 .ForMember(dest => dest.CompanyAddress1, m => m.MapFrom(s => s.AnnualInformation.W2CompanyInfo.Address.Street))
                 .ForMember(dest => dest.CompanyAddress2, m => m.MapFrom(s => s.AnnualInformation.W2CompanyInfo.Address.Urbanization))
                 .ForMember(dest => dest.CompanyCityStateZip, m => m.MapFrom(s => string.Format("{0}, {1} {2}", s.AnnualInformation.W2CompanyInfo.Address.City, s.AnnualInformation.W2CompanyInfo.Address.State, s.AnnualInformation.W2CompanyInfo.Address.Zip.ToZipCode())));

            // Each source amount here has OriginalAmount, CorrectAmount and Difference, and
            // CorrectAmount.HasValue gates all three output columns for that amount. With
            // SocialSecurity original 100 and correct 120, UncollectedSocialSecurityTaxC is
            // "100.00", CorrectedSocialSecurityTax is "120.00", and DifferenceSocialSecurityTax is
            // Difference formatted with "N2". If CorrectAmount is null, all three become empty
            // strings, even though OriginalAmount is set. Difference.Value is only read when
            // CorrectAmount has a value, so Difference must then have one too, or Nullable.Value
            // throws InvalidOperationException. Destination names do not follow the sources: for
            // example, UncollectedSocialSecurityC, CorrectedUncollectedSocialSecurity and
            // DifferenceUSWSocialSecurityTips all come from SocialSecurityWages.
            Mapper.CreateMap<W2C, RalmeVia.Module.PRPay22.FEWrapper.W2> ()
                .ForMember(dest => dest.UncollectedSocialSecurityC, m => m.MapFrom(s => s.Data.SocialSecurityWages.CorrectAmount.HasValue ? s.Data.SocialSecurityWages.OriginalAmount.ToString("N2") : string.Empty))
                .ForMember(dest => dest.CorrectedUncollectedSocialSecurity, m => m.MapFrom(s => s.Data.SocialSecurityWages.CorrectAmount.HasValue ? s.Data.SocialSecurityWages.CorrectAmount.Value.ToString("N2") : string.Empty))
                .ForMember(dest => dest.DifferenceUSWSocialSecurityTips, m => m.MapFrom(s => s.Data.SocialSecurityWages.CorrectAmount.HasValue ? s.Data.SocialSecurityWages.Difference.Value.ToString("N2") : string.Empty))
                .ForMember(dest => dest.UncollectedSocialSecurityTaxC, m => m.MapFrom(s => s.Data.SocialSecurity.CorrectAmount.HasValue ? s.Data.SocialSecurity.OriginalAmount.ToString("N2") : string.Empty))
                .ForMember(dest => dest.CorrectedSocialSecurityTax, m => m.MapFrom(s => s.Data.SocialSecurity.CorrectAmount.HasValue ? s.Data.SocialSecurity.CorrectAmount.Value.ToString("N2") : string.Empty))
                .ForMember(dest => dest.DifferenceSocialSecurityTax, m => m.MapFrom(s => s.Data.SocialSecurity.CorrectAmount.HasValue ? s.Data.SocialSecurity.Difference.Value.ToString("N2") : string.Empty))
                .ForMember(dest => dest.UncollectedMedicareTaxC, m => m.MapFrom(s => s.Data.MedicareWages.CorrectAmount.HasValue ? s.Data.MedicareWages.OriginalAmount.ToString("N2") : string.Empty))
                .ForMember(dest => dest.CorrectedMedicareTax, m => m.MapFrom(s => s.Data.MedicareWages.CorrectAmount.HasValue ? s.Data.MedicareWages.CorrectAmount.Value.ToString("N2") : string.Empty))
                .ForMember(dest => dest.DifferenceMedicareTax, m => m.MapFrom(s => s.Data.MedicareWages.CorrectAmount.HasValue ? s.Data.MedicareWages.Difference.Value.ToString("N2") : string.Empty))
                .ForMember(dest => dest.UncollectedMedicareQuarterW, m => m.MapFrom(s => s.Data.Medicare.CorrectAmount.HasValue ? s.Data.Medicare.OriginalAmount.ToString("N2") : string.Empty))
                .ForMember(dest => dest.CorrectedMedicareQuarterW, m => m.MapFrom(s => s.Data.Medicare.CorrectAmount.HasValue ? s.Data.Medicare.CorrectAmount.Value.ToString("N2") : string.Empty))
                .ForMember(dest => dest.DifferenceMedicareQuarterW, m => m.MapFrom(s => s.Data.Medicare.CorrectAmount.HasValue ? s.Data.Medicare.Difference.Value.ToString("N2") : string.Empty))
                .ForMember(dest => dest.UncollectedSocialSecurityTipsC, m => m.MapFrom(s => s.Data.SSTips.CorrectAmount.HasValue ? s.Data.SSTips.OriginalAmount.ToString("N2") : string.Empty))
                .ForMember(dest => dest.CorrectedSocialSecurityTips, m => m.MapFrom(s => s.Data.SSTips.CorrectAmount.HasValue ? s.Data.SSTips.CorrectAmount.Value.ToString("N2") : string.Empty))
                .ForMember(dest => dest.DifferenceSocialSecurityTips, m => m.MapFrom(s => s.Data.SSTips.CorrectAmount.HasValue ? s.Data.SSTips.Difference.Value.ToString("N2") : string.Empty))
                .ForMember(dest => dest.UncollectedSocialSecurityTaxTipsC, m => m.MapFrom(s => s.Data.UncollectedSSTaxTips.CorrectAmount.HasValue ? s.Data.UncollectedSSTaxTips.OriginalAmount.ToString("N2") : string.Empty))
                .ForMember(dest => dest.CorrectedUncollectedSocialSecurityTax, m => m.MapFrom(s => s.Data.UncollectedSSTaxTips.CorrectAmount.HasValue ? s.Data.UncollectedSSTaxTips.CorrectAmount.Value.ToString("N2") : string.Empty))
                .ForMember(dest => dest.DifferenceUnCollectedSocialSecurityTips, m => m.MapFrom(s => s.Data.UncollectedSSTaxTips.CorrectAmount.HasValue ? s.Data.UncollectedSSTaxTips.Difference.Value.ToString("N2") : string.Empty))
                .ForMember(dest => dest.UncollectedMedicareTaxTipsC, m => m.MapFrom(s => s.Data.UncollectedMCTaxTips.CorrectAmount.HasValue ? s.Data.UncollectedMCTaxTips.OriginalAmount.ToString("N2") : string.Empty))
                .ForMember(dest => dest.CorrectedMedicareTaxTips, m => m.MapFrom(s => s.Data.UncollectedMCTaxTips.CorrectAmount.HasValue ? s.Data.UncollectedMCTaxTips.CorrectAmount.Value.ToString("N2") : string.Empty))
                .ForMember(dest => dest.DifferenceMedicareTips, m => m.MapFrom(s => s.Data.UncollectedMCTaxTips.CorrectAmount.HasValue ? s.Data.UncollectedMCTaxTips.Difference.Value.ToString("N2") : string.Empty))
                .ForMember(dest => dest.SerialNumber, m => m.MapFrom(s => (int)s.SerialNumber));

            // This registers the same Company to FEWrapper.W2Header pair as the earlier block, but
            // without the CompanyOtherEIN member. The authorized representative is found by
            // matching Contacts Id against W2CompanyInfo.AuthorizedRepresentativeId with
            // FirstOrDefault. Each contact member runs that lookup twice, once to test for null
            // and once to read. When no contact matches, ContactPerson, ContactPhone, ContactFax,
            // ContactTitle and ContactEmail are all empty strings. Phone and fax go through
            // PhoneFormat and the EIN through ToEIN. CompanyCityStateZip follows "{0}, {1} {2}",
            // so City "A", State "B" gives "A, B " followed by the ToZipCode result of Zip.
            Mapper.CreateMap<Company, RalmeVia.Module.PRPay22.FEWrapper.W2Header> ()
                .ForMember(dest => dest.ContactPerson, m => m.MapFrom(s => s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId) == null ? string.Empty : s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId).CompleteName))
                .ForMember(dest => dest.ContactPhone, m => m.MapFrom(s => s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId) == null ? string.Empty : s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId).MainPhone.PhoneFormat()))
                .ForMember(dest => dest.ContactFax, m => m.MapFrom(s => s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId) == null ? string.Empty : s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId).Fax.PhoneFormat()))
                .ForMember(dest => dest.ContactTitle, m => m.MapFrom(s => s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId) == null ? string.Empty : s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId).Title))
                .ForMember(dest => dest.CompanyEIN, m => m.MapFrom(s => s.EIN.ToEIN()))
                .ForMember(dest => dest.ContactEmail, m => m.MapFrom(s => s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId) == null ? string.Empty : s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId).Email))
                .ForMember(dest => dest.CompanyName, m => m.MapFrom(s => s.Name))
                .ForMember(dest => dest.CompanyEmployeeNum, m => m.MapFrom(s => s.AnnualInformation.IRSDepartment.EmploymentCode))
                .ForMember(dest => dest.CompanyIsThirdPartyPayer, m => m.MapFrom(s => s.AnnualInformation.IRSDepartment.ThirdPartySickPayIndicator))
                .ForMember(dest => dest.CompanyAddress1, m => m.MapFrom(s => s.AnnualInformation.W2CompanyInfo.Address.Street))
                .ForMember(dest => dest.CompanyAddress2, m => m.MapFrom(s => s.AnnualInformation.W2CompanyInfo.Address.Urbanization))
                .ForMember(dest => dest.CompanyCityStateZip, m => m.MapFrom(s => string.Format("{0}, {1} {2}", s.AnnualInformation.W2CompanyInfo.Address.City, s.AnnualInformation.W2CompanyInfo.Address.State, s.AnnualInformation.W2CompanyInfo.Address.Zip.ToZipCode())));
        }
    }
}
