/*
 * Bundles the companies and templates gathered for an import.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace RalmeVia.Module.PRPay17.Models
{
    public class ImportInfoModel
    {
        public List<CompanyModel> Companies { get; set; }
        public List<TemplateModel> Templates { get; set; }

        /// <summary>
        /// Both lists start empty rather than null, so callers can add items at once.
        /// </summary>
        public ImportInfoModel()
        {
            Companies = new List<CompanyModel>();
            Templates = new List<TemplateModel>();
        }
    }
}
