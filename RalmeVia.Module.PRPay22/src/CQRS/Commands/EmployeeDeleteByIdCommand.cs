/*
 * Deletes an employee together with their payroll records. It converts the id, waits until
 * Payroll_Search has indexed recent writes, and deletes by index every Payroll with this
 * EmployeeId. It then deletes the employee document directly, outside the session.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class EmployeeDeleteByIdCommand : ICommand
    {
        public string Id { get; set; }
    }

    public class EmployeeDeleteByIdCommandHandler : CommandHandler<EmployeeDeleteByIdCommand>
    {
        private readonly IDocumentSession _session;

        public EmployeeDeleteByIdCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(EmployeeDeleteByIdCommand command)
        {
            var employeeId = _session.GetStringId<Employee>(command.Id);

            // The result of Count is unused. The call forces a wait for a non-stale
            // Payroll_Search, so recently saved payrolls are matched by the delete below.
            _session.Query<Payroll, Payroll_Search>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Count(e => e.EmployeeId == employeeId);

            // For example, "Payroll_Search" becomes "Payroll/Search", the name the index has on
            // the server.
            var index = typeof(Payroll_Search).Name.Replace("_", "/");

            // The filter is taken from the LINQ query's string form. The operation is started but
            // not awaited before the employee document is removed.
            _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex(index, new IndexQuery { Query = _session.Query<Payroll, Payroll_Search>().Where(e => e.EmployeeId == employeeId).ToString() }, true);

            _session.Advanced.DocumentStore.DatabaseCommands.Delete(employeeId, null);
        }

    }
}
