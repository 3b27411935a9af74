/*
 * Assigns serial numbers to a company's W2C documents the same way the W2 handler does, but
 * without asking the query for any sort, so numbers follow the order the query returns. Each
 * serial range stored for W2C on the company is passed to SerialNumberUtil with the nonzero
 * numbers already held. The numbers it reports as available are pooled, and documents numbered
 * zero or below take them in turn. Afterwards the session is saved, indexes are waited on, and the
 * documents still at zero are counted.
 */
namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    #region Using Statements

    using System.Collections.Generic;
    using System.Linq;

    using Data;
    using Data.Entities;
    using global::RalmeVia.Data;
    using Infrastructure;
    using Raven.Abstractions.Data;

    using simplyCQRS;
    using simplyCQRS.Saga;
    using Utils.Helpers;

    #endregion

    public class W2CAssignControlNumbersSaga : ISaga
    {
        #region Properties


        public string CompanyId { get; set; }

        #endregion
    }

    public class W2CAssignControlNumbersSagaHandler : SagaHandler<W2CAssignControlNumbersSaga, W2CAssignControlNumbersSagaResult>
    {
        #region Fields

        private readonly Raven.Client.IDocumentSession _session;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Raises the session's request cap, which RavenDB otherwise enforces by throwing once a
        /// session makes too many requests.
        /// </summary>
        public W2CAssignControlNumbersSagaHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;

            // This is a hack! But we do not want this to error out!
            // Later maybe we should find an alternative. This is a potential breaking point.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// This method automatically assigns serial numbers for W2C documents
        /// </summary>
        /// <param name="saga">The saga that contains the needed information</param>
        public override W2CAssignControlNumbersSagaResult Handle(W2CAssignControlNumbersSaga saga)
        {
            var result = new W2CAssignControlNumbersSagaResult();

	        var company = _session.Load<Company>(_session.GetStringId<Company>(saga.CompanyId));
            var documents = Bus.Query<List<W2C>>(new Queries.W2CAllForCompanyQuery{
	            CompanyId = company.Id
            });

            var usedSerialNumbers = new List<long>();
            // With no W2C ranges on the company the pool is empty, and every unnumbered document
            // receives 0.
            foreach (var serialNumber in company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers ?? new List<SerialNumber>())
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
                    // An empty pool makes FirstOrDefault return 0; removing 0 is then a no-op, so
                    // the document stays unassigned.
                    document.SerialNumber = usedSerialNumbers.FirstOrDefault();
                    usedSerialNumbers.Remove(document.SerialNumber);
                }
            }

            _session.SaveChanges();
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            // Computed from the in-memory documents, so it reflects this run's assignments.
            result.W2CLeftUnassigned = documents.Count(x => x.SerialNumber == 0);

            return result;
        }
        #endregion
    }

    public class W2CAssignControlNumbersSagaResult
    {
        public long W2CLeftUnassigned { get; set; }
    }
}
