namespace RalmeVia.Module.PRPay22.Data.Entities
{
    /// <summary>
    /// Form 7200, the advance of the employment tax credits for a quarter: the company as on its
    /// 941, the third-party payer, Part 1 (the return it files and its employees) and Part 2 (the
    /// credits and the advance asked for).
    /// </summary>
    public class IRS7200
    {
        public string ConfirmationNumber { get; set; }
        public int Quarter { get; set; }
        public IRS941CompanyInfo CompanyInformation { get; set; }
        public string Province { get; set; }
        public bool ThirdPartyPayer { get; set; }
        public string ThirdPartyPayerName { get; set; }
        public string ThirdPartyPayerEIN { get; set; }
        public IRS7200Part1 Part1 { get; set; }
        public IRS7200Part2 Part2 { get; set; }
    }
}
