/*
 * Holds one 480.6B.1 return: the company, a total count kept as text, three form parts and the
 * contractor ids it covers.
 */
namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_6B1NewModel
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public string TotalCount { get; set; }
        public I480_6B1Part1Model Part1 { get; set; }
        public I480_6B1Part2Model Part2 { get; set; }
        public I480_6B1Part3Model Part3 { get; set; }
        public string[] ContractorsId { get; set; }
    }
}
