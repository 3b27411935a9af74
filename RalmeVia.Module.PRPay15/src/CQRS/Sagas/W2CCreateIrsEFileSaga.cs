/*
 * Carries the input for an IRS W-2C e-file request: the company, the e-file type and a
 * resubmission number.
 */
namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
	using RalmeVia.Module.PRPay15.Infrastructure.Helpers.W2;
	using RalmeVia.Module.PRPay15.Data.Enums;
	using RalmeVia.Module.PRPay15.Data.Entities;
	using RalmeVia.Module.PRPay15.Data.Reducers;
	using RalmeVia.Module.PRPay15.CQRS.Queries;
	using RalmeVia.Module.PRPay15.Models;
	using RalmeVia.Module.PRPay15.Data.FileStructure.Irs;

	using FileHelpers;

	using simplyCQRS;
	using simplyCQRS.Saga;
	using Raven.Client;
	using RalmeVia.Logging;

	/// <summary>
	/// A plain saga message with settable properties and no behaviour of its own.
	/// </summary>
	public class W2CCreateIrsEFileSaga : ISaga
	{
		public string CompanyId { get; set; }
		public W2EFileType EFileType { get; set; }
		public string ResubmitNumber { get; set; }
	}
}
