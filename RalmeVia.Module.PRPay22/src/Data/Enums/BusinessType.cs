namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The kind of payer a company's Hacienda quarter information names (CompanyTypeId); the
    /// desktop import stores individual 1, partnership 2, private 3 and public corporation 4.
    /// </summary>
    public enum BusinessType
    {
        Individual = 1,
        SharedBusiness,
        PrivateCorporation,
        PublicCorporation,
        GovernmentOfThePuertoRico,
        GovernmentOfOtherState,
        GovernmentOfPRMunicipios,
        Others
    }
}
