using System;

namespace RalmeVia.Utils.Exceptions
{
    /// <summary>
    /// Carries only a message id; the base Message is left at its default, so callers should read
    /// CustomMessageId.
    /// </summary>
    public class ImportValidationException : Exception
    {
        public string CustomMessageId { get; set; }

        public ImportValidationException(string customMessageId)
        {
            CustomMessageId = customMessageId;
        }
    }
}
