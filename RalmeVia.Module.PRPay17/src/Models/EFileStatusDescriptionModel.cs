/*
 * Supplies fixed Spanish and English label tables for e-file status screens, keyed the same way in
 * both languages, so a caller picks one dictionary and looks up any key. The keys mix field
 * captions such as form, period and notes with status names. Several statuses share one label, so
 * users see fewer states than the code tracks.
 */
using System.Collections.Generic; 
using RalmeVia.CommonObjects;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Data.ToNano.SysFileSchemas;

namespace RalmeVia.Module.PRPay17.Models
{
    public class EFileStatusDescriptionModel
    {
        public EFileStatusDescriptionModel()
        {
            // Queued, Sent and InProcess all read as sent; Never_Queued and Printed both read as
            // not sent; DeQueued reads the same as Rejected. Collection initializers call Add, so
            // a repeated key here would throw when the model is constructed.
            this.Spanish = new Dictionary<string, string> { { "efileStatus", "Radicación Electrónica" },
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
            { "DeQueued","Rechazada"} };

            // English has the same sixteen keys as Spanish, though period is listed later; lookup
            // does not depend on that order, and a key missing from both throws
            // KeyNotFoundException through the indexer.
            this.English = new Dictionary<string, string> { { "efileStatus", "E-File Status" }, { "form", "Form" },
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
            { "DeQueued","Rejected"} };

        }

        /// <summary>
        /// Setters are public, so a caller may replace either table after construction.
        /// </summary>
        public Dictionary<string, string> Spanish { get; set; }
        public Dictionary<string, string> English { get; set; }
    }
}
