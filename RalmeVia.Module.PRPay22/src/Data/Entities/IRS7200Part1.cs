namespace RalmeVia.Module.PRPay22.Data.Entities
{
    /// <summary>
    /// Form 7200 Part 1: the return filed (A: "941-PR", "943-PR" or "944-SP"), whether the
    /// business is new (B: 1 yes, 0 no), its lines C to H.
    /// </summary>
    public class IRS7200Part1
    {
        public string LineA { get; set; }
        public int LineB { get; set; }
        public decimal LineC { get; set; }
        public string LineD { get; set; }
        public int LineE { get; set; }
        public int LineF { get; set; }
        public int LineG { get; set; }
        public bool LineH { get; set; }
    }
}
