using System;
using System.Transactions;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay24.Data.Enums;
using RalmeVia.Logging;
using NLog;


namespace RalmeVia.Module.PRPay24.CQRS.Sagas.W2.CreateEfile
{
	/// <summary>
	/// Saga for W-2 IRS Efile generation
	/// </summary>
	public class W2CCreateIrsEFileSaga : ISaga
	{
		/// <summary>
		/// Company ID
		/// </summary>
		public string CompanyId { get; set; }

		/// <summary>
		/// EFile Type
		/// </summary>
		public W2EFileType EFileType { get; set; }

		/// <summary>
		/// Resubmit Number
		/// </summary>
		public string ResubmitNumber { get; set; }
	}
}
