/*
 * Deletes contractors, employees, payments and payrolls in bulk for a list of companies. Payments
 * can also be narrowed by informative type and pay date, and payrolls by pay date. Each handler
 * loops over the company ids and, for payments, also over the selected types. On each pass it
 * builds a query with Raven's Where and turns it into index query text. It then runs a
 * delete-by-index and waits for it to finish before moving on. None of these handlers waits for
 * the index to catch up first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation.Results;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Abstractions.Data;
using Raven.Client;
using RavenQueryableExtensions = Raven.Client.Linq.RavenQueryableExtensions;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class PurgeContractorsCommand : ICommand
    {
       /// <summary>
       /// A null list throws in the loop, and an empty list deletes nothing.
       /// </summary>
       public List<string> Companies { get; set; }
    }

    public class PurgeContractorsCommandHandler : CommandHandler<PurgeContractorsCommand>
    {
        private IDocumentSession _session;

        public PurgeContractorsCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(PurgeContractorsCommand command)
        {
            // Each company is deleted in its own operation and in list order; a failure partway
            // leaves the earlier companies already deleted.
            foreach (var companyId in command.Companies)
            {
                var indexName = typeof(Contractor_Search).Name.Replace("_", "/");
               // Where is called through the alias on Raven's queryable extensions and queries the
               // index's Result type. ToString then turns the company filter into the index query
               // text. This overload does not pass the stale flag used elsewhere.
               _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex(indexName,
                    new IndexQuery
                    {
                        Query = RavenQueryableExtensions.Where
                        (
                            _session.Query<Contractor_Search.Result, Contractor_Search>(),
                            e => e.CompanyId == companyId
                        ).ToString()
                    }).WaitForCompletion();
            }
        }
    }

    /// <summary>
    /// Purges employees company by company, in the same way as contractors.
    /// </summary>
    public class PurgeEmployeesCommand : ICommand
    {
        public List<string> Companies { get; set; }
    }

    public class PurgeEmployeesCommandHandler : CommandHandler<PurgeEmployeesCommand>
    {
        private IDocumentSession _session;

        public PurgeEmployeesCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(PurgeEmployeesCommand command)
        {
            // The query string is built within each iteration, so every delete carries its own
            // companyId.
            foreach (var companyId in command.Companies)
            {
                var indexName = typeof(Employee_Search).Name.Replace("_", "/");

                _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex(indexName,
                    new IndexQuery
                    {
                        Query = RavenQueryableExtensions.Where
                        (
                            _session.Query<Employee_Search.Result, Employee_Search>(),
                            e => e.CompanyId == companyId
                        ).ToString()
                    }).WaitForCompletion();
            }
        }
    }

    /// <summary>
    /// Payments are matched on company, informative type, and a pay date range; each company is
    /// crossed with each selected type.
    /// </summary>
    public class PurgePaymentsCommand : ICommand
    {
        public List<string> Companies { get; set; }

        /// <summary>
        /// An empty or null list means no payment is deleted; null throws in the inner loop.
        /// </summary>
        public List<RalmeVia.Module.PRPay22.Data.Enums.InformativeType> SelectedTypes { get; set; }

        public DateTime DateFrom { get; set; }

        public DateTime DateTo { get; set; }
    }

    public class PurgePaymentsCommandHandler : CommandHandler<PurgePaymentsCommand>
    {
        private IDocumentSession _session;

        public PurgePaymentsCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Deletes the payments of each selected informative type whose PayDate falls between
        /// DateFrom and DateTo, both ends included, one company and one type at a time.
        /// </summary>
        public override void Handle(PurgePaymentsCommand command)
        {
            foreach (var companyId in command.Companies)
            {
                // The work grows as companies times types: two companies and three types run six
                // deletes one after another, each awaited.
                foreach (var type in command.SelectedTypes)
                {
                    var indexName = typeof(Payment_Search).Name.Replace("_", "/");
                    // If DateFrom is later than DateTo, the range matches nothing and the delete
                    // removes no documents.
                    _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex(indexName,
                        new IndexQuery
                        {
                            Query = RavenQueryableExtensions.Where
                            (
                                _session.Query<Payment, Payment_Search>(),
                                e => e.CompanyId == companyId && e.InformativeTypeId == type && e.PayDate >= command.DateFrom && e.PayDate <= command.DateTo
                            ).ToString()
                        }).WaitForCompletion();
                }
            }
        }
    }

    /// <summary>
    /// Payrolls are purged by company and pay date only, with no type filter.
    /// </summary>
    public class PurgePayrollsCommand : ICommand
    {
        public List<string> Companies { get; set; }

        public DateTime DateFrom { get; set; }

        public DateTime DateTo { get; set; }
    }

    public class PurgePayrollsCommandHandler : CommandHandler<PurgePayrollsCommand>
    {
        private IDocumentSession _session;

        public PurgePayrollsCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(PurgePayrollsCommand command)
        {
            foreach (var companyId in command.Companies)
            {
                var indexName = typeof(Payroll_Search).Name.Replace("_", "/");
                // The range includes both ends, so DateFrom and DateTo on the same day match only
                // payrolls whose PayDate equals that exact value.
                _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex(indexName,
                    new IndexQuery
                    {
                        Query = RavenQueryableExtensions.Where
                        (
                            _session.Query<Payroll_Search.Result, Payroll_Search>(),
                            e => e.CompanyId == companyId && e.PayDate >= command.DateFrom && e.PayDate <= command.DateTo
                        ).ToString()
                    }).WaitForCompletion();
            }
        }
    }
}
