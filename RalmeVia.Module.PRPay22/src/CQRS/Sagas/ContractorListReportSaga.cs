/*
 * Builds the rows of a company's contractor list report. The handler loads the company and all of
 * its contractors, inactive ones included. It groups contractors that share the same field set and
 * projects each group into one ContractorListReportModel, turning ids and percentages into text
 * and formatting phones. It then stamps the company's name and EIN on every row. A company with no
 * contractors yields an empty list.
 */
using CsvHelper;
using NPOI.HSSF.Util;
using NPOI.HSSF.UserModel;
using NPOI.SS.Util;
using NPOI.SS.UserModel;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Models.Reports.Contractor;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.Infrastructure;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class ContractorListReportSaga : ISaga
    {
        public string CompanyId { get; set; }
    }
    
    public class ContractorListReportSagaHandler : SagaHandler<ContractorListReportSaga, List<ContractorListReportModel>>
    {
        public override List<ContractorListReportModel> Handle(ContractorListReportSaga saga)
        {
            var company = Bus.Query<RalmeVia.Module.PRPay22.Data.Entities.Company>(
                new CompanyQuery()
                {
                    CompanyId = saga.CompanyId
                }
            );
            
            // Inactive contractors are requested too, so the report lists every contractor and
            // shows IsInactive per row.
            var contractors =
                Bus.Query<ContractorsAllFromCompanyIdQueryResult>(
                new ContractorsAllFromCompanyIdQuery()
                {
                    CompanyId = saga.CompanyId,
                    IncludeInactives = true
                }
            ).Contractors;

            // Returns early with an empty list so that no grouping or company stamping runs when
            // there are no contractors.
            if (contractors.Count == 0)
                return new List<ContractorListReportModel>();

            // The anonymous key compares by value across all listed fields, so contractors equal
            // in every field collapse into one row, and one differing field keeps them apart. Each
            // row is built from the key alone, and the contractor's own CompanyName fills
            // ContractorCompanyName. A zero SSN is replaced by AlternateId in the SSN column.
            var contractorsReport = contractors

                                .GroupBy(c => new
                                {
                                    c.CompanyId,
                                    c.CompanyName,
                                    c.ContractorTypeId,
                                    c.SSN,
                                    c.AlternateId,
                                    c.FirstName,
                                    c.MiddleName,
                                    c.LastName,
                                    c.SecondLastName,
                                    c.Phone,
                                    Email = c.Email,
                                    Street = c.PostalAddress.Street,
                                    Urbanization = c.PostalAddress.Urbanization,
                                    City = c.PostalAddress.City,
                                    State = c.PostalAddress.State,
                                    Zip = c.PostalAddress.Zip,
                                    Country = c.PostalAddress.Country,
                                    c.WithholdingPercentage,
                                    c.BankAccountNo,
                                    c.IsInactive,
                                    c.HasWaiverCertificate,
                                    c.WaiverTypeId,
                                    c.WaiverNumber,
                                    c.RetirementPlansAndAnnuitiesTypeId,
                                    c.ExemptCode,
                                    c.HasExemptCode
                                })
                                .Select(gemp => new ContractorListReportModel()
                                {
                                    CompanyId = gemp.Key.CompanyId,
                                    ContractorCompanyName = gemp.Key.CompanyName,
                                    ContractorType = gemp.Key.ContractorTypeId.ToString(),
                                    SSN = IsZeroSsn(gemp.Key.SSN) ? gemp.Key.AlternateId : gemp.Key.SSN,
                                    AlternateId = gemp.Key.AlternateId,
                                    FirstName = gemp.Key.FirstName,
                                    MiddleName = gemp.Key.MiddleName,
                                    LastName = gemp.Key.LastName,
                                    SecondLastName = gemp.Key.SecondLastName,
                                    Phone = gemp.Key.Phone.PhoneFormat(),
                                    Email = gemp.Key.Email,
                                    PostalAddressStreet = gemp.Key.Street,
                                    PostalAddressUrbanization = gemp.Key.Urbanization,
                                    PostalAddressCity = gemp.Key.City,
                                    PostalAddressState = gemp.Key.State,
                                    PostalAddressZip = gemp.Key.Zip,
                                    PostalAddressCountry = gemp.Key.Country,
                                    WithholdingPercentage = gemp.Key.WithholdingPercentage.ToString(),
                                    BankAccount = gemp.Key.BankAccountNo,
                                    IsInactive = gemp.Key.IsInactive,
                                    HasWaiverCertificate = gemp.Key.HasWaiverCertificate,
                                    WaiverTypeId = gemp.Key.WaiverTypeId.ToString(),
                                    WaiverNumber = gemp.Key.WaiverNumber,
                                    RetirementPlansAndAnnuitiesTypeId = gemp.Key.RetirementPlansAndAnnuitiesTypeId.ToString(),
                                    ExemptCode = gemp.Key.ExemptCode,
                                    HasExemptCode = gemp.Key.HasExemptCode
                                })
                                .ToList();
            // CompanyName and EIN come from the company loaded once above and are the same on
            // every row.
            foreach (var contractorReport in contractorsReport)
            {
                contractorReport.CompanyName = company.Name;
                contractorReport.EIN = company.EIN;
            }
            return contractorsReport;
        }

        /// <summary>
        /// True only when the text parses as a 64-bit integer equal to zero, e.g. "0" or
        /// "000000000". Text such as "000-00-0000", empty text or null gives false, because
        /// TryParse fails on it.
        /// </summary>
        private static bool IsZeroSsn(string ssn)
        {
            long value;
            return long.TryParse(ssn, out value) && value == 0;
        }
    }
}
