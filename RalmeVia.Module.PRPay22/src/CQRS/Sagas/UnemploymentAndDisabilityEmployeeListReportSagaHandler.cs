/*
 * Builds the rows of the unemployment and disability employee list for one company and quarter. It
 * reads the company and that quarter's unemployment and disability record, and picks the regular
 * or agricultural account number from that record. It loads all employees, inactive ones included,
 * and collapses those with identical reported fields into single rows. The company's name, EIN,
 * postal address and the chosen account number are then copied onto every row.
 */
using System.Collections.Generic;
using System.Linq;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Reports.Employee;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class UnemploymentAndDisabilityEmployeeListReportSagaHandler : SagaHandler<UnemploymentAndDisabilityEmployeeListReportSaga, List<UnemploymentAndDisabilityEmployeeListReportModel>>
    {
        public override List<UnemploymentAndDisabilityEmployeeListReportModel> Handle(UnemploymentAndDisabilityEmployeeListReportSaga saga)
        {
            var company = Bus.Query<Company>(new CompanyQuery { CompanyId = saga.CompanyId });
            // Quarter arrives as a string and is converted with int.Parse, so a value of "2"
            // queries quarter 2 and a non-numeric value throws.
            var uid = Bus.Query<UnemploymentAndDisability>(new UnemploymentAndDisabilityQuery { CompanyId = saga.CompanyId, Quarter = int.Parse(saga.Quarter) });

            // Stays an empty string when no record exists for that quarter.
            string accountNo = "";
            if (uid != null)
            {
                // EmployeeType is compared against the enum name, so only "Regular" selects the
                // regular account. Any other value selects the agricultural account.
                accountNo = saga.EmployeeType == EmployeeType.Regular.ToString() ? uid.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo : uid.CompanyInformation.QuarterAgricultureUnemploymentDisability.AccountNo;
            }

            var employees = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery { CompanyId = saga.CompanyId, IncludeInactives = true }).Employees;

            // An empty list is returned before any projection when the company has no employees.
            if (employees.Count == 0)
            {
                return new List<UnemploymentAndDisabilityEmployeeListReportModel>();
            }

            // Grouping on every reported column turns employees identical in all of them into one
            // row. Only the key values are used.
            var employeeListReportModel = 
                (from emp in employees
                    group emp by new
                    {
                        emp.SSN,
                        emp.FirstName,
                        emp.MiddleName,
                        emp.LastName,
                        emp.SecondLastName
                        , emp.BirthDate, emp.PostalAddress.Street, emp.PostalAddress.Urbanization, emp.PostalAddress.City, emp.PostalAddress.State, emp.PostalAddress.Zip
                        , emp.Chauffeur.HireDate, emp.Chauffeur.HireState, emp.Chauffeur.MedicalInsurance
                    }
                    into gemp
                    select new UnemploymentAndDisabilityEmployeeListReportModel
                               {
                                   SSN = gemp.Key.SSN,
                                   FirstName = gemp.Key.FirstName,
                                   MiddleName = gemp.Key.MiddleName,
                                   LastName = gemp.Key.LastName,
                                   SecondLastName = gemp.Key.SecondLastName,
                                   BirthDate = gemp.Key.BirthDate == null ? string.Empty : gemp.Key.BirthDate.Value.ToString("MM/dd/yyyy"),
                                   PostalAddressStreet = gemp.Key.Street,
                                   PostalAddressUrbanization = gemp.Key.Urbanization,
                                   PostalAddressCity = gemp.Key.City,
                                   PostalAddressState = gemp.Key.State,
                                   PostalAddressZip = gemp.Key.Zip,
                                   ChauffeurHireDate = gemp.Key.HireDate == null ? string.Empty : gemp.Key.HireDate.Value.ToString("MM/dd/yyyy"),
                                   ChauffeurHireState = gemp.Key.HireState,
                                   ChauffeurMedicalInsurance = gemp.Key.MedicalInsurance,
                               }
                ).ToList();

            // Company values are the same for every row and are filled in after grouping, so they
            // never split a group.
            foreach (UnemploymentAndDisabilityEmployeeListReportModel employeeReportModel in employeeListReportModel)
            {
                employeeReportModel.CompanyName = company.Name;
                employeeReportModel.EIN = company.EIN;

                employeeReportModel.CompanyPostalAddressStreet = company.PostalAddress.Street;
                employeeReportModel.CompanyPostalAddressUrbanization = company.PostalAddress.Urbanization;
                employeeReportModel.CompanyPostalAddressCity = company.PostalAddress.City;
                employeeReportModel.CompanyPostalAddressState = company.PostalAddress.State;
                employeeReportModel.CompanyPostalAddressZip = company.PostalAddress.Zip;

                // Every row gets the same account number, which is empty when the quarter record
                // was not found.
                employeeReportModel.AccountNo = accountNo;
            }

            return employeeListReportModel;
        }

    }
}
