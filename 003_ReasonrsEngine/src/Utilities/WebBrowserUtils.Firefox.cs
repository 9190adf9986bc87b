/*
 * Reads the Firefox search.json file to find the entry whose "_name" matches the name from
 * getDefaultEngineName, then builds a SearchPlugin marked as default. Its search URL is the first
 * suitable "_url" of that entry, with the entry's name/value parameters appended as a query
 * string. A parameterless entry point calls an overload that has an out string and discards that
 * string.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using static Reason.rsEngine.Utilities.JSONUtils;

namespace Reason.rsEngine.Utilities
{
	internal sealed partial class WebBrowserUtils
	{
		internal sealed partial class Firefox
		{
			#region Functions
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			internal static SearchPlugin getDefaultSearchPlugin_SearchJSON()
			{
				SearchPlugin info = null;

				// A missing Firefox folder returns null before any file is read.
				if (Directory.Exists(getPath_firefox()) == false) return null;

				string srcFile = Path.Combine(
					getPath_firefox(),
					@"search.json");
				try
				{
					string defShortName = WebBrowserUtils.Firefox.getDefaultEngineName();
					// An empty default name skips parsing entirely, so the result stays null.
					if (defShortName.Length > 0)
					{
						string jsonString = FileSystemUtils.readFile(srcFile);
						if (String.IsNullOrEmpty(jsonString) == false)
						{
							JSONNode node = JSONNode.Parse(jsonString);
							if (node != null)
							{
								foreach (JSONNode engineNode in node["engines"].Childs)
								{
									if (engineNode["_name"].Value.Equals(defShortName, StringComparison.OrdinalIgnoreCase))
									{
										String template = "";
										foreach (JSONNode urlNode in engineNode["_urls"].Childs)
										{
											if (urlNode["_url"] != null && urlNode["_url"].Value.Length > 0)
											{
												// An URL entry qualifies if it has no "type", or if
												// its first parameter's value equals "{100}"
												// ignoring case.
												if (urlNode["type"] == null || (urlNode["params"] != null && urlNode["params"][0] != null && urlNode["params"][0].Value.Equals("{100}", StringComparison.OrdinalIgnoreCase)))
												{
													template = urlNode["_url"].Value;
													if (urlNode["params"] != null && urlNode["params"].Count > 0)
													{
														if (template.Contains("?") == false) template += "?";
														else if (template.EndsWith("?") == false && template.EndsWith("&") == false) template += "&";
														foreach (JSONNode pNode in urlNode["params"].Childs)
														{
															if (pNode["name"] == null) continue;
															if (pNode["name"].Value.Length <= 0) continue;
															if (pNode["value"] == null) continue;
															if (pNode["value"].Value.Length <= 0) continue;

															String[] paramList = new String[5];
															paramList[0] = template;
															paramList[1] = pNode["name"].Value;
															paramList[2] = @"=";
															paramList[3] = pNode["value"].Value;
															paramList[4] = @"&";

															template = String.Concat(paramList);
														}
														// Each pair ends with "&", so "u?q=x&" is trimmed to
														// "u?q=x". Leading "&" characters are also removed.
														template = template.Trim(new Char[] { '&', });
													}
													break;
												}
											}
										}
										string defEngLongName = engineNode["_name"] != null ? engineNode["_name"].Value : "";
										// Without a name and a template, no plugin is built and
										// the scan moves on to later engines.
										if (defEngLongName.Length > 0 && template.Length > 0)
										{
											info = new SearchPlugin();
											info.FilePath = engineNode["_loadPath"] != null ? engineNode["_loadPath"].Value : "";
											info.IsDefault = true;
											info.ShortName = defEngLongName;
											info.Description = engineNode["description"] != null ? engineNode["description"].Value : "";
											info.SearchForm = template;
											info.Template = template;
											// Source keeps the whole search.json text, not just
											// this engine's part.
											info.Source = jsonString;
											break;
										}
									}
								}
							}
						}
					}
				}
				catch (Exception e)
				{
					// Failures only raise an assertion in debug builds, and the method still
					// returns info.
					Debug.Assert(false, "Error in reading search.json file. Exception Info [Message=" + e.Message + ", StackTrace=" + e.StackTrace + "]");
				}

				return info;
			}

			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			internal static SearchPlugin getDefaultSearchPlugin_SearchJSON_mozlz4()
			{
				String repStr = "";
				// The out string from the overload is ignored.
				return WebBrowserUtils.Firefox.getDefaultSearchPlugin_SearchJSON_mozlz4(out repStr);
			}
			#endregion //Functions
		} //end partial class Firefox
	}
}
