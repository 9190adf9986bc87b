using MessageCenter.Data;

namespace MessageCenter
{
    /// <summary>
    /// Models a process that needs to be notified of incoming data for its subscriptions.
    /// </summary>
    interface IConsumer
    {
        /// <summary>
        /// The members here match the TypePrefix codes SubscribeNak, Subscription,
        /// SubscriptionReadable, SubscriptionMessage and SubscriptionEnd.
        /// </summary>
        void ReceiveSubscribeNak(SubscribeNak nak);
        void ReceiveSubscription(Data.Subscription ack);
        void ReceiveSubscriptionReadable(uint subscriptionID, Data.Subscription.ReadableState state);
        void ReceiveSubscriptionMessage(uint subscriptionID, Message msg, bool highPriority, string hash);
        void ReceiveSubscriptionEnd(uint subscriptionID, Data.Subscription.ReadableState state);
    }
}
