/*
 * Records event strings and flushes them, with an async flag passed on each call.
 */
namespace MessageCenter
{
    public interface ILogger
    {
        void Log(string @event, bool @async);
        void Flush(bool @async);
    }
}
