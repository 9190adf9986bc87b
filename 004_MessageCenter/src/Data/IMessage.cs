/*
 * Interfaces for messages that expose a one-byte type prefix or a sequence number.
 */
namespace MessageCenter.Data
{
    interface IMessage
    {
        byte GetTypePrefix();
    }

    interface ISequenceMessage
    {
        uint GetSequence();
    }
}
