/*
 * Certificate request that adds a form name, a specialist flag and a public IP to the base fields.
 */
namespace BrataLorServer.Models.V1.Requests.ETIE
{
    public class ETIECertificateRequest : BaseRequest
    {
        public string Form { get; set; }
        public bool IsSpecialist { get; set; }
        public string PublicIP { get; set; }
    }
}
