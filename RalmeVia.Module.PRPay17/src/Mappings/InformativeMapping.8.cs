/*
 * Sets up AutoMapper maps from each of three informative return types to itself, so that mapping
 * fills in derived display fields. Every map pads the serial number through a shared helper. The B
 * and C maps also work out the recipient's name and identifiers from the contractor's type.
 * Register configures the static Mapper, so it must run before these types are mapped.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.Mappings
{
    public static partial class InformativeMapping
    {
        #region Multiple
        /// <summary>
        /// For example, serial 1234 maps to "000001234"; PadLeft never shortens values longer than
        /// nine digits.
        /// </summary>
        static void InformativeMapper<T>(IMemberConfigurationExpression<T> m) where T : InformativeReturnBase
        {
            m.MapFrom(s => s.SerialNumber.ToString().PadLeft(9, '0'));
        }
        #endregion

        public static void Register()
        {
            Mapper.CreateMap<Informative4806A, Informative4806A>()
                .ForMember(d => d.SerialNumberStr, InformativeMapper)
                ;

            Mapper.CreateMap<Informative4806B, Informative4806B>()
                .ForMember(d => d.SerialNumberStr, InformativeMapper)
                .ForMember(d => d.RecipientName, m => m.MapFrom(s => s.Contractor.ContractorTypeId == (int)ContractorType.Company ? s.Contractor.CompanyName : string.Format("{0} {1} {2}", s.Contractor.FirstName, s.Contractor.LastName, s.Contractor.SecondLastName)))
                .ForMember(d => d.RecipientEIN, m => m.MapFrom(s => s.Contractor.ContractorTypeId == (int)ContractorType.Company ? s.Contractor.SSN.ToEIN() : null))
                .ForMember(d => d.RecipientSSN, m => m.MapFrom(s => s.Contractor.ContractorTypeId == (int)ContractorType.Individual ? s.Contractor.SSN.ToSSN() : null))
                ;

            Mapper.CreateMap<Informative4806C, Informative4806C>()
                .ForMember(d => d.SerialNumberStr, InformativeMapper)
                .ForMember(d => d.RecipientSSN, m => m.MapFrom(s => s.Contractor.SSN == "000000000" ? s.Contractor.AlternateId : (s.Contractor.ContractorTypeId == (int)ContractorType.Individual ? s.Contractor.SSN.ToSSN() : null)))
                .ForMember(d => d.RecipientElectronicIdNumber, m => m.MapFrom(s => s.Contractor.SSN.ToEIN()))
                .ForMember(d => d.RecipientName, m => m.MapFrom(s => s.Contractor.ContractorTypeId == (int)ContractorType.Company ? s.Contractor.CompanyName : string.Format("{0} {1} {2}", s.Contractor.FirstName, s.Contractor.LastName, s.Contractor.SecondLastName)))
                ;
        }
    }
}
