/*
 * Holds the state of a saga that creates a W2 e-file: the company, the e-file type and a resubmit
 * number, all settable properties.
 */
using FluentValidation;
using RalmeVia.Module.PRPay22.Data.Enums;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay22.Data;
using System.Xml.Serialization;


namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.CreateEfile
{
	public class W2CreateEFileSaga : ISaga
	{
		public string CompanyId { get; set; }
		#region Property

		public W2EFileType EFileType { get; set; }
		
        public string ResubmitNumber { get; set; }
		#endregion

	}
}
