/*
 * Registers AutoMapper type maps for the W2 and W2C wage records. They cover entity/model pairs in
 * both directions, same-type copies, a projection from search-index results, report rows, and the
 * fields of the H499R3, W3 and W3C PDF forms. Everything is registered on the static global
 * Mapper, so Config must run before any Mapper.Map call that uses one of these type pairs. Most
 * maps rely on AutoMapper's same-name convention, and ForMember entries appear only where a value
 * is renamed, reformatted, null-guarded or converted. Each PDF type gets at least one map from a
 * wage record and one from Company, so a form object can be filled from both sources in turn.
 */
using System.Linq;
using AutoMapper;
using RalmeVia.Data.Config;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Module.PRPay17.Services.Interfaces;


// ReSharper disable CheckNamespace
namespace RalmeVia.Module.PRPay17.Mappings
{
    public partial class W2Mapping
    {
        /// <summary>
        /// Only registers maps and returns; the static AutoMapper configuration is its only state.
        /// Each map is keyed by its source and destination type pair, so the order of the CreateMap
        /// calls below doesn't affect which map Mapper.Map picks. Regions are only groupings; W2C
        /// has two regions, one for the self maps and one for the model maps.
        /// </summary>
        public static void Config()
        {
            #region W2
            // Entities to Models

            Mapper.CreateMap<W2, W2Model>();
            // Convention-only reverse of the map above: each W2 member takes the W2Model member
            // with the same name. Renaming a property on one side drops that property from the
            // mapping unless a ForMember is added, and nothing here checks for it.
            Mapper.CreateMap<W2Model, W2>();

            // A map from a type to itself lets Mapper.Map(source, destination) copy every
            // same-named member of one W2 onto an existing W2 instance instead of creating a new
            // one.
            Mapper.CreateMap<W2, W2>();

            #endregion

            #region W2C

            // Same-type map, so one W2C can be copied onto an existing W2C instance by member
            // name.
            Mapper.CreateMap<W2C, W2C>();
            // Same-type map for the correction detail record. It is registered separately from W2C
            // because AutoMapper needs a map for each type pair it copies.
            Mapper.CreateMap<W2CData, W2CData>();

            #endregion

            #region W2CompanyInfo
            // Three maps for company info: a self copy and both model directions. All three are
            // pure convention, so every member pairs by identical name.
            Mapper.CreateMap<W2CompanyInfo, W2CompanyInfo>();
            // Entities to Models
            Mapper.CreateMap<W2CompanyInfo, W2CompanyInfoModel>();

            // Models to Entities
            Mapper.CreateMap<W2CompanyInfoModel, W2CompanyInfo>();
            #endregion

            #region W2Data
            // Model to entity. The birth date is the only member not copied by name. It goes
            // through PrLogicTypeConverterProvider.ConvertNullableLocalToDtoDate, and the next
            // line applies the opposite converter. If one converter is changed, the other must be
            // changed to match, or the two directions stop mirroring each other.
            Mapper.CreateMap<W2DataModel, W2Data>().ForMember(d => d.EmployeeBirthDate, o => o.MapFrom(s => PrLogicTypeConverterProvider.ConvertNullableLocalToDtoDate(s.EmployeeBirthDate)));
            // Entity to model. The birth date goes back through ConvertNullableDtoToLocalDate,
            // which mirrors the converter used on the line above.
            Mapper.CreateMap<W2Data, W2DataModel>().ForMember(d => d.EmployeeBirthDate, o => o.MapFrom(s => PrLogicTypeConverterProvider.ConvertNullableDtoToLocalDate(s.EmployeeBirthDate)));
            #endregion

            #region W2C

            // Entities to Models
            Mapper.CreateMap<W2C, W2CModel>();
            
            // Models to Entities
            Mapper.CreateMap<W2CModel, W2C>();

            #endregion

            #region W2CAmountInfo
            // Entities to Models
            Mapper.CreateMap<W2CAmountInfo, W2CAmountInfoModel>();

            // Models to Entities
            Mapper.CreateMap<W2CAmountInfoModel, W2CAmountInfo>();
            #endregion

            #region W2CData

            // Entities to Models
            Mapper.CreateMap<W2CData, W2CDataModel>().ForMember(d => d.OriginalEmployeeBirthDate, o => o.MapFrom(s => PrLogicTypeConverterProvider.ConvertNullableDtoToLocalDate(s.OriginalEmployeeBirthDate))).ForMember(d => d.CorrectEmployeeBirthDate, o => o.MapFrom(s => PrLogicTypeConverterProvider.ConvertNullableDtoToLocalString(s.CorrectEmployeeBirthDate)));
            // Models to Entities
            Mapper.CreateMap<W2CDataModel, W2CData>().ForMember(d => d.OriginalEmployeeBirthDate, o => o.MapFrom(s => PrLogicTypeConverterProvider.ConvertNullableLocalToDtoDate(s.OriginalEmployeeBirthDate))).ForMember(d => d.CorrectEmployeeBirthDate, o => o.MapFrom(s => PrLogicTypeConverterProvider.ConvertNullableLocalStringToDtoDate(s.CorrectEmployeeBirthDate)));
            #endregion

            #region W2CSearchIndex
            // Index to Entities
            Mapper.CreateMap<Data.Indexes.W2CSearchIndex.Result, W2C>();
            // Projects a search-index result row into correction detail. The listed members pair
            // with the result members of the same names. Any W2CData member not listed is still
            // filled by convention when the result has a member with a matching name, and
            // otherwise keeps its default. Only the members present on the index result can be
            // populated this way.
            Mapper.CreateMap<Data.Indexes.W2CSearchIndex.Result, W2CData>().ForMember(d => d.OriginalEmployeeFirstName, o => o.MapFrom(s => s.OriginalEmployeeFirstName))
                                                                           .ForMember(d => d.OriginalEmployeeLastName, o => o.MapFrom(s => s.OriginalEmployeeLastName))
                                                                           .ForMember(d => d.OriginalEmployeeSocialSecurity, o => o.MapFrom(s => s.OriginalEmployeeSocialSecurity))
                                                                           .ForMember(d => d.CorrectEmployeeFirstName, o => o.MapFrom(s => s.CorrectEmployeeFirstName))
                                                                           .ForMember(d => d.CorrectEmployeeLastName, o => o.MapFrom(s => s.CorrectEmployeeLastName))
                                                                           .ForMember(d => d.CorrectEmployeeSocialSecurity, o => o.MapFrom(s => s.CorrectEmployeeSocialSecurity))
                                                                           .ForMember(d => d.EmployeeNumber, o => o.MapFrom(s => s.EmployeeNumber))
                                                                           .ForMember(d => d.EmployeeLocation, o => o.MapFrom(s => s.EmployeeLocation))
                                                                           .ForMember(d => d.EmployeeId, o => o.MapFrom(s => s.EmployeeId));
            #endregion

            #region W2Report

            // Builds one report row per W2. The SSN gets dashes: "123456789" becomes "123-456789"
            // after Insert(3, "-"), then "123-45-6789" after Insert(6, "-"). String.Insert rejects
            // an index past the end, so a non-null SSN needs at least five characters. The name is
            // "Last, First"; a null part concatenates as empty, so "Doe" with a null first name
            // gives "Doe, ". Null serial, exempt-code and confirmation strings become empty, and
            // the codes lose trailing whitespace ("A  " becomes "A"). Amounts are copied
            // unchanged.
            Mapper.CreateMap<W2, W2ReportModel>()
                .ForMember(d => d.EmployeeSocialSecurity, o => o.MapFrom(s=>s.EmployeeSocialSecurity==null? string.Empty : s.EmployeeSocialSecurity.Insert(3, "-").Insert(6, "-")))
                .ForMember(d => d.EmployeeName, o => o.MapFrom(s => s.EmployeeLastName+ ", " +s.EmployeeFirstName))
                .ForMember(d => d.EmployeeNumber, o => o.MapFrom(s=>s.EmployeeNumber))
                .ForMember(d => d.SerialNumber, o => o.MapFrom(s=>s.SerialNumber==null? string.Empty: s.SerialNumber))
                .ForMember(d => d.HealthPlan, o => o.MapFrom(s=>s.HealthPlan))
                .ForMember(d => d.CharityContribution, o => o.MapFrom(s=>s.CharityContribution))
                .ForMember(d => d.Wages, o => o.MapFrom(s=>s.Wages))
                .ForMember(d => d.Commissions, o => o.MapFrom(s=>s.Commissions))
                .ForMember(d => d.Allowances, o => o.MapFrom(s=>s.Allowances))
                .ForMember(d => d.Tips, o => o.MapFrom(s=>s.Tips))
                .ForMember(d => d.Total, o => o.MapFrom(s=>s.Total))
                .ForMember(d => d.Reimbursement, o => o.MapFrom(s=>s.Reimbursement))
                .ForMember(d => d.Withholding, o => o.MapFrom(s=>s.Withholding))
                .ForMember(d => d.OtherRetirement, o => o.MapFrom(s=>s.OtherRetirement))
                .ForMember(d => d.CODA401K, o => o.MapFrom(s=>s.CODA401K))
                .ForMember(d => d.Law324, o => o.MapFrom(s=>s.Law324))
                .ForMember(d => d.ExemptSalaryCode, o => o.MapFrom(s=>s.ExemptSalaryCode==null? string.Empty : s.ExemptSalaryCode.TrimEnd()))
                .ForMember(d => d.Law324A, o => o.MapFrom(s=>s.Law324A))
                .ForMember(d => d.ExemptSalaryCodeA, o => o.MapFrom(s=>s.ExemptSalaryCodeA==null?string.Empty: s.ExemptSalaryCodeA.TrimEnd()))
                .ForMember(d => d.SavingProgram, o => o.MapFrom(s=>s.SavingProgram))
                .ForMember(d => d.SocialSecurityWages, o => o.MapFrom(s=>s.SocialSecurityWages))
                .ForMember(d => d.SocialSecurity, o => o.MapFrom(s=>s.SocialSecurity))
                .ForMember(d => d.MedicareWages, o => o.MapFrom(s=>s.MedicareWages))
                .ForMember(d => d.Medicare, o => o.MapFrom(s=>s.Medicare))
                .ForMember(d => d.SSTips, o => o.MapFrom(s=>s.SSTips))
                .ForMember(d => d.UncollectedSSTaxTips, o => o.MapFrom(s=>s.UncollectedSSTaxTips))
                .ForMember(d => d.UncollectedMCTaxTips, o => o.MapFrom(s=>s.UncollectedMCTaxTips))
                .ForMember(d => d.EFileConfirmationNumber, o => o.MapFrom(s => s.EFileConfirmationNumber==null? string.Empty : s.EFileConfirmationNumber.TrimEnd()));

            // Correction records reuse the W2 report row, with the same SSN dashes, "Last, First"
            // name and null guards. Only those four members are given explicitly. Every other
            // report member is filled from the W2C member of the same name, and a member with no
            // same-named W2C counterpart stays at its default.
            Mapper.CreateMap<W2C, W2ReportModel>()
                .ForMember(d => d.EmployeeSocialSecurity, o => o.MapFrom(s => s.EmployeeSocialSecurity == null ? string.Empty : s.EmployeeSocialSecurity.Insert(3, "-").Insert(6, "-")))
                .ForMember(d => d.EmployeeName, o => o.MapFrom(s => s.EmployeeLastName + ", " + s.EmployeeFirstName))
                .ForMember(d => d.SerialNumber, o => o.MapFrom(s => s.SerialNumber == null ? string.Empty : s.SerialNumber))
                .ForMember(d => d.EFileConfirmationNumber, o => o.MapFrom(s => s.EFileConfirmationNumber == null ? string.Empty : s.EFileConfirmationNumber.TrimEnd()));

            // Row for a combined list of originals and corrections. W2Type is a constant,
            // EmployeeEFileWageTaxType.Office as its enum name, which marks every row from this
            // map as an original W2. Compared with the plain report map, it adds EmployeeLocation
            // and InactiveEmployee. The formatting rules are the same: SSN dashes (five or more
            // characters needed), "Last, First", and null strings turned into empty ones with
            // codes end-trimmed.
            Mapper.CreateMap<W2, W2W2CReportModel>()
                .ForMember(d => d.W2Type, o => o.MapFrom(s => EmployeeEFileWageTaxType.Office.ToString()))
                .ForMember(d => d.EmployeeSocialSecurity, o => o.MapFrom(s => s.EmployeeSocialSecurity == null ? string.Empty : s.EmployeeSocialSecurity.Insert(3, "-").Insert(6, "-")))
                .ForMember(d => d.EmployeeName, o => o.MapFrom(s => s.EmployeeLastName + ", " + s.EmployeeFirstName))
                .ForMember(d => d.EmployeeNumber, o => o.MapFrom(s => s.EmployeeNumber))
                .ForMember(d => d.SerialNumber, o => o.MapFrom(s => s.SerialNumber == null ? string.Empty : s.SerialNumber))
                .ForMember(d => d.HealthPlan, o => o.MapFrom(s => s.HealthPlan))
                .ForMember(d => d.CharityContribution, o => o.MapFrom(s => s.CharityContribution))
                .ForMember(d => d.Wages, o => o.MapFrom(s => s.Wages))
                .ForMember(d => d.Commissions, o => o.MapFrom(s => s.Commissions))
                .ForMember(d => d.Allowances, o => o.MapFrom(s => s.Allowances))
                .ForMember(d => d.Tips, o => o.MapFrom(s => s.Tips))
                .ForMember(d => d.Total, o => o.MapFrom(s => s.Total))
                .ForMember(d => d.Reimbursement, o => o.MapFrom(s => s.Reimbursement))
                .ForMember(d => d.Withholding, o => o.MapFrom(s => s.Withholding))
                .ForMember(d => d.OtherRetirement, o => o.MapFrom(s => s.OtherRetirement))
                .ForMember(d => d.CODA401K, o => o.MapFrom(s => s.CODA401K))
                .ForMember(d => d.Law324, o => o.MapFrom(s => s.Law324))
                .ForMember(d => d.ExemptSalaryCode, o => o.MapFrom(s => s.ExemptSalaryCode == null ? string.Empty : s.ExemptSalaryCode.TrimEnd()))
                .ForMember(d => d.Law324A, o => o.MapFrom(s => s.Law324A))
                .ForMember(d => d.ExemptSalaryCodeA, o => o.MapFrom(s => s.ExemptSalaryCodeA == null ? string.Empty : s.ExemptSalaryCodeA.TrimEnd()))
                .ForMember(d => d.SavingProgram, o => o.MapFrom(s => s.SavingProgram))
                .ForMember(d => d.SocialSecurityWages, o => o.MapFrom(s => s.SocialSecurityWages))
                .ForMember(d => d.SocialSecurity, o => o.MapFrom(s => s.SocialSecurity))
                .ForMember(d => d.MedicareWages, o => o.MapFrom(s => s.MedicareWages))
                .ForMember(d => d.Medicare, o => o.MapFrom(s => s.Medicare))
                .ForMember(d => d.SSTips, o => o.MapFrom(s => s.SSTips))
                .ForMember(d => d.UncollectedSSTaxTips, o => o.MapFrom(s => s.UncollectedSSTaxTips))
                .ForMember(d => d.UncollectedMCTaxTips, o => o.MapFrom(s => s.UncollectedMCTaxTips))
                .ForMember(d => d.EmployeeLocation, o => o.MapFrom(s => s.EmployeeLocation))
                .ForMember(d => d.InactiveEmployee, o => o.MapFrom(s => s.InactiveEmployee))
                .ForMember(d => d.EFileConfirmationNumber, o => o.MapFrom(s => s.EFileConfirmationNumber == null ? string.Empty : s.EFileConfirmationNumber.TrimEnd()));

            // Twin of the map above for corrections. W2Type is the name of
            // EmployeeEFileWageTaxType.Correction, so a mixed list can tell the two kinds of row
            // apart by that string. All other members read the same-named W2C members with the
            // same formatting and null guards. A change to one map's columns has to be repeated in
            // the other to keep the rows aligned.
            Mapper.CreateMap<W2C, W2W2CReportModel>()
                .ForMember(d => d.W2Type, o => o.MapFrom(s => EmployeeEFileWageTaxType.Correction.ToString()))
                .ForMember(d => d.EmployeeSocialSecurity, o => o.MapFrom(s => s.EmployeeSocialSecurity == null ? string.Empty : s.EmployeeSocialSecurity.Insert(3, "-").Insert(6, "-")))
                .ForMember(d => d.EmployeeName, o => o.MapFrom(s => s.EmployeeLastName + ", " + s.EmployeeFirstName))
                .ForMember(d => d.EmployeeNumber, o => o.MapFrom(s => s.EmployeeNumber))
                .ForMember(d => d.SerialNumber, o => o.MapFrom(s => s.SerialNumber == null ? string.Empty : s.SerialNumber))
                .ForMember(d => d.HealthPlan, o => o.MapFrom(s => s.HealthPlan))
                .ForMember(d => d.CharityContribution, o => o.MapFrom(s => s.CharityContribution))
                .ForMember(d => d.Wages, o => o.MapFrom(s => s.Wages))
                .ForMember(d => d.Commissions, o => o.MapFrom(s => s.Commissions))
                .ForMember(d => d.Allowances, o => o.MapFrom(s => s.Allowances))
                .ForMember(d => d.Tips, o => o.MapFrom(s => s.Tips))
                .ForMember(d => d.Total, o => o.MapFrom(s => s.Total))
                .ForMember(d => d.Reimbursement, o => o.MapFrom(s => s.Reimbursement))
                .ForMember(d => d.Withholding, o => o.MapFrom(s => s.Withholding))
                .ForMember(d => d.OtherRetirement, o => o.MapFrom(s => s.OtherRetirement))
                .ForMember(d => d.CODA401K, o => o.MapFrom(s => s.CODA401K))
                .ForMember(d => d.Law324, o => o.MapFrom(s => s.Law324))
                .ForMember(d => d.ExemptSalaryCode, o => o.MapFrom(s => s.ExemptSalaryCode == null ? string.Empty : s.ExemptSalaryCode.TrimEnd()))
                .ForMember(d => d.Law324A, o => o.MapFrom(s => s.Law324A))
                .ForMember(d => d.ExemptSalaryCodeA, o => o.MapFrom(s => s.ExemptSalaryCodeA == null ? string.Empty : s.ExemptSalaryCodeA.TrimEnd()))
                .ForMember(d => d.SavingProgram, o => o.MapFrom(s => s.SavingProgram))
                .ForMember(d => d.SocialSecurityWages, o => o.MapFrom(s => s.SocialSecurityWages))
                .ForMember(d => d.SocialSecurity, o => o.MapFrom(s => s.SocialSecurity))
                .ForMember(d => d.MedicareWages, o => o.MapFrom(s => s.MedicareWages))
                .ForMember(d => d.Medicare, o => o.MapFrom(s => s.Medicare))
                .ForMember(d => d.SSTips, o => o.MapFrom(s => s.SSTips))
                .ForMember(d => d.UncollectedSSTaxTips, o => o.MapFrom(s => s.UncollectedSSTaxTips))
                .ForMember(d => d.UncollectedMCTaxTips, o => o.MapFrom(s => s.UncollectedMCTaxTips))
                .ForMember(d => d.EmployeeLocation, o => o.MapFrom(s => s.EmployeeLocation))
                .ForMember(d => d.InactiveEmployee, o => o.MapFrom(s => s.InactiveEmployee))
                .ForMember(d => d.EFileConfirmationNumber, o => o.MapFrom(s => s.EFileConfirmationNumber == null ? string.Empty : s.EFileConfirmationNumber.TrimEnd()));

            #endregion

            // PDF

            #region H499R3

            Mapper.CreateMap<W2C, W2CPdf>();

            // Wage side of the H499R3 form from an original W2: twelve amounts and the W2 count,
            // each copied from the W2 member with the same name. Employer details come from the
            // separate Company map below. A caller can fill one H499R3Pdf by mapping the W2 and
            // the Company onto the same instance.
            Mapper.CreateMap<W2, H499R3Pdf>().ForMember(d => d.Wages, o => o.MapFrom(s => s.Wages))
                                             .ForMember(d => d.Commissions, o => o.MapFrom(s => s.Commissions))
                                             .ForMember(d => d.Allowances, o => o.MapFrom(s => s.Allowances))
                                             .ForMember(d => d.Tips, o => o.MapFrom(s => s.Tips))
                                             .ForMember(d => d.Total, o => o.MapFrom(s => s.Total))
                                             .ForMember(d => d.Reimbursement, o => o.MapFrom(s => s.Reimbursement))
                                             .ForMember(d => d.Withholding, o => o.MapFrom(s => s.Withholding))
                                             .ForMember(d => d.Retirement, o => o.MapFrom(s => s.Retirement))
                                             .ForMember(d => d.Coda, o => o.MapFrom(s => s.Coda))
                                             .ForMember(d => d.ExemptSalaries, o => o.MapFrom(s => s.ExemptSalaries))
                                             .ForMember(d => d.SavingsProgram, o => o.MapFrom(s => s.SavingsProgram))
                                             .ForMember(d => d.NumberOfW2S, o => o.MapFrom(s => s.NumberOfW2S));

            // The same twelve H499R3 members taken from a W2C, so the form can also be filled from
            // a correction record. The member list mirrors the W2 map above and should be kept in
            // step with it.
            Mapper.CreateMap<W2C, H499R3Pdf>().ForMember(d => d.Wages, o => o.MapFrom(s => s.Wages))
                                              .ForMember(d => d.Commissions, o => o.MapFrom(s => s.Commissions))
                                              .ForMember(d => d.Allowances, o => o.MapFrom(s => s.Allowances))
                                              .ForMember(d => d.Tips, o => o.MapFrom(s => s.Tips))
                                              .ForMember(d => d.Total, o => o.MapFrom(s => s.Total))
                                              .ForMember(d => d.Reimbursement, o => o.MapFrom(s => s.Reimbursement))
                                              .ForMember(d => d.Withholding, o => o.MapFrom(s => s.Withholding))
                                              .ForMember(d => d.Retirement, o => o.MapFrom(s => s.Retirement))
                                              .ForMember(d => d.Coda, o => o.MapFrom(s => s.Coda))
                                              .ForMember(d => d.ExemptSalaries, o => o.MapFrom(s => s.ExemptSalaries))
                                              .ForMember(d => d.SavingsProgram, o => o.MapFrom(s => s.SavingsProgram))
                                              .ForMember(d => d.NumberOfW2S, o => o.MapFrom(s => s.NumberOfW2S));
  
            // Employer side of the H499R3 form. EIN, Phone and Name are renamed into Employer*
            // members, and BeginDate/EndDate go to the operation dates. The mailing line joins
            // city, state and zip, so "Springfield", "IL", "62701" gives "Springfield, IL 62701".
            // The physical address line is built the same way from the Street* members. When both
            // this map and a wage map are applied to one instance, a pdf member that both sources
            // match by name keeps the value from whichever map ran last.
            Mapper.CreateMap<Company, H499R3Pdf>().ForMember(d => d.ContactName, o => o.MapFrom(s => s.ContactName))
                                                  .ForMember(d => d.ContactTitle, o => o.MapFrom(s => s.ContactTitle))
                                                  .ForMember(d => d.EmployerEIN, o => o.MapFrom(s => s.EIN))
                                                  .ForMember(d => d.EmployerPhone, o => o.MapFrom(s => s.Phone))
                                                  .ForMember(d => d.EmployerName, o => o.MapFrom(s => s.Name))
                                                  .ForMember(d => d.FirstOperationDate, o => o.MapFrom(s => s.BeginDate))
                                                  .ForMember(d => d.CeaseOperationsDate, o => o.MapFrom(s => s.EndDate))
                                                  .ForMember(d => d.EmployerAddress1, o => o.MapFrom(s => s.AddressLine1))
                                                  .ForMember(d => d.EmployerAddress2, o => o.MapFrom(s => s.AddressLine2))
                                                  .ForMember(d => d.EmployerCityStateZip, o => o.MapFrom(s => s.City + ", " + s.State + " " + s.Zip))
                                                  .ForMember(d => d.EmployerPhysicalAddress, o => o.MapFrom(s => s.StreetAddress))
                                                  .ForMember(d => d.EmployerPhysicalCityStateZip, o => o.MapFrom(s => s.StreetCity + ", " + s.StreetState + " " + s.StreetZip));
            #endregion

            #region W3

            // W3 totals from a W2. Most members keep their names. A few are renamed:
            // SocialSecurity becomes SSWithholding, Medicare becomes MCWithheld, SSTips becomes
            // SocialSecurityTips, the uncollected tip taxes become
            // UncollectedSSTips/UncollectedMCTips, and NumberOfW2S becomes NumberOfW2. Those
            // renames are why the explicit ForMember entries are needed.
            Mapper.CreateMap<W2, W3Pdf>().ForMember(d => d.Wages, o => o.MapFrom(s => s.Wages))
                                         .ForMember(d => d.Commissions, o => o.MapFrom(s => s.Commissions))
                                         .ForMember(d => d.Allowances, o => o.MapFrom(s => s.Allowances))
                                         .ForMember(d => d.Tips, o => o.MapFrom(s => s.Tips))
                                         .ForMember(d => d.Total, o => o.MapFrom(s => s.Total))
                                         .ForMember(d => d.Reimbursement, o => o.MapFrom(s => s.Reimbursement))
                                         .ForMember(d => d.Withholding, o => o.MapFrom(s => s.Withholding))
                                         .ForMember(d => d.Retirement, o => o.MapFrom(s => s.Retirement))
                                         .ForMember(d => d.Coda, o => o.MapFrom(s => s.Coda))
                                         .ForMember(d => d.SocialSecurityWages, o => o.MapFrom(s => s.SocialSecurityWages))
                                         .ForMember(d => d.SSWithholding, o => o.MapFrom(s => s.SocialSecurity))
                                         .ForMember(d => d.MedicareWages, o => o.MapFrom(s => s.MedicareWages))
                                         .ForMember(d => d.MCWithheld, o => o.MapFrom(s => s.Medicare))
                                         .ForMember(d => d.SocialSecurityTips, o => o.MapFrom(s => s.SSTips))
                                         .ForMember(d => d.UncollectedSSTips, o => o.MapFrom(s => s.UncollectedSSTaxTips))
                                         .ForMember(d => d.UncollectedMCTips, o => o.MapFrom(s => s.UncollectedMCTaxTips))
                                         .ForMember(d => d.NumberOfW2, o => o.MapFrom(s => s.NumberOfW2S));

            // Employer block of the W3. When W2KindOfPayer is ThirdPartyEmployee, the employer
            // name is W2TPName; in every other case it is the company Name. KindOfPayer holds the
            // enum member's name as text. The city/state/zip line joins as "City, ST Zip", and a
            // null part becomes empty text in the concatenation. This map also carries OtherEIN,
            // which the W3C employer map below does not.
            Mapper.CreateMap<Company, W3Pdf>().ForMember(d => d.ContactName, o => o.MapFrom(s => s.ContactName))
                                              .ForMember(d => d.ContactTitle, o => o.MapFrom(s => s.ContactTitle))
                                              .ForMember(d => d.EmployerEIN, o => o.MapFrom(s => s.EIN))
                                              .ForMember(d => d.EmployerOtherEin, o => o.MapFrom(s => s.OtherEIN))
                                              .ForMember(d => d.ContactPhone, o => o.MapFrom(s => s.Phone))
                                              .ForMember(d => d.ContactFax, o => o.MapFrom(s => s.FaxNumber))
                                              .ForMember(d => d.ContactEmail, o => o.MapFrom(s => s.EMail))
                                              .ForMember(d => d.EmployerName, o => o.MapFrom(s => s.W2KindOfPayer == EmployeeW2KindOfPayerType.ThirdPartyEmployee ? s.W2TPName : s.Name))
                                              .ForMember(d => d.KindOfPayer, o => o.MapFrom(s => s.W2KindOfPayer.ToString()))
                                              .ForMember(d => d.ThirdPartySickIndicator, o => o.MapFrom(s => s.W2ThirdIndicator))
                                              .ForMember(d => d.EmployerAddress1, o => o.MapFrom(s => s.AddressLine1))
                                              .ForMember(d => d.EmployerAddress2, o => o.MapFrom(s => s.AddressLine2))
                                              .ForMember(d => d.EmployerCityStateZip, o => o.MapFrom(s => s.City + ", " + s.State + " " + s.Zip));

            // W3C correction totals. For each amount, the O, C and D suffixes take the W2C
            // original, correct and difference members. For example, SSWagesO, SSWagesC and
            // SSWagesD come from OrginalSSWages, CorrectSSWages and DifferenceSSWages. The
            // differences are read from the entity, not computed here, so they match the other two
            // columns only if the W2C already keeps them consistent.
            Mapper.CreateMap<W2C, W3CPdf>().ForMember(d => d.SSWagesO, o => o.MapFrom(s => s.OrginalSSWages))
                                           .ForMember(d => d.SSWagesC, o => o.MapFrom(s => s.CorrectSSWages))
                                           .ForMember(d => d.SSWagesD, o => o.MapFrom(s => s.DifferenceSSWages))
                                           .ForMember(d => d.SSWithholdingO, o => o.MapFrom(s => s.OrginalSSWithheld))
                                           .ForMember(d => d.SSWithholdingC, o => o.MapFrom(s => s.CorrectSSWithheld))
                                           .ForMember(d => d.SSWithholdingD, o => o.MapFrom(s => s.DifferenceSSWithheld))
                                           .ForMember(d => d.MedicareWagesO, o => o.MapFrom(s => s.OriginalMCWages))
                                           .ForMember(d => d.MedicareWagesC, o => o.MapFrom(s => s.CorrectMCWages))
                                           .ForMember(d => d.MedicareWagesD, o => o.MapFrom(s => s.DifferenceMCWages))
                                           .ForMember(d => d.MCWithheldO, o => o.MapFrom(s => s.OriginalMCWithheld))
                                           .ForMember(d => d.MCWithheldC, o => o.MapFrom(s => s.CorrectMCWithheld))
                                           .ForMember(d => d.MCWithheldD, o => o.MapFrom(s => s.DifferenceMCWithheld))
                                           .ForMember(d => d.SocialSecurityTipsO, o => o.MapFrom(s => s.OriginalSSTips))
                                           .ForMember(d => d.SocialSecurityTipsC, o => o.MapFrom(s => s.CorrectSSTips))
                                           .ForMember(d => d.SocialSecurityTipsD, o => o.MapFrom(s => s.DifferenceSSTips))
                                           .ForMember(d => d.UncollectedSSTipsO, o => o.MapFrom(s => s.OriginalUSSTips))
                                           .ForMember(d => d.UncollectedSSTipsC, o => o.MapFrom(s => s.CorrectUSSTips))
                                           .ForMember(d => d.UncollectedSSTipsD, o => o.MapFrom(s => s.DifferenceUSSTips))
                                           .ForMember(d => d.UncollectedMCTipsO, o => o.MapFrom(s => s.OriginalUMCTips))
                                           .ForMember(d => d.UncollectedMCTipsC, o => o.MapFrom(s => s.CorrectUMCTips))
                                           .ForMember(d => d.UncollectedMCTipsD, o => o.MapFrom(s => s.DifferenceUMCTips))
                                           .ForMember(d => d.NumberOfW2, o => o.MapFrom(s => s.NumberOfW2S));

            // Employer block of the W3C. It follows the W3 employer map: third-party payers get
            // W2TPName as the employer name, and the kind of payer is sent as its enum name. It
            // has no EmployerOtherEin member, so a change to the W3 employer map needs a matching
            // check here.
            Mapper.CreateMap<Company, W3CPdf>().ForMember(d => d.ContactName, o => o.MapFrom(s => s.ContactName))
                                               .ForMember(d => d.ContactTitle, o => o.MapFrom(s => s.ContactTitle))
                                               .ForMember(d => d.EmployerEIN, o => o.MapFrom(s => s.EIN))
                                               .ForMember(d => d.ContactPhone, o => o.MapFrom(s => s.Phone))
                                               .ForMember(d => d.ContactFax, o => o.MapFrom(s => s.FaxNumber))
                                               .ForMember(d => d.ContactEmail, o => o.MapFrom(s => s.EMail))
                                               .ForMember(d => d.EmployerName, o => o.MapFrom(s => s.W2KindOfPayer == EmployeeW2KindOfPayerType.ThirdPartyEmployee ? s.W2TPName : s.Name))
                                               .ForMember(d => d.KindOfPayer, o => o.MapFrom(s => s.W2KindOfPayer.ToString()))
                                               .ForMember(d => d.ThirdPartySickIndicator, o => o.MapFrom(s => s.W2ThirdIndicator))
                                               .ForMember(d => d.EmployerAddress1, o => o.MapFrom(s => s.AddressLine1))
                                               .ForMember(d => d.EmployerAddress2, o => o.MapFrom(s => s.AddressLine2))
                                               .ForMember(d => d.EmployerCityStateZip, o => o.MapFrom(s => s.City + ", " + s.State + " " + s.Zip));

            #endregion
        }
    }
}
