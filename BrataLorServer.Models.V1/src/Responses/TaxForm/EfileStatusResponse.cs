/*
 * Status lookup reply that maps each string key to an EfileStatus holding a status, a confirmation
 * number and rejection reasons.
 */
using System.Collections.Generic;
using BrataLorServer.Models.V1.Enums;

namespace BrataLorServer.Models.V1.Responses.TaxForm
{
    public class TaxFormEfileStatusResponse
    {
        /// <summary>
        /// Starts with an empty dictionary so callers can add entries without a null check,
        /// although the public setter can still replace it with null.
        /// </summary>
        public TaxFormEfileStatusResponse()
        {
            EfileStatus = new Dictionary<string, EfileStatus>();
        }

        public Dictionary<string, EfileStatus> EfileStatus { get; set; }
    }

    public class EfileStatus
    {
        public EfileStatusType Status { get; set; }

        public string ConfirmationNumber { get; set; }

        public string[] RejectedReasons { get; set; }
    }
}
