/*
 * Carries an error message and the exception text back to the caller, both as plain strings.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models.Infrastructure
{
    public class ErrorResponse
    {
        public String Error { get; set; }
        public String Exception { get; set; }
    }
}
