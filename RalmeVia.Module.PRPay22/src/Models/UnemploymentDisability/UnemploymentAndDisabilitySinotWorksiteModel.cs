/*
 * One worksite row: business name, description, address, three whole-number monthly counts, the
 * quarter's decimal wages and a checked flag.
 */
namespace RalmeVia.Module.PRPay22.Models.UnemploymentDisability
{
    public class UnemploymentAndDisabilitySinotWorksiteModel
    {
        public string BusinessName { get; set; }

        public string WorksiteDescription { get; set; }

        public string PhysicalAddress { get; set; }

        public int Month1 { get; set; }

        public int Month2 { get; set; }

        public int Month3 { get; set; }

        public decimal QuarterlyWagesOfWorksite { get; set; }

        public bool Checked { get; set; }
    }
}
