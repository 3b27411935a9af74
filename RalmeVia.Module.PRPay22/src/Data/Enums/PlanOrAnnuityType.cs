namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The kind of plan or annuity a 480.7C distribution comes from.
    /// </summary>
    public enum PlanOrAnnuityType
    {
        Governmental,
        Annuity,
        QualifiedPrivate,
        NonQualified,
        VariableAnnuity
    }
}
