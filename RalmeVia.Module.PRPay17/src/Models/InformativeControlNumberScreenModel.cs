/*
 * Pairs a form type with a list of serial number models for one screen.
 */
using RalmeVia.Module.PRPay17.Models.Business;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay17.Models
{
    public class InformativeControlNumberScreenModel
    {
        public List<SerialNumberModel> SerialNumbers { get; set; }
        public string FormType { get; set; }
    }
}
