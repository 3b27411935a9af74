namespace RalmeVia.Logging
{
    /// <summary>
    /// The message keys the import sagas log; the client translates each key.
    /// </summary>
    public static class LoggingLookup
    {
        public const string UI_DataMgmt_Restore_Message_WaitingForIndexes = "UI_DataMgmt_Restore_Message_WaitingForIndexes";
        public const string UI_DataMgmt_Import_Message_CheckingExistingCompanies = "UI_DataMgmt_Import_Message_CheckingExistingCompanies";
        public const string UI_DataMgmt_Import_Message_CheckingExistingContractors = "UI_DataMgmt_Import_Message_CheckingExistingContractors";
        public const string UI_DataMgmt_Import_Message_Importing = "UI_DataMgmt_Import_Message_Importing";
    }
}
