/*
 * Holds the companies already found for an import, plus a DBF reader; the list starts empty so
 * callers can append directly.
 */
using System.Collections.Generic;
using DBFReader = RalmeVia.Utils.Dbase.DbfReader;

namespace RalmeVia.Module.PRPay22.Import
{
    public class ExistingCompanies
    {
        public ExistingCompanies() 
        {
               Existings = new List<ImportValidateCompany>();
        }

        public List<ImportValidateCompany> Existings { get; set; }
        public DBFReader Reader { get; set; }

    }
}
