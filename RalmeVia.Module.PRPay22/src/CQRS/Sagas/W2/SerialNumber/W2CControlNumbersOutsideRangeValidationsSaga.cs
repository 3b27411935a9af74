/*
 * Runs two Lucene count queries on W2CIndex for one company, both built from the supplied W2C
 * serial ranges through QueryHelper. The first count reports every match as DocumentsOutsideRange.
 * The second narrows the same query to documents with a non-empty EFileConfirmationNumber and
 * reports that as SubmittedDocumentsOutsideRange.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.SerialNumber
{
    using System.Collections.Generic;

    using Raven.Client;
    using RalmeVia.Data;
    using RalmeVia.Module.PRPay22.Data.Entities;
    using RalmeVia.Module.PRPay22.Data.Indexes;
    using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
    using RalmeVia.Module.PRPay22.Models.Company;

    using simplyCQRS.Saga;

    public class W2CControlNumbersOutsideRangeValidationsSaga : ISaga
    {
        public string CompanyId { get; set; }
        public List<SerialNumberModel> W2CSerialNumbers { get; set; }
        public class Result
        {
            public long DocumentsOutsideRange { get; set; }
            public long SubmittedDocumentsOutsideRange { get; set; }
        }
    }

    public class W2CControlNumbersOutsideRangeValidationsSagaHandler : SagaHandler<W2CControlNumbersOutsideRangeValidationsSaga, W2CControlNumbersOutsideRangeValidationsSaga.Result>
    {
        private readonly IDocumentSession _session;

        public W2CControlNumbersOutsideRangeValidationsSagaHandler(
            IDocumentSession session)
        {
            _session = session;
        }

        public override W2CControlNumbersOutsideRangeValidationsSaga.Result Handle(W2CControlNumbersOutsideRangeValidationsSaga saga)
        {
            // The raw CompanyId is converted with GetStringId before it goes into the range query.
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var query = QueryHelper.GetSerialNumberRangeLuceneQuery(companyId, saga.W2CSerialNumbers);
            // This count reads query.ToString() before Append is called, so it reflects the plain
            // range query only. Only TotalResults is used from the query result.
            var w2cCount = _session.Advanced.LuceneQuery<W2C, W2CIndex>()
                .Where(query.ToString()).QueryResult.TotalResults;
            // The appended clause removes hits whose EFileConfirmationNumber is indexed as the
            // empty-string token. What remains are the documents that carry a confirmation number.
            var submittedW2CCount = _session.Advanced.LuceneQuery<W2C, W2CIndex>()
                .Where(query.Append(" AND NOT EFileConfirmationNumber:[[EMPTY_STRING]] ").ToString()).QueryResult.TotalResults;

            return new W2CControlNumbersOutsideRangeValidationsSaga.Result { DocumentsOutsideRange = w2cCount, SubmittedDocumentsOutsideRange = submittedW2CCount };
        }
    }
}
