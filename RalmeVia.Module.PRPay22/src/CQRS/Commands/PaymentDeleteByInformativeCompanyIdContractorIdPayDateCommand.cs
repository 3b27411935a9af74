/*
 * Deletes payments matching the key fields of each payment in the command. It first runs a query
 * that waits for Payment_Search to catch up. It then issues one blocking delete-by-index per
 * payment.
 */
using FluentValidation.Results;
using simplyCQRS.Command;
using RalmeVia.Module.PRPay22.Data.Entities;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using System;
using System.Collections.Generic;
using Raven.Abstractions.Data;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class PaymentDeleteByInformativeCompanyIdContractorIdPayDateCommand
        : ICommand
    {
        /// <summary>
        /// Each entry acts only as a filter: CompanyId, ContractorId, PayDate and InformativeTypeId
        /// are read, so one entry removes every payment that shares all four values.
        /// </summary>
        public List<Payment> Payments { get; set; }
    }

    public class PaymentDeleteByInformativeCompanyIdContractorIdPayDateCommandHandler
        : CommandHandler<PaymentDeleteByInformativeCompanyIdContractorIdPayDateCommand>
    {
        private readonly IDocumentSession _session;

        public PaymentDeleteByInformativeCompanyIdContractorIdPayDateCommandHandler(
                IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// For two entries, two separate delete operations run in order, and each finishes before
        /// the next starts.
        /// </summary>
        public override void Handle(
            PaymentDeleteByInformativeCompanyIdContractorIdPayDateCommand command)
        {
            // Let the index catch up with recently stored payments before deleting through it.
            _session.Query<Payment, Payment_Search>()
                .Customize(x => x.WaitForNonStaleResultsAsOfNow())
                .Any();

            // A null list throws here, and duplicate entries issue the same delete twice, the
            // second matching nothing.
            foreach (var payment in command.Payments)
            {
                // Recomputed on each pass with the same result, "Payment/Search".
                var indexName = typeof(Payment_Search).Name.Replace("_", "/");
                // Waited on, so the handler returns only after the deletes finish. The false
                // flag keeps the delete from running on a stale index.
                _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex(indexName,
                    new IndexQuery
                    {
                        Query = _session.Query<Payment, Payment_Search>()
                            .Where
                            (
                                p =>
                                    p.CompanyId == payment.CompanyId &&
                                    p.ContractorId == payment.ContractorId &&
                                    p.PayDate == payment.PayDate &&
                                    p.InformativeTypeId == payment.InformativeTypeId
                            ).ToString()
                    }, false).WaitForCompletion();
            }
        }
    }
}
