/*
 * Loads the company, fetches all of its W2s sorted by SSN, and builds a pool of free serial
 * numbers from each configured W2 serial range. It then hands those numbers out in pool order to
 * every W2 whose serial number is not positive, and calls SaveChanges on the session. After
 * running WaitForNonStaleIndexesSaga, it reports how many W2s still hold 0.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.SerialNumber
{
    using System.Collections.Generic;
    using System.Linq;

    using RalmeVia.Data;
    using RalmeVia.Module.PRPay22.CQRS.Queries;
    using RalmeVia.Module.PRPay22.Data.Entities;
    using RalmeVia.Module.PRPay22.Data.Enums;
    using RalmeVia.Utils.Helpers;

    using Raven.Client;

    using simplyCQRS;
    using simplyCQRS.Saga;

    public class W2AssignControlNumbersSaga : ISaga
    {
        public string CompanyId { get; set; }
    }

    public class W2AssignControlNumbersSagaHandler : SagaHandler<W2AssignControlNumbersSaga, W2AssignControlNumbersSagaResult>
    {
        private readonly IDocumentSession _session;

        public W2AssignControlNumbersSagaHandler(IDocumentSession session)
        {
            _session = session;
            // Raising the session's request limit stops the session from refusing further requests
            // while this handler works.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override W2AssignControlNumbersSagaResult Handle(W2AssignControlNumbersSaga saga)
        {
            var result = new W2AssignControlNumbersSagaResult();
            var company = _session.Load<Company>(_session.GetStringId<Company>(saga.CompanyId));

            // Sorting by SSN fixes the order in which W2s receive numbers, so lower pool numbers
            // go to earlier SSNs.
            var w2s = Bus.Query<List<W2>>(new W2AllForCompanyQuery { CompanyId = company.Id, SortOptions = W2SortOptions.SSN });
            var serialNumbers = new List<long>();
            // A null range list counts as empty, which leaves the pool empty. Every W2 without a
            // number then keeps 0.
            foreach (var serialNumberObj in company.AnnualInformation.W2CompanyInfo.W2SerialNumbers ?? new List<SerialNumber>())
            {
                // Each range is evaluated on its own against the nonzero numbers already held by
                // any W2, and the available numbers are concatenated in range order.
                var availableNumbersObj = SerialNumberUtil.GetAvailableNumbersForRange(serialNumberObj.Start, serialNumberObj.End, w2s.Where(x => x.SerialNumber != 0).Select(x => x.SerialNumber));
                serialNumbers.AddRange(availableNumbersObj.AvailableNumbers);
            }

            foreach (var w2 in w2s)
            {
                // Both 0 and negative values count as unassigned and get a number from the pool.
                if (w2.SerialNumber <= 0)
                {
                    // Once the pool is used up, FirstOrDefault yields 0 and Remove(0) changes
                    // nothing. For example, a pool of [5, 6] with three unnumbered W2s gives 5, 6
                    // and 0, so the result reports 1 left unassigned.
                    w2.SerialNumber = serialNumbers.FirstOrDefault();
                    serialNumbers.Remove(w2.SerialNumber);
                }
            }

            _session.SaveChanges();

            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
            result.W2LeftUnassigned = w2s.Count(x => x.SerialNumber == 0);
            return result;
        }
    }

    public class W2AssignControlNumbersSagaResult
    {
        public long W2LeftUnassigned { get; set; }
    }
}
