/*
 * Holds process-wide status values in static properties, and every read or write is wrapped in a
 * lock on that value's own lock object. Threads can share flags, timestamps and a delay count
 * without locking the whole class, because holding one lock never blocks access to another value.
 * Each get or set holds the lock only for that one field access, so a caller's read-then-write
 * sequence is not atomic.
 */
using Reason.garraRen;
using Reason.rsEngine;
using System;
using System.Windows.Forms;

namespace AlraVia
{
    static partial class Program
    {

        /// <summary>
        /// Write-only: callers can set the value here, but this property offers no way to read it
        /// back.
        /// </summary>
        internal static bool IsWorkingBlock
        {
            set
            {
                lock (_IsWorkingBlockLock)
                {
                    _IsWorkingBlock = value;
                }
            }
        }


        internal static bool SoftwareUpdating
        {
            get
            {
                lock (_SoftwareUpdatingLock)
                {
                    return _SoftwareUpdating;
                }
            }
            set
            {
                lock (_SoftwareUpdatingLock)
                {
                    _SoftwareUpdating = value;
                }
            }
        }



        /// <summary>
        /// DateTime and long are 64-bit, and in a 32-bit process a plain read could see half of a
        /// concurrent write; the lock rules that out.
        /// </summary>
        internal static DateTime LastUpdateStatus
        {
            get
            {
                lock (_LastUpdateStatusLock)
                {
                    return _LastUpdateStatus;
                }
            }
            set
            {
                lock (_LastUpdateStatusLock)
                {
                    _LastUpdateStatus = value;
                }
            }
        }



        internal static SubscriptionManager.SubscriptionStatuses LastSubscriptionStatus
        {
            get
            {
                lock (_LastSubscriptionStatusLock)
                {
                    return _LastSubscriptionStatus;
                }
            }
            set
            {
                lock (_LastSubscriptionStatusLock)
                {
                    _LastSubscriptionStatus = value;
                }
            }
        }



        internal static DateTime LastSubscriptionUpdate
        {
            get
            {
                lock (_LastSubscriptionUpdateLock)
                {
                    return _LastSubscriptionUpdate;
                }
            }
            set
            {
                lock (_LastSubscriptionUpdateLock)
                {
                    _LastSubscriptionUpdate = value;
                }
            }
        }



        /// <summary>
        /// This uses the same locking as the timestamps, since an unlocked long read could be torn
        /// on 32-bit runtimes.
        /// </summary>
        internal static long DelayRTP
        {
            get
            {
                lock (_DelayRTPLock)
                {
                    return _DelayRTP;
                }
            }
            set
            {
                lock (_DelayRTPLock)
                {
                    _DelayRTP = value;
                }
            }
        }

    }

}
