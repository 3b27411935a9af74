/*
 * Extends the send request, and through it the print and base fields, with a record ID, a
 * confirmation number and date, and validation messages.
 */
using System;
using System.Collections.Generic;

namespace BrataLorServer.Models.V1.Requests.TaxForm
{
    public class TaxFormEfileSaveRequest : TaxFormEfileSendRequest
    {
        public string Id { get; set; }
        public string ConfirmationNumber { get; set; }
        /// <summary>
        /// An unset value holds DateTime.MinValue rather than null, because DateTime is a value
        /// type.
        /// </summary>
        public DateTime ConfirmationDate { get; set; }

        public List<string> ValidationMessages { get; set; }
    }
}
