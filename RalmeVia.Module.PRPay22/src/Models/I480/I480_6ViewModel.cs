namespace RalmeVia.Module.PRPay22.Models.I480
{
    /// <summary>
    /// A 480.6 form on the screen, holding the form it shows.
    /// </summary>
    public class I480_6ViewModel
    {
        public I480_6SPViewModel Informative { get; set; }
    }
}
