/*
 * Holds the criteria for a search query sent through the simplyCQRS query interface: contractor
 * and company identifiers, several boolean switches, a document type, and show, sort and paging
 * settings. It holds no logic of its own.
 */
namespace RalmeVia.Module.PRPay25.CQRS.Queries
{
	using Raven.Abstractions.Commands;

	using RalmeVia.Module.PRPay25.Data.Entities;
	using RalmeVia.Module.PRPay25.Data.Entities.Contractors;
	using RalmeVia.Module.PRPay25.Data.Entities.Customers;
	using RalmeVia.Module.PRPay25.Data.Entities.Informatives;
	using RalmeVia.Module.PRPay25.Data.Entities.Search;
	using RalmeVia.Module.PRPay25.Data.Enums;
	using RalmeVia.Module.PRPay25.Models.I480;

	using simplyCQRS.Query;

	public class Informative4806C_SearchQuery : IQuery
	{
		public string ContractorId { get; set; }

		public string CompanyId { get; set; }

		/// <summary>
		/// Boolean switches default to false, so a new query that sets none of them leaves each
		/// option off.
		/// </summary>
		public bool OnlyFormsWithSerialNumber { get; set; }

		public bool OnlyFormsWithoutEFileConfirmationlNumber { get; set; }

		public bool FilterByEFileConfirmationId { get; set; }

		public string EFileConfirmationNumber { get; set; }

		/// <summary>
		/// DocumentType is an enum, so it always holds a value (its zero member by default) and
		/// cannot by itself express having no type; this flag sits beside it for that.
		/// </summary>
		public bool FilterByDocumentType { get; set; }

		public bool UntrackedCollection { get; set; }

		public DocumentType DocumentType { get; set; }

		public InformativeShowOptions ShowOptions { get; set; }

		public InformativeSortOptions SortOptions { get; set; }

		public InformativePagingModel PagingModel { get; set; }
	}
}
