/*
 * Builds the rows of a contractor list report for one company, covering active and inactive
 * contractors alike. The handler loads the company and its contractors and groups contractors on
 * their identifying, contact, address, withholding and bank fields. It projects each group into a
 * ContractorListReportModel, then stamps the company's name and EIN on every row. It returns an
 * empty list when the company has no contractors.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
  public class ContractorListReportSagaHandler : SagaHandler<ContractorListReportSaga, List<ContractorListReportModel>>
  {
    public override List<ContractorListReportModel> Handle(ContractorListReportSaga saga)
    {
      var company = Bus.Query<Company>(new CompanyQuery { CompanyId = saga.CompanyId });

      var contractors = Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery
      {
        CompanyId = saga.CompanyId,
        IncludeInactives = true
      }).Contractors;

      if (contractors.Count == 0)
        return new List<ContractorListReportModel>();

      // Grouping on every listed field means contractors that match on all of them collapse into
      // one row. Any difference, even in Email or IsInactive, keeps them as separate rows.
      var result = (from gemp in contractors.GroupBy(c => new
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
        c.Email,
        c.PostalAddress.Street,
        c.PostalAddress.Urbanization,
        c.PostalAddress.City,
        c.PostalAddress.State,
        c.PostalAddress.Zip,
        c.PostalAddress.Country,
        c.WithholdingPercentage,
        c.BankAccountNo,
        c.IsInactive
      })
        select new ContractorListReportModel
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
          IsInactive = gemp.Key.IsInactive
        }).ToList();

      // add company info to row
      foreach (var c in result)
      {
        // company is the one loaded at the top, so every row carries the same name and EIN.
        c.CompanyName = company.Name;
        c.EIN = company.EIN;
      }

      return result;
    }

    /// <summary>
    /// True only for text that parses as a whole 64-bit number equal to zero. Null, empty, dashed
    /// values like "000-00-0000", and numbers too large for a long all give false.
    /// </summary>
    private static bool IsZeroSsn(string ssn)
    {
      long value;
      return long.TryParse(ssn, out value) && value == 0;
    }
  }

  public class ContractorListReportSaga : ISaga
  {
    public string CompanyId { get; set; }
  }
}
