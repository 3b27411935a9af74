/*
 * Carries maskSSN as a report parameter, named by its property.
 */
namespace RalmeVia.Module.PRPay17.RdlBuilder
{
    public class MaskSSNParameter
    {
        public bool maskSSN { get; set; }
    }
}
