namespace MessageCenter.Data
{
    /// <summary>
    /// Message kind codes stored as bytes, the same width as the prefix that IMessage.GetTypePrefix
    /// returns.
    /// </summary>
    enum TypePrefix : byte
    {
        Subscribe = 0x01,
        SubscribeNak = 0x02,
        Subscription = 0x03,
        SubscriptionReadable = 0x14,
        SubscriptionRead = 0x15,
        SubscriptionMessage = 0x16,
        SubscriptionAck = 0x17,
        SubscriptionEnd = 0x18,
        Message = 0x1e
    }
}
