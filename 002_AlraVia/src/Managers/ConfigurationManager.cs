/*
 * Keeps process-wide settings (license mode and feature flags) in static fields, each read and
 * written under one shared lock. Other code reads them through properties and through small
 * accessor methods, some of which just forward to a property. CollectParameters builds a
 * string-to-string map from the program version, several flags and stored settings, then adds any
 * extra entries under a common key prefix.
 */
using System;
using System.Collections.Generic;
using Reason;

namespace AlraVia.Managers {
	internal partial class ConfigurationManager {
		/// <summary>
		/// Every property and accessor below locks this one object, so a value written on one
		/// thread is visible to the next read on any other thread.
		/// </summary>
		private static readonly object ConfigurationLock = new object();

		/// <summary>
		/// Until something assigns it, the mode is RemovalTrial, which is 3 in LicenseModes.
		/// </summary>
		private static LicenseModes _LicenseMode = LicenseModes.RemovalTrial;

		/// <summary>
		/// Among these flags, only messaging, languages and pre-uninstall start as true; every
		/// other flag starts false.
		/// </summary>
		private static bool _EnableQuiteMode = false;

		private static bool _EnableTFN = false;

		private static bool _EnableMessaging = true;

		private static bool _EnableBrowserReset = false;

		private static bool _EnableLanguages = true;

		private static bool _EnableRTPSupplement = false;

		private static bool _EnableRegisterUser = false;

		private static bool _EnablePreUninstall = true;

		private static bool _EnableSilentUnchecky = false;

		private static bool _EnableWLExpiredDetection = false;

		/// <summary>
		/// Nothing in this file assigns this field or _ShowTurkeyLook after initialization, so
		/// isOOBEEnabled and showTurkeyLook return false here.
		/// </summary>
		private static bool _EnableOOBE = false;

		private static bool _ShowTurkeyLook = false;

		private static bool _AdvancedProtection = false;

		private static bool _SilentMode = false;

		private static bool _AutoRemoval = false;


		/// <summary>
		/// Each get or set is atomic on its own, but reading a value and then writing it back takes
		/// two separate locks, so another thread can write in between.
		/// </summary>
		internal static LicenseModes LicenseMode {
			get {
				lock (ConfigurationLock) {
					return _LicenseMode;
				}
			}
			set {
				lock (ConfigurationLock) {
					_LicenseMode = value;
				}
			}
		}

		internal static bool EnableQuiteMode {
			get {
				lock (ConfigurationLock) {
					return _EnableQuiteMode;
				}
			}
			set {
				lock (ConfigurationLock) {
					_EnableQuiteMode = value;
				}
			}
		}

		internal static bool EnableTFN {
			get {
				lock (ConfigurationLock) {
					return _EnableTFN;
				}
			}
			set {
				lock (ConfigurationLock) {
					_EnableTFN = value;
				}
			}
		}

		internal static bool EnableMessaging {
			get {
				lock (ConfigurationLock) {
					return _EnableMessaging;
				}
			}
			set {
				lock (ConfigurationLock) {
					_EnableMessaging = value;
				}
			}
		}

		internal static bool EnableBrowserReset {
			get {
				lock (ConfigurationLock) {
					return _EnableBrowserReset;
				}
			}
			set {
				lock (ConfigurationLock) {
					_EnableBrowserReset = value;
				}
			}
		}

		internal static bool EnableLanguages {
			get {
				lock (ConfigurationLock) {
					return _EnableLanguages;
				}
			}
			set {
				lock (ConfigurationLock) {
					_EnableLanguages = value;
				}
			}
		}

		internal static bool EnableRTPSupplement {
			get {
				lock (ConfigurationLock) {
					return _EnableRTPSupplement;
				}
			}
			set {
				lock (ConfigurationLock) {
					_EnableRTPSupplement = value;
				}
			}
		}

		internal static bool EnableRegisterUser {
			get {
				lock (ConfigurationLock) {
					return _EnableRegisterUser;
				}
			}
			set {
				lock (ConfigurationLock) {
					_EnableRegisterUser = value;
				}
			}
		}

		internal static bool EnablePreUninstall {
			get {
				lock (ConfigurationLock) {
					return _EnablePreUninstall;
				}
			}
			set {
				lock (ConfigurationLock) {
					_EnablePreUninstall = value;
				}
			}
		}

		internal static bool EnableSilentUnchecky {
			get {
				lock (ConfigurationLock) {
					return _EnableSilentUnchecky;
				}
			}
			set {
				lock (ConfigurationLock) {
					_EnableSilentUnchecky = value;
				}
			}
		}

		internal static bool EnableWLExpiredDetection {
			get {
				lock (ConfigurationLock) {
					return _EnableWLExpiredDetection;
				}
			}
			set {
				lock (ConfigurationLock) {
					_EnableWLExpiredDetection = value;
				}
			}
		}

