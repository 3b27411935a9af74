namespace RalmeVia.Module.PRPay22.Models.Preparer
{
    /// <summary>
    /// Summary of a preparer for lists. Name holds either a person's name or a business name.
    /// </summary>
    public class PreparerModel
    {
        public string Id { get; set; }

        /// <summary>
        /// The name depends on the preparer name
        /// it can be an individual or a business.
        /// </summary>
        public string Name { get; set; }

        public bool IsDefaultPreparer { get; set; }
    }
}
