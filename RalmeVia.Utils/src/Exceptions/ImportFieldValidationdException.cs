using System;

namespace RalmeVia.Utils.Exceptions
{
    /// <summary>
    /// Field, message and line number stay unset when only a message id is given.
    /// </summary>
    public class ImportFieldValidationdException : Exception
    {
        //Summary: error field
        public string Field { get; set; }

        //Summary: error message
        public string ValidationMessage { get; set; }

        //Summary: error row number
        public int LineNumber { get; set; }

        //Summary: errro message id
        public string CustomMessageId { get; set; }

        //Summary: constructor w/o customMessageId
        public ImportFieldValidationdException (
            string field,
            string validationMessage,
            int lineNumber
        ) {
            // The base Exception message is never set here, so Message keeps its default text;
            // callers should read ValidationMessage.
            Field = field;
            ValidationMessage = validationMessage;
            LineNumber = lineNumber;
        }

         //Summary: constructor w/ customMessageId
        public ImportFieldValidationdException (
            string field,
            string validationMessage,
            int lineNumber,
            string customMessageId
        ) {
            Field = field;
            ValidationMessage = validationMessage;
            LineNumber = lineNumber;
            CustomMessageId = customMessageId;
        }

         //Summary: constructor w/ customMessageId
        public ImportFieldValidationdException (
            string customMessageId
        ) {
            // Field and ValidationMessage stay null and LineNumber stays 0 with this overload.
            CustomMessageId = customMessageId;
        }
    }
}
