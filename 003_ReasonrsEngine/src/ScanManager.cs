using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
namespace Reason.rsEngine
{
	internal static partial class ScanManager
	{
		#region Eignor

		/// <summary>
		/// Walks a directory tree depth-first, adding each visited path to returnSet once and
		/// recursing into subdirectories unless a guard stops it; exceptions are swallowed, so one
		/// unreadable folder only drops its own subtree.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void SearchDir(object target, ref List<string> returnSet)
		{
			try
			{
				if (cancelScan)
				{
					return;
				}
				// Paths containing the looked-up substring are skipped along with everything
				// beneath them.
				if ((target as string).Contains(StringLookup.Strings.Get(251128)))
				{
					return;
				}
				if (!SanityCheck(target))
				{
					return;
				}
				if (!returnSet.Contains(target as string))
				{
					returnSet.Add(target as string);
				}
				if (il != null)
				{
					il(null, new ScanProgressEventArgs
					{
						Target = target as string
					});
				}
				foreach (string str in Directory.GetDirectories(target as string))
				{
					try
					{
						DirectoryInfo info = new DirectoryInfo(str);
						bool recurse = true;
						// Folders that are both reparse points and system folders are not
						// descended, so junction links are not followed.
						if ((info.Attributes & FileAttributes.ReparsePoint) != 0 && (info.Attributes & FileAttributes.System) != 0)
						{
							recurse = false;
						}
						else if (info.Parent != null && info.Parent.Parent != null
							&& string.Equals(info.Name, info.Parent.Name)
							&& string.Equals(info.Name, info.Parent.Parent.Name))
						{
							// A name repeated three levels in a row, such as C:\a\x\x\x, is
							// treated as a loop and not entered.
							recurse = false;
						}
						else
						{
							if (iu == null)
							{
								iu = new Func<char, bool>(IsPathSeparator);
							}
							// Recursion stops once the current path holds more than 128 separator
							// characters.
							if ((target as string).Count<char>(iu) > 128)
							{
								recurse = false;
							}
						}
						if (recurse)
						{
							SearchDir(str, ref returnSet);
						}
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
		}

		#endregion

		#region Scans
		/// <summary>
		/// Runs the signature-path scan with a false flag and a fresh builder, returning its
		/// detections.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static List<ScanManager.ScanDetectionObject> scanBrowserObjects()
		{
			StringBuilder md = new StringBuilder("");
			return scanSignaturePaths(false, ref md);
		}
		#endregion
	}
}
