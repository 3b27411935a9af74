/*
 * Registers, in one MapperConfiguration, the maps between the module's entities, edit and
 * information models and the contractor text-import structure, plus converters between strings and
 * decimals or dates. Build does all of this inside a single configuration lambda. The private
 * helpers HasExemptCode and GetWaiverType are called from the contractor import map, so their
 * rules decide the imported exempt code and waiver fields. The converters at the end apply
 * wherever a mapped member pairs those types, so parse failures become zero, MinValue or null
 * instead of exceptions. Several maps repeat the same member rules and fixed addresses, so
 * changing one copy does not change the others.
 */
using System;
using System.Linq;
using AutoMapper;
using NLog;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.FileStructure;
using RalmeVia.Module.PRPay17.Mappings.Resolvers;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// Each call builds a separate MapperConfiguration and registers every map below again, so
        /// nothing is shared between the instances it returns.
        /// </summary>
        public static MapperConfiguration Build()
        {
            // The first map fills the chauffeurs company model through resolvers. Address fields
            // come from CompanyInformationPostalAddressResolver, and name, phone and email from
            // ChauffeursCompanyInformationContactResolver, which picks the first default contact.
            // The Establishment index map takes DocumentSourceId and Status from their own
            // resolvers.
            return new MapperConfiguration(config =>
            {
                // Chauffeur's Company mapping
                config.CreateMap<Company, Models.ChauffeursCompanyInformationModel>()
                    .ForMember(x => x.Street, y => y.ResolveUsing<CompanyInformationPostalAddressResolver>().FromMember(x => x.Street))
                    .ForMember(x => x.Urbanization, y => y.ResolveUsing<CompanyInformationPostalAddressResolver>().FromMember(x => x.Urbanization))
                    .ForMember(x => x.City, y => y.ResolveUsing<CompanyInformationPostalAddressResolver>().FromMember(x => x.City))
                    .ForMember(x => x.State, y => y.ResolveUsing<CompanyInformationPostalAddressResolver>().FromMember(x => x.State))
                    .ForMember(x => x.Zip, y => y.ResolveUsing<CompanyInformationPostalAddressResolver>().FromMember(x => x.Zip))
                    .ForMember(x => x.FirstName, y => y.ResolveUsing<ChauffeursCompanyInformationContactResolver>().FromMember(x => x.FirstName))
                    .ForMember(x => x.LastName, y => y.ResolveUsing<ChauffeursCompanyInformationContactResolver>().FromMember(x => x.LastName))
                    .ForMember(x => x.Phone, y => y.ResolveUsing<ChauffeursCompanyInformationContactResolver>().FromMember(x => x.MainPhone))
                    .ForMember(x => x.Email, y => y.ResolveUsing<ChauffeursCompanyInformationContactResolver>().FromMember(x => x.Email));
                // Establishment mapping
                config.CreateMap<Establishment, Models.EstablishmentIndexModel>()
                    .ForMember(x => x.DocumentSourceId, y => y.ResolveUsing<RalmeVia.Module.PRPay17.Mappings.Resolvers.EstablishmentIndexModelDocumentSourceIdResolver>())
                    .ForMember(x => x.Status, y => y.ResolveUsing<RalmeVia.Module.PRPay17.Mappings.Resolvers.EstablishmentIndexModelStatusResolver>());
                // There are no member options here, so AutoMapper fills every member by name
                // matching and flattening from Establishment. Renaming a property on either side
                // changes what is copied.
                config.CreateMap<Establishment, Models.ChauffeursEstablishmentInformationModel>();
                // Company name, phone, email and vendor email are set to null whatever the
                // Establishment holds. Both postal addresses get a fixed Address with "00" codes,
                // zip "00000", empty urbanization and IsForeign false. Each Address object is
                // created once, when Build runs, and handed to UseValue.
                config
                    .CreateMap<Establishment, Models.ExemptCodeEstablishmentInformationModel>()
                    .ForMember(x => x.CompanyName, y => y.UseValue<string>(null))
                    .ForMember(x => x.CompanyPhone, y => y.UseValue<string>(null))
                    .ForMember(x => x.CompanyEmail, y => y.UseValue<string>(null))
                    .ForMember(x => x.VendorEmail, y => y.UseValue<string>(null))
                    .ForMember(
                        x => x.CompanyPostalAddress,
                        y => y.UseValue(
                            new Address
                            {
                                Country = "00",
                                State = "00",
                                City = "00",
                                Zip = "00000",
                                Street = "00",
                                HouseOrBuildingNumber = "00",
                                Urbanization = string.Empty,
                                IsForeign = false
                            }))
                    .ForMember(
                        x => x.VendorPostalAddress,
                        y => y.UseValue(
                            new Address
                            {
                                Country = "00",
                                State = "00",
                                City = "00",
                                Zip = "00000",
                                Street = "00",
                                HouseOrBuildingNumber = "00",
                                Urbanization = string.Empty,
                                IsForeign = false
                            }));
                // Uses the same fixed company and vendor addresses as the exempt-code map. Company
                // name, phone and email, however, are matched by name from Establishment instead
                // of being set to null.
                config.CreateMap<Establishment, Models.PensionEstablishmentInformationModel>()
                    .ForMember(
                        x => x.CompanyPostalAddress,
                        y => y.UseValue(
                            new Address
                            {
                                Country = "00",
                                State = "00",
                                City = "00",
                                Zip = "00000",
                                Street = "00",
                                HouseOrBuildingNumber = "00",
                                Urbanization = string.Empty,
                                IsForeign = false
                            }))
                    .ForMember(
                        x => x.VendorPostalAddress,
                        y => y.UseValue(
                            new Address
                            {
                                Country = "00",
                                State = "00",
                                City = "00",
                                Zip = "00000",
                                Street = "00",
                                HouseOrBuildingNumber = "00",
                                Urbanization = string.Empty,
                                IsForeign = false
                            }));
                // Employee mapping
                config
                    .CreateMap<Models.EmployeeEditModel, Employee>()
                    .ForMember(x => x.IsChauffeur, y => y.Ignore())
                    .ForMember(
                        x => x.Chauffeur,
                        y => y.ResolveUsing<EmployeeEditModelChauffeurResolver>().FromMember(x => x.Chauffeur))
                    .ForMember(x => x.IsCashTip, y => y.Ignore())
                    .ForMember(x => x.TipsTypeId, y => y.Ignore());
                // As in the edit map above, IsChauffeur and IsCashTip are ignored, so a mapped
                // Employee keeps whatever those members already held. Unlike the edit map,
                // TipsTypeId is not ignored and is copied by name. Chauffeur is built by
                // EmployeeEditModelChauffeurResolver from source.Chauffeur.
                config
                    .CreateMap<Models.EmployeeCreateModel, Employee>()
                    .ForMember(x => x.IsChauffeur, y => y.Ignore())
                    .ForMember(x => x.IsCashTip, y => y.Ignore())
                    .ForMember(
                        x => x.Chauffeur,
                        y => y.ResolveUsing<EmployeeEditModelChauffeurResolver>().FromMember(x => x.Chauffeur));
                // Nested Chauffeur, W2PR and PostalAddress values are flattened into prefixed
                // members. SSN is passed through FormatNumbers and then padded on the left with
                // '0' to nine characters: a result of "12345678" becomes "012345678", and longer
                // values are left as they are. IsChauffeurTypeAB needs IsChauffeur true and TypeId
                // 1, and IsChauffeurTypeC needs TypeId 2, so any other TypeId sets neither flag.
                // NewEmployeeAct turns the NewEmployeeAct4 bool into "Y" or "N".
                config.CreateMap<Employee, Models.ExemptCodeEmployeeInformationModel>()
                    .ForMember(x => x.SSN, y => y.MapFrom(s => s.SSN.FormatNumbers().PadLeft(9, '0')))
                    .ForMember(x => x.EIN, y => y.MapFrom(s => s.EIN))
                    .ForMember(x => x.ChauffeurLicenseNo, y => y.MapFrom(s => s.Chauffeur.LicenseNo))
                    .ForMember(x => x.ChauffeurLicensePlate, y => y.MapFrom(s => s.Chauffeur.LicensePlate))
                    .ForMember(x => x.ChauffeurMarbete, y => y.MapFrom(s => s.Chauffeur.Marbete))
                    .ForMember(x => x.ChauffeurPaidSticker, y => y.MapFrom(s => s.Chauffeur.PaidSticker))
                    .ForMember(x => x.W2PRStartedPension, y => y.MapFrom(s => s.W2PR.StartedPension))
                    .ForMember(x => x.W2PRPensionAmount, y => y.MapFrom(s => s.W2PR.PensionAmount))
                    .ForMember(x => x.W2PRHasPartialWages, y => y.MapFrom(s => s.W2PR.HasPartialWages))
                    .ForMember(x => x.W2PRExemptCode, y => y.MapFrom(s => s.W2PR.ExemptCode))
                    .ForMember(x => x.AddressStreet, y => y.MapFrom(s => s.PostalAddress.Street))
                    .ForMember(x => x.AddressUrbanization, y => y.MapFrom(s => s.PostalAddress.Urbanization))
                    .ForMember(x => x.AddressCity, y => y.MapFrom(s => s.PostalAddress.City))
                    .ForMember(x => x.AddressState, y => y.MapFrom(s => s.PostalAddress.State))
                    .ForMember(x => x.AddressZip, y => y.MapFrom(s => s.PostalAddress.Zip))
                    .ForMember(x => x.IsChauffeurTypeAB, y => y.MapFrom(s => s.IsChauffeur && s.Chauffeur.TypeId == 1))
                    .ForMember(x => x.IsChauffeurTypeC, y => y.MapFrom(s => s.IsChauffeur && s.Chauffeur.TypeId == 2))
                    .ForMember(x => x.IsAgricultural, y => y.MapFrom(s => s.IsAgricultural))
                    .ForMember(x => x.IsHousehold, y => y.MapFrom(s => s.IsHousehold))
                    .ForMember(x => x.IsShareholder, y => y.MapFrom(s => s.IsShareholder))
                    .ForMember(x => x.NewEmployeeAct, y => y.MapFrom(s => s.NewEmployeeAct4 ? "Y" : "N"));
                // Uses the same rules, member for member, as the exempt-code employee map. Each
                // copy must be edited separately to keep the two outputs in step.
                config.CreateMap<Employee, Models.PensionEmployeeInformationModel>()
                    .ForMember(x => x.SSN, y => y.MapFrom(s => s.SSN.FormatNumbers().PadLeft(9, '0')))
                    .ForMember(x => x.EIN, y => y.MapFrom(s => s.EIN))
                    .ForMember(x => x.ChauffeurLicenseNo, y => y.MapFrom(s => s.Chauffeur.LicenseNo))
                    .ForMember(x => x.ChauffeurLicensePlate, y => y.MapFrom(s => s.Chauffeur.LicensePlate))
                    .ForMember(x => x.ChauffeurMarbete, y => y.MapFrom(s => s.Chauffeur.Marbete))
                    .ForMember(x => x.ChauffeurPaidSticker, y => y.MapFrom(s => s.Chauffeur.PaidSticker))
                    .ForMember(x => x.W2PRStartedPension, y => y.MapFrom(s => s.W2PR.StartedPension))
                    .ForMember(x => x.W2PRPensionAmount, y => y.MapFrom(s => s.W2PR.PensionAmount))
                    .ForMember(x => x.W2PRHasPartialWages, y => y.MapFrom(s => s.W2PR.HasPartialWages))
                    .ForMember(x => x.W2PRExemptCode, y => y.MapFrom(s => s.W2PR.ExemptCode))
                    .ForMember(x => x.AddressStreet, y => y.MapFrom(s => s.PostalAddress.Street))
                    .ForMember(x => x.AddressUrbanization, y => y.MapFrom(s => s.PostalAddress.Urbanization))
                    .ForMember(x => x.AddressCity, y => y.MapFrom(s => s.PostalAddress.City))
                    .ForMember(x => x.AddressState, y => y.MapFrom(s => s.PostalAddress.State))
                    .ForMember(x => x.AddressZip, y => y.MapFrom(s => s.PostalAddress.Zip))
                    .ForMember(x => x.IsChauffeurTypeAB, y => y.MapFrom(s => s.IsChauffeur && s.Chauffeur.TypeId == 1))
                    .ForMember(x => x.IsChauffeurTypeC, y => y.MapFrom(s => s.IsChauffeur && s.Chauffeur.TypeId == 2))
                    .ForMember(x => x.IsAgricultural, y => y.MapFrom(s => s.IsAgricultural))
                    .ForMember(x => x.IsHousehold, y => y.MapFrom(s => s.IsHousehold))
                    .ForMember(x => x.IsShareholder, y => y.MapFrom(s => s.IsShareholder))
                    .ForMember(x => x.NewEmployeeAct, y => y.MapFrom(s => s.NewEmployeeAct4 ? "Y" : "N"));
                // Contractor mapping
                config
                    .CreateMap<ContractorTextImportStructure, Contractor>()
                    .ForMember(x => x.SSN, y => y.MapFrom(s => s.SSN.PadLeft(9, '0')))
                    .ForMember(x => x.IsInactive, y => y.MapFrom(s => s.IsInactive.ToUpper() == "T" || s.IsInactive.ToUpper() == "Y"))
                    .ForMember(
                        x => x.HasWaiverCertificate,
                        y =>
                            y.MapFrom(
                                s =>
                                !AutoMapperConfig.HasExemptCode(s) && (s.HasWaiverCertificate.ToUpper() == "T" || s.HasWaiverCertificate.ToUpper() == "Y")))
                    .ForMember(x => x.WaiverTypeId, y => y.MapFrom(s => AutoMapperConfig.GetWaiverType(s)))
                    .ForMember(x => x.HasExemptCode, y => y.MapFrom(s => AutoMapperConfig.HasExemptCode(s)))
                    .ForMember(x => x.ExemptCode, y => y.MapFrom(s => AutoMapperConfig.HasExemptCode(s) ? s.ExemptCode.Trim().ToLower() : string.Empty));
                // Address mapping
                config.CreateMap<ContractorTextImportStructure, Address>()
                    .ForMember(x => x.Zip, y => y.MapFrom(s => s.Zip.Replace("-", string.Empty)));
                
                // Address fields are flattened from PostalAddress. The contact fields come from
                // one contact: OrderByDescending ranks default contacts 1 and all others 0, and
                // LINQ ordering is stable. The result is the first default contact in list order,
                // or the first contact when none is marked default. Each of the four members
                // repeats that ordering on its own.
                config.CreateMap<Company, Models.CompanyInformationModel>()
                    .ForMember(x => x.Street, y => y.MapFrom(s => s.PostalAddress.Street))
                    .ForMember(x => x.Urbanization, y => y.MapFrom(s => s.PostalAddress.Urbanization))
                    .ForMember(x => x.City, y => y.MapFrom(s => s.PostalAddress.City))
                    .ForMember(x => x.State, y => y.MapFrom(s => s.PostalAddress.State))
                    .ForMember(x => x.Zip, y => y.MapFrom(s => s.PostalAddress.Zip))
                    .ForMember(x => x.FirstName, y => y.MapFrom(s => s.Contacts.OrderByDescending(c => c.IsDefaultContact ? 1 : 0).FirstOrDefault().FirstName))
                    .ForMember(x => x.LastName, y => y.MapFrom(s => s.Contacts.OrderByDescending(c => c.IsDefaultContact ? 1 : 0).FirstOrDefault().LastName))
                    .ForMember(x => x.Phone, y => y.MapFrom(s => s.Contacts.OrderByDescending(c => c.IsDefaultContact ? 1 : 0).FirstOrDefault().MainPhone))
                    .ForMember(x => x.Email, y => y.MapFrom(s => s.Contacts.OrderByDescending(c => c.IsDefaultContact ? 1 : 0).FirstOrDefault().Email));
                // SSN is padded as in the employee maps, and Country is filled only for foreign
                // addresses. For an individual, FirstName is copied and CompanyName becomes
                // LastName, a space and SecondLastName, so "X" and "Y" give "X Y". For any other
                // ContractorTypeId, FirstName is empty and CompanyName is copied. The bools become
                // "Y" or "N". WaiverTypeId becomes "T" for Total or "P" for Partial only when a
                // certificate exists and a type is set; in every other case it is empty.
                config.CreateMap<Contractor, ContractorInformationModel>()
                    .ForMember(x => x.SSN, y => y.MapFrom(s => s.SSN.FormatNumbers().PadLeft(9, '0')))
                    .ForMember(x => x.Street, y => y.MapFrom(s => s.PostalAddress.Street))
                    .ForMember(x => x.Urbanization, y => y.MapFrom(s => s.PostalAddress.Urbanization))
                    .ForMember(x => x.City, y => y.MapFrom(s => s.PostalAddress.City))
                    .ForMember(x => x.State, y => y.MapFrom(s => s.PostalAddress.State))
                    .ForMember(x => x.Zip, y => y.MapFrom(s => s.PostalAddress.Zip))
                    .ForMember(x => x.IsForeign, y => y.MapFrom(s => s.PostalAddress.IsForeign))
                    .ForMember(x => x.Country, y => y.MapFrom(s => s.PostalAddress.IsForeign ? s.PostalAddress.Country : string.Empty))
                    .ForMember(x => x.FirstName,
                        y =>
                            y.MapFrom(s => (s.ContractorTypeId == ContractorType.Individual) ? s.FirstName : string.Empty))
                    .ForMember(x => x.CompanyName,
                        y =>
                            y.MapFrom(s =>
                                (s.ContractorTypeId == ContractorType.Individual) ? s.LastName + " " + s.SecondLastName : s.CompanyName))
                    .ForMember(x => x.IsInactive, y => y.MapFrom(s => s.IsInactive ? "Y" : "N"))
                    .ForMember(x => x.HasWaiverCertificate,
                        y => y.MapFrom(s => s.HasWaiverCertificate ? "Y" : "N"))
                    .ForMember(x => x.WaiverTypeId,
                        y => y.MapFrom(s => s.WaiverTypeId.HasValue && s.HasWaiverCertificate ? (s.WaiverTypeId == WaiverType.Total ? "T" : s.WaiverTypeId == WaiverType.Partial ? "P" : string.Empty) : string.Empty));

                // Value conversions
                config.CreateMap<decimal?, string>()
                    .ConvertUsing(d => d.HasValue ? d.Value.ToString("0.00") : null);
                // Blank or whitespace text maps to null, but text that is present and fails to
                // parse maps to zero: "abc" gives 0 while " " gives null. The reverse converter
                // above writes two decimals, so 12.5 becomes "12.50". Both directions use the
                // current culture's number format.
                config.CreateMap<string, decimal?>()
                    .ConvertUsing(s =>
                    {
                        if (string.IsNullOrWhiteSpace(s))
                        {
                            return null;
                        }
                        decimal value;
                        return decimal.TryParse(s, out value) ? value : decimal.Zero;
                    });
                // Uses the same two-decimal format as the nullable converter, so 3 becomes "3.00".
                config.CreateMap<decimal, string>()
                    .ConvertUsing(d => d.ToString("0.00"));
                // Unlike the nullable converter, this one turns null, blank and unparsable text
                // all into zero, so a missing value looks the same as a real 0.
                config.CreateMap<string, decimal>()
                    .ConvertUsing(d =>
                    {
                        decimal value;
                        return decimal.TryParse(d, out value) ? value : decimal.Zero;
                    });
                // Any text that DateTime.TryParse rejects, including null or empty, gives
                // DateTime.MinValue.
                config.CreateMap<string, DateTime>()
                    .ConvertUsing(s =>
                    {
                        DateTime value;
                        return DateTime.TryParse(s, out value) ? value : DateTime.MinValue;
                    });
                // The nullable version returns null instead of MinValue for anything that does not
                // parse under the current culture.
                config.CreateMap<string, DateTime?>()
                    .ConvertUsing(s =>
                    {
                        DateTime value;
                        if (!DateTime.TryParse(s, out value))
                        {
                            return null;
                        }
                        return value;
                    });
            });
        }

        #region Auxiliar methods

        /// <summary>
        /// Supplies the contractor import's WaiverTypeId. It returns Total only when HasExemptCode
        /// is false and HasWaiverCertificate is exactly "T". Because that check is case-sensitive,
        /// "Y" or "t" still set the certificate flag in the import map but leave the type null, and
        /// the import never yields Partial. The other import rules: SSN is padded to nine
        /// characters, IsInactive is true for "T" or "Y" in either case, and the Address map
        /// removes hyphens from Zip.
        /// </summary>
        private static WaiverType? GetWaiverType(ContractorTextImportStructure model)
        {
            return (AutoMapperConfig.HasExemptCode(model) || !model.HasWaiverCertificate.Equals("T")) ? null : (WaiverType?)WaiverType.Total;
        }

        /// <summary>
        /// Requires a non-blank code that is not exactly "00" and is not "null" in any case once
        /// trimmed. "A1" passes, while "00", "   " and " NULL " fail. In the import map, a true
        /// result sets HasExemptCode, stores the code trimmed and lower-cased, and forces
        /// HasWaiverCertificate to false. A false result stores an empty ExemptCode.
        /// </summary>
        private static bool HasExemptCode(ContractorTextImportStructure model)
        {
            return !string.IsNullOrWhiteSpace(model.ExemptCode) && !string.IsNullOrWhiteSpace(model.ExemptCode.Trim()) && model.ExemptCode != "00" && model.ExemptCode.Trim().ToLower() != "null";
        }

        #endregion
    }
}
