namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// Company information model. This can be subscriber or partner company
    /// </summary>
    public class CompanyModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string EIN { get; set; }
        /// <summary>
        /// Inactive companies stay in the model rather than being removed.
        /// </summary>
        public bool IsInactive { get; set; }
    }
}
