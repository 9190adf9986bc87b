/*
 * Works out the program's display language, loads the translated text for it and formats dates in
 * a matching culture. The CurrentLanguage getter tries, in turn, the cached value, a value stored
 * under LocalMachine in the registry, and the Windows preferred UI language, and it writes a newly
 * detected match back to the registry. LoadLanguageStrings reads an embedded XML resource into a
 * flat table, with keys in lower case, for that language. GetString loads the table on first use
 * and looks keys up in it. ChangeLanguage sets the language, reloads the table and re-registers
 * any Explorer context menus that are present.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;
using Microsoft.Win32;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;

namespace AlraVia.Managers {
	internal partial class LanguageManager {
		/// <summary>
		/// Flag for GetUserPreferredUILanguages that asks for language names rather than numeric
		/// identifiers.
		/// </summary>
		private const uint MUI_LANGUAGE_NAME = 0x8;
		/// <summary>
		/// Cached language code, where an empty string means it has not been resolved yet; it is
		/// filled by the getter and by the setter.
		/// </summary>
		private static string _CurrentLanguage = "";
		/// <summary>
		/// Translation table keyed by lower-case key, which stays null until the first load; each
		/// load replaces the whole table.
		/// </summary>
		private static Dictionary<string, string> LanguageStrings = null;
		/// <summary>
		/// Serialises LoadLanguageStrings so that two loads never build or swap the table at the
		/// same time.
		/// </summary>
		private static readonly object lockerLoad = new object();

		/// <summary>
		/// Win32 import, called twice by GetSystemLanguage: once to learn the buffer size and once
		/// to fill the buffer.
		/// </summary>
		[DllImport("Kernel32.dll", EntryPoint = "GetUserPreferredUILanguages", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool GetUserPreferredUILanguages(uint dwFlags, out uint pulNumLanguages, StringBuilder pwszLanguagesBuffer, ref uint pcchLanguagesBuffer);

		internal static string CurrentLanguage {
			get {
				try {
					// With languages disabled, the default language is returned without reading or
					// writing the cache or the registry.
					if(!ConfigurationManager.EnableLanguages)
						return X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(10376);

					if(IsSupportedLanguage(_CurrentLanguage))
						return _CurrentLanguage;

					// Reads a language stored by an earlier run or by the setter from
					// LocalMachine.
					_CurrentLanguage = (string)RegistryUtils.GetRegistryValue(Registry.LocalMachine, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133220), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133260));
					if(IsSupportedLanguage(_CurrentLanguage))
						return _CurrentLanguage;

					string culture = GetSystemLanguage();

					// An empty system language skips detection and goes straight to the default.
					if(culture.Length > 0) {
						if(IsSupportedLanguage(culture)) {
							_CurrentLanguage = culture;
							RegistryUtils.SetRegistryValue(Registry.LocalMachine, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133220), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133260), _CurrentLanguage);
							return _CurrentLanguage;
						}

						// A full culture name that is not supported, but that contains the given
						// marker and whose first two characters form a supported code, is stored
						// as those two characters alone. A length-1 culture containing the marker
						// would make Substring throw, which lands in the catch below.
						if(culture.Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133272)) && IsSupportedLanguage(culture.Substring(0, 2))) {
							_CurrentLanguage = culture.Substring(0, 2);
							RegistryUtils.SetRegistryValue(Registry.LocalMachine, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133220), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133260), _CurrentLanguage);
							return _CurrentLanguage;
						}
					}

					// Nothing supported was found, so the default language value is used. It is
					// not written to the registry, so detection runs again on the next call.
					if(_CurrentLanguage.Length == 0)
						_CurrentLanguage = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(10376);
				}
				catch(Exception ex) {
					// Any failure is logged, and the caller still gets a non-empty language
					// whenever the cache was empty.
					LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133278), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133312), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), ex);

					if(_CurrentLanguage.Length == 0)
						_CurrentLanguage = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(10376);
				}
				return _CurrentLanguage;
			}
			// Unsupported values are silently ignored, leaving the cache and the registry
			// unchanged. A supported value is written to the registry before the cache.
			set {
				if(IsSupportedLanguage(value)) {
					RegistryUtils.SetRegistryValue(Registry.LocalMachine, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133220), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133260), value);
					_CurrentLanguage = value;
				}
			}
		}

		/// <summary>
		/// Matches case-insensitively against eight fixed codes, plus one more only while
		/// Manager.DebugMode is set. A null argument throws at the Length check.
		/// </summary>
		internal static bool IsSupportedLanguage(string language) {
			if(language.Length == 0)
				return false;

			return
				language.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(10376), StringComparison.OrdinalIgnoreCase)
				|| language.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(72432), StringComparison.OrdinalIgnoreCase)
				|| language.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20232), StringComparison.OrdinalIgnoreCase)
				|| language.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20224), StringComparison.OrdinalIgnoreCase)
				|| language.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14524), StringComparison.OrdinalIgnoreCase)
				|| language.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(66524), StringComparison.OrdinalIgnoreCase)
				|| language.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(72524), StringComparison.OrdinalIgnoreCase)
				|| language.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(72554), StringComparison.OrdinalIgnoreCase)
				|| (language.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(67732), StringComparison.OrdinalIgnoreCase) && Manager.DebugMode);
		}

		/// <summary>
		/// If the table is null or empty, it is loaded first. A failed load leaves it empty, so
		/// each call retries the load. Keys are lower-cased, matching how LoadLanguageStrings
		/// stores them, so lookup ignores case.
		/// </summary>
		internal static string GetString(string key, string defaultValue) {
			string str = "";
			try {
				if(LanguageStrings == null || LanguageStrings.Count == 0)
					LoadLanguageStrings();

				if(LanguageStrings != null)
					try {
						// A missing key throws KeyNotFoundException, which is logged together with
						// the key and current language, and str stays empty.
						str =
							LanguageStrings[key.ToLower()];
					}
					catch(Exception ex) {
						LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133278), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133346), string.Concat(new[] { X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133388), key, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133414), CurrentLanguage, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133420) }), ex);
					}

				// Keys with no translation for the language are stored as empty strings, so they
				// also fall back to defaultValue here.
				if(str.Length == 0)
					str = defaultValue;

				// Four fixed substring replacements are applied to every result, translated or
				// default, in this order.
				str = str.Replace(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133426), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(22638));
				str = str.Replace(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133452), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(37768));
				str = str.Replace(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133474), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(36936));
				str = str.Replace(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133498), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133512));
			}
			catch {
			}

			return str;
		}

		internal static string getString(string key, string defaultValue) {
			return GetString(key, defaultValue);
		}

		/// <summary>The text of key; the section+key form names the same flat key.</summary>
		internal static string getMessage(string section, string key) {
			// Falls back to the key itself when no text is found.
			return GetString(key, key);
		}

		internal static string getSection(string section, string key) {
			// Behaves the same as getMessage: the key is looked up and is itself the fallback
			// text.
			return GetString(key, key);
		}

		/// <summary>The system's language details: culture, UI culture and preferred language, joined.</summary>
		internal static string getCurrentLocalDetailsJoined() {
			// GetSystemLanguage can return an empty string, which leaves the last field empty.
			return string.Join("|", CultureInfo.CurrentCulture.Name, CultureInfo.CurrentUICulture.Name, GetSystemLanguage());
		}

		internal static void ChangeLanguage(string language) {
			try {
				// The previous language and the current menu state are captured before the switch
				// so that they can be logged and restored.
				var previousLanguage = CurrentLanguage;
				var isEnableFile = AutomationManager.existsRightClickContectMenu(AutomationManager.ContentMenuTypes.File);
				var isEnableFolder = AutomationManager.existsRightClickContectMenu(AutomationManager.ContentMenuTypes.Folder);

				// Must come before the reload, because LoadLanguageStrings reads CurrentLanguage.
				// An unsupported value is ignored by the setter, so the old language is reloaded.
				CurrentLanguage = language;
				LoadLanguageStrings();

				// Only menus that existed before are removed and added again, after the new
				// strings are in place.
				if(isEnableFile) {
					AutomationManager.removeRightClickContectMenu(AutomationManager.ContentMenuTypes.File);
					AutomationManager.addRightClickContectMenu(AutomationManager.ContentMenuTypes.File);
				}

				if(isEnableFolder) {
					AutomationManager.removeRightClickContectMenu(AutomationManager.ContentMenuTypes.Folder);
					AutomationManager.addRightClickContectMenu(AutomationManager.ContentMenuTypes.Folder);
				}

				// The event records the requested language even when the setter rejected it.
				EventLogManager.addQueuedEventLog(new EventLogManager.EventLog(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133518), previousLanguage, "", language, 0, 0, 0, 0, 0, 0, 0, (string)Program.CurrentVersion));
			}
			catch(Exception ex) {
				LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133278), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133552), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), ex);
			}
		}

		internal static void LoadLanguageStrings() {
			// If the lock is not free within 5 seconds, the load is skipped and the existing table
			// stays in place. Returning here also keeps the finally block from exiting a lock it
			// never entered.
			if(!Monitor.TryEnter(lockerLoad, new TimeSpan(0, 0, 5)))
				return;

			// Built in a local table and swapped in at the end, so readers never see it
			// half-filled during a successful load.
			var loadedStrings = new Dictionary<string, string>();
			try {
				string loadingLanguage = CurrentLanguage.ToLower();

				Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133584));
				using(s) {
					var sr = new StreamReader(s);
					using(sr) {
						string docString = sr.ReadToEnd();
						XmlDocument doc = new XmlDocument();
						// Stops the parser from resolving external DTDs or entities.
						doc.XmlResolver = null;
						doc.LoadXml(docString);

						// Get all of our key names, then build a dictonary for each language the key has.
						var keyNodes =
							doc.SelectNodes(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133634));
						if(keyNodes != null)
							foreach(XmlNode keyNode in keyNodes) {
								// Each key is registered even if it has no translation. If a key
								// appears twice, the later node's text replaces the earlier one.
								var key = keyNode.Attributes[X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133654)].InnerText.ToLower();

								if(!loadedStrings.ContainsKey(key))
									loadedStrings.Add(key, "");

								// The debug-only language maps every key to its own name.
								if(loadingLanguage == X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(67732)) {
									loadedStrings[key] = key;
									continue;
								}

								var translations = keyNode.SelectNodes(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133666));

								if(translations != null)
									foreach(XmlNode translationNode in translations) {
										var language =
											translationNode.Attributes[X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133654)].InnerText.ToLower();
										// Translation language attributes are compared in lower
										// case. If several translations match, the last one wins.
										if(language != loadingLanguage)
											continue;

										loadedStrings[key] =
											translationNode.InnerText;
									}
							}

						sr.Close();
					}

					s.Close();
				}
			}
			catch(Exception ex) {
				LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133278), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133706), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), ex);
			}
			finally {
				// Runs even after an exception, so a partly filled or empty table replaces the
				// previous one.
				LanguageStrings = loadedStrings;
				Monitor.Exit(lockerLoad);
			}
		}

		internal static string FormatDate(DateTime date) {
			return FormatDateTime(date, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133736));
		}

		internal static string FormatTime(DateTime date) {
			return FormatDateTime(date, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(130526));
		}

		/// <summary>
		/// Each supported language is mapped to a fixed culture. The debug-only language, any other
		/// value, or an exception such as an unavailable culture falls through to the current
		/// thread culture.
		/// </summary>
		internal static string FormatDateTime(DateTime date, string format) {
			try {
				if(CurrentLanguage.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(10376), StringComparison.OrdinalIgnoreCase))
					return date.ToString(format, new CultureInfo(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133742)));
				if(CurrentLanguage.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(72432), StringComparison.OrdinalIgnoreCase))
					return date.ToString(format, new CultureInfo(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133756)));
				if(CurrentLanguage.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20232), StringComparison.OrdinalIgnoreCase))
					return date.ToString(format, new CultureInfo(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133770)));
				if(CurrentLanguage.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20224), StringComparison.OrdinalIgnoreCase))
					return date.ToString(format, new CultureInfo(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133784)));
				if(CurrentLanguage.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14524), StringComparison.OrdinalIgnoreCase))
					return date.ToString(format, new CultureInfo(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133798)));
				if(CurrentLanguage.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(66524), StringComparison.OrdinalIgnoreCase))
					return date.ToString(format, new CultureInfo(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133812)));
				if(CurrentLanguage.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(72524), StringComparison.OrdinalIgnoreCase))
					return date.ToString(format, new CultureInfo(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133826)));
				if(CurrentLanguage.Equals(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(72554), StringComparison.OrdinalIgnoreCase))
					return date.ToString(format, new CultureInfo(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133840)));
			}
			catch(Exception ex) {
				LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133278), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133854), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), ex);
			}

			return date.ToString(format);
		}

		internal static string GetSystemLanguage() {
			string curCulture = "";

			try {
				string tmp = "";

				// Windows XP does not support GetUserPreferredUILanguages.
				if(OSVersion.IsBelowOrEqual(WindowsVersion.WindowsXp))
					return "";

				var languages = new StringBuilder();
				uint numberOfLanguages;
				uint bufferSize = 0;

				// A null buffer with size 0 makes the first call report the needed size in
				// characters.
				if(GetUserPreferredUILanguages(MUI_LANGUAGE_NAME, out numberOfLanguages, null, ref bufferSize)) {
					languages.EnsureCapacity((int)bufferSize);
					if(GetUserPreferredUILanguages(MUI_LANGUAGE_NAME, out numberOfLanguages, languages, ref bufferSize)) {
						// Use only first language.
						string[] langs =
							languages.ToString().Split(new char[1]);
						if(langs != null && langs.Length > 0)
							tmp = langs[0].Trim();
					}
				}

				// If the API fails or returns nothing, the thread's current culture name is used
				// instead, which is empty for the invariant culture.
				if(tmp.Length == 0) {
					CultureInfo info = Thread.CurrentThread.CurrentCulture;
					if(info != null && info.Name != null)
						tmp = info.Name;
				}

				curCulture = tmp;
			}
			catch(Exception ex) {
				// On failure this logs and returns whatever was set before, normally an empty
				// string.
				LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133278), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133898), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), ex);
			}

			return curCulture;
		}

		internal static bool ShortTimePatternHasMarker() {
			try {
				// Checks the current culture's short time pattern for the given marker and returns
				// false if reading it throws.
				return DateTimeFormatInfo.CurrentInfo.ShortTimePattern.Contains(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133960));
			}
			catch(Exception ex) {
				LogManager.logError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133278), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(133966), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), ex);
			}

			return false;
		}
	}
}
