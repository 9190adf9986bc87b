namespace MessageCenter.Logs
{
    /// <summary>
    /// Represents a service registering with the message center.
    /// </summary>
    internal sealed class RegisterEvent : Event
    {

    }
}
