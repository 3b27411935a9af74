/*
 * Holds a company id, e-file type and resubmit number as settable properties of an ISaga type.
 */
using System;
using RalmeVia.Module.PRPay19.Data.Enums;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay19.CQRS.Sagas {
	public class W2CCreateIrsEFileSaga : ISaga {
		// parameters
		public string CompanyId { get; set; }
		public W2EFileType EFileType { get; set; }

		/// <summary>
		/// Stays null until set, and nothing here checks its format.
		/// </summary>
		public String ResubmitNumber { get; set; }
	}
}
