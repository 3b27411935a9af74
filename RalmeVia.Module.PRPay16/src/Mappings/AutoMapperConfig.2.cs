/*
 * Holds per-member AutoMapper configuration callbacks for the PRPay16 module's entities and
 * models. Each callback receives one destination member's configuration expression and does one of
 * these: copies a source property, transforms it, resolves it through a lambda or resolver type,
 * fixes a constant, or skips the member. The transformations pad registration numbers, turn enum
 * values into names and back, format and parse dates, and split or build "companies/{id}"
 * identifiers. Callers reach the methods through the shared static Instance. The class holds no
 * state, so the order of calls does not matter.
 */
using AutoMapper;
using AutoMapper.Configuration.Conventions;
using AutoMapper.Impl;
using Newtonsoft.Json;
using RalmeVia.Config;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay16.Data.Entities;
using RalmeVia.Module.PRPay16.Data.Enums;
using RalmeVia.Module.PRPay16.Models;
using System;
using System.Linq;
using RalmeVia.Module.PRPay16.Mappings.Resolvers;

namespace RalmeVia.Module.PRPay16.Mappings
{
    public static partial class AutoMapperConfig
    {
        private sealed partial class MemberMappings
        {
            /// <summary>
            /// The class has no fields, so this one shared instance serves every caller and every
            /// mapping configuration.
            /// </summary>
            public static readonly MemberMappings Instance = new MemberMappings();

            public MemberMappings()
            {
            }

            internal void MapApplicationNumericId(IMemberConfigurationExpression<Application> m)
            {
                m.MapFrom(s => s.NumericId);
            }

            internal void MapPreparerNumericId(IMemberConfigurationExpression<Preparer> m)
            {
                m.MapFrom(s => s.NumericId);
            }

            /// <summary>
            /// Reads the same source property as MapPreparerIsDefaultPreparer below; the two
            /// callbacks are interchangeable.
            /// </summary>
            internal void MapPreparerIsDefault(IMemberConfigurationExpression<Preparer> m)
            {
                m.MapFrom(s => s.IsDefaultPreparer);
            }

            internal void MapPreparerType(IMemberConfigurationExpression<Preparer> m)
            {
                // Writes the enum value's name as text. MapPreparerEditModelType and
                // MapPreparerNewModelType parse that same text back into PreparerType.
                m.MapFrom(s => s.PreparerType.ToString());
            }

            internal void MapPreparerId(IMemberConfigurationExpression<Preparer> m)
            {
                m.MapFrom(s => s.Id);
            }

            internal void MapPreparerCompleteName(IMemberConfigurationExpression<Preparer> m)
            {
                m.MapFrom(s => s.CompleteName);
            }

            internal void MapPreparerIsDefaultPreparer(IMemberConfigurationExpression<Preparer> m)
            {
                m.MapFrom(s => s.IsDefaultPreparer);
            }

            internal void MapPinsRegistrationNo(IMemberConfigurationExpression<PINS> m)
            {
                // Normalises to at least five characters. Null or whitespace becomes "00000", and
                // " 42 " is trimmed to "42" and then padded to "00042". PadLeft never truncates,
                // so "123456" stays six characters long.
                m.MapFrom(s => string.IsNullOrWhiteSpace(s.RegistrationNo) ? "00000" : s.RegistrationNo.Trim().PadLeft(5, '0'));
            }

            internal void MapPinsPreferredNotification(IMemberConfigurationExpression<PINS> m)
            {
                m.MapFrom(s => s.PreferredMethodOfProblemNotification);
            }

            internal void MapPinsModelRegistrationNo(IMemberConfigurationExpression<PINSModel> m)
            {
                // Applies the same rule as MapPinsRegistrationNo, so both mapping directions
                // produce registration numbers of the same shape.
                m.MapFrom(s => string.IsNullOrWhiteSpace(s.RegistrationNo) ? "00000" : s.RegistrationNo.Trim().PadLeft(5, '0'));
            }

