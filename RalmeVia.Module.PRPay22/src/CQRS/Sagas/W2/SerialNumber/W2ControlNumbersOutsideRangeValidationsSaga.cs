/*
 * Counts W2 documents through two Lucene queries on W2Index, using a range query that QueryHelper
 * builds from the given W2 serial ranges and the company id. The total match count becomes
 * DocumentsOutsideRange. The count of matches that also have a non-empty EFileConfirmationNumber
 * becomes SubmittedDocumentsOutsideRange.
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

        public W2ControlNumbersOutsideRangeValidationsSagaHandler(
            IDocumentSession session)
        {
            // Setting the request limit to int.MaxValue keeps the session from rejecting requests
            // beyond its default cap.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        public override W2ControlNumbersOutsideRangeValidationsSaga.Result Handle(W2ControlNumbersOutsideRangeValidationsSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var query = QueryHelper.GetSerialNumberRangeLuceneQuery(companyId, saga.W2SerialNumbers);
            

            // The range query's text is taken before Append runs, so this first figure counts
            // every match regardless of filing state.
            var w2Count = _session.Advanced.LuceneQuery<W2, W2Index>()
                .Where(query.ToString()).QueryResult.TotalResults;
            // Adding NOT EFileConfirmationNumber:[[EMPTY_STRING]] keeps only matches with a
            // confirmation number, so this count is never larger than the first.
            var submittedW2Count = _session.Advanced.LuceneQuery<W2, W2Index>()
                .Where(query.Append(" AND NOT EFileConfirmationNumber:[[EMPTY_STRING]] ").ToString()).QueryResult.TotalResults;
            
            return new W2ControlNumbersOutsideRangeValidationsSaga.Result { DocumentsOutsideRange = w2Count, SubmittedDocumentsOutsideRange = submittedW2Count };
        }
    }
}
