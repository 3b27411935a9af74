using System;

namespace RalmeVia.Logging
{
    public enum HubType
    {
        General = 0,
        Import = 1,
        Export = 2,
        Update = 3,
        UpdatePercentage = 4,
        UpdateComplete = 5,
        Restore = 6,
        W2 = 7,
        Informatives = 8
    }

    public class HubMessage
    {
        public HubType Type { get; set; }
        public string Hub { get { return Enum.GetName(typeof(HubType), this.Type); } }
        public string Message { get; set; }
        public string[] Parameters { get; set; }
    }
}
