/*
 * Defines the categories a log message can be tagged with and the message shape that Logger
 * broadcasts to SignalR clients. Hub gives the category's name so clients can filter on it.
 */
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
        Informatives = 8,
        AdminImport = 9,
        All = 10,
        BatchPaymentFile = 11,
        BatchProgress = 12,
        Console = 13,
        Detail = 14,
        Event = 15,
        Forms = 16,
        Forms_PR_Txt_File = 17,
        Group = 18,
        Hide = 19,
        InformativeBatch = 20,
        InformativeSignals = 21,
        InformativesReturns = 22,
        LeftRed = 23,
        Log = 24,
        LogServerAndFileAndConsole = 25,
        Message = 26,
        None = 27,
        Notification = 28,
        PDF = 29,
        Print = 30,
        ProcessBar = 31,
        Progress = 32,
        PRPay17 = 33,
        Secondary = 34,
        Show = 35,
        System = 36,
        Toaster = 37,
        UI = 38,
        W2Print = 39,
        Web = 40
    }

    public class HubMessage
    {
        public HubType Type { get; set; }
        /// <summary>
        /// This is computed from Type on every read, not stored. Enum.GetName returns null when
        /// Type holds a value outside the enum, such as (HubType)99.
        /// </summary>
        public string Hub { get { return Enum.GetName(typeof(HubType), this.Type); } }
        public string Message { get; set; }
        /// <summary>
        /// Only Logger's Info overload that takes a HubType fills this. Every other message leaves
        /// it null.
        /// </summary>
        public string[] Parameters { get; set; }
    }
}
