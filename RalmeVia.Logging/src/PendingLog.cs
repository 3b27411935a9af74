/*
 * Id and message of a log queued for a later save through ILogStore.
 */
namespace RalmeVia.Logging
{
    public class PendingLog
    {
        public string Id { get; set; }
        public string Message { get; set; }
    }
}
