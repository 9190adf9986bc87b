using System;

namespace MessageCenter {
	/*
	 * This class implements the heuristics for _when_ to attempt _another_
	 * subscribe attempt, after a subscription is dispatched. It does not take
	 * care of the Subscription instance per se, or how a subscription is
	 * generated. The model here is "notification," i.e. getting pinged, _not_
	 * establishment of TCP connection when a message goes out.
	 */
	internal sealed class Retry {
		private Random Rand = new Random();
		
		public int Attempts { get; private set; }
		public int MaxAttempts;
		
		internal bool Increment() {
			// Saturates at Int32.MaxValue so it cannot overflow.
			if (Attempts < Int32.MaxValue)
				Attempts++;
			// Returns true while attempts remain. A MaxAttempts of zero or less means unlimited.
			return (Attempts < MaxAttempts || !(MaxAttempts > 0));
		}

		/* Takes a value between MIN and MAX and applies its own exponent.
		 * If exponentiation overflows type, it always returns MAX. */
		internal int ExponentialMax(int min, int max) {
			if (max < min)
				throw new ArgumentOutOfRangeException("max");
			try {
				// For example, min 1000 after 3 attempts gives 8000, capped at max. Large attempt
				// counts overflow the multiplication and return max.
				return Math.Min(max, checked(min * (int) Math.Pow(2, Attempts)));
			} catch (OverflowException) {
				return max;
			}
		}
		
		/* Returns a random number between MIN and the exponential upper bound
		 * value between MIN and MAX given the number of attempts.
		 */
		internal int Exponential(int min, int max) {
			// Random.Next excludes the upper bound, so the result lies from min up to one below
			// the bound. When min equals the bound, min is returned.
			return Rand.Next(min, ExponentialMax(min, max));
		}
		
		internal int Exponential(RetryRange r) {
			return Exponential(r.Min, r.Max);
		}
		
		/*
		 * Resets the number of attempts, discarding the exponential count.
		 * Call this whenever the network goes through a significant event,
		 * such as coming back online.
		 */
		internal void Reset() {
			Attempts = 0;
		}
	}

	internal sealed class RetryRange {
		public int Min, Max;
	}
}
