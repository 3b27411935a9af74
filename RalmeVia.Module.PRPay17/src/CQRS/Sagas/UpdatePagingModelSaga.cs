/*
 * Fills in missing paging settings for one list view and stores the choices in the machine's
 * Application settings. A zero page, page size or status is replaced by stored values or fixed
 * defaults, and an empty sort field gets a default for each entity. The page size and status are
 * then written back through ApplicationUpdateCommand. The same PagingModel instance is changed in
 * place and returned.
 */
using System;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.CQRS.Queries;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class UpdatePagingModelSaga : ISaga
    {
        public PagingModel PagingModel { get; set; }
        public PagingEntity Entity { get; set; }
    }

    public class UpdatePagingModelSagaHandler : SagaHandler<UpdatePagingModelSaga, PagingModel>
    {
        public override PagingModel Handle(UpdatePagingModelSaga query)
        {
            // The Application document must exist, because a null result makes the property reads
            // below throw.
            var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());

            // Pages start at 1, and 0 means the caller gave no page.
            if (query.PagingModel.currentPage == 0)
            {
                query.PagingModel.currentPage = 1;
            }

            if (query.PagingModel.pageSize == 0)
            {
                // Example: pageSize 0 with stored PageSize 0 gives 4; with stored PageSize 25 it
                // gives 25.
                query.PagingModel.pageSize = application.PageSize == 0 ? 4 : application.PageSize;
            }

            // A zero status is filled from the matching *ToShow setting of the entity, with a
            // fallback of 9 for payrolls and payments and 3 for the others.
            if (query.PagingModel.status == 0)
            {
                // An entity not listed in the switch leaves status at 0.
                switch (query.Entity)
                {
                    case PagingEntity.Company:
                        query.PagingModel.status = application.CompaniesToShow == 0 ? 3 : application.CompaniesToShow;
                        break;
                    case PagingEntity.Employee:
                        query.PagingModel.status = application.EmployeesToShow == 0 ? 3 : application.EmployeesToShow;
                        break;
                    case PagingEntity.Payroll:
                        query.PagingModel.status = application.PayrollsToShow == 0 ? 9 : application.PayrollsToShow;
                        break;
                    case PagingEntity.Contractor:
                        query.PagingModel.status = application.ContractorsToShow == 0 ? 3 : application.ContractorsToShow;
                        break;
                    case PagingEntity.Payment:
                        query.PagingModel.status = application.PaymentsToShow == 0 ? 9 : application.PaymentsToShow;
                        break;
                    case PagingEntity.Preparer:
                        query.PagingModel.status = application.PreparersToShow == 0 ? 3 : application.PreparersToShow;
                        break;
                }
            }

            // Page size is one shared setting, so a size chosen in one list applies to every list.
            application.PageSize = query.PagingModel.pageSize;

            // Default sort keys are Name for companies, PayDate for payrolls and payments, and SSN
            // for employees, contractors and preparers. A sort field the caller supplies is kept.
            switch (query.Entity)
            {
                case PagingEntity.Company:
                    if (String.IsNullOrEmpty(query.PagingModel.orderBy))
                    {
                        query.PagingModel.orderBy = "Name";
                    }
                    application.CompaniesToShow = query.PagingModel.status;
                    break;
                case PagingEntity.Employee:
                    if (String.IsNullOrEmpty(query.PagingModel.orderBy))
                    {
                        query.PagingModel.orderBy = "SSN";
                    }
                    application.EmployeesToShow = query.PagingModel.status;
                    break;
                case PagingEntity.Payroll:
                    if (String.IsNullOrEmpty(query.PagingModel.orderBy))
                    {
                        query.PagingModel.orderBy = "PayDate";
                    }
                    application.PayrollsToShow = query.PagingModel.status;
                    break;
                case PagingEntity.Contractor:
                    if (String.IsNullOrEmpty(query.PagingModel.orderBy))
                    {
                        query.PagingModel.orderBy = "SSN";
                    }
                    application.ContractorsToShow = query.PagingModel.status;
                    break;
                case PagingEntity.Payment:
                    if (String.IsNullOrEmpty(query.PagingModel.orderBy))
                    {
                        query.PagingModel.orderBy = "PayDate";
                    }
                    application.PaymentsToShow = query.PagingModel.status;
                    break;
                case PagingEntity.Preparer:
                    if (String.IsNullOrEmpty(query.PagingModel.orderBy))
                    {
                        query.PagingModel.orderBy = "SSN";
                    }
                    application.PreparersToShow = query.PagingModel.status;
                    break;
            }

            // The settings are sent on every call, even when nothing changed.
            Bus.Send(new Commands.ApplicationUpdateCommand { Application = application });

            // The returned model is the same object the caller passed in, already changed.
            return query.PagingModel;
        }
    }
}
