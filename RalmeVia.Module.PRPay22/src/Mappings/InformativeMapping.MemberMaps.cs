/*
 * Private AutoMapper member options that build display strings for the 4806B, 4806C and 4806SP
 * informative records. Each method is handed one member's configuration expression and sets it to
 * map from the source record: serial numbers become nine-character zero-padded text, names come
 * from the record's contractor, and tax ids are formatted by the utility extensions.
 */
namespace RalmeVia.Module.PRPay22.Mappings
{
    using AutoMapper;

    using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
    using RalmeVia.Module.PRPay22.Data.Enums;
    using RalmeVia.Utils.Extensions;

    /// <summary>
    /// The informative mapping.
    /// </summary>
    public static partial class InformativeMapping
    {
        #region Methods

        private static void Map4806BSerialNumber(IMemberConfigurationExpression<Informative4806B> opt)
        {
            // PadLeft only adds zeros, so 1234 becomes "000001234", while a number already nine or
            // more digits long passes through unchanged.
            opt.MapFrom(s => s.SerialNumber.ToString().PadLeft(9, '0'));
        }

        private static void Map4806CName(IMemberConfigurationExpression<Informative4806C> opt)
        {
            // Companies use CompanyName; others join three name parts with single spaces, so a
            // null or empty part leaves a doubled or trailing space.
            opt.MapFrom(
                s =>
                s.Contractor.ContractorTypeId == ContractorType.Company
                    ? s.Contractor.CompanyName
                    : string.Format("{0} {1} {2}", s.Contractor.FirstName, s.Contractor.LastName, s.Contractor.SecondLastName));
        }

        private static void Map4806CTaxId(IMemberConfigurationExpression<Informative4806C> opt)
        {
            // An all-zero SSN uses AlternateId unformatted. Otherwise only Individual contractors
            // get ToSSN, and every other type gets ToEIN.
            opt.MapFrom(
                s =>
                s.Contractor.SSN == "000000000"
                    ? s.Contractor.AlternateId
                    : s.Contractor.ContractorTypeId == ContractorType.Individual
                          ? s.Contractor.SSN.ToSSN()
                          : s.Contractor.SSN.ToEIN());
        }

        private static void Map4806CSerialNumber(IMemberConfigurationExpression<Informative4806C> opt)
        {
            opt.MapFrom(s => s.SerialNumber.ToString().PadLeft(9, '0'));
        }

        private static void Map4806SPName(IMemberConfigurationExpression<Informative4806SP> opt)
        {
            opt.MapFrom(
                s =>
                s.Contractor.ContractorTypeId == ContractorType.Company
                    ? s.Contractor.CompanyName
                    : string.Format("{0} {1} {2}", s.Contractor.FirstName, s.Contractor.LastName, s.Contractor.SecondLastName));
        }

        private static void Map4806SPTaxId(IMemberConfigurationExpression<Informative4806SP> opt)
        {
            // Unlike the 4806C rule, there is no zero-SSN check here, and only Company contractors
            // get ToEIN, so every other type gets ToSSN.
            opt.MapFrom(
                s =>
                s.Contractor.ContractorTypeId == ContractorType.Company
                    ? s.Contractor.SSN.ToEIN()
                    : s.Contractor.SSN.ToSSN());
        }

        private static void Map4806SPSerialNumber(IMemberConfigurationExpression<Informative4806SP> opt)
        {
            opt.MapFrom(s => s.SerialNumber.ToString().PadLeft(9, '0'));
        }

        #endregion
    }
}
