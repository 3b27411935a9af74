using System;

namespace RalmeVia.Utils.Exceptions
{
    /// <summary>
    /// Reports a required field left empty on a given import row; the base Message is not set.
    /// </summary>
    public class ImportMissingRequiredFieldException : Exception
    {
        //Summary: error field
        public string Field { get; set; }

        //Summary: error row number
        public int LineNumber { get; set; }

        //Summary: error message id
        public string CustomMessageId { get; set; }

        //Summary: constructor w/o customMessageId
        public ImportMissingRequiredFieldException (
            string field,
            int lineNumber
        ) {
            // CustomMessageId stays null with this overload, so callers must handle a missing id.
            Field = field;
            LineNumber = lineNumber;
        }

        //Summary: constructor w/ customMessageId
        public ImportMissingRequiredFieldException (
            string field,
            int lineNumber,
            string customMessageId
        ) {
            Field = field;
            LineNumber = lineNumber;
            CustomMessageId = customMessageId;
        }
    }
}
