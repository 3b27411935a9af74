/*
 * Adds no members, so it has the same shape as TaxFormEfileSendResponse.
 */
namespace BrataLorServer.Models.V1.Responses.TaxForm
{
    public class TaxFormEfileSaveResponse : TaxFormEfileSendResponse
    {
    }
}
