/*
 * Registers AutoMapper mappings that turn W2C, Company and W2 entities into their view models,
 * mostly by formatting money amounts as "N2" strings and flattening company contact and address
 * data. Each method only adds maps to the configuration expression it receives, so these methods
 * must run before the mapper is built from that configuration. They share no state and can be
 * called in any order.
 */
namespace RalmeVia.Module.PRPay22.Mappings
{
    using System.Linq;

    using AutoMapper;

    using RalmeVia.Module.PRPay22.Data.Entities;
    using RalmeVia.Utils.Extensions;

    public partial class W2Mapping
    {
        /// <summary>
        /// Adds the map for W2C records, where each box holds a correction and only its
        /// CorrectAmount is shown.
        /// </summary>
        public static void W2CMappings(IMapperConfigurationExpression config)
        {
            // A null CorrectAmount becomes 0, so every amount renders as text and never as an
            // empty value. "N2" uses the current culture with two decimals and group separators,
            // so 1234.5 gives "1,234.50" under en-US. Deferred comes from the CODA401K box. QMB
            // adds the three Law324 boxes first, so 100.5 plus null plus 20 gives "120.50".
            config.CreateMap<W2C, W2CViewModel>()
                .ForMember(m => m.SerialNumber, c => c.MapFrom(s => (int)s.SerialNumber))
                .ForMember(m => m.Wages, c => c.MapFrom(s => (s.Data.Wages.CorrectAmount ?? 0).ToString("N2")))
                .ForMember(m => m.Commissions, c => c.MapFrom(s => (s.Data.Commissions.CorrectAmount ?? 0).ToString("N2")))
                .ForMember(m => m.Allowances, c => c.MapFrom(s => (s.Data.Allowances.CorrectAmount ?? 0).ToString("N2")))
                .ForMember(m => m.Tips, c => c.MapFrom(s => (s.Data.Tips.CorrectAmount ?? 0).ToString("N2")))
                .ForMember(m => m.Total, c => c.MapFrom(s => (s.Data.Total.CorrectAmount ?? 0).ToString("N2")))
                .ForMember(m => m.Reimbursement, c => c.MapFrom(s => (s.Data.Reimbursement.CorrectAmount ?? 0).ToString("N2")))
                .ForMember(m => m.Withholding, c => c.MapFrom(s => (s.Data.Withholding.CorrectAmount ?? 0).ToString("N2")))
                .ForMember(m => m.OtherRetirement, c => c.MapFrom(s => (s.Data.OtherRetirement.CorrectAmount ?? 0).ToString("N2")))
                .ForMember(m => m.Deferred, c => c
                    .MapFrom(s => (s.Data.CODA401K.CorrectAmount ?? 0).ToString("N2")))
                .ForMember(m => m.QMB, c => c
                    .MapFrom(s => ((s.Data.Law324.CorrectAmount ?? 0) +
                        (s.Data.Law324A.CorrectAmount ?? 0) +
                        (s.Data.Law324B.CorrectAmount ?? 0)).ToString("N2")))
                .ForMember(m => m.SavingProgram, c => c.MapFrom(s => (s.Data.SavingProgram.CorrectAmount ?? 0).ToString("N2")));
        }

        /// <summary>
        /// Adds the map for Company, pulling signer and address details from the company's W2
        /// annual information.
        /// </summary>
        public static void CompanyMappings(IMapperConfigurationExpression config)
        {
            // The authorized representative is found by matching its id among Contacts. When no
            // contact matches, Name, Title and PhoneNumber become empty strings instead of
            // throwing. The city line reads as "City, State Zip", and the full address joins
            // PhysicalAddress street and urbanization with a space.
            config.CreateMap<Company, CompanyViewModel>()
                .ForMember(m => m.Name, c => c.MapFrom(s => s.Name))
                .ForMember(m => m.AuthorizedRepresentativeName, c => c.MapFrom(s => s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId) == null ? string.Empty : s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId).CompleteName))
                .ForMember(m => m.Title, c => c.MapFrom(s => s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId) == null ? string.Empty : s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId).Title))
                .ForMember(m => m.EIN, c => c.MapFrom(s => s.EIN.ToEIN()))
                .ForMember(m => m.PhoneNumber, c => c.MapFrom(s => s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId) == null ? string.Empty : s.Contacts.FirstOrDefault(x => x.Id == s.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId).MainPhone.PhoneFormat()))
                .ForMember(m => m.FirstDateOfOperation, c => c.MapFrom(s => s.AnnualInformation.PRTreasuryDepartment.FirstDateOfOperations))
                .ForMember(m => m.OperationsCeaseDate, c => c.MapFrom(s => s.AnnualInformation.W2CompanyInfo.OperationsCeaseDate))
                .ForMember(m => m.PhysicalStreet, c => c.MapFrom(s => s.AnnualInformation.W2CompanyInfo.Address.Street))
                .ForMember(m => m.PhysicalUrbanization, c => c.MapFrom(s => s.AnnualInformation.W2CompanyInfo.Address.Urbanization))
                .ForMember(m => m.PhysicalCityStateZip, c => c.MapFrom(s => $"{s.AnnualInformation.W2CompanyInfo.Address.City}, {s.AnnualInformation.W2CompanyInfo.Address.State} {s.AnnualInformation.W2CompanyInfo.Address.Zip.ToZipCode()}"))
                .ForMember(m => m.PhysicalFullAddress, c => c.MapFrom(s => s.PhysicalAddress.Street + " " + s.PhysicalAddress.Urbanization))
                .ForMember(m => m.PhysicalCityStateZip, c => c
                    .MapFrom(s => $"{s.AnnualInformation.W2CompanyInfo.Address.City}, {s.AnnualInformation.W2CompanyInfo.Address.State} {s.AnnualInformation.W2CompanyInfo.Address.Zip.ToZipCode()}"));
        }

        /// <summary>
        /// Adds the map for W2 records, formatting three amounts and leaving other members to
        /// AutoMapper's name matching.
        /// </summary>
        public static void W2Mappings(IMapperConfigurationExpression config)
        {
            // Wages, commissions and allowances are formatted with "N2" directly, with no null
            // fallback like the W2C map has.
            config.CreateMap<W2, W2ViewModel>()
                .ForMember(m => m.Wages, c => c.MapFrom(s => s.Data.Wages.ToString("N2")))
                .ForMember(m => m.Commissions, c => c.MapFrom(s => s.Data.Commissions.ToString("N2")))
                .ForMember(m => m.Allowances, c => c.MapFrom(s => s.Data.Allowances.ToString("N2")));
        }
    }
}
