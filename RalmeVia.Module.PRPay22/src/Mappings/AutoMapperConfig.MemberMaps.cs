/*
 * Supplies the per-member configuration callbacks used with AutoMapper's ForMember options when
 * mapping between data entities (preparers, PINS records, companies, employees, payroll) and their
 * view models. Each helper sets up one destination member: it ignores the member, copies or
 * formats a source value, parses text into an enum or date, or hands the work to a resolver class.
 * The conversions run when an object is mapped, not when the configuration is built, so malformed
 * text throws only at map time.
 */
namespace RalmeVia.Module.PRPay22.Mappings
{
    using System;
    using System.Web;
    using System.Linq;
    using AutoMapper;
    using Raven.Client;
    using Data.Entities;
    using Data.Enums;
    using Models.Application;
    using Models.Company;
    using Models.Employee;
    using Models.Preparer;
    using RalmeVia.Module.PRPay22.Mappings.Resolvers;
    using RalmeVia.Utils.Helpers;
    using RalmeVia.Utils;

    public static partial class AutoMapperConfig
    {
        private static void IgnoreMember<TSource>(IMemberConfigurationExpression<TSource> m)
        {
            m.Ignore();
        }

        private static void MapIsDefaultPreparer(IMemberConfigurationExpression<Preparer> m)
        {
            m.MapFrom(s => s.IsDefaultPreparer);
        }

        private static void MapPreparerTypeName(IMemberConfigurationExpression<Preparer> m)
        {
            m.MapFrom(s => s.PreparerType.ToString());
        }

        private static void MapPreparerId(IMemberConfigurationExpression<Preparer> m)
        {
            m.MapFrom(s => s.Id);
        }

        private static void MapPreparerCompleteName(IMemberConfigurationExpression<Preparer> m)
        {
            m.MapFrom(s => s.CompleteName);
        }

        private static void MapPinsRegistrationNo(IMemberConfigurationExpression<PINS> m)
        {
            // A null or blank registration number becomes "00000". Any other value is trimmed and
            // left-padded with zeros to five characters, so " 42 " becomes "00042". Values longer
            // than five characters are kept unchanged.
            m.MapFrom(s => string.IsNullOrWhiteSpace(s.RegistrationNo) ? "00000" : s.RegistrationNo.Trim().PadLeft(5, '0'));
        }

        private static void MapPinsProblemNotification(IMemberConfigurationExpression<PINS> m)
        {
            m.MapFrom(s => s.PreferredMethodOfProblemNotification);
        }

        private static void MapPinsModelRegistrationNo(IMemberConfigurationExpression<PINSModel> m)
        {
            // Applies the same padding rule when mapping from the model, so both directions
            // produce the same five-character form.
            m.MapFrom(s => string.IsNullOrWhiteSpace(s.RegistrationNo) ? "00000" : s.RegistrationNo.Trim().PadLeft(5, '0'));
        }

        private static void MapPreparerEditModelType(IMemberConfigurationExpression<PreparerEditModel> m)
        {
            // Enum.Parse is case-sensitive here and throws if the text is null or is not a
            // PreparerType name. The parsed value is returned as a boxed object.
            m.MapFrom(s => Enum.Parse(typeof(PreparerType), s.PreparerType));
        }

        private static void MapPreparerNewModelType(IMemberConfigurationExpression<PreparerNewModel> m)
        {
            m.MapFrom(s => Enum.Parse(typeof(PreparerType), s.PreparerType));
        }

        private static void MapCompanyBusinessUnits(IMemberConfigurationExpression<Company> m)
        {
            // Units whose Unit text is null or empty are dropped on the way to the model. The
            // reverse mappings copy every unit as given.
            m.ResolveUsing((Company company) => company.BusinessUnits
                .Where(bu => !string.IsNullOrEmpty(bu.Unit))
                .Select(bu => new CompanyBusinessUnitModel { Unit = bu.Unit })
                .ToList());
        }

        private static void MapCompanyEditModelBusinessUnits(IMemberConfigurationExpression<CompanyEditModel> m)
        {
            // Each unit is copied without filtering, so blank rows in the model become entity
            // units.
            m.ResolveUsing((CompanyEditModel model) => model.BusinessUnits
                .Select(bu => new CompanyBusinessUnit { Unit = bu.Unit })
                .ToList());
        }

        private static W2SortOptions ParseW2SortOption(string s)
        {
            // Null or empty text falls back to Name. Non-empty text that is not a W2SortOptions
            // name throws.
            return !string.IsNullOrEmpty(s) ? (W2SortOptions)Enum.Parse(typeof(W2SortOptions), s) : W2SortOptions.Name;
        }

        private static W2ShowOptions ParseW2ShowOption(string s)
        {
            // Null or empty text falls back to All. Any other unknown text throws.
            return !string.IsNullOrEmpty(s) ? (W2ShowOptions)Enum.Parse(typeof(W2ShowOptions), s) : W2ShowOptions.All;
        }

