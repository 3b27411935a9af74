/*
 * Print request plus a string-to-string dictionary of extra data, which is null unless assigned.
 */
using System.Collections.Generic;

namespace BrataLorServer.Models.V1.Requests.TaxForm
{
    public class TaxFormEfileSendRequest : TaxFormPrintRequest
    {
        public Dictionary<string, string> AdditionalData { get; set; }
    }
}
