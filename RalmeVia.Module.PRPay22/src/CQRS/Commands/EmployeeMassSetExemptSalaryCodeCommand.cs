/*
 * Sets one exempt code on the W2PR data of a batch of employees and saves them all together. Each
 * given id goes through GetStringId<Employee>, and the whole set is loaded in one call. Every
 * loaded employee gets the command's code, and a single SaveChanges at the end writes the batch.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class EmployeeMassSetExemptSalaryCodeCommand : ICommand
    {
        public List<string> EmployeeIds { get; set; }
        public string ExemptSalaryCode { get; set; }
    }

    public class EmployeeMassSetExemptSalaryCodeCommandHandler : CommandHandler<EmployeeMassSetExemptSalaryCodeCommand>
    {
        readonly IDocumentSession _session;

        public EmployeeMassSetExemptSalaryCodeCommandHandler(IDocumentSession session)
        {
            _session = session;
            // Lifts the session's request cap so that long id lists are not cut off by it.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override void Handle(EmployeeMassSetExemptSalaryCodeCommand command)
        {
            var employees = _session.Load<Employee>(command.EmployeeIds.Select(x => _session.GetStringId<Employee>(x)));

            foreach (var e in employees)
            {
                // An employee with no W2PR block gets an empty one first, so the assignment below
                // has an object to write into.
                if (e.W2PR == null)
                    e.W2PR = new EmployeeW2PR();
                e.W2PR.ExemptCode = command.ExemptSalaryCode;
            }
            _session.SaveChanges();
        }
    }
}
