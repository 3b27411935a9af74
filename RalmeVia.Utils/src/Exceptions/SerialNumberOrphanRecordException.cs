using System;

namespace RalmeVia.Utils.Exceptions
{
    /// <summary>
    /// FormType may be null when the caller does not name a form.
    /// </summary>
    public class SerialNumberOrphanRecordException : Exception
    {
        //Summary: form type
        public string FormType { get; set; }
        
        //Summary: constructor
        public SerialNumberOrphanRecordException(string message, string formType = null) : base(message)
        {
            FormType = formType;
        }
    }
}
