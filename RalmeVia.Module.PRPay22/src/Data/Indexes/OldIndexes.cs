/*
 * Defines RavenDB map-only indexes over tax-form, payment and insurance documents. Each
 * constructor assigns a Map expression, and the fields it projects are the only ones a query
 * against that index can filter or sort on. None defines a Reduce, so each source document yields
 * one index entry. Anonymous members named by bare property take that property's name as the index
 * field name.
 */
using System;
using System.Linq;

using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    #region Main

    // Hacienda 499R.1b index, filterable by company, quarter and year
    public class Hacienda499R1BIndex : AbstractIndexCreationTask<Hacienda499R1B>
    {
        public Hacienda499R1BIndex()
        {
            // Company, quarter and year together let a caller fetch the single period's form for a
            // company without scanning the collection.
            this.Map = (h499R1B) =>
            from p in h499R1B
            select new
            {
                p.CompanyId,
                p.Quarter,
                p.Year
            };
        }
    }


    public class I480_6B1Index : AbstractIndexCreationTask<I480_6B1>
    {
        public I480_6B1Index()
        {
            this.Map = (i4806B1) =>
                from i in i4806B1
                select new
                {
                    // CreatedOn is indexed next to CompanyId so a company's forms can be ordered
                    // or range-filtered by creation time.
                    i.Id,
                    i.CompanyId,
                    i.CreatedOn
                };
        }
    }
    public class IRS941Index : AbstractIndexCreationTask<IRS941>
    {
        public IRS941Index()
        {
            this.Map = (part1s) =>

                        from p in part1s
                        select new
                        {
                            // WaitingForResponse is indexed so forms still pending can be queried
                            // per company and period.
                            p.CompanyId,
                            p.Quarter,
                            p.WaitingForResponse,
                            p.Year
                        };
        }
    }

    public class IRS941XListIndex : AbstractIndexCreationTask<IRS941X>
    {
        public IRS941XListIndex()
        {
            this.Map = (forms) =>
                        from f in forms
                        select new
                        {
                            // Names are given explicitly so that the nested CompanyInformation.Id
                            // is flattened into the field CompanyInformation_Id, matching the
                            // Result property of the same name when query results are projected
                            // into Result.
                            Id = f.Id,
                            CompanyInformation_Id = f.CompanyInformation.Id,
                            Quarter = f.Quarter,
                            Year = f.Year,
                            AmendedDocumentId = f.AmendedDocumentId,
                            CreatedOn = f.CreatedOn,
                            Submitted = f.Submitted
                        };
        }

        /// <summary>
        /// Query shape for this index; a property receives a value only when its name matches a
        /// field projected by the Map.
        /// </summary>
        public class Result
        {
            public String Id { get; set; }

            public String CompanyInformation_Id { get; set; }
            public Int32 Quarter { get; set; }
            public Int32 Year { get; set; }
            public Boolean Amending941X { get; set; }
            public String AmendedDocumentId { get; set; }

            public Boolean Submitted { get; set; }
            public DateTime CreatedOn { get; set; }

        }
    }
    #endregion

    #region Payments

    public class Payment_Search : AbstractIndexCreationTask<Payment>
    {
        public Payment_Search()
        {
            this.Map = payments =>
                       from p in payments
                       select new
                       {
                           p.CompanyId,
                           p.ContractorId,
                           p.PayDate,
                           PayDate_Year = p.PayDate.Year,
                           InformativeTypeId = p.InformativeTypeId,
                           p.BusinessUnit,
                           p.TuChequeraTransactionId,
                       };
        }
    }
    #endregion

    #region Insurance

    public class ChauffeursInsuranceIndex : AbstractIndexCreationTask<ChauffeursInsurance>
    {
        public ChauffeursInsuranceIndex()
        {
            this.Map = chauffeursIns =>
                       from c in chauffeursIns

                       select new
                       {
                           // Same company, quarter and year key as the 499R.1b index, used to find
                           // one filing period's record.
                           c.CompanyId,
                           c.Quarter,
                           c.Year
                       };
        }
    }
    
    #endregion
}
