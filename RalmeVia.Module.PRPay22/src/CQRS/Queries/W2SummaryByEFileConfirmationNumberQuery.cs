/*
 * Builds one W2 holding field-by-field totals of a company's W2 documents read from W2Index. The
 * documents are selected either by an exact e-file confirmation number or, when
 * GetAllWithConfirmationNumber is set, by having any non-null, non-empty number. Each listed Data
 * field is added into a fresh W2Data. SerialNumber is then reused to carry the count of documents
 * summed, not a serial number.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class W2SummaryByEFileConfirmationNumberQuery : IQuery
    {
        public string CompanyId { get; set; }
        public string EFileConfirmationNumber { get; set; }
        /// <summary>
        /// When true, EFileConfirmationNumber is ignored and every W2 already carrying a
        /// confirmation number is included.
        /// </summary>
        public bool GetAllWithConfirmationNumber { get; set; }
    }

    public class W2SummaryByEFileConfirmationNumberQueryHandler : QueryHandler<W2SummaryByEFileConfirmationNumberQuery, W2>
    {
        private readonly IDocumentSession _session;
        public W2SummaryByEFileConfirmationNumberQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override W2 Handle(W2SummaryByEFileConfirmationNumberQuery query)
        {
            // The company id is converted first so it matches the CompanyId stored on the W2
            // documents.
            var companyId = _session.GetStringId<Company>(query.CompanyId);

            var w2Summary = new W2 { Data = new W2Data() };
            // The two If calls take opposite conditions. One adds the non-null, non-empty test and
            // the other adds an exact match on the requested number, always on top of the company
            // filter.
            var queryable = _session.Query<W2, W2Index>().Where(x => x.CompanyId == companyId).If(query.GetAllWithConfirmationNumber, c => c.Where(x => x.EFileConfirmationNumber != null && x.EFileConfirmationNumber != ""))
                                                                                       .If(!query.GetAllWithConfirmationNumber, c => c.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber));

            // The query is read once into a collection, which is then both iterated and counted.
            var w2s = _session.GetUntrackedCollection(queryable);

            // For example, two W2s with Wages of 1000 and 2500 give Wages 3500 and SerialNumber 2.
            // With no matches, every field keeps W2Data's default and SerialNumber is 0.
            foreach (var w2 in w2s)
            {
                w2Summary.Data.HealthPlan += w2.Data.HealthPlan;
                w2Summary.Data.CharityContribution += w2.Data.CharityContribution;
                w2Summary.Data.Wages += w2.Data.Wages;
                w2Summary.Data.Commissions += w2.Data.Commissions;
                w2Summary.Data.Allowances += w2.Data.Allowances;
                w2Summary.Data.Tips += w2.Data.Tips;
                w2Summary.Data.Total += w2.Data.Total;
                w2Summary.Data.Reimbursement += w2.Data.Reimbursement;
                w2Summary.Data.Withholding += w2.Data.Withholding;
                w2Summary.Data.OtherRetirement += w2.Data.OtherRetirement;
                w2Summary.Data.CODA401K += w2.Data.CODA401K;
                w2Summary.Data.Law324 += w2.Data.Law324;
                w2Summary.Data.Law324A += w2.Data.Law324A;
                w2Summary.Data.SavingProgram += w2.Data.SavingProgram;
                w2Summary.Data.SocialSecurityWages += w2.Data.SocialSecurityWages;
                w2Summary.Data.SocialSecurity += w2.Data.SocialSecurity;
                w2Summary.Data.MedicareWages += w2.Data.MedicareWages;
                w2Summary.Data.Medicare += w2.Data.Medicare;
                w2Summary.Data.SSTips += w2.Data.SSTips;
                w2Summary.Data.UncollectedSSTaxTips += w2.Data.UncollectedSSTaxTips;
                w2Summary.Data.UncollectedMCTaxTips += w2.Data.UncollectedMCTaxTips;
            }

            // SerialNumber holds the number of W2s summed, so callers must read it as a count.
            w2Summary.SerialNumber = w2s.Count;

            return w2Summary;
        }

    }
}
