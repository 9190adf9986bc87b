/*
 * Receives error text for diagnostic logging.
 */
namespace MessageCenter
{
    public interface IDebugLogger
    {
        void LogError(string error);
    }
}
