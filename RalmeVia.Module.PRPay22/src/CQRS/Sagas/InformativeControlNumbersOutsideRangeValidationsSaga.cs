/*
 * Checks how many of a company's informative documents of one form type and amended flag match the
 * serial-number range query, and how many of those have already been e-filed. The handler resolves
 * the company id and uses the form type to pick the entity and index for the generic counter. If
 * any matching document carries a non-empty e-file confirmation number, the counter throws
 * SerialNumberOrphanRecordException instead of returning its counts.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.SerialNumber
{
    using System.Linq;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using simplyCQRS.Saga;

    using Raven.Client;
    using Raven.Client.Indexes;

    using global::RalmeVia.Data;
    using global::RalmeVia.Utils.Helpers;
    using global::RalmeVia.Utils.Exceptions;
    using global::RalmeVia.Module.PRPay22.CQRS.Queries;
    using global::RalmeVia.Module.PRPay22.Infrastructure;
    using global::RalmeVia.Module.PRPay22.Data.Entities;
    using global::RalmeVia.Module.PRPay22.Data.Entities.Informatives;
    using global::RalmeVia.Module.PRPay22.Data.Indexes;
    using global::RalmeVia.Module.PRPay22.Data.Enums;
    using global::RalmeVia.Module.PRPay22.Models.Company;
    using global::RalmeVia.Module.PRPay22.Models;
    using global::RalmeVia.Module.PRPay22.Infrastructure.Helpers;
    using global::RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
    using NLog;

    /// <summary>
    /// Input for the check: the company key, the form type, the amended flag and the serial-number
    /// ranges passed to the query builder.
    /// </summary>
    public class InformativeControlNumbersOutsideRangeValidationsSaga: ISaga
    {
        public string CompanyId { get; set; }
        public InformativeType FormType { get; set; }
        public bool Amended { get; set; }
        public List<SerialNumberModel> SerialNumbers { get; set; }

        /// <summary>
        /// Counts returned when no matching submitted document exists; in that case
        /// SubmittedDocumentsOutsideRange is always 0.
        /// </summary>
        public class Result
        {
            public InformativeType FormType { get; set; }
            public long DocumentsOutsideRange { get; set; }
            public long SubmittedDocumentsOutsideRange { get; set; }
        }
    }

    public class InformativeControlNumbersOutsideRangeValidationsSagaHandler: SagaHandler<InformativeControlNumbersOutsideRangeValidationsSaga, InformativeControlNumbersOutsideRangeValidationsSaga.Result>
    {
        private readonly Raven.Client.IDocumentSession _session;
        public InformativeControlNumbersOutsideRangeValidationsSagaHandler(Raven.Client.IDocumentSession session){
            _session = session;
        }

        public override InformativeControlNumbersOutsideRangeValidationsSaga.Result Handle(InformativeControlNumbersOutsideRangeValidationsSaga saga)
        {
            var companyId = this._session.GetStringId<Company>(saga.CompanyId);

            // Form types without a case, such as I480_6G, I480_6SP or I480_7E to I480_7G, get an
            // empty Result with both counts at 0.
            switch(saga.FormType){
                case InformativeType.I480_6A: 
                    return this.GetNumbersOutsideRange<Informative4806A,I4806AIndex>(companyId, saga.SerialNumbers, saga.FormType,  saga.Amended);
                case InformativeType.I480_6B:
                    return this.GetNumbersOutsideRange<Informative4806B,I4806BIndex>(companyId, saga.SerialNumbers, saga.FormType,  saga.Amended);
                case InformativeType.I480_6C:
                    return this.GetNumbersOutsideRange<Informative4806C,I4806CIndex>(companyId, saga.SerialNumbers, saga.FormType,  saga.Amended);
                case InformativeType.I480_6D:
                    return this.GetNumbersOutsideRange<Informative4806D,I4806DIndex>(companyId, saga.SerialNumbers, saga.FormType,  saga.Amended);
                case InformativeType.I480_7:
                    return this.GetNumbersOutsideRange<Informative4807,I4807Index>(companyId, saga.SerialNumbers, saga.FormType,  saga.Amended);
                case InformativeType.I480_7A:
                    return this.GetNumbersOutsideRange<Informative4807A,I4807AIndex>(companyId, saga.SerialNumbers, saga.FormType,  saga.Amended);
                case InformativeType.I480_7B:
                    return this.GetNumbersOutsideRange<Informative4807B,I4807BIndex>(companyId, saga.SerialNumbers, saga.FormType,  saga.Amended);
                case InformativeType.I480_7C:
                    return this.GetNumbersOutsideRange<Informative4807C,I4807CIndex>(companyId, saga.SerialNumbers, saga.FormType,  saga.Amended);
                case InformativeType.I480_7D:
                    return this.GetNumbersOutsideRange<Informative4807D,I4807DIndex>(companyId, saga.SerialNumbers, saga.FormType,  saga.Amended);
                
                default: return new InformativeControlNumbersOutsideRangeValidationsSaga.Result();

            }                        
        }

        private InformativeControlNumbersOutsideRangeValidationsSaga.Result GetNumbersOutsideRange<TReturn,TIndex>(string companyId, List<SerialNumberModel> serialNumbers, InformativeType informativeType, bool amended)
                where TReturn:  InformativeReturnBase
                where TIndex :AbstractIndexCreationTask, new()
        {
            var result = new InformativeControlNumbersOutsideRangeValidationsSaga.Result();

            // With no ranges, no query runs and the counts stay at 0, so this path never throws.
            if(serialNumbers == null || serialNumbers.Count == 0){
                return result;
            }

            var serialNumberRangeQuery = QueryHelper.GetSerialNumberRangeLuceneQuery(companyId, serialNumbers);
            serialNumberRangeQuery.Append(" AND InformativeType: " + informativeType);
            serialNumberRangeQuery.Append(" AND Amended: " + amended);
            
            // TotalResults is the index's total hit count for the query, so it covers every match
            // and not only the page returned.
            result.DocumentsOutsideRange = this._session.Advanced.LuceneQuery<TReturn, TIndex>().Where(serialNumberRangeQuery.ToString()).QueryResult.TotalResults;
            // Append changes the same builder, so this query is the previous one plus the extra
            // clause, and it must run after the line above. [[EMPTY_STRING]] is RavenDB's Lucene
            // token for an empty string, so the clause keeps only documents with a confirmation
            // number.
            result.SubmittedDocumentsOutsideRange = this._session.Advanced.LuceneQuery<TReturn, TIndex>().Where(serialNumberRangeQuery.Append(" AND NOT EFileConfirmationNumber:[[EMPTY_STRING]] ").ToString()).QueryResult.TotalResults;
            // For example, 5 matching documents with 2 submitted raise the exception under that
            // resource key. With 5 matching and none submitted, the method returns counts of 5 and
            // 0.
            if(result.SubmittedDocumentsOutsideRange > 0){
                throw new SerialNumberOrphanRecordException("UI_Informatives_ControlNumbers_OrphanSubmittedRecords", null);
            }
            return result;
        }
        
    }
}
