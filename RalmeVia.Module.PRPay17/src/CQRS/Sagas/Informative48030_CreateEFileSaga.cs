/*
 * Holds the inputs for an e-file creation saga: company, batch, resubmit flag, file and record
 * types, and document type.
 */
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
	public class Informative48030_CreateEFileSaga : ISaga
	{
		public string CompanyId { get; set; }
		public bool Resubmit { get; set; }
		public string BatchId { get; set; }
		public string FileType { get; set; }
		public string RecordType { get; set; }
		public DocumentType DocumentType { get; set; }
	}
}
