/*
 * Carries one block of report data plus the names that bind it to a report.
 */
using System;

namespace ReportEngine
{
    public class DataSource
    {
        private string _name;

        public object Data { get; set; }

        public string DataSourceName { get; set; }

        public string DataSetName { get; set; }

        public string Name
        {
            get
            {
                // A null or empty _name falls back to DataSetName.
                if (!String.IsNullOrEmpty(_name)) return _name;

                return DataSetName;
            }
            set { _name = value; }
        }
    }
}
