/*
 * Counts a company's W2 forms matched by the serial number range query, and how many of those
 * already carry an e-file confirmation number, then returns both in a Result. Only the totals are
 * read from the query results. The caller gets the pair back as the saga's typed result.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class W2ControlNumbersOutsideRangeValidationsSaga : ISaga
    {
        public string CompanyId { get; set; }
        public List<SerialNumberModel> W2SerialNumbers { get; set; }

        public class Result
        {
            public long DocumentsOutsideRange { get; set; }
            public long SubmittedDocumentsOutsideRange { get; set; }
        }
    }

    public class W2ControlNumbersOutsideRangeValidationsSagaHandler : SagaHandler<W2ControlNumbersOutsideRangeValidationsSaga, W2ControlNumbersOutsideRangeValidationsSaga.Result>
    {
        private readonly IDocumentSession _session;

        public W2ControlNumbersOutsideRangeValidationsSagaHandler(IDocumentSession session)
        {
            // Setting the cap to int.MaxValue on the injected session means no query made through
            // it hits the per-session request limit.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        public override W2ControlNumbersOutsideRangeValidationsSaga.Result Handle(W2ControlNumbersOutsideRangeValidationsSaga saga)
        {
            // The range query is built from the string id form of the company, not from the raw
            // saga value.
            var companyStringId = _session.GetStringId<Company>(saga.CompanyId);
            var query = QueryHelper.GetSerialNumberRangeLuceneQuery(companyStringId, saga.W2SerialNumbers);
            var documentsOutisdeRange = _session.Advanced.LuceneQuery<W2, W2Index>()
                                                    .Where(query.ToString()).QueryResult.TotalResults;

            // The appended clause rejects the empty-string marker, so only forms with a
            // confirmation number are counted, and this count is a subset of the first.
            var submittedDocumentsOutsideRange = _session.Advanced.LuceneQuery<W2, W2Index>()
                                                         .Where(query.Append(" AND NOT EFileConfirmationNumber:[[EMPTY_STRING]] ").ToString()).QueryResult.TotalResults;

            return new W2ControlNumbersOutsideRangeValidationsSaga.Result
            {
                DocumentsOutsideRange = documentsOutisdeRange,
                SubmittedDocumentsOutsideRange = submittedDocumentsOutsideRange
            };
        }
    }

}
