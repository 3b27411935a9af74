/*
 * Lists the companies and templates available for import; both lists start empty, so callers can
 * add items without null checks.
 */
namespace RalmeVia.Module.PRPay22.Models.ImportExport
{
	using Company;
	using Template;

	using System.Collections.Generic;

	public class ImportInfoModel
	{
		public List<CompanyModel> Companies { get; set; }
		public List<TemplateModel> Templates { get; set; }

		public ImportInfoModel()
		{
			this.Companies = new List<CompanyModel>();
			this.Templates = new List<TemplateModel>();
		}
	}
}
