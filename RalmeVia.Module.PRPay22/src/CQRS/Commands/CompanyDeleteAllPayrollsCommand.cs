/*
 * Command message that carries a single Company and holds no logic, only the company a handler
 * acts on.
 */
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Abstractions.Data;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class CompanyDeleteAllPayrollsCommand : ICommand
    {
        public Company Company { get; set; }
    }
}
