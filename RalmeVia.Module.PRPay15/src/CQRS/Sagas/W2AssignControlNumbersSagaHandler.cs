/*
 * Gives W-2s that have no serial number a free number from the company's configured serial ranges,
 * working in SSN order. It then saves, waits for indexes, and reports how many W-2s still have no
 * number.
 */
using System.Collections.Generic;
using System.Linq;
using NLog;
using RalmeVia.Data;
using RalmeVia.Module.PRPay15.CQRS.Queries;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Utils.Helpers;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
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
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override W2AssignControlNumbersSagaResult Handle(W2AssignControlNumbersSaga saga)
        {
            var sagaResult = new W2AssignControlNumbersSagaResult();
            var company = _session.Load<Company>(_session.GetStringId<Company>(saga.CompanyId));
            // Sorting by SSN decides which employees receive the lowest free numbers.
            var companyW2s = Bus.Query<List<W2>>(new W2AllForCompanyQuery {CompanyId = company.Id, SortOptions = Data.Enums.W2SortOptions.SSN});

            var availableSerialNumbers = new List<long>();
            foreach (var serialNumber in company.AnnualInformation.W2CompanyInfo.W2SerialNumbers ?? new List<SerialNumber>())
            {
                // Numbers already held by a W-2 are excluded from each range; a serial number of
                // zero means unassigned.
                var result = SerialNumberUtil.GetAvailableNumbersForRange(serialNumber.Start, serialNumber.End, companyW2s.Where(x => x.SerialNumber != 0).Select(x => x.SerialNumber));
                availableSerialNumbers.AddRange(result.AvailableNumbers);
            }

            foreach (var w2Form in companyW2s)
            {
                if (w2Form.SerialNumber > 0L)
                    continue;

                // When the free list is exhausted, FirstOrDefault returns 0, the W-2 stays
                // unassigned, and Remove(0) does nothing. Example: range 100–102 with 101 used
                // leaves [100, 102], so three unassigned W-2s get 100, 102 and 0, and the result
                // is 1.
                w2Form.SerialNumber = availableSerialNumbers.FirstOrDefault();
                availableSerialNumbers.Remove(w2Form.SerialNumber);
            }

            _session.SaveChanges();

            Bus.Execute(new WaitForNonStaleIndexesSaga {DocumentStore = _session.Advanced.DocumentStore});

            // The count is taken from the in-memory list after the assignment pass.
            sagaResult.W2LeftUnassigned = companyW2s.Count(x => x.SerialNumber == 0L);

            return sagaResult;
        }
    }

    public class W2AssignControlNumbersSagaResult
    {
        public long W2LeftUnassigned { get; set; }
    }
}
