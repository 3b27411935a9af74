/*
 * Gathers what is needed to show one company's IRS940: the company, its IRS940 history list and
 * one IRS940. The history is queried first because, when no IRS940Id is given, the first history
 * entry's id picks the record. If no record is found, a new unsaved IRS940 is built, with company
 * information mapped from the company.
 */
using AutoMapper;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Mappings;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client;
using simplyCQRS.Saga;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class IRS940XListSaga : ISaga
    {
        public string IRS940Id { get; set; }

        public string CompanyId { get; set; }
        public int Year { get; set; }
    }

    /// <summary>
    /// Handler output: the loaded company, the selected or newly built IRS940, and the unfiltered
    /// history list.
    /// </summary>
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
            var historyQ = Bus.Query(new IRS940XListQuery
            {
                CompanyId = saga.CompanyId
            });

            // When no IRS940Id is passed in and the company has any history, its first entry is used.
            if(historyQ.Count > 0 && string.IsNullOrEmpty(saga.IRS940Id))
            {
                saga.IRS940Id = historyQ.FirstOrDefault()?.Id;
            }
            

            var companyQ = Bus.Query(new CompanyQuery
            {
                CompanyId = saga.CompanyId
            });

            // IRS940Id can still be null or empty here when the history list is empty.
            var irs940Q = Bus.Query(new IRS940Query
            {
                CompanyId = saga.CompanyId,
                Year = saga.Year,
                IRS940Id = saga.IRS940Id
            });

            if (irs940Q == null)
            {
                // The fallback IRS940 has only CompanyInformation set and is not saved.
                irs940Q = new IRS940();
                irs940Q.CompanyInformation = Mapper.Map<IRS940CompanyInfo>(companyQ);

            }

            var irs940 = irs940Q;

            return new IRS940XListSagaResult
            {
                Company = companyQ,
                IRS940 = irs940,
                History = historyQ
            };
        }
    }
}
