/*
 * Counts a company's W2C documents that match the Lucene filter QueryHelper builds from the
 * company id and the given serial ranges. It counts once for all matches and once for those
 * carrying a confirmation number. Both counts are read from TotalResults of queries against
 * W2CIndex.
 */
namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    #region Using Statements

    using System.Collections.Generic;
    using System.Linq;

    using Data;
    using Data.Entities;
    using Data.Indexes;
    using global::RalmeVia.Data;
    using Infrastructure.Helpers.W2;
    using Models;
    using Raven.Client;
    using simplyCQRS;
    using simplyCQRS.Saga;

    #endregion

    public class W2CControlNumbersOutsideRangeValidationsSaga : ISaga
    {
        #region Properties

        public string CompanyId { get; set; }

        public List<SerialNumberModel> W2CSerialNumbers { get; set; }

        /// <summary>
        /// Pairs the total count with the count of matched documents that already have a
        /// confirmation number.
        /// </summary>
        public class Result
        {
            public long DocumentsOutsideRange { get; set; }

            public long SubmittedDocumentsOutsideRange { get; set; }
        }

        #endregion
    }

    public class W2CControlNumbersOutsideRangeValidationsSagaHandler : SagaHandler<W2CControlNumbersOutsideRangeValidationsSaga, W2CControlNumbersOutsideRangeValidationsSaga.Result>
    {
        #region Fields

        private readonly Raven.Client.IDocumentSession _session;

        #endregion

        #region Constructors and Destructors

        public W2CControlNumbersOutsideRangeValidationsSagaHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Returns the number of documents outside range
        /// </summary>
        /// <param name="saga">Saga with information needed</param>
        public override W2CControlNumbersOutsideRangeValidationsSaga.Result Handle(W2CControlNumbersOutsideRangeValidationsSaga saga)
        {
            // The raw CompanyId is converted to the session's string document id before it goes
            // into the filter.
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var luceneQuery = QueryHelper.GetSerialNumberRangeLuceneQuery(companyId, saga.W2CSerialNumbers);

            var documentsOutsideRange = _session.Advanced
                .LuceneQuery<W2C, W2CIndex>()
                .Where(luceneQuery.ToString()).QueryResult.TotalResults;

            // The first count is taken before Append extends the filter, so it reflects the range
            // filter alone. This query adds a clause that excludes documents whose
            // EFileConfirmationNumber is Raven's empty-string marker.
            var submittedDocumentsOutsideRange = _session.Advanced
                .LuceneQuery<W2C, W2CIndex>()
                .Where(luceneQuery.Append(" AND NOT EFileConfirmationNumber:[[EMPTY_STRING]] ").ToString()).QueryResult
                .TotalResults;

            return new W2CControlNumbersOutsideRangeValidationsSaga.Result
            {
                DocumentsOutsideRange = documentsOutsideRange,
                SubmittedDocumentsOutsideRange = submittedDocumentsOutsideRange
            };
        }
        #endregion
    }
}
