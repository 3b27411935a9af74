/*
 * Imports parsed company text records into RavenDB through a bulk insert. A record whose EIN
 * matches a stored company updates that company; any other record creates a new one. The handler
 * waits for fresh indexes and loads all matching companies with a single EIN query. It then maps
 * each raw record onto its Company, normalizes zip codes, fills the name and physical address by
 * payer type, sets a default contact, and stores the result. A second index wait at the end lets
 * later queries see the imported data.
 */
using AutoMapper;
using Newtonsoft.Json;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Utils.Helpers;
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using RalmeVia.Module.PRPay22.Infrastructure;
using System.Reflection;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class CompanyTextImportSaga : ISaga
    {
        /// <summary>
        /// The companies to import
        /// </summary>
        public List<CompanyTextImportStructure> RawCompanies { get; set; }
        
        /// <summary>
        /// The handler posts progress notifications through this logger on every run, so it must be
        /// set.
        /// </summary>
        public ILogger Logger { get; set; }
    }

    public class CompanyTextImportSagaHandler : SagaHandler<CompanyTextImportSaga>
    {
        private readonly IDocumentSession _session;

        public CompanyTextImportSagaHandler(IDocumentSession session)
        {
            // Lifts the session's request cap so that a large import doesn't hit the per-session
            // request limit.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        public override void Handle(CompanyTextImportSaga saga)
        {
            // The index wait runs before the EIN query, so companies written just before the
            // import are found and updated instead of duplicated.
            saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", HubType.Notification);
            Bus.Execute(
                new WaitForNonStaleIndexesSaga
                {
                    DocumentStore = _session.Advanced.DocumentStore
                }
            );
            // Get all previous companies imported, if we find them, we update it
            var dbCompanies = Bus.Query<List<Company>>(
                new CompanyAllFromEINQuery
                {
                    EINs = saga.RawCompanies.Select(x => x.EIN).ToList()
                }
            );

            // Main bulkinsert to import companies
            var store = _session.Advanced.DocumentStore;
            // CheckForUpdates lets the bulk insert overwrite documents that already exist, which
            // the update path for matched companies depends on.
            var options = new BulkInsertOptions
            {
                CheckForUpdates = true
            };
            // A null database name targets the store's default database; the batch is finished
            // when the using block disposes the bulk insert.
            using (var bulkInsert = store.BulkInsert(null, options))
            {
                foreach (var rawCompany in saga.RawCompanies)
                {
                    // The company is matched on EIN only. An unmatched record starts from a fresh
                    // Company.
                    var newCompany = dbCompanies.Find(x => x.EIN == rawCompany.EIN) ?? new Company();
                    // The raw record is mapped twice: once onto the company and once onto its
                    // postal address.
                    Mapper.Map(rawCompany, newCompany);
                    Mapper.Map(rawCompany, newCompany.PostalAddress);
                    // Zips shorter than five are padded to five, e.g. "901" becomes "00901".
                    // Longer zips are padded to nine, e.g. "1234567" becomes "001234567".
                    // Five-character zips and those of nine or more stay unchanged.
                    if (newCompany.PostalAddress.Zip.Length < 5)
                        newCompany.PostalAddress.Zip = newCompany.PostalAddress.Zip.PadLeft(5, '0');
                    else if (newCompany.PostalAddress.Zip.Length > 5)
                        newCompany.PostalAddress.Zip = newCompany.PostalAddress.Zip.PadLeft(9, '0');

                    // The physical zip is read straight from the raw record, not from the mapped
                    // company, and is padded by the same rule; a five-character value is copied as
                    // is.
                    if (rawCompany.PhysicalAddressZip.Length < 5)
                        newCompany.PhysicalAddress.Zip = rawCompany.PhysicalAddressZip.PadLeft(5, '0');
                    else if (rawCompany.PhysicalAddressZip.Length > 5)
                        newCompany.PhysicalAddress.Zip = rawCompany.PhysicalAddressZip.PadLeft(9, '0');
                    else
                        newCompany.PhysicalAddress.Zip = rawCompany.PhysicalAddressZip;

                    // A blank FirstName marks a company payer; any first name makes the record an
                    // individual payer.
                    if (string.IsNullOrWhiteSpace(rawCompany.FirstName))
                    {
                        newCompany.PayerIdType = PayerType.Company;

                        newCompany.Name = rawCompany.Name;
                        // The industrial code must be numeric text. Int32.Parse throws on empty or
                        // non-numeric input, which stops the import inside the bulk insert.
                        newCompany.IndustrialCodeId = Int32.Parse(rawCompany.IndustrialCode);
                        newCompany.CommercialName = rawCompany.CommercialName;
                        newCompany.EntityTypeId = CompanyHelper.ConvertEntityTypeLetterToId(rawCompany.EntityType);
                        newCompany.PhysicalAddress.Street = rawCompany.PhysicalAddressStreet;
                        // A blank urbanization is stored as an empty string instead of the raw
                        // whitespace or null.
                        newCompany.PhysicalAddress.Urbanization = !string.IsNullOrWhiteSpace(rawCompany.PhysicalAddressUrbanization) ? rawCompany.PhysicalAddressUrbanization : string.Empty;
                        newCompany.PhysicalAddress.City = rawCompany.PhysicalAddressCity;
                        newCompany.PhysicalAddress.State = rawCompany.PhysicalAddressState;
                    }
                    else
                    {
                        newCompany.PayerIdType = PayerType.Individual;

                        // For individuals, FirstName is split into first and middle names and Name
                        // into two last names, and the first two entries of each array are read.
                        var splittedName = NameSplitter.SplitName(rawCompany.FirstName);
                        var splittedLastnames = NameSplitter.SplitLastNames(rawCompany.Name);
                        newCompany.FirstName = splittedName[0];
                        newCompany.MiddleName = splittedName[1];
                        newCompany.LastName = splittedLastnames[0];
                        newCompany.SecondLastName = splittedLastnames[1];
                        newCompany.PhysicalAddress.Street = rawCompany.PhysicalAddressStreet;
                        newCompany.PhysicalAddress.Urbanization = !string.IsNullOrWhiteSpace(rawCompany.PhysicalAddressUrbanization) ? rawCompany.PhysicalAddressUrbanization : string.Empty;
                        newCompany.PhysicalAddress.City = rawCompany.PhysicalAddressCity;
                        newCompany.PhysicalAddress.State = rawCompany.PhysicalAddressState;
                    }

                    
                    // A contact is written only when first name, last name and phone are all
                    // present; the email is copied even when blank.
                    if (!string.IsNullOrWhiteSpace(rawCompany.ContactFirstName) && 
                        !string.IsNullOrWhiteSpace(rawCompany.ContactLastName) &&
                        !string.IsNullOrWhiteSpace(rawCompany.ContactPhone))
                    {
                        // The existing default contact is updated; one is appended only when the
                        // company has none yet.
                        var contact = newCompany.Contacts.FirstOrDefault(c => c.IsDefaultContact);
                        if (contact == null)
                        {
                            contact = new CompanyContact
                            {
                                Id = Guid.NewGuid().ToString(),
                                IsDefaultContact = true
                            };
                            newCompany.Contacts.Add(contact);
                        }
                        contact.FirstName = rawCompany.ContactFirstName;
                        contact.LastName = rawCompany.ContactLastName;
                        contact.MainPhone = rawCompany.ContactPhone;
                        contact.Email = rawCompany.ContactEmail;
                        // The complete name is the first and last names joined by one space, e.g.
                        // "Ana" and "Rivera" give "Ana Rivera".
                        contact.CompleteName = rawCompany.ContactFirstName + " " + rawCompany.ContactLastName;
                    }

                    // Each company, new or updated, is queued on the bulk insert inside the loop.
                    bulkInsert.Store(newCompany);
                }
            }

            // The second index wait lets callers query the imported companies as soon as this saga
            // returns.
            saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", HubType.Notification);
            Bus.Execute(
                new WaitForNonStaleIndexesSaga
                {
                    DocumentStore = _session.Advanced.DocumentStore
                }
            );
        }
    }
}
