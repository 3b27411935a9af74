using System;
using System.Collections.Generic;

namespace RalmeVia.Utils.Dbase
{
    /// <summary>
    /// One record of a DBF file: each field's converted value by field name (any case).
    /// </summary>
    public class DbfData
    {
        public DbfData()
        {
            Fields = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        public Dictionary<string, object> Fields { get; set; }
    }
}
