using FluentValidation;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.ReadModel.W2;
using RalmeVia.Utils.Encryption;
using simplyCQRS;
using simplyCQRS.Exceptions;
using simplyCQRS.Saga;
using RalmeVia.Data.Indexes;
using RalmeVia.Module.PRPay22.Data.ReadModel.EFileConfiguration;
using RalmeVia.Module.PRPay22.CQRS.Queries.Company.SearchCompanies;
using RalmeVia.Module.PRPay22.CQRS.Queries.Company.FindCompany;
using RalmeVia.Module.PRPay22.Data.ReadModel.Company;
using RalmeVia.Module.PRPay22.CQRS.Commands.Company.MarkEmailClaimCompanyAsVerified;
using RalmeVia.Module.PRPay22.Data.ReadModel.Common;
using RalmeVia.Data.Models;
using RalmeVia.Module.PRPay22.Services.Data;
using RalmeVia.Module.PRPay22.Data.Entities.Common;
using RalmeVia.Module.PRPay22.CQRS.TransactionCommands.W2.W2Efile;
using RalmeVia.Module.PRPay22.CQRS.TransactionCommands.W2;
using RalmeVia.Module.PRPay22.Data;
using RalmeVia.Module.PRPay22.Data.ReadModel.Report;
using RalmeVia.Utils.XmlHelpers;
using RalmeVia.Module.PRPay22.Data.EFile;
using System.Xml.Serialization;
using RalmeVia.Module.PRPay22.Services;
using RalmeVia.Module.PRPay22.CQRS.Queries.W2.GetInformationReturnReceipt;


namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.CreateEfile
{
	/// <summary>
	/// Saga state for creating a W-2 e-file for one company. It holds only the company, the filing
	/// type and the resubmission number, so this state alone identifies which filing is requested.
	/// </summary>
	public class W2CreateEFileSaga : ISaga
	{
		public string CompanyId { get; set; }
		#region Property

		/// <summary>
		/// Kind of e-file to produce, taken from the W2EFileType enum.
		/// </summary>
		public W2EFileType EFileType { get; set; }
		
        /// <summary>
        /// Resubmission number used when an earlier filing is being corrected; kept as a string.
        /// </summary>
        public string ResubmitNumber { get; set; }
		#endregion

	}
}
