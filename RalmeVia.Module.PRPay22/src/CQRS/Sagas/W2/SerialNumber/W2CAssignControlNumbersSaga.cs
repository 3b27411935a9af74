/*
 * Performs the same pool-based assignment for W2C documents. It builds free numbers from the
 * company's W2C serial ranges, gives them in order to W2Cs with no positive serial number, and
 * saves. It then waits on indexes and counts those left at 0. Unlike the W2 handler, no sort
 * option is passed, so W2Cs are numbered in the order the query returns them.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.SerialNumber
{
    using System.Collections.Generic;
    using System.Linq;

    using RalmeVia.Data;
    using RalmeVia.Module.PRPay22.CQRS.Queries;
    using RalmeVia.Module.PRPay22.Data.Entities;
    using RalmeVia.Utils.Helpers;

    using Raven.Client;

    using simplyCQRS;
    using simplyCQRS.Saga;

    public class W2CAssignControlNumbersSaga : ISaga
    {
        public string CompanyId { get; set; }
    }

    public class W2CAssignControlNumbersSagaHandler : SagaHandler<W2CAssignControlNumbersSaga, W2CAssignControlNumbersSagaResult>
    {
        private readonly IDocumentSession _session;

        public W2CAssignControlNumbersSagaHandler(IDocumentSession session)
        {
            _session = session;
            // Lifting the per-session request limit keeps the session from cutting off later
            // requests.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override W2CAssignControlNumbersSagaResult Handle(W2CAssignControlNumbersSaga saga)
        {
            var result = new W2CAssignControlNumbersSagaResult();
            var company = _session.Load<Company>(_session.GetStringId<Company>(saga.CompanyId));

            var w2cs = Bus.Query<List<W2C>>(new W2CAllForCompanyQuery { CompanyId = company.Id });
            var serialNumbers = new List<long>();
            // With no W2C ranges configured, the pool is empty and unnumbered W2Cs stay at 0.
            foreach (var serialNumberObj in company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers ?? new List<SerialNumber>())
            {
                // Already used W2C numbers, ignoring zeros, are passed for each range, and the
                // results are appended range by range.
                var availableNumbersObj = SerialNumberUtil.GetAvailableNumbersForRange(serialNumberObj.Start, serialNumberObj.End, w2cs.Where(x => x.SerialNumber != 0).Select(x => x.SerialNumber));
                serialNumbers.AddRange(availableNumbersObj.AvailableNumbers);
            }

            foreach (var w2c in w2cs)
            {
                if (w2c.SerialNumber <= 0)
                {
                    // If the pool is empty, this yields 0 and the Remove call does nothing. The
                    // W2C stays unassigned and is counted below.
                    w2c.SerialNumber = serialNumbers.FirstOrDefault();
                    serialNumbers.Remove(w2c.SerialNumber);
                }
            }

            _session.SaveChanges();

            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
            // This counts the in-memory list after assignment. A W2C that started negative has
            // been set by this point, to either a pool number or 0.
            result.W2CLeftUnassigned = w2cs.Count(x => x.SerialNumber == 0);
            return result;
        }
    }

    public class W2CAssignControlNumbersSagaResult
    {
        public long W2CLeftUnassigned { get; set; }
    }
}
