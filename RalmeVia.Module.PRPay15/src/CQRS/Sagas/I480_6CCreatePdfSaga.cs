/*
 * Holds the inputs for one saga request: a company id, a preview flag and an e-file confirmation
 * number. It has no logic; every value is just carried to whatever handles the request.
 */
using simplyCQRS;
using simplyCQRS.Saga;
using Raven.Client;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay15.CQRS.Queries;
using RalmeVia.Module.PRPay15.Mappings;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.Entities.Informatives;
using RalmeVia.Module.PRPay15.Infrastructure.Helpers;
using RalmeVia.Module.PRPay15.PdfMappings;
using RalmeVia.Module.PRPay15.Infrastructure.Utils;
using PdfEngine;
using RalmeVia.Config;
using Company = RalmeVia.Module.PRPay15.Data.Entities.Company;
using ICSharpCode.SharpZipLib.Zip;
using RalmeVia.Data;
using RalmeVia.Licensing.CQRS.Sagas;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
	public class I480_6CCreatePdfSaga : ISaga
	{
		public string CompanyId { get; set; }
		public bool Preview { get; set; }
		public string EFileConfirmationNumber { get; set; }
	}
}
