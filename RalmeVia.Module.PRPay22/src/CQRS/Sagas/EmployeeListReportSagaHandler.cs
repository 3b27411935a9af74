/*
 * Builds the rows of a company's employee list report. It queries the application settings, the
 * company, all of the company's employees (inactive ones included) and the CFSE category codes
 * through the bus. Employees that match on every reported field are grouped into one row, and each
 * row is projected into an EmployeeListReportModel. A second pass copies the company name and EIN
 * onto each row. It also fills the category text, in English or Spanish depending on the
 * application's language preference.
 */
using System.Collections.Generic;
using System.Linq;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay22.Data.Entities;

using RalmeVia.Module.PRPay22.Models.Reports.Employee;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class EmployeeListReportSagaHandler : SagaHandler<EmployeeListReportSaga, List<EmployeeListReportModel>>
    {
        public override List<EmployeeListReportModel> Handle(EmployeeListReportSaga saga)
        {
            // Only the language preference under SystemSetup.Preferences is read from this, when
            // the category text is built.
            var application = Bus.Query<Application>(new ApplicationQuery());
            var company = Bus.Query<Company>(new CompanyQuery { CompanyId = saga.CompanyId });
            // IncludeInactives is true, so inactive employees appear in the report, and each row's
            // IsInactive flag marks them.
            var employees = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery { CompanyId = saga.CompanyId, IncludeInactives = true }).Employees;

            // Returns an empty list, not null, when there are no employees, which also skips the
            // category query.
            if (employees.Count == 0)
            {
                return new List<EmployeeListReportModel>();
            }

            // Loaded once and then searched in memory for each row.
            var categories = Bus.Query<List<CodesCFSE>>(new CodesCFSESearchAllQuery());

            // Grouping on every reported column makes each group one distinct row. Employees
            // identical in all of these fields collapse into a single report line, and only the
            // group key is read afterwards.
            var employeeListReportModel = 
                (from emp in employees
                    group emp by new
                    {
                        // Anonymous-type members take the last name in each path, so
                        // emp.PostalAddress.Street becomes Key.Street and emp.Chauffeur.TypeId
                        // becomes Key.TypeId.
                        emp.CompanyId
                        , emp.EmployeeNo
                        , emp.SSN
                        , emp.BirthDate
                        , emp.FirstName
                        , emp.MiddleName
                        , emp.LastName
                        , emp.SecondLastName
                        , emp.Location
                        , emp.Phone
                        , emp.Email
                        , emp.PostalAddress.Street
                        , emp.PostalAddress.Urbanization
                        , emp.PostalAddress.City
                        , emp.PostalAddress.State
                        , emp.PostalAddress.Zip
                        , emp.PostalAddress.Country
                        , emp.EmployeeTypeId
                        , emp.W2PR.ExemptCode
                        , emp.IsRegular
                        , emp.IsAgricultural
                        , emp.IsHousehold
                        , emp.IsShareholder
                        , emp.IsChauffeur
                        , emp.IsInactive
                        , emp.CategoryCFSEId
                        , emp.Chauffeur.TypeId
                        , emp.Chauffeur.LicenseNo
                        , emp.Chauffeur.Marbete
                        , emp.Chauffeur.PaidSticker
                        , emp.Chauffeur.LicensePlate
                    }
                    into gemp
                    select new EmployeeListReportModel
                               {
                                   CompanyId = gemp.Key.CompanyId
                                   , EmployeeNo = gemp.Key.EmployeeNo
                                   , SSN = gemp.Key.SSN
                                   , BirthDate = gemp.Key.BirthDate
                                   , FirstName = gemp.Key.FirstName
                                   , MiddleName = gemp.Key.MiddleName
                                   , LastName = gemp.Key.LastName
                                   , SecondLastName = gemp.Key.SecondLastName
                                   , Location = gemp.Key.Location
                                   , Phone = gemp.Key.Phone.PhoneFormat()
                                   , Email = gemp.Key.Email
                                   , PostalAddressStreet = gemp.Key.Street
                                   , PostalAddressUrbanization = gemp.Key.Urbanization
                                   , PostalAddressCity = gemp.Key.City
                                   , PostalAddressState = gemp.Key.State
                                   , PostalAddressZip = gemp.Key.Zip
                                   , PostalAddressCountry = gemp.Key.Country
                                   , EmployeeTypeId = gemp.Key.EmployeeTypeId
                                   , W2PRExemptCode = gemp.Key.ExemptCode
                                   , IsRegular = gemp.Key.IsRegular
                                   , IsAgricultural = gemp.Key.IsAgricultural
                                   , IsHousehold = gemp.Key.IsHousehold
                                   , IsShareholder = gemp.Key.IsShareholder
                                   , IsChauffeur = gemp.Key.IsChauffeur
                                   , IsInactive = gemp.Key.IsInactive
                                   , CategoryCFSEId = gemp.Key.CategoryCFSEId
                                   , ChauffeurTypeId = gemp.Key.TypeId
                                   , ChauffeurLicenseNo = gemp.Key.LicenseNo
                                   , ChauffeurMarbete = gemp.Key.Marbete
                                   , ChauffeurPaidSticker = gemp.Key.PaidSticker == null ? string.Empty : gemp.Key.PaidSticker.Value.ToString("MM/dd/yyyy")
                                   , ChauffeurLicensePlate = gemp.Key.LicensePlate
                               }
                ).ToList();

            // Company data is the same for every row, so it is set after the projection instead of
            // being part of the grouping key.
            foreach (EmployeeListReportModel employeeReportModel in employeeListReportModel)
            {
                employeeReportModel.CompanyName = company.Name;
                employeeReportModel.EIN = company.EIN;

                // Rows without a category keep Category unset.
                if (employeeReportModel.CategoryCFSEId != null)
                {
                    // Category Ids are strings, so the numeric id is converted before comparing: a
                    // CategoryCFSEId of 7 matches the code whose Id is "7". When no code matches,
                    // Category stays unset.
                    var category = categories.FirstOrDefault(x => x.Id == employeeReportModel.CategoryCFSEId.Value.ToString());

                    if (category != null)
                    {
                        // LanguageId 1 selects the English description, and any other value
                        // selects the Spanish one.
                        var description = application.SystemSetup.Preferences.LanguageId == 1 ? category.English : category.Spanish;

                        // Produces text of the form "Code - description".
                        employeeReportModel.Category = string.Format("{0} - {1}", category.Code, description);                        
                    }
                }                
            }

            return employeeListReportModel;
        }

    }
}
