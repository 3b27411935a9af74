/*
 * Imports companies parsed from a text file into the document store, updating those whose EIN
 * already exists and creating the rest. The handler waits for indexes and fetches existing
 * companies by the EINs in the input. It then streams each mapped company through one bulk insert
 * and waits for indexes again, so later queries see the imported data.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.FileStructure;
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
  public class CompanyTextImportSagaHandler : SagaHandler<CompanyTextImportSaga>
  {
    private readonly IDocumentSession _session;

    public CompanyTextImportSagaHandler(IDocumentSession session)
    {
      //turn off session limit
      session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
      _session = session;
    }

    public override void Handle(CompanyTextImportSaga saga)
    {
      saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", HubType.AdminImport);
      // The first wait makes the EIN lookup below run against up-to-date indexes, so companies
      // stored moments earlier are found and updated rather than created again.
      Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });


      // Existing companies are looked up once, before the loop. An EIN that appears twice in the
      // input but is not yet stored therefore yields two separate new Company objects.
      var existingCompanies = Bus.Query<List<Company>>(new CompanyAllFromEINQuery
        {
          EINs = saga.RawCompanies.Select(x => x.EIN).ToList()
        });

      // CheckForUpdates lets the bulk insert overwrite documents that already exist, which is what
      // allows found companies to be updated. Leaving the using block completes the bulk
      // operation.
      using (var batchImport = _session.Advanced.DocumentStore.BulkInsert(options: new BulkInsertOptions { CheckForUpdates = true }))
      {
        foreach (var rawCompany in saga.RawCompanies)
        {
          var company = existingCompanies.Find(x => x.EIN == rawCompany.EIN) ?? new Company();
          Mapper.Map(rawCompany, company);
          Mapper.Map(rawCompany, company.PostalAddress);
          // A contact is written only when first name, last name and phone are all non-blank.
          // Email is copied as given and may be empty.
          if (!string.IsNullOrWhiteSpace(rawCompany.ContactFirstName)
              && !string.IsNullOrWhiteSpace(rawCompany.ContactLastName)
              && !string.IsNullOrWhiteSpace(rawCompany.ContactPhone))
          {
            // Re-importing the same company updates its default contact instead of adding another one.
            var defaultContact = company.Contacts.FirstOrDefault(x => x.IsDefaultContact);
            if (defaultContact == null)
            {
              defaultContact = new CompanyContact
                {
                  Id = System.Guid.NewGuid().ToString(),
                  IsDefaultContact = true,
                };
              company.Contacts.Add(defaultContact);
            }
            defaultContact.FirstName = rawCompany.ContactFirstName;
            defaultContact.LastName = rawCompany.ContactLastName;
            defaultContact.MainPhone = rawCompany.ContactPhone;
            defaultContact.Email = rawCompany.ContactEmail;
            defaultContact.CompleteName = rawCompany.ContactFirstName + " " + rawCompany.ContactLastName;
          }
          batchImport.Store(company);
        }
      }

      saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", HubType.AdminImport);
      Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
    }
  }

  public class CompanyTextImportSaga : ISaga
  {
    public List<CompanyTextImportStructure> RawCompanies { get; set; }
    public ILogger Logger { get; set; }
  }
}
