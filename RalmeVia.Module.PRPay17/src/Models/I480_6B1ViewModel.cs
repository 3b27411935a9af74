/*
 * Joins I480_6B1 parts 1 and 2 into one record, keyed by string Id and CompanyId, with the ids of
 * the contractors it covers.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.ValueObjects;

namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_6B1ViewModel
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public I480_6B1Part1ViewModel Part1 { get; set; }
        public I480_6B1Part2ViewModel Part2 { get; set; }
        public string[] ContractorsId { get; set; }
    }
}
