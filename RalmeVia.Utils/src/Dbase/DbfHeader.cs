using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RalmeVia.Utils.Dbase
{
    public enum DbfFieldType
    {
        Character,
        Memo,
        Date,
        Numeric,
        Logical,
        Long,
        Unknown
    }

    /// <summary>
    /// Length and DecimalCount come from single header bytes, so each is 0 to 255.
    /// </summary>
    public class DbfField
    {
        [JsonConverter(typeof (StringEnumConverter))]
        public DbfFieldType Type { get; set; }

        public string Name { get; set; }
        public int Length { get; set; }
        public int DecimalCount { get; set; }
    }

    public class DbfHeader
    {
        public short LanguageDriverID { get; set; }
        public DateTime LastUpdate { get; set; }
        public int NumberOfRecords { get; set; }
        public int NumberOfBytesInHeader { get; set; }
        public ushort NumberOfBytesInRecord { get; set; }
        public bool IncompleteTransaction { get; set; }
        public bool ProductionMDX { get; set; }
        public string LanguageDriverName { get; set; }
        public List<DbfField> Fields { get; set; }

        /// <summary>
        /// Throws if Fields has not been set yet.
        /// </summary>
        public long NumberOfFields
        {
            get { return Fields.Count; }
        }
    }
}
