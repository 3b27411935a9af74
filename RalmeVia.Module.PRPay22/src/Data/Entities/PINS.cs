/*
 * Preparer identifiers and physical address kept on a Preparer; _94xPIN has a leading underscore
 * because a C# identifier cannot start with a digit.
 */
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class PINS
    {
        public Address PhysicalAddress { get; set; }
        public string RegistrationNo { get; set; }
        public string PTIN { get; set; }
        public string EFIN { get; set; }
        public string _94xPIN { get; set; }
        public string SSAPIN { get; set; }
        public string NameControl { get; set; }
        public PreferredMethodOfProblemNotification PreferredMethodOfProblemNotification { get; set; }
    }
}
