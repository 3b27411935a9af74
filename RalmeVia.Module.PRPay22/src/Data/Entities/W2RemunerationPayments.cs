/*
 * Kinds of remuneration reported on a W2, as independent flags plus free-text Others,
 * OthersSelection, EIN and HoursWorked.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class W2RemunerationPayments
    {
        public bool ServicesRenderedQualifiedPhysicianAct142017 { get; set; }
        public bool DomesticServices { get; set; }
        public bool ServicesRenderedInAgriculturalLabor { get; set; }
        public bool ServicesRenderedByMinisterOrMemberOfReligiousOrder { get; set; }
        public bool HealthProfessionalsUnderCC2001 { get; set; }
        public bool DirectEmployment { get; set; }
        /// <summary>
        /// Nothing here limits how many flags can be true at once.
        /// </summary>
        public string Others { get; set; }

        public string OthersSelection { get; set; }
        public string EIN { get; set; }
        /// <summary>
        /// A string, so no numeric check applies.
        /// </summary>
        public string HoursWorked { get; set; }
    }
}
