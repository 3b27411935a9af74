/*
 * Holds the demo installation date, which is null until set.
 */
using System;

namespace RalmeVia.Licensing.Data.Entities
{
    public class DemoData
    {
        public DateTime? InstallationDate { get; set; }
    }
}
