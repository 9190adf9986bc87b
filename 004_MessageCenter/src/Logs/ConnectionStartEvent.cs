/*
 * Declares a sealed event type that adds nothing to the Event base.
 */
namespace MessageCenter.Logs
{
    internal sealed class ConnectionStartEvent : Event
    {
    }
}
