/*
 * Describes a search over 4806C informatives as a simplyCQRS query, carrying owner identifiers,
 * boolean filter switches with their values, and display, sort and paging settings.
 */
using System;

using RalmeVia.Module.PRPay26.Data.Entities.Informatives;
using RalmeVia.Module.PRPay26.Data.Enums;
using RalmeVia.Module.PRPay26.Models.I480;

namespace RalmeVia.Module.PRPay26.CQRS.Queries
{
	public class Informative4806C_SearchQuery : simplyCQRS.Query.IQuery
	{
		public String ContractorId { get; set; }
		public String CompanyId { get; set; }
		public Boolean OnlyFormsWithSerialNumber { get; set; }

		public Boolean OnlyFormsWithoutEFileConfirmationlNumber { get; set; }

		public Boolean FilterByEFileConfirmationId { get; set; }

		/// <summary>
		/// Indica o código de confirmação do e-CAC
		/// </summary>
		public String EFileConfirmationNumber { get; set; }

		/// <summary>
		/// DocumentType is an enum, so it always holds a value, even its default when unset; this
		/// flag marks whether that value applies.
		/// </summary>
		public Boolean FilterByDocumentType { get; set; }

		public Boolean UntrackedCollection { get; set; }

		/// <summary>
		/// Indica o tipo de documento que deseja filtrar
		/// </summary>
		public DocumentType DocumentType { get; set; }

		/// <summary>
		/// These three option objects stay null unless the caller assigns them.
		/// </summary>
		public InformativeShowOptions ShowOptions { get; set; }
		public InformativeSortOptions SortOptions { get; set; }

		public InformativePagingModel PagingModel { get; set; }
	}
}
