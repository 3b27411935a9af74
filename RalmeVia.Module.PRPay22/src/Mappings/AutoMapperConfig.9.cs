/*
 * Holds the AutoMapper setup that converts between the payroll module's entities and its text
 * import/export structures, search criteria structures and report view models. It also has helpers
 * that normalize contractor import fields. OldCodeScheme and NewCodeScheme each accept a fixed set
 * of exempt-code strings, ignoring case and surrounding whitespace. HasExemptCode combines those
 * two checks, and the Contractor import map uses it to decide both the exempt code and the waiver
 * certificate flag. Configure registers every map on the static Mapper and then validates them, so
 * it must run once before any Mapper.Map call that relies on these pairs.
 */
using System;
using System.Linq;
using AutoMapper;
using BrataLorServer.Models.ViewModel;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Data.Abstract;
using RalmeVia.Models.DataModel;
using RalmeVia.Module.PRPay21.Data.Entities;
using RalmeVia.Module.PRPay21.Data.FileStructure.Export;
using RalmeVia.Module.PRPay21.Enums;
using RalmeVia.Module.PRPay21.ViewModels.Report;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Export;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;
using RalmeVia.Module.PRPay22.SystemSetup.StoreProcedure;
using RalmeVia.Module.PRPay22.ViewModels;
using RalmeVia.Module.PRPay22.ViewModels.Report;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Security;
using Company = RalmeVia.Module.PRPay22.Data.Entities.Company;
using CompanyPayroll = RalmeVia.Module.PRPay22.Data.Entities.CompanyPayroll;
using CompanyTaxWithholding = RalmeVia.Module.PRPay22.Data.Entities.CompanyTaxWithholding;
using Contractor = RalmeVia.Module.PRPay22.Data.Entities.Contractor;
using ContractorPayroll = RalmeVia.Module.PRPay22.Data.Entities.ContractorPayroll;
using ContractorTaxWithholding = RalmeVia.Module.PRPay22.Data.Entities.ContractorTaxWithholding;
using Payment = RalmeVia.Module.PRPay22.Data.Entities.Payment;
using PerceptionTaxWithholding = RalmeVia.Module.PRPay22.Data.Entities.PerceptionTaxWithholding;
using W2Pr = RalmeVia.Module.PRPay22.Data.Entities.W2Pr;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static class AutoMapperConfig
    {
        /// <summary>
        /// Returns true only when the trimmed, lower-cased code is one of the listed letter_ codes.
        /// For example, " Letter_C_2 " is true, while "letter_g" and a whitespace-only string fall
        /// through to false.
        /// </summary>
        public static bool OldCodeScheme(string forwardingCode)
        {
            // Null or empty input returns false here, which keeps the Trim call below from running
            // on null.
            if (string.IsNullOrEmpty(forwardingCode)) return false;
            switch (forwardingCode.Trim().ToLower())
            {
                case "letter_a":
                    return true;
                case "letter_b":
                    return true;
                case "letter_c_1":
                    return true;
                case "letter_c_2":
                    return true;
                case "letter_c_3":
                    return true;

                case "letter_d":
                    return true;

                case "letter_e":
                    return true;

                case "letter_f":
                    return true;

                case "letter_i":
                    return true;

                case "letter_j":
                    return true;

                case "letter_k":
                    return true;

                case "letter_m":
                    return true;
                case "letter_n":
                    return true;
                case "letter_o":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Same matching rule as OldCodeScheme, but for code_1 through code_14. "CODE_14" is
        /// accepted, and "code_15" or "code_0" return false.
        /// </summary>
        public static bool NewCodeScheme(string forwardingCode)
        {
            if (string.IsNullOrEmpty(forwardingCode)) return false;
            switch (forwardingCode.Trim().ToLower())
            {
                case "code_1":
                    return true;
                case "code_2":
                    return true;
                case "code_3":
                    return true;
                case "code_4":
                    return true;

                case "code_5":
                    return true;

                case "code_6":
                    return true;

                case "code_7":
                    return true;

                case "code_8":
                    return true;

                case "code_9":
                    return true;

                case "code_10":
                    return true;

                case "code_11":
                    return true;

                case "code_12":
                    return true;
                case "code_13":
                    return true;
                case "code_14":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True when the import's ExemptCode belongs to either scheme. The Contractor import map
        /// calls this three times per record to set HasExemptCode and ExemptCode, and to suppress
        /// HasWaiverCertificate.
        /// </summary>
        public static bool HasExemptCode(ContractorTextImportStructure contractorTextImport)
        {
            return AutoMapperConfig.OldCodeScheme(contractorTextImport.ExemptCode) ||
                   AutoMapperConfig.NewCodeScheme(contractorTextImport.ExemptCode);
        }

        /// <summary>
        /// Maps the imported waiver letter to the enum after trimming and upper-casing, so " a"
        /// gives ItemA. A null value or any letter other than A or B gives null.
        /// </summary>
        public static WaiverType? GetWaiverType(ContractorTextImportStructure contractorTextImport)
        {
            return (contractorTextImport.WaiverType != null ? contractorTextImport.WaiverType.Trim().ToUpper() : null) switch
            {
                "A" => WaiverType.ItemA,
                "B" => WaiverType.ItemB,
                _ => null
            };
        }
        /// <summary>
        /// Turns a Contractor's waiver setting back into its export letter. When
        /// IsReportableAMounts is set, the result is "S" whatever the waiver type is. Otherwise
        /// ItemA gives "A", ItemB gives "B" and anything else gives an empty string.
        /// </summary>
        public static string GetWaiverType(RalmeVia.Module.PRPay22.Data.Entities.Contractor contractorTextImport)
        {
            return contractorTextImport.IsReportableAMounts ? "S" : contractorTextImport.FollowberthaOption6CExpirationType switch
            {
                WaiverType.ItemA => "A",
                WaiverType.ItemB => "B",
                _ => string.Empty
            };
        }
        /// <summary>
        /// Same letter mapping as the Contractor overload of GetWaiverType, but without the "S"
        /// override for reportable amounts.
        /// </summary>
        public static string GetWaiverTypeStructure(RalmeVia.Module.PRPay22.Data.Entities.Contractor contractorTextImport)
        {
            return contractorTextImport.FollowberthaOption6CExpirationType switch
            {
                WaiverType.ItemA => "A",
                WaiverType.ItemB => "B",
                _ => string.Empty
            };
        }

        /// <summary>
        /// Maps an imported option-3B code to the plan type after trimming and upper-casing. "3b_c"
        /// becomes DefinedPensionPlan, and null or an unlisted code becomes null.
        /// </summary>
        public static RetirementPlansAndAnnuitiesType? GetRetirementPlansAndAnnuitiesType(ContractorTextImportStructure contractorTextImport)
        {
            string importValue = contractorTextImport.RetirementPlansAndAnnuities_Option3B != null && contractorTextImport.RetirementPlansAndAnnuities_Option3B != null ? contractorTextImport.RetirementPlansAndAnnuities_Option3B.Trim().ToUpper() : null;

            return importValue switch
            {
                "3B_A" => RetirementPlansAndAnnuitiesType.ProfitSharingPlan,
                "3B_B" => RetirementPlansAndAnnuitiesType.StockBonusPlan,
                "3B_C" => RetirementPlansAndAnnuitiesType.DefinedPensionPlan,
                "3B_D" => RetirementPlansAndAnnuitiesType.Keogh,
                "3B_E" => RetirementPlansAndAnnuitiesType.Received401KPremiumPayments,
                "3B_F" => RetirementPlansAndAnnuitiesType.IndividualRetirementAccountsIRAs_SEPs_SIMPLE_IRAs,
                "3B_G" => RetirementPlansAndAnnuitiesType.SalaryReductionSimplifiedEmployeePensionPlan_SARSEP,
                "3B_H" => RetirementPlansAndAnnuitiesType.NonQualifiedDeferredCompensationPlan_409A,
                _ => null
            };
        }

        #region Employees

        /// <summary>
        /// AutoMapper configuration
        /// </summary>
        public static void Configure()
        {
            // Company export. The effective-date flag becomes "Y" or "N", AulaActivated is true
            // exactly when the AULA act date has a value, and the address parts are read from the
            // PostalAddress object.
            Mapper.CreateMap<Company, CompanyTextExportStructure>()
                .ForMember(d => d.EIN, s => s.MapFrom(p => p.Identification))
                .ForMember(d => d.EffectiveAct, s => s.MapFrom(p => p.NewBusinessEffectiveDateAct1 ? "Y" : "N"))
                .ForMember(d => d.AulaActivated, s => s.MapFrom(p => p.AutomatedUnemploymentInsuranceClaimsAulaActDate.HasValue))
                .ForMember(d => d.AulaActivationDate, s => s.MapFrom(p => p.AutomatedUnemploymentInsuranceClaimsAulaActDate))
                .ForMember(d => d.PostalAddress, s => s.MapFrom(p => p.PostalAddress.Street))
                .ForMember(d => d.PostalAddress2, s => s.MapFrom(p => p.PostalAddress.Urbanization))
                .ForMember(d => d.City, s => s.MapFrom(p => p.PostalAddress.City))
                .ForMember(d => d.State, s => s.MapFrom(p => p.PostalAddress.State))
                .ForMember(d => d.ZipCode, s => s.MapFrom(p => p.PostalAddress.Zip));

            // Only EIN needs an explicit rule here, taken from the parent Company's
            // Identification. The remaining members map by matching names.
            Mapper.CreateMap<CompanyPayroll, CompanyPayrollTextExportStructure>()
                .ForMember(d => d.EIN, s => s.MapFrom(p => p.Company.Identification));

            // Folds the five custom deductions and the imported OtherDeductions into the single
            // OtherDeductions member using the + operator. The separate custom values therefore do
            // not survive onto the Payroll as their own OtherDeductions total.
            Mapper.CreateMap<PayrollTuChequeraImportStructure, Payroll>()
                .ForMember(d => d.OtherDeductions,
                    s => s.MapFrom(p => p.CustomDeduction1 + p.CustomDeduction2 + p.CustomDeduction3 + p.CustomDeduction4 + p.CustomDeduction5 + p.OtherDeductions));

            // Relies entirely on same-name member matching. AssertConfigurationIsValid at the end
            // rejects this pair if PayrollTextExportStructure gains a member with no matching
            // Payroll source.
            Mapper.CreateMap<Payroll, PayrollTextExportStructure>();


            // Employee import. The SSN result from FormatNumbers is left-padded with zeros to nine
            // characters, so 1234567 becomes 001234567, and PadLeft never shortens a longer value.
            // NewEmployeeAct4 is true only for T or Y in any case, and the text must not be null
            // because ToUpper is called on it. Hyphens are removed from Zip, so 00901-1234 becomes
            // 009011234.
            Mapper.CreateMap<EmployeeTextImportStructure, Employee>()
               .ForMember(d => d.SSN, s => s.MapFrom(p => p.SSN.FormatNumbers().PadLeft(9, '0')))
               .ForMember(d => d.NewEmployeeAct4, s => s.MapFrom(p => (p.NewEmployeeAct4.ToUpper() == "T" || p.NewEmployeeAct4.ToUpper() == "Y")))
               .ForMember(d => d.Address1, s => s.MapFrom(p => p.Address1))
               .ForMember(d => d.Address2, s => s.MapFrom(p => p.Address2))
               .ForMember(d => d.Zip, s => s.MapFrom(p => p.Zip.Replace("-", string.Empty)))
               .ForMember(d => d.HireDate, s => s.MapFrom(p => p.HireDate));


            // Employee export flattens the Chauffeur and W2PR sub-objects and PostalAddress into
            // one flat record. HireDate, HireState and MedicalInsurance come from Chauffeur rather
            // than from the employee itself. NewEmployeeAct4 is written as "Y" or "N", which the
            // import map above reads back as true or false.
            Mapper.CreateMap<Employee, EmployeeTextExportStructure>()
                .ForMember(d => d.SSN, s => s.MapFrom(p => p.SSN.FormatNumbers().PadLeft(9, '0')))
                .ForMember(d => d.EIN, s => s.MapFrom(p => p.EIN))
                .ForMember(d => d.DrivingLicense, s => s.MapFrom(p => p.Chauffeur.LicenseNo))
                .ForMember(d => d.DriversLicenseTag, s => s.MapFrom(p => p.Chauffeur.LicensePlate))
                .ForMember(d => d.DriversLicenseMarbete, s => s.MapFrom(p => p.Chauffeur.Marbete))
                .ForMember(d => d.WorkMarbetePaymentDate, s => s.MapFrom(p => p.Chauffeur.PaidSticker))
                .ForMember(d => d.PensionStartDate, s => s.MapFrom(p => p.W2PR.StartedPension))
                .ForMember(d => d.PensionAmount, s => s.MapFrom(p => p.W2PR.PensionAmount))
                .ForMember(d => d.PartialPaid, s => s.MapFrom(p => p.W2PR.HasPartialWages))
                .ForMember(d => d.ExemptCode, s => s.MapFrom(p => p.W2PR.ExemptCode))
                .ForMember(d => d.ExemptCodeA, s => s.MapFrom(p => p.W2PR.ExemptCodeA))
                .ForMember(d => d.ExemptCodeB, s => s.MapFrom(p => p.W2PR.ExemptCodeB))
                .ForMember(d => d.Act142017, s => s.MapFrom(p => p.W2PR.ServicesRenderedQualifiedPhysicianAct142017))
                .ForMember(d => d.DomesticWorker, s => s.MapFrom(p => p.W2PR.DomesticServices))
                .ForMember(d => d.Others, s => s.MapFrom(p => p.W2PR.Others))
                .ForMember(d => d.OthersSelection, s => s.MapFrom(p => p.W2PR.OthersSelection))
                .ForMember(d => d.NewEmployeeAct4, s => s.MapFrom(p => p.NewEmployeeAct4 ? "Y" : "N"))
                .ForMember(d => d.Address1, s => s.MapFrom(p => p.PostalAddress.Street))
                .ForMember(d => d.Address2, s => s.MapFrom(p => p.PostalAddress.Urbanization))
                .ForMember(d => d.City, s => s.MapFrom(p => p.PostalAddress.City))
                .ForMember(d => d.State, s => s.MapFrom(p => p.PostalAddress.State))
                .ForMember(d => d.Zip, s => s.MapFrom(p => p.PostalAddress.Zip))
                .ForMember(d => d.IsRestaurantWorker, s => s.MapFrom(p => p.IsChauffeur && p.Chauffeur.TypeId == 1))
                .ForMember(d => d.IsDriver, s => s.MapFrom(p => p.IsChauffeur && p.Chauffeur.TypeId == 2))
                .ForMember(d => d.IsAgriculturalWorker, s => s.MapFrom(p => p.IsAgricultural))
                .ForMember(d => d.IsDomesticWorker, s => s.MapFrom(p => p.IsHousehold))
                .ForMember(d => d.IsShareholder, s => s.MapFrom(p => p.IsShareholder))
                .ForMember(d => d.HireDate, s => s.MapFrom(p => p.Chauffeur.HireDate))
                .ForMember(d => d.HireState, s => s.MapFrom(p => p.Chauffeur.HireState))
                .ForMember(d => d.MedicalInsurance, s => s.MapFrom(p => p.Chauffeur.MedicalInsurance))
                .ForMember(d => d.ServicesRenderedInAgriculturalLabor, s => s.MapFrom(p => p.W2PR.ServicesRenderedInAgriculturalLabor))
                .ForMember(d => d.ServicesRenderedByMinisterOrMemberOfReligiousOrder, s => s.MapFrom(p => p.W2PR.ServicesRenderedByMinisterOrMemberOfReligiousOrder))
                .ForMember(d => d.HealthProfessionalsUnderCC2001, s => s.MapFrom(p => p.W2PR.HealthProfessionalsUnderCC2001))
                .ForMember(d => d.DirectEmployment, s => s.MapFrom(p => p.W2PR.DirectEmployment))
                .ForMember(d => d.DirectEmployerEIN, s => s.MapFrom(p => p.W2PR.EIN))
                .ForMember(d => d.HoursWorked, s => s.MapFrom(p => p.W2PR.HoursWorked));
            #endregion

            #region Contractors

            // Contractor import. The SSN is padded to nine characters with zeros without first
            // going through FormatNumbers, and Zip loses its hyphens. IsInactive and
            // HasWaiverCertificate treat T or Y in any case as true.
            Mapper.CreateMap<ContractorTextImportStructure, Contractor>()
                .ForMember(d => d.SSN, s => s.MapFrom(p => p.SSN.PadLeft(9, '0')))
                .ForMember(d => d.IsInactive, s => s.MapFrom(p => p.IsInactive.ToUpper() == "T" || p.IsInactive.ToUpper() == "Y"))
                .ForMember(d => d.HasWaiverCertificate, s => s.MapFrom(p => !AutoMapperConfig.HasExemptCode(p) && (p.HasWaiverCertificate.ToUpper() == "T" || p.HasWaiverCertificate.ToUpper() == "Y")))
                .ForMember(d => d.WaiverType, s => s.MapFrom(p => AutoMapperConfig.GetWaiverType(p)))
                .ForMember(d => d.RetirementPlansAndAnnuitiesType, s => s.MapFrom(p => AutoMapperConfig.GetRetirementPlansAndAnnuitiesType(p)))
                .ForMember(d => d.HasExemptCode, s => s.MapFrom(p => AutoMapperConfig.HasExemptCode(p)))
                .ForMember(d => d.ExemptCode, s => s.MapFrom(p => AutoMapperConfig.HasExemptCode(p) ? p.ExemptCode.Trim().ToLower() : string.Empty))
                .ForMember(d => d.Zip, s => s.MapFrom(p => p.Zip.Replace("-", string.Empty)))
            ;

            // Contractor export. Country is filled only when the address is foreign, so domestic
            // records get an empty Country even if one is stored. FirstName is emitted only for
            // ContractorType.Individual and is left empty for every other contractor type.
            Mapper.CreateMap<Contractor, ContractorTextExportStructure>()
                .ForMember(d => d.SSN, s => s.MapFrom(p => p.SSN.FormatNumbers().PadLeft(9, '0')))
                .ForMember(d => d.Address1, s => s.MapFrom(p => p.PostalAddress.Street))
                .ForMember(d => d.Address2, s => s.MapFrom(p => p.PostalAddress.Urbanization))
                .ForMember(d => d.City, s => s.MapFrom(p => p.PostalAddress.City))
                .ForMember(d => d.State, s => s.MapFrom(p => p.PostalAddress.State))
                .ForMember(d => d.Zip, s => s.MapFrom(p => p.PostalAddress.Zip))
                .ForMember(d => d.IsForeign, s => s.MapFrom(p => p.PostalAddress.IsForeign))
                .ForMember(d => d.Country, s => s.MapFrom(p => p.PostalAddress.IsForeign ? p.PostalAddress.Country : string.Empty))
                .ForMember(d => d.FirstName, s => s.MapFrom(p => p.ContractorTypeId == ContractorType.Individual ? p.FirstName : string.Empty));

            #endregion

            #region Search Criteria

            // The search structures carry filter, type and status as plain integers, so each enum
            // is cast to its underlying int value.
            Mapper.CreateMap<SearchEmployee, EmployeeSearchStructure>()
                .ForMember(d => d.EmployeeFilterBy, s => s.MapFrom(p => (int)p.FilterBy))
                .ForMember(d => d.EmployeeType, s => s.MapFrom(p => (int)p.EmployeeType))
                .ForMember(d => d.EmployeeStatus, s => s.MapFrom(p => (int)p.EmployeeStatus));

            Mapper.CreateMap<SearchContractor, ContractorSearchStructure>()
                .ForMember(d => d.ContractorFilterBy, s => s.MapFrom(p => (int)p.FilterBy))
                .ForMember(d => d.ContractorStatus, s => s.MapFrom(p => (int)p.ContractorStatus));
            #endregion

            #region Sub Reports

            // Report amounts become strings with exactly two decimals and no thousands separator,
            // so 1234.5 becomes "1234.50". The decimal separator follows the current culture
            // because no format provider is passed.
            Mapper.CreateMap<W2Pr, W2PrReport>()
                .ForMember(d => d.ContributionUnderTransitionalProgram, s => s.MapFrom(p => p.ContributionUnderTransitionalProgram.ToString("0.00")))
                .ForMember(d => d.TaxableSalarySocialSecurity, s => s.MapFrom(p => p.TaxableSalarySocialSecurity.ToString("0.00")))
                .ForMember(d => d.EmployeeSocialSecurityTaxWithheld, s => s.MapFrom(p => p.EmployeeSocialSecurityTaxWithheld.ToString("0.00")))
                .ForMember(d => d.EmployerSocialSecurityCorrespondent, s => s.MapFrom(p => p.EmployerSocialSecurityCorrespondent.ToString("0.00")))
                .ForMember(d => d.TaxableSalaryMedicare, s => s.MapFrom(p => p.TaxableSalaryMedicare.ToString("0.00")))
                .ForMember(d => d.EmployeeMedicareTax, s => s.MapFrom(p => p.EmployeeMedicareTax.ToString("0.00")))
                .ForMember(d => d.EmployerMedicareCorrespondent, s => s.MapFrom(p => p.EmployerMedicareCorrespondent.ToString("0.00")));

            // Company payroll report. GrossAmount and each social security, Medicare and
            // transitional contribution amount use the same two-decimal string format as the W2Pr
            // report.
            Mapper.CreateMap<CompanyPayroll, CompanyPayrollReport>()
                .ForMember(d => d.GrossAmount, s => s.MapFrom(p => p.GrossAmount.ToString("0.00")))
                .ForMember(d => d.ContributionUnderTransitionalProgram, s => s.MapFrom(p => p.ContributionUnderTransitionalProgram.ToString("0.00")))
                .ForMember(d => d.TaxableSalarySocialSecurity, s => s.MapFrom(p => p.TaxableSalarySocialSecurity.ToString("0.00")))
                .ForMember(d => d.EmployeeSocialSecurityTaxWithheld, s => s.MapFrom(p => p.EmployeeSocialSecurityTaxWithheld.ToString("0.00")))
                .ForMember(d => d.EmployerSocialSecurityCorrespondent, s => s.MapFrom(p => p.EmployerSocialSecurityCorrespondent.ToString("0.00")))
                .ForMember(d => d.TaxableSalaryMedicare, s => s.MapFrom(p => p.TaxableSalaryMedicare.ToString("0.00")))
                .ForMember(d => d.EmployeeMedicareTax, s => s.MapFrom(p => p.EmployeeMedicareTax.ToString("0.00")))
                .ForMember(d => d.EmployerMedicareCorrespondent, s => s.MapFrom(p => p.EmployerMedicareCorrespondent.ToString("0.00")));

            // Payment summary. Only the gross and debit amounts need formatting, and the other
            // members map by name.
            Mapper.CreateMap<Payment, PaymentSummaryReport>()
                .ForMember(d => d.GrossAmount, s => s.MapFrom(p => p.GrossAmount.ToString("0.00")))
                .ForMember(d => d.DebitAmount, s => s.MapFrom(p => p.DebitAmount.ToString("0.00")));

            // Registers the W2Pr to W2PrReport pair again with the same formatting rules as the
            // earlier registration in this region.
            Mapper.CreateMap<W2Pr, W2PrReport>()
                .ForMember(d => d.ContributionUnderTransitionalProgram, s => s.MapFrom(p => p.ContributionUnderTransitionalProgram.ToString("0.00")))
                .ForMember(d => d.TaxableSalarySocialSecurity, s => s.MapFrom(p => p.TaxableSalarySocialSecurity.ToString("0.00")))
                .ForMember(d => d.EmployeeSocialSecurityTaxWithheld, s => s.MapFrom(p => p.EmployeeSocialSecurityTaxWithheld.ToString("0.00")))
                .ForMember(d => d.EmployerSocialSecurityCorrespondent, s => s.MapFrom(p => p.EmployerSocialSecurityCorrespondent.ToString("0.00")))
                .ForMember(d => d.TaxableSalaryMedicare, s => s.MapFrom(p => p.TaxableSalaryMedicare.ToString("0.00")))
                .ForMember(d => d.EmployeeMedicareTax, s => s.MapFrom(p => p.EmployeeMedicareTax.ToString("0.00")))
                .ForMember(d => d.EmployerMedicareCorrespondent, s => s.MapFrom(p => p.EmployerMedicareCorrespondent.ToString("0.00")));


            #endregion


            // Throws if any destination member on a registered map has no source by name or by an
            // explicit rule. This surfaces mapping gaps when Configure runs rather than later
            // during an import or export.
            Mapper.AssertConfigurationIsValid();
        }
    }
}
