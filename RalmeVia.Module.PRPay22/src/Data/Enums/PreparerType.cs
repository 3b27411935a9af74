namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// Whether a return preparer is a person (a self-employed preparer) or a firm.
    /// </summary>
    public enum PreparerType
    {
        SelfEmployed,
        Company,
        // The 499R-1B form names a preparer by person (complete name) when Self.
        Self,
        // EFileCommon's 480.5 record marks a specialist as self-employed when the preparer is a User.
        User,
        // The 480.x e-file handlers name the person and specialist preparers by these names.
        NaturalPerson,
        Specialist,
        Individual,
        Person,
        CPA,
        SeEmployee
    }
}
