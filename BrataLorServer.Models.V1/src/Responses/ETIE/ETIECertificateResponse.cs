/*
 * Certificate reply with software and vendor identifiers, a vendor password, certificate text, an
 * enabled flag and a URL; Enabled is false when unset.
 */
namespace BrataLorServer.Models.V1.Responses.ETIE
{
    public class ETIECertificateResponse
    {
        public string SoftwareId { get; set; }
        public string SoftwareVendorId { get; set; }
        public string SoftwareVendorPassword { get; set; }
        public string SoftwareCertificate { get; set; }
        public bool Enabled { get; set; }
        public string Url { get; set; }
    }
}
