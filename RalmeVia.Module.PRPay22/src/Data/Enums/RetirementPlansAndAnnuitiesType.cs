namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The residence category of a contractor paid from retirement plans and annuities.
    /// </summary>
    public enum RetirementPlansAndAnnuitiesType
    {
        Resident,
        NonresidentUSCitizen,
        NonresidentAlien
    }
}