		/// <summary>
		/// Goes through the LicenseMode property, so the read takes the lock.
		/// </summary>
		internal static LicenseModes getLicenseMode() {
			return LicenseMode;
		}

		/// <summary>
		/// The offer to enhance protection (the scan offered before an ICB install is removed, and the
		/// ICB helper's background run) is the pre-uninstall feature; this build ships its dialog, so it
		/// is on.
		/// </summary>
		internal static bool showReccomendToEnhanceProtection() {
			return EnablePreUninstall;
		}

		/// <summary>The RTP supplement is the real-time protection the program itself adds.</summary>
		internal static bool isRealTimeProtectionEnabled() {
			return EnableRTPSupplement;
		}

		/// <summary>An upgrade of an ICB install takes the ICB helper's removal.</summary>
		internal static bool upgradeICB() {
			// Reads Program.IsICB directly, without taking ConfigurationLock.
			return Program.IsICB;
		}

		/// <summary>The browsers' search-provider reset (after a browser's components are removed).</summary>
		internal static bool IsEnabled() {
			return EnableBrowserReset;
		}

		/// <summary>
		/// Locks and reads the field directly, with the same guarantee the properties give.
		/// </summary>
		internal static bool isOOBEEnabled() {
			lock (ConfigurationLock) {
				return _EnableOOBE;
			}
		}

		internal static bool showTurkeyLook() {
			lock (ConfigurationLock) {
				return _ShowTurkeyLook;
			}
		}

		internal static void setAdvancedProtection(bool enabled) {
			lock (ConfigurationLock) {
				_AdvancedProtection = enabled;
			}
		}

		internal static void setSilentMode(bool enabled) {
			lock (ConfigurationLock) {
				_SilentMode = enabled;
			}
		}

		/// <summary>
		/// Returns whatever setSilentMode last stored, or false if it was never called.
		/// </summary>
		internal static bool isSilentMode() {
			lock (ConfigurationLock) {
				return _SilentMode;
			}
		}

		internal static void setAutoRemoval(bool enabled) {
			lock (ConfigurationLock) {
				_AutoRemoval = enabled;
			}
		}

		/// <summary>Registers this install with the API as a customer.</summary>
		internal static bool SendAddCustomerRequest() {
			// Passes true to registerUser and returns that call's result unchanged.
			return Reason.rsEngine.APIManager.registerUser(true);
		}

		internal static bool DeactivateSoftwareLicense() {
			return Reason.garraRen.SubscriptionManager.deactivateSubscription();
		}

		internal static void Initialize() {
		}

		/// <summary>
		/// Keys come from the lookup calls and values are strings; for the booleans,
		/// ToString().ToLower() gives "true" or "false". Dictionary.Add throws ArgumentException if
		/// two lookups return the same key.
		/// </summary>
		internal static void CollectParameters() {
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132680), Program.CurrentVersion);
			parameters.Add(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132702), Program.IsICB.ToString().ToLower());
			parameters.Add(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132710), EnableBrowserReset.ToString().ToLower());
			// The setting values are looked up by keys, which come from the same lookup method as
			// the parameter names.
			parameters.Add(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132730), Reason.rsEngine.Settings.getSettingString(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(131266)));
			parameters.Add(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132742), Reason.rsEngine.Settings.getSettingString(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132758)));
			// This setting's value goes through StringCrypt.ds before it is stored, unlike the two
			// values above.
			parameters.Add(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132776), StringCrypt.ds(Reason.rsEngine.Settings.getSettingString(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132792))));
			// GetExtraParameters returns a new empty dictionary, so this loop adds nothing. If it
			// did return entries, each key would get the common prefix, and a null value would
			// throw on ToString.
			Dictionary<string, object> extraParameters = GetExtraParameters();
			foreach (KeyValuePair<string, object> pair in extraParameters) {
				parameters.Add(string.Concat(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132808), pair.Key), pair.Value.ToString());
			}
		}

		/// <summary>
		/// Builds and returns a fresh empty dictionary on every call.
		/// </summary>
		private static Dictionary<string, object> GetExtraParameters() {
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			return parameters;
		}

		/// <summary>
		/// The members have explicit numbers, so their integer values stay the same if members are
		/// reordered.
		/// </summary>
		internal enum PreUninstallActions {
			Uninstall = 0,
			PreScan = 1,
			PostScan = 2
		}

		/// <summary>
		/// The numbers are explicit, so code that stores or compares these as integers keeps
		/// working if members are reordered; the default mode above is 3.
		/// </summary>
		internal enum LicenseModes {
			FeaturesTrial = 0,
			Trial = 1,
			Removal = 2,
			RemovalTrial = 3,
			Free = 4,
			Premium = 5,
			Full = 6,
			Standard = 7
		}
	}
}
