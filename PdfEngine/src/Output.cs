/*
 * Carries a generated PDF's bytes and, when requested, its mapping report.
 */
namespace PdfEngine
{
    public class Output
    {
        public byte[] PdfData { get; set; }

        public MapResults MappingResults { get; set; }
    }
}
