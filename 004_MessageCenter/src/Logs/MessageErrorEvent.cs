/*
 * Declares a sealed MessageEvent subtype that adds no members of its own.
 */
namespace MessageCenter.Logs
{
    internal sealed class MessageErrorEvent : MessageEvent
    {
    }
}
