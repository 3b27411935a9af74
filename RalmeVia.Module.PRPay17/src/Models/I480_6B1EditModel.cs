using System;

namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// Model for the Edit several contractors screen
    /// </summary>
    public class I480_6B1EditModel
    {
        /// <summary>
        /// Edit mode carries one record, with CreatedOn kept so it can be shown.
        /// </summary>
        public string Id { get; set; }

        public string CompanyId { get; set; }

        public I480_6B1Part1Model Part1 { get; set; }

        public I480_6B1Part2Model Part2 { get; set; }

        public DateTime CreatedOn { get; set; }
    }
}
