/*
 * Internal sealed exception that carries a message along with the inner exception that caused it.
 */
using System;

namespace MessageCenter
{
    [Serializable]
    internal sealed class MD5Exception : Exception
    {
        public MD5Exception(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
