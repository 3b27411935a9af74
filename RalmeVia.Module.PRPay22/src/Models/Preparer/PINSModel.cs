using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Models.Preparer
{
    /// <summary>
    /// Preparer identifiers. The physical address is not created here and starts null.
    /// </summary>
    public class PINSModel
    {
        public AddressModel PhysicalAddress { get; set; }

        /// <summary>
        /// The only one that exists on networkFactor
        /// </summary>
        public string RegistrationNo { get; set; }

        public string PTIN { get; set; }

        public string EFIN { get; set; }

        public string _94xPIN { get; set; }

        /// <summary>
        /// Name control for the SSA
        /// </summary>
        public string NameControl { get; set; }

        public string SSAPIN { get; set; }

        public PreferredMethodOfProblemNotification PreferredMethodOfProblemNotification { get; set; }
    }
}
