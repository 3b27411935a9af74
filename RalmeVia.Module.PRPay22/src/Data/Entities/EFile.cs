/*
 * Base entity for forms filed electronically. It stores the filing id, dates, status, rejection
 * reason and confirmation number, and derives two flags from EFileStatus. The XML payload is kept
 * encoded in a private field and decoded on each read.
 */
using System;
using BrataLorServer.Models.V1.Enums;
using RalmeVia.Data;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    /// <summary>
    /// If submitted by web
    /// </summary>
    public class EFile : RavenEntity
    {
        /// <summary>
        /// True for Pendiente, Recibido, Approved or Processing, or whenever ManuallySubmitted is
        /// set, whatever the status.
        /// </summary>
        public bool Submitted
        {
            get
            {
                return EFileStatus == EfileStatusType.Pendiente ||
                       EFileStatus == EfileStatusType.Recibido ||
                       EFileStatus == EfileStatusType.Approved ||
                       EFileStatus == EfileStatusType.Processing ||
                       ManuallySubmitted;
            }
        }

        /// <summary>
        /// Narrower than Submitted. It excludes Recibido and ignores ManuallySubmitted, so a
        /// Recibido filing counts as submitted but not waiting.
        /// </summary>
        public bool WaitingForResponse {
            get { return
                       EFileStatus == EfileStatusType.Pendiente ||
                       EFileStatus == EfileStatusType.Approved ||
                       EFileStatus == EfileStatusType.Processing;
            }
        }

        /// <summary>
        /// EFile Id
        /// </summary>
        public string EFileId { get; set; }

        /// <summary>
        /// SubmittedDate
        /// </summary>
        public DateTime? SubmittedDate { get; set; }

        /// <summary>
        /// EFileStatus
        /// </summary>
        public EfileStatusType EFileStatus { get; set; } 


        /// <summary>
        /// EFileRejectedReason
        /// </summary>
        public string  EFileRejectedReason { get; set; } 


        /// <summary>
        /// Confirmation number.
        /// </summary>
        public string ConfirmationNumber { get; set; }

        /// <summary>
        /// Manually Submitted
        /// </summary>
        public bool ManuallySubmitted { get; set; }

        /// <summary>
        /// Holds the payload in the form produced by ToBase64. XML decodes it with FromBase64 on
        /// every read.
        /// </summary>
        private string _xml;

        public string XML
        {
            get
            {
                // With nothing stored, the getter returns an empty string, never null.
                if (!string.IsNullOrEmpty(_xml))
                {
                    return _xml.FromBase64();
                }
                return string.Empty;
            }
            set {
                // Setting null or empty is ignored and keeps the previous payload, so XML cannot
                // be cleared through this setter.
                if (!string.IsNullOrEmpty(value))
                {
                    _xml = value.ToBase64();
                }
            }
        }
    }

    
}
