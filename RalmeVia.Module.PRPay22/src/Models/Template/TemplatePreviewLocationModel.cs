/*
 * Carries the single location string of a template preview.
 */
namespace RalmeVia.Module.PRPay22.Models.Template
{
    public class TemplatePreviewLocationModel
    {
        public string Location { get; set; }
    }
}
