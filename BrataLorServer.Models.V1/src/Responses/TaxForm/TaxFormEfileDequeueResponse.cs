/*
 * Carries only whether the dequeue succeeded.
 */
namespace BrataLorServer.Models.V1.Responses.TaxForm
{
    public class TaxFormEfileDequeueResponse
    {
        public bool Success { get; set; }
    }
}
