/*
 * Carries one page of search output: a list of Informative4806B records and two integer counts,
 * shaped to the generic informative search result interface. It holds no logic, and each property
 * is a plain settable value.
 */
namespace RalmeVia.Module.PRPay25.CQRS.Queries
{
	using System.Collections.Generic;

	using Raven.Abstractions.Commands;

	using RalmeVia.Module.PRPay25.Data.Entities;
	using RalmeVia.Module.PRPay25.Data.Entities.Contractors;
	using RalmeVia.Module.PRPay25.Data.Entities.Customers;
	using RalmeVia.Module.PRPay25.Data.Entities.Informatives;
	using RalmeVia.Module.PRPay25.Data.Entities.Search;
	using RalmeVia.Module.PRPay25.Data.Enums;
	using RalmeVia.Module.PRPay25.Models.I480;

	using simplyCQRS.Query;
  using Raven.Client.Linq;

  public class Informative4806B_SearchQueryResult : IInformativeSearchQueryResult<Informative4806B>
  {
    public int Total { get; set; }

    public int Skipped { get; set; }

    /// <summary>
    /// Defaults to null until assigned, so a reader should not assume an empty list.
    /// </summary>
    public List<Informative4806B> Informative480 { get; set; }
  }
}