            /// <summary>
            /// Ignore leaves the destination member unmapped, keeping its existing or default
            /// value. It also stops AutoMapper's configuration validation from reporting the member
            /// as unmapped. The fourteen methods after this one behave the same way.
            /// </summary>
            internal void IgnoreApplicationModel01(IMemberConfigurationExpression<ApplicationModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreApplicationModel02(IMemberConfigurationExpression<ApplicationModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreApplicationModel03(IMemberConfigurationExpression<ApplicationModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreApplicationModel04(IMemberConfigurationExpression<ApplicationModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreApplicationModel05(IMemberConfigurationExpression<ApplicationModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreApplicationModel06(IMemberConfigurationExpression<ApplicationModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreApplicationModel07(IMemberConfigurationExpression<ApplicationModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreApplicationModel08(IMemberConfigurationExpression<ApplicationModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreApplicationModel09(IMemberConfigurationExpression<ApplicationModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreApplicationModel10(IMemberConfigurationExpression<ApplicationModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreApplicationModel11(IMemberConfigurationExpression<ApplicationModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreApplicationModel12(IMemberConfigurationExpression<ApplicationModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreApplicationModel13(IMemberConfigurationExpression<ApplicationModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreApplicationModel14(IMemberConfigurationExpression<ApplicationModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreApplicationModel15(IMemberConfigurationExpression<ApplicationModel> m)
            {
                m.Ignore();
            }

            /// <summary>
            /// Same Ignore behaviour, applied to members of PreparerEditModel.
            /// </summary>
            internal void IgnorePreparerEditModel1(IMemberConfigurationExpression<PreparerEditModel> m)
            {
                m.Ignore();
            }

            internal void IgnorePreparerEditModel2(IMemberConfigurationExpression<PreparerEditModel> m)
            {
                m.Ignore();
            }

            internal void IgnorePreparerEditModel3(IMemberConfigurationExpression<PreparerEditModel> m)
            {
                m.Ignore();
            }

            internal void IgnorePreparerEditModel4(IMemberConfigurationExpression<PreparerEditModel> m)
            {
                m.Ignore();
            }

            internal void MapPreparerEditModelType(IMemberConfigurationExpression<PreparerEditModel> m)
            {
                // Enum.Parse is case-sensitive and also accepts numeric text. A null, empty or
                // unknown name throws, which fails the whole map. It returns a boxed PreparerType,
                // which AutoMapper assigns to the destination member.
                m.MapFrom(s => Enum.Parse(typeof(PreparerType), s.PreparerType));
            }

            internal void IgnorePreparerNewModel1(IMemberConfigurationExpression<PreparerNewModel> m)
            {
                m.Ignore();
            }

            internal void IgnorePreparerNewModel2(IMemberConfigurationExpression<PreparerNewModel> m)
            {
                m.Ignore();
            }

            internal void IgnorePreparerNewModel3(IMemberConfigurationExpression<PreparerNewModel> m)
            {
                m.Ignore();
            }

            internal void IgnorePreparerNewModel4(IMemberConfigurationExpression<PreparerNewModel> m)
            {
                m.Ignore();
            }

            internal void MapPreparerNewModelType(IMemberConfigurationExpression<PreparerNewModel> m)
            {
                // Same parsing rule and failure cases as MapPreparerEditModelType.
                m.MapFrom(s => Enum.Parse(typeof(PreparerType), s.PreparerType));
            }

            internal void MapCompanyNumericId(IMemberConfigurationExpression<Company> m)
            {
                m.MapFrom(s => s.NumericId);
            }

            internal void MapCompanyBusinessUnits(IMemberConfigurationExpression<Company> m)
            {
                // BusinessUnits must not be null. Units whose Unit is null or empty are dropped,
                // but whitespace-only units are kept. For example, units "A", "" and "B" become a
                // two-element list.
                m.ResolveUsing(company => company.BusinessUnits
                    .Where(bu => !string.IsNullOrEmpty(bu.Unit))
                    .Select(bu => new CompanyBusinessUnitModel { Unit = bu.Unit })
                    .ToList());
            }

            internal void IgnoreCompanyEditModel(IMemberConfigurationExpression<CompanyEditModel> m)
            {
                m.Ignore();
            }

            internal void MapCompanyEditModelBusinessUnits(IMemberConfigurationExpression<CompanyEditModel> m)
            {
                // Unlike the entity-to-model direction, nothing is filtered here. Units "A" and ""
                // become two entity units, but mapping that entity back yields only "A".
                m.ResolveUsing(model => model.BusinessUnits
                    .Select(bu => new CompanyBusinessUnit { Unit = bu.Unit })
                    .ToList());
            }

            internal W2SortOptions ParseW2SortOption(string s)
            {
                // Null or empty text falls back to Name; any other value must be an exact
                // W2SortOptions name or number. A whitespace-only string passes the check and goes
                // to Enum.Parse.
                return !string.IsNullOrEmpty(s) ? (W2SortOptions)Enum.Parse(typeof(W2SortOptions), s) : W2SortOptions.Name;
            }

            internal W2ShowOptions ParseW2ShowOption(string s)
            {
                // Same pattern as ParseW2SortOption, with All as the default for null or empty
                // text.
                return !string.IsNullOrEmpty(s) ? (W2ShowOptions)Enum.Parse(typeof(W2ShowOptions), s) : W2ShowOptions.All;
            }

            internal void MapCompanyListNumericId(IMemberConfigurationExpression<Company> o)
            {
                o.MapFrom(s => s.NumericId);
            }

            internal void MapCompanyListId(IMemberConfigurationExpression<Company> o)
            {
                o.MapFrom(s => s.Id);
            }

            internal void MapCompanyListName(IMemberConfigurationExpression<Company> o)
            {
                o.MapFrom(s => s.Name);
            }

            internal void MapCompanyListEin(IMemberConfigurationExpression<Company> o)
            {
                o.MapFrom(s => s.EIN);
            }

            internal void MapCompanyNewModelNull(IMemberConfigurationExpression<CompanyNewModel> m)
            {
                // UseValue writes this constant on every map, whatever the source holds.
                m.UseValue(null);
            }

            internal void MapCompanyNewModelFalse(IMemberConfigurationExpression<CompanyNewModel> o)
            {
                o.UseValue(false);
            }

            internal void MapCompanyNewModelNow(IMemberConfigurationExpression<CompanyNewModel> o)
            {
                // MapFrom runs the lambda at map time, so each mapped object gets the current
                // local time. UseValue would fix one value when the configuration is built.
                o.MapFrom(s => DateTime.Now);
            }

            internal void MapCompanyNewModelBusinessUnits(IMemberConfigurationExpression<CompanyNewModel> m)
            {
                // Same unfiltered copy as MapCompanyEditModelBusinessUnits; empty units carry
                // through to the entity.
                m.ResolveUsing(model => model.BusinessUnits
                    .Select(bu => new CompanyBusinessUnit { Unit = bu.Unit })
                    .ToList());
            }

            internal void MapQuarterFinalDepositDate(IMemberConfigurationExpression<QuarterIRSDepartmentModel> o)
            {
                // Null or empty text maps to null. Any other text goes through Convert.ToDateTime
                // with the current thread culture, so day-month order depends on that culture, and
                // unparsable text throws FormatException. The birth-date parsing below instead
                // uses a fixed format and culture.
                o.MapFrom(s => !string.IsNullOrEmpty(s.FinalDepositDate) ? (DateTime?)Convert.ToDateTime(s.FinalDepositDate) : null);
            }

            internal void MapEmployeeNumericId(IMemberConfigurationExpression<Employee> m)
            {
                m.MapFrom(s => s.NumericId);
            }

            internal void MapEmployeeSecondLastName(IMemberConfigurationExpression<Employee> m)
            {
                // Null becomes an empty string, so the destination never receives null.
                m.MapFrom(s => s.SecondLastName ?? string.Empty);
            }

            internal void MapEmployeeBirthDate(IMemberConfigurationExpression<Employee> m)
            {
                // A missing birth date maps to null. A present one becomes "yyyy-MM-dd" text, the
                // exact format that MapEmployeeEditModelBirthDate and MapEmployeeNewModelBirthDate
                // parse back.
                m.MapFrom(s => s.BirthDate.HasValue ? s.BirthDate.Value.ToString("yyyy-MM-dd") : null);
            }

            internal void MapEmployeeCompanyNumericId(IMemberConfigurationExpression<Employee> m)
            {
                // Expects CompanyId in the form built by MapEmployeeEditModelCompanyId.
                // "companies/17" splits into "companies" and "17", and index 1 converts to 17. A
                // CompanyId without '/' throws IndexOutOfRangeException, and a non-numeric second
                // part throws FormatException.
                m.MapFrom(s => Convert.ToInt64(s.CompanyId.Split(new[] { '/' })[1]));
            }

            internal void MapEmployeeBirthDateText(IMemberConfigurationExpression<Employee> m)
            {
                // Identical to MapEmployeeBirthDate.
                m.MapFrom(s => s.BirthDate.HasValue ? s.BirthDate.Value.ToString("yyyy-MM-dd") : null);
            }

            internal void MapEmployeeCompanyNumber(IMemberConfigurationExpression<Employee> m)
            {
                // Identical to MapEmployeeCompanyNumericId, with the same "prefix/number"
                // precondition.
                m.MapFrom(s => Convert.ToInt64(s.CompanyId.Split(new[] { '/' })[1]));
            }

            internal void IgnoreEmployeeEditModel1(IMemberConfigurationExpression<EmployeeEditModel> m)
            {
                m.Ignore();
            }

            internal void MapEmployeeEditModelBirthDate(IMemberConfigurationExpression<EmployeeEditModel> m)
            {
                // W2PR must not be null. The birth date is kept only when ExemptCode contains "E"
                // in either case, so "e1" qualifies. Otherwise the result is null even if
                // BirthDate holds text. When kept, BirthDate must match "yyyy-MM-dd" exactly under
                // the English culture held by Config; empty or differently formatted text throws
                // FormatException.
                m.MapFrom(s => s.W2PR.ExemptCode == null || !s.W2PR.ExemptCode.ToUpper().Contains("E")
                    ? (DateTime?)null
                    : DateTime.ParseExact(s.BirthDate, "yyyy-MM-dd", Config.EnglishCulture));
            }

            internal void MapEmployeeEditModelCompanyId(IMemberConfigurationExpression<EmployeeEditModel> m)
            {
                // Builds the prefixed id that the Employee mappings split back, so 17 becomes
                // "companies/17".
                m.MapFrom(s => string.Format("companies/{0}", s.CompanyId));
            }

            internal void ResolveEmployeeEditModelEin(IMemberConfigurationExpression<EmployeeEditModel> m)
            {
                // The value comes from EmployeeEditModelEINResolver, which AutoMapper instantiates
                // through its configured service constructor rather than a lambda.
                m.ResolveUsing<EmployeeEditModelEINResolver>();
            }

            internal void ResolveEmployeeEditModelW2PR(IMemberConfigurationExpression<EmployeeEditModel> m)
            {
                m.ResolveUsing<EmployeeEditModelW2PRResolver>();
            }

            /// <summary>
            /// Like the EIN and W2PR members, this value is produced by a dedicated resolver type
            /// instantiated by AutoMapper.
            /// </summary>
            internal void ResolveEmployeeEditModelChauffeur(IMemberConfigurationExpression<EmployeeEditModel> m)
            {
                m.ResolveUsing<EmployeeEditModelChauffeurResolver>();
            }

            internal void IgnoreEmployeeEditModel2(IMemberConfigurationExpression<EmployeeEditModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreEmployeeEditModel3(IMemberConfigurationExpression<EmployeeEditModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreEmployeeEditModel4(IMemberConfigurationExpression<EmployeeEditModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreEmployeeNewModel1(IMemberConfigurationExpression<EmployeeNewModel> m)
            {
                m.Ignore();
            }

            internal void MapEmployeeNewModelBirthDate(IMemberConfigurationExpression<EmployeeNewModel> m)
            {
                // Same exemption check and exact-format parse as MapEmployeeEditModelBirthDate,
                // with the same exceptions on a null W2PR or malformed text.
                m.MapFrom(s => s.W2PR.ExemptCode == null || !s.W2PR.ExemptCode.ToUpper().Contains("E")
                    ? (DateTime?)null
                    : DateTime.ParseExact(s.BirthDate, "yyyy-MM-dd", Config.EnglishCulture));
            }

            internal void MapEmployeeNewModelCompanyId(IMemberConfigurationExpression<EmployeeNewModel> m)
            {
                // Same "companies/{id}" construction as the edit model, keeping new and edited
                // employees' CompanyId in the form that MapEmployeeCompanyNumericId splits.
                m.MapFrom(s => string.Format("companies/{0}", s.CompanyId));
            }

            internal void ResolveEmployeeNewModelEin(IMemberConfigurationExpression<EmployeeNewModel> m)
            {
                // The value comes from EmployeeNewModelEINResolver, instantiated by AutoMapper
                // just like the edit-model resolver.
                m.ResolveUsing<EmployeeNewModelEINResolver>();
            }

            internal void IgnoreEmployeeNewModel2(IMemberConfigurationExpression<EmployeeNewModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreEmployeeNewModel3(IMemberConfigurationExpression<EmployeeNewModel> m)
            {
                m.Ignore();
            }

            internal void IgnoreEmployeeNewModel4(IMemberConfigurationExpression<EmployeeNewModel> m)
            {
                m.Ignore();
            }

            internal void MapPayrollNumericId(IMemberConfigurationExpression<Payroll> m)
            {
                m.MapFrom(s => s.NumericId);
            }
        }
    }
}
