// Stand-in for Microsoft.Reporting.WebForms (ReportViewer; no registry serves it): a report parameter, a name and its values.
using System.Collections.Generic;

namespace Microsoft.Reporting.WebForms
{
    public class ReportParameter
    {
        public ReportParameter()
        {
            Values = new List<string>();
        }

        public string Name { get; set; }

        public List<string> Values { get; private set; }
    }
}
