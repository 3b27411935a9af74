/*
 * Holds an installed license's account number, key, email, services list and the time of its last
 * effective validation.
 */
using RalmeVia.Licensing.Data.Enums;
using System;
using Raven.Imports.Newtonsoft.Json;
using Raven.Imports.Newtonsoft.Json.Converters;

namespace RalmeVia.Licensing.Data.Entities
{
    public class LicensedData
    {
        public string AccountNumber { get; set; }
        public string Key { get; set; }
        public string Email { get; set; }
        public string[] Services { get; set; }
        public DateTime? LastEffectiveValidation { get; set; }
    }
}
