using System;
using System.Collections.Generic;

namespace RalmeVia.Utils.Exceptions
{
    /// <summary>
    /// RelatedRecords is stored as passed, so it may be null or shared with the caller.
    /// </summary>
    public class W2MissingDataException : Exception
    {
        public List<string> RelatedRecords { get; set; }
        
        public W2MissingDataException(List<string> relatedRecords, string message) : base(message)
        {
            RelatedRecords = relatedRecords;
        }
    }
}
