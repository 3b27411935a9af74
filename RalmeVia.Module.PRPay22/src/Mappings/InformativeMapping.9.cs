/*
 * Registers AutoMapper maps from each of four informative types to itself, filling display fields
 * from the contractor and the serial number. Each method adds one map on the static Mapper, so it
 * must run before that type is mapped.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static class InformativeMapping
    {
        /// <summary>
        /// Subject1 and Subject4 both test for a company contractor: a company gets its name and
        /// EIN, anyone else gets "First Last SecondLast" and SSN. A null name part formats as
        /// empty, leaving a double space. Subject5 pads the serial to nine characters, e.g. 42
        /// becomes "000000042".
        /// </summary>
        static public void Map4806A()
        {
            Mapper.CreateMap<Informative4806A, Informative4806A>()

            .ForMember(m => m.Subject1, m => m.MapFrom(s => (s.Contractor.ContractorTypeId == (int)ContractorType.Company)
                ? s.Contractor.CompanyName
                : string.Format("{0} {1} {2}", s.Contractor.FirstName, s.Contractor.LastName, s.Contractor.SecondLastName)))

            .ForMember(m => m.Subject4, m => m.MapFrom(s => (s.Contractor.ContractorTypeId == (int)ContractorType.Company)
                ? s.Contractor.EIN.ToEIN()
                : s.Contractor.SSN.ToSSN()))

            .ForMember(m => m.Subject5, m => m.MapFrom(s => s.SerialNumber.ToString().PadLeft(9, '0')));
        }

        /// <summary>
        /// Same contractor rules as Map4806A, but no serial field is set.
        /// </summary>
        static public void Map4806B()
        {
            Mapper.CreateMap<Informative4806B, Informative4806B>()

            .ForMember(m => m.Subject1, m => m.MapFrom(s => (s.Contractor.ContractorTypeId == (int)ContractorType.Company)
                ? s.Contractor.CompanyName
                : string.Format("{0} {1} {2}", s.Contractor.FirstName, s.Contractor.LastName, s.Contractor.SecondLastName)))

            .ForMember(m => m.Subject4, m => m.MapFrom(s => (s.Contractor.ContractorTypeId == (int)ContractorType.Company)
                ? s.Contractor.EIN.ToEIN()
                : s.Contractor.SSN.ToSSN()))

            ;
        }

        /// <summary>
        /// Serials longer than nine characters are left as they are by PadLeft.
        /// </summary>
        static public void Map4806C()
        {
            Mapper.CreateMap<Informative4806C, Informative4806C>()

                .ForMember(m => m.Subject1, m => m.MapFrom(s => s.SerialNumber.ToString().PadLeft(9, '0')));
        }

        static public void Map4806SP()
        {
            Mapper.CreateMap<Informative4806SP, Informative4806SP>()

                .ForMember(m => m.Subject1, m => m.MapFrom(s => s.SerialNumber.ToString().PadLeft(9, '0')));
        }
    }
}
