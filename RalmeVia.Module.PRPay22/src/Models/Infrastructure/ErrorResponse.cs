using System;

namespace RalmeVia.Module.PRPay22.Models.Infrastructure
{
    /// <summary>
    /// Represents an error
    /// </summary>
    public class ErrorResponse
    {
        /// <summary>
        /// The error message
        /// </summary>
        public string Error { get; set; }
        /// <summary>
        /// The exception, if one was thrown
        /// </summary>
        public string Exception { get; set; }
    }
}
