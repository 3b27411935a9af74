using System;

namespace RalmeVia.Utils.Exceptions
{
    /// <summary>
    /// Params holds values for the message text and may be null when none are passed.
    /// </summary>
    public class SerialNumberRangeInvalidException : Exception
    {
        public string[] Params { get; set; }

        public SerialNumberRangeInvalidException(
            string message, 
            string[] @params = null
        ) : base(message) {
            Params = @params;
        }
    }
}
