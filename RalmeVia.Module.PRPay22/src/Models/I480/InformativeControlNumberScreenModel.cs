/*
 * Pairs a form type string with its list of SerialNumberModel entries. The list is null until it
 * is assigned.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Models.Company;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class InformativeControlNumberScreenModel
    {
        public List<SerialNumberModel> SerialNumbers { get; set; }
        public string FormType { get; set; }
    }
}
