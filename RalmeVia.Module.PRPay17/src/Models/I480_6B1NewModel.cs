namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// Same shape as the edit model, plus ContractorsId for adding to several contractors at once.
    /// </summary>
    public class I480_6B1NewModel
    {
        public string  Id { get; set; }
        public string CompanyId { get; set; }
        public I480_6B1Part1Model Part1 { get; set; }
        public I480_6B1Part2Model Part2 { get; set; }

        /// <summary>
        /// Use when the Add button is clicked in I480_6B1 screen
        /// and applying custom validation messages for multiple contractors.
        /// NOT [Required]
        /// </summary>
        public string[] ContractorsId { get; set; }
    }
}
