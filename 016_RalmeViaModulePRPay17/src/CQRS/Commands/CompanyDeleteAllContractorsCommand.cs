using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using Raven.Abstractions.Data;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay17.CQRS.Commands
{
    public class CompanyDeleteAllContractorsCommand : ICommand
    {
        public Company Company { get; set; }
    }
}
