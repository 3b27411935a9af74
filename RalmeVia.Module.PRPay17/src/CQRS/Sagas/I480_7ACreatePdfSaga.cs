using System;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
	public class I480_7ACreatePdfSaga : ISaga
	{
        /// <summary>
        /// Id of the company whose 480.7A records are printed.
        /// </summary>
        public String CompanyId { get; set; }
        public Boolean Preview { get; set; }
		public String EFileConfirmationNumber { get; set; }

		/// <summary>
		/// Is this an Address Window Envelope enabled company? If yes, attach an address page for
		/// contractors only.
		/// </summary>
		public Boolean HasAddressPage { get; internal set; }
	}
}
