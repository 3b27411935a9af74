/*
 * Replaces all stored CFSE codes with the list carried by the saga. Everything is deleted first,
 * then the given list is saved.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.Data.Entities;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    using simplyCQRS;
    public class CodesCFSESaveSaga : ISaga
    {
        public List<CodesCFSE> CodesCFSEList { get; set; }
    }

    public class CodesCFSESaveSagaHandler : SagaHandler<CodesCFSESaveSaga>
    {
        public override void Handle(CodesCFSESaveSaga saga)
        {
            // Deletion runs unconditionally, so the stored codes are removed before any save
            // happens.
            Bus.Send(new CodesCFSEDeleteAllCommand());
            Bus.Send(new CodesCFSESaveCommand { CodesCFSEs = saga.CodesCFSEList });
        }
    }
}
