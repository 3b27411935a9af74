/*
 * Defines a command that carries a Company and a handler that deletes every Employee document with
 * that company's CompanyId. The handler uses the Employee_Search index, and Handle returns only
 * after the server-side delete has finished.
 */
using FluentValidation.Results;
using simplyCQRS.Command;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Abstractions.Data;
using Raven.Client;
using System;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    /// <summary>
    /// Only Company.Id is read, so Company must be non-null.
    /// </summary>
    public class CompanyDeleteAllEmployeesCommand : ICommand
    {
        public Company Company { get; set; }
    }

    public class CompanyDeleteAllEmployeesCommandHandler :
        CommandHandler<CompanyDeleteAllEmployeesCommand>
    {
        private IDocumentSession _session;

        public CompanyDeleteAllEmployeesCommandHandler(IDocumentSession session)
        {
            // Lifts the request limit on the injected session itself, not on a copy.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        /// <summary>
        /// For an Id of "companies/5", the query text is "CompanyId: companies/5", which is a raw
        /// index query and not built through LINQ.
        /// </summary>
        public override void Handle(CompanyDeleteAllEmployeesCommand command)
        {
            //Create key
            var indexName = typeof(Employee_Search).Name.Replace("_", "/");
            _session.WaitForNonStaleIndex(indexName);
            //Delete ALL Employees in Company
            _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex(indexName,
                new IndexQuery
                {
                    Query = "CompanyId: " + command.Company.Id
                }, true).WaitForCompletion();

        }
    }
}