        private static void MapCompanyDisplayName(IMemberConfigurationExpression<Company> o)
        {
            // A non-blank Name wins. Otherwise the name is built from its parts, and each optional
            // part gets a leading space only when it is not blank. For example, FirstName "Ana", a
            // blank MiddleName and LastName "Rivera" give "Ana Rivera". FirstName is not checked,
            // so a null FirstName with LastName "Rivera" gives " Rivera".
            o.MapFrom(s => !string.IsNullOrWhiteSpace(s.Name)
                ? s.Name
                : s.FirstName
                    + (!string.IsNullOrWhiteSpace(s.MiddleName) ? " " + s.MiddleName : "")
                    + (!string.IsNullOrWhiteSpace(s.LastName) ? " " + s.LastName : "")
                    + (!string.IsNullOrWhiteSpace(s.SecondLastName) ? " " + s.SecondLastName : ""));
        }

        private static void UseNullValue(IMemberConfigurationExpression<CompanyNewModel> m)
        {
            // UseValue sets the same constant on every mapped object and ignores the source
            // entirely.
            m.UseValue(null);
        }

        private static void UseFalseValue(IMemberConfigurationExpression<CompanyNewModel> o)
        {
            o.UseValue(false);
        }

        private static void UseCurrentDate(IMemberConfigurationExpression<CompanyNewModel> o)
        {
            // DateTime.Now is read separately for each mapped object and gives the server's local
            // time.
            o.MapFrom(s => DateTime.Now);
        }

        private static void MapCompanyNewModelBusinessUnits(IMemberConfigurationExpression<CompanyNewModel> m)
        {
            m.ResolveUsing((CompanyNewModel model) => model.BusinessUnits
                .Select(bu => new CompanyBusinessUnit { Unit = bu.Unit })
                .ToList());
        }

        private static void MapFinalDepositDate(IMemberConfigurationExpression<QuarterIRSDepartmentModel> o)
        {
            // Convert.ToDateTime reads the text using the current thread culture. An empty string
            // maps to null, and unparseable text throws FormatException.
            o.MapFrom(s => !string.IsNullOrEmpty(s.FinalDepositDate) ? (DateTime?)Convert.ToDateTime(s.FinalDepositDate) : null);
        }

        private static void MapSecondLastName(IMemberConfigurationExpression<Employee> m)
        {
            // A null second last name becomes an empty string, so the destination never holds
            // null.
            m.MapFrom(s => s.SecondLastName ?? string.Empty);
        }

        private static void MapBirthDateText(IMemberConfigurationExpression<Employee> m)
        {
            // Writes the date as yyyy-MM-dd text. The edit and new model mappings parse exactly
            // this layout back.
            m.MapFrom(s => s.BirthDate.HasValue ? s.BirthDate.Value.ToString("yyyy-MM-dd") : null);
        }

        private static void MapEmployeeEditModelBirthDate(IMemberConfigurationExpression<EmployeeEditModel> m)
        {
            // A null or blank value gives null. Any other text must match yyyy-MM-dd exactly under
            // Config.EnglishCulture, or ParseExact throws FormatException.
            m.MapFrom(s => string.IsNullOrWhiteSpace(s.BirthDate) ? (DateTime?)null : DateTime.ParseExact(s.BirthDate, "yyyy-MM-dd", RalmeVia.Module.PRPay22.Config.EnglishCulture));
        }

        private static void ResolveEmployeeEditModelEin(IMemberConfigurationExpression<EmployeeEditModel> m)
        {
            // AutoMapper creates the named resolver type and delegates the value for this member
            // to it.
            m.ResolveUsing<EmployeeEditModelEINResolver>();
        }

        private static void ResolveEmployeeEditModelW2PR(IMemberConfigurationExpression<EmployeeEditModel> m)
        {
            m.ResolveUsing<EmployeeEditModelW2PRResolver>();
        }

        private static void ResolveEmployeeEditModelChauffeur(IMemberConfigurationExpression<EmployeeEditModel> m)
        {
            m.ResolveUsing<EmployeeEditModelChauffeurResolver>();
        }

        private static void MapEmployeeNewModelBirthDate(IMemberConfigurationExpression<EmployeeNewModel> m)
        {
            m.MapFrom(s => string.IsNullOrWhiteSpace(s.BirthDate) ? (DateTime?)null : DateTime.ParseExact(s.BirthDate, "yyyy-MM-dd", RalmeVia.Module.PRPay22.Config.EnglishCulture));
        }

        private static void ResolveEmployeeNewModelEin(IMemberConfigurationExpression<EmployeeNewModel> m)
        {
            m.ResolveUsing<EmployeeNewModelEINResolver>();
        }

        private static void MapPayrollTaxableTotal(IMemberConfigurationExpression<Payroll> m)
        {
            // Adds up every entry in Taxable. An empty collection sums to zero.
            m.MapFrom(s => s.Taxable.Sum());
        }
    }
}
