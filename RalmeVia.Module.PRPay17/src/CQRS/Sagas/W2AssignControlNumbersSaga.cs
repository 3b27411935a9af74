/*
 * Assigns serial numbers to a company's W2 documents that lack one. The handler loads the company,
 * queries its W2 documents sorted by SSN, and for each serial range stored on the company asks
 * SerialNumberUtil for the range's available numbers, given the nonzero numbers documents already
 * hold. Those numbers are pooled in range order and handed out one by one to documents whose
 * number is zero or negative. The session is then saved, index staleness is waited on, and the
 * number of documents still at zero is returned.
 */
namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    #region Using Statements

    using System.Collections.Generic;
    using System.Linq;

    using Data;
    using Data.Entities;
    using Data.Enums;
    using global::RalmeVia.Data;
    using Infrastructure;
    using Raven.Abstractions.Data;

    using simplyCQRS;
    using simplyCQRS.Saga;
    using Utils.Helpers;

    #endregion

    public class W2AssignControlNumbersSaga : ISaga
    {
        #region Properties


        public string CompanyId { get; set; }

        #endregion
    }

    public class W2AssignControlNumbersSagaHandler : SagaHandler<W2AssignControlNumbersSaga, W2AssignControlNumbersSagaResult>
    {
        #region Fields

        private readonly Raven.Client.IDocumentSession _session;

        #endregion

        #region Constructors and Destructors

        public W2AssignControlNumbersSagaHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;

            // This is a hack! But we do not want this to error out!
            // Later maybe we should find an alternative. This is a potential breaking point.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// This method automatically assigns serial numbers for W2 documents
        /// </summary>
        /// <param name="saga">The saga that contains the needed information</param>
        public override W2AssignControlNumbersSagaResult Handle(W2AssignControlNumbersSaga saga)
        {
            var result = new W2AssignControlNumbersSagaResult();

        	// Load returns null for an unknown id, so the handler expects CompanyId to name an
        	// existing company.
        	var company = _session.Load<Company>(_session.GetStringId<Company>(saga.CompanyId));
            var documents = Bus.Query<List<W2>>(new Queries.W2AllForCompanyQuery
            {
                CompanyId = company.Id,
                SortOptions = W2SortOptions.SSN
            });

            var usedSerialNumbers = new List<long>();
            // A null range list counts as no ranges, so the pool stays empty and every unnumbered
            // document ends up with 0.
            foreach (var serialNumber in company.AnnualInformation.W2CompanyInfo.W2SerialNumbers ?? new List<SerialNumber>())
            {
                var serialNumbersData = SerialNumberUtil.GetAvailableNumbersForRange(
	                serialNumber.Start, 
	                serialNumber.End, 
	                documents.Where(x => x.SerialNumber != 0).Select(x => x.SerialNumber));
                usedSerialNumbers.AddRange(serialNumbersData.AvailableNumbers);
            }

            foreach (var document in documents)
            {
                if (document.SerialNumber <= 0)
                {
                    // FirstOrDefault yields 0 once the pool is empty, and Remove(0) then finds
                    // nothing. Example: a pool of [100, 102] and three unnumbered documents gives
                    // them 100, 102 and 0.
                    document.SerialNumber = usedSerialNumbers.FirstOrDefault();
                    usedSerialNumbers.Remove(document.SerialNumber);
                }
            }

            _session.SaveChanges();
            Bus.Execute(new WaitForNonStaleIndexesSaga {DocumentStore = _session.Advanced.DocumentStore});

            // Counts the documents the pool ran out for, read from the in-memory list after
            // saving.
            result.W2LeftUnassigned = documents.Count(x => x.SerialNumber == 0);

            return result;
        }

        #endregion
    }

    public class W2AssignControlNumbersSagaResult
    {
        public long W2LeftUnassigned { get; set; }
    }
}
