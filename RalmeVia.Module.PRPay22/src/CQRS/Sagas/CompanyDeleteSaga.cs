/*
 * Deletes a company and the data that hangs off it. The company is loaded first. Then delete
 * commands go out for its payrolls, payments, contractors and employees, and quarterly reports are
 * removed through their own saga. The company record is deleted last, after its dependents. The
 * handler then waits for indexes on the caller's document store.
 */
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class CompanyDeleteSagaHandler : SagaHandler<CompanyDeleteSaga>
    {
        public override void Handle(CompanyDeleteSaga query)
        {
            // Every later step uses result.Id, and the final command takes the whole entity, so
            // the company must exist.
            var result = Bus.Query<Company>(new CompanyQuery { CompanyId = query.CompanyId });

            // delete payrolls in the company
            Bus.Send(new PayrollDeleteByCompanyIdCommand
                         {
                             CompanyId = result.Id
                         });

            // delete payments in the company
            Bus.Send(new PaymentDeleteByCompanyIdCommand
                         {
                             CompanyId = result.Id
                         });

            // Deletes the company's contractors.
            Bus.Send(new ContractorDeleteByCompanyIdCommand
                         {
                             CompanyId = result.Id
                         });

            // delete all employees in the company
            Bus.Send(new EmployeeDeleteByCompanyIdCommand
                         {
                             CompanyId = result.Id
                         });

            // delete all quarterly reports in the company
            Bus.Execute(new QuarterlyReportsDeleteByCompanyIdSaga
                            {
                                CompanyId = result.Id,
                            });

            // delete company
            Bus.Send(new CompanyDeleteCommand { Company = result });

            // wait for non-stale indexes
            Bus.Execute(new WaitForNonStaleIndexesSaga
                            {
                                DocumentStore = query.DocumentStore
                            });
        }
    }

    public class CompanyDeleteSaga : ISaga
    {
        public string CompanyId { get; set; }
        /// <summary>
        /// Passed to the index wait. The wait handler falls back to its session's store when this
        /// is null.
        /// </summary>
        public Raven.Client.IDocumentStore DocumentStore { get; set; }
    }
}
