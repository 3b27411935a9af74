/*
 * Gathers what a 940 list view needs for one company: its history list, the Company and one IRS940
 * record. If the history has entries, the first entry's Id replaces the saga's IRS940Id before the
 * record query, which also filters by company and year. When no record is found, the handler
 * returns a new IRS940 whose company information is mapped from the Company.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS940;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay22.CQRS.Queries;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class IRS940XListSaga : ISaga
    {
        public string IRS940Id { get; set; }
        public string CompanyId { get; set; }
        public int Year { get; set; }
    }

    public class IRS940XListSagaResult
    {
        public Company Company { get; set; }

        public IRS940 IRS940 { get; set; }

        public List<IRS940XListModel> History { get; set; }
    }

    public class IRS940XListSagaHandler : SagaHandler<IRS940XListSaga, IRS940XListSagaResult>
    {
        public override IRS940XListSagaResult Handle(IRS940XListSaga saga)
        {
            #region Init

            List<IRS940XListModel> history = Bus.Query<List<IRS940XListModel>>(new IRS940XListQuery { CompanyId = saga.CompanyId });

            if (history.Count > 0)
            {
                // This overrides any IRS940Id the caller passed, so the loaded record follows the
                // list order that the query returns.
                saga.IRS940Id = history.FirstOrDefault()?.Id;
            }


            Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = saga.CompanyId });

            var irs940 = Bus.Query<IRS940>(new IRS940Query
            {
                CompanyId = saga.CompanyId,
                Year = saga.Year,
                IRS940Id = saga.IRS940Id
            });

            // The fallback means the result's IRS940 is never null. It depends on an AutoMapper
            // map from Company to IRS940CompanyInfo.
            if (irs940 == null)
            {
                irs940 = new IRS940();

                irs940.CompanyInformation = Mapper.Map<IRS940CompanyInfo>(company);
            }

            #endregion

            return new IRS940XListSagaResult
            {
                Company = company,
                IRS940 = irs940,
                History = history
            };
        }
    }
}
