/*
 * Holds the input for a contractor text import: the parsed raw contractor rows, the logger to
 * report through, and a SkipExistingContractors switch. The class carries data only and has no
 * behavior of its own.
 */
using System.Collections.Generic;
using FluentValidation;
using RalmeVia.Data;
using RalmeVia.Data.Abstract;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.FileStructure;
using RalmeVia.Module.PRPay17.Properties;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
  public class ContractorTextImportSaga : ISaga
  {
    public ILogger Logger { get; set; }
    public List<ContractorTextImportStructure> RawContractors { get; set; }
    public bool SkipExistingContractors { get; set; }
  }
}
