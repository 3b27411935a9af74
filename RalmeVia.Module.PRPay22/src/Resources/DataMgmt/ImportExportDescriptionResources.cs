namespace RalmeVia.Module.PRPay22.Resources.DataMgmt
{
    /// <summary>
    /// Texts of the import and export progress messages; the callers send the key (its name) to the
    /// client, which shows the text in the user's language.
    /// </summary>
    public static class ImportExportDescriptionResources
    {
        public static string UI_DataMgmt_Import_Message_CheckingExistingContractors
        {
            get { return "Checking existing contractors..."; }
        }

        public static string UI_DataMgmt_Import_Message_ValidatingPayments
        {
            get { return "Validating payments..."; }
        }

        public static string UI_DataMgmt_Import_Message_EligiblePaymentsFound
        {
            get { return "{0} eligible payments found."; }
        }

        public static string UI_DataMgmt_Restore_Message_WaitingForIndexes
        {
            get { return "Waiting for indexes..."; }
        }
    }
}
