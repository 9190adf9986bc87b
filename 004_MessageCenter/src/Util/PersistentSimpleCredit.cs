using System;

namespace MessageCenter.Util
{
    /// <summary>
    /// Rate limiting implementation. Uses the windows registry to store 
    /// and restore current state.
    /// </summary>
    internal class PersistentSimpleCredit
    {
        /// <summary>
        /// Synchronisation object for <see cref="Credit"/>
        /// and <see cref="ResetTimestamp"/>.
        /// </summary>
        private readonly object CreditLock;

        /// <summary>
        /// Credit available in the current time window.
        /// </summary>
        private int Credit;

        /// <summary>
        /// End timestamp of the current time window.
        /// </summary>
        private long ResetTimestamp;

        private readonly RegistryWrapper RegistryKey;

        private readonly string RegCreditValue;

        private readonly int RateLimit;

        private readonly long RateWindow;

        /// <summary>
        /// Contructor for <see cref="PersistentSimpleCredit"/>.
        /// </summary>
        /// <param name="registryKey">
        /// The registry key used to persist/restore the current credit state.
        /// </param>
        /// <param name="regCreditValue">
        /// The registry value which holds the persistent credit state.
        /// </param>
        /// <param name="rateLimit">
        /// The maximum allowed credit per time window, with a minimum
        /// value of <c>1</c> enforced.
        /// </param>
        /// <param name="rateWindow">
        /// The length of the sliding time window on which the credit
        /// rate limit on.  A <c>TimeSpan</c> of length 0 is treated as
        /// being equivalent to a length one one second (i.e., the
        /// minimum resulution).
        /// </param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public PersistentSimpleCredit(
            RegistryWrapper registryKey, string regCreditValue,
            int rateLimit, TimeSpan rateWindow)
        {
            CreditLock = new object();
            RegistryKey = registryKey;
            RegCreditValue = regCreditValue;
            RateLimit = Math.Max(1, rateLimit);
            // Fractions of a second are dropped, so 90.7 seconds becomes a window of 90 seconds
            // and anything under one second becomes 1.
            RateWindow = Math.Max(1L, (long)rateWindow.TotalSeconds);

            // Loading comes before restoring, so a saved window that has expired or is over the
            // limit is reset at once; with nothing saved, the zero end time makes the first
            // refresh grant full credit.
            LoadCreditState();
            RestoreCreditState();
        }

        /// <summary>
        /// Refresh the current credit state: a new time window starts with
        /// full credit when the current one has expired or the credit
        /// exceeds the rate limit.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void RestoreCreditState()
        {
            long now = NowTimestamp();

            // The lock is re-entrant, so this nested entry from Available and TakeOne does not
            // deadlock.
            lock (CreditLock)
            {
                // A stored credit above the limit, for example after the limit was lowered, is
                // discarded rather than honoured.
                if (now > ResetTimestamp || Credit > RateLimit)
                {
                    // The window restarts from the current time, not from the old end, so an idle
                    // gap never carries over unused credit.
                    Credit = RateLimit;
                    ResetTimestamp = now + RateWindow;
                }
            }
        }

        /// <summary>
        /// Check for availability of at least one credit.
        /// </summary>
        /// <returns>
        /// True if credit available.
        /// </returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool Available()
        {
            lock (CreditLock)
            {
                // Refreshing first means an expired window reports full credit even when nothing
                // has been taken since.
                RestoreCreditState();
                return (Credit > 0);
            }
        }

        /// <summary>
        /// Acquire <strong>one</strong> credit of the rate limit.
        /// </summary>
        /// <remarks>
        /// Other amounts than a single credit are currently not supported.
        /// </remarks>
        /// <returns>True if credit available.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool TakeOne()
        {
            lock (CreditLock)
            {
                RestoreCreditState();
                bool available = (Credit > 0);
                // A refused take leaves the credit at zero, so it never goes negative.
                Credit = (available) 
                    ? Credit - 1 : 0;

                // Each take is persisted straight away, so a restart cannot refill credit that was
                // already spent in this window.
                SaveCreditState(Credit, ResetTimestamp);
                return available;
            }
        }

        /// <summary>
        /// Return the current time stamp.
        /// </summary>
        /// <returns>The current timestamp.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private static long NowTimestamp()
        {
            // UTC keeps saved end times comparable across time zone and daylight saving changes.
            return DateTimeToTimestamp(DateTime.Now.ToUniversalTime());
        }

        /// <summary>
        /// Convert DateTime to Unix timestamp (resolution: seconds).
        /// </summary>
        /// <param name="dateTime">Arbitrary DateTime value.</param>
        /// <returns>The resulting Unix timestamp.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private static long DateTimeToTimestamp(DateTime dateTime)
        {
            DateTime unitEpoch = new DateTime(1970, 1, 1,
                    0, 0, 0, DateTimeKind.Utc);
            // Convert.ToInt64 rounds to the nearest second, so 10.6 seconds after the epoch
            // becomes 11.
            return Convert.ToInt64((dateTime - unitEpoch).TotalSeconds);
        }

        /// <summary>
        /// Restore the current credit state from the registry.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void LoadCreditState()
        {
            // The state is saved as two strings: the credit, then the window end in Unix seconds.
            string[] state = RegistryKey.TryGetMultiValue(RegCreditValue);
            // A missing, malformed or unparsable value leaves the fields untouched, so the
            // constructor's refresh starts a fresh window.
            if (state == null)
            {
                return;
            }

            if (state.Length != 2)
            {
                return;
            }

            int creditVal;
            if (!int.TryParse(state[0], out creditVal))
            {
                return;
            }

            long resetStampVal;
            if (!long.TryParse(state[1], out resetStampVal))
            {
                return;
            }

            // Both fields are assigned only after both parse, so a half-valid value never leaves a
            // mixed state.
            ResetTimestamp = resetStampVal;
            Credit = creditVal;
        }

        /// <summary>
        /// Save the current credit state in the Windows registry.
        /// </summary>
        /// <param name="credit">The current number of Credits.</param>
        /// <param name="resetTimestamp">The current rate limit timestamp.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void SaveCreditState(int credit, long resetTimestamp)
        {
            string[] stateValue = new string[] { 
                credit.ToString(), 
                resetTimestamp.ToString() 
            };

            RegistryKey.TrySetValue(RegCreditValue, stateValue);
        }
    }
}
