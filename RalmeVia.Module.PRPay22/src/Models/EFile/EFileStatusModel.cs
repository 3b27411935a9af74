/*
 * Models for e-file status reporting and submission: a flat report row that mixes form status with
 * company contact details, a bilingual label table, and a submit result carrying an error flag,
 * message and XML. EFileStatusDescriptionModel maps the same sixteen keys to Spanish and English
 * text, covering both column headings and raw status codes, so a status string becomes a display
 * label by direct lookup in either language.
 */
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.EFile
{
	public class EFileStatusReportModel
	{
		//Form
		public string Form { get; set; }
		public string Period { get; set; }
		public string Status { get; set; }
		public string Notes { get; set; }

		//company
		public string CompanyName { get; set; }
		public string EIN { get; set; }
		public string AddressLine1 { get; set; }
		public string AddressLine2 { get; set; }
		public string City { get; set; }
		public string State { get; set; }
		public string ZipCode { get; set; }
		public string Phone { get; set; }

		
	}

	public class EFileStatusDescriptionModel
	{
		public EFileStatusDescriptionModel()
		{
			// Several raw statuses share one label: Queued, Sent and InProcess all read Sent
			// (Enviada), Never_Queued and Printed read Not submitted, and DeQueued reads Rejected.
			// Lookups use the default case-sensitive comparer, so queued does not match Queued.
			Spanish = new Dictionary<string, string>()
			{
				{ "efileStatus", "Radicación Electrónica" },
				{ "form", "Forma" },
				{ "period", "Período" },
				{ "status", "Estado" },
				{ "notes", "Notas" },
				{ "Queued", "Enviada" },
				{ "Sent", "Enviada" },
				{ "InProcess", "Enviada" },
				{ "Rejected", "Rechazada" },
				{ "Completed", "Aceptada" },
				{ "reason", "Razón" },
				{ "confirmation_number", "Número de confirmación" },
				{ "Never_Queued", "No enviada" },
				{ "Printed", "No enviada" },
				{ "Manual", "Manual" },
				{ "DeQueued", "Rechazada" }
			};

			English = new Dictionary<string, string>()
			{
				{ "efileStatus", "E-File Status" },
				{ "form", "Form" },
				{ "status", "Status" },
				{ "notes", "Notes" },
				{ "Queued", "Sent" },
				{ "Sent", "Sent" },
				{ "InProcess", "Sent" },
				{ "Rejected", "Rejected" },
				{ "Completed", "Accepted" },
				{ "reason", "Reason" },
				{ "confirmation_number", "Confirmation Number" },
				{ "Never_Queued", "Not submitted" },
				{ "Printed", "Not submitted" },
				{ "period", "Period" },
				{ "Manual", "Manual" },
				{ "DeQueued", "Rejected" }
			};
		}

		public Dictionary<string, string> Spanish { get; set; }

		public Dictionary<string, string> English { get; set; }
	}

	public class EFileSubmitModel
	{
		public bool Error { get; set; }
		public string ErrorMessage { get; set; }
		public string Xml { get; set; }
	}
}
