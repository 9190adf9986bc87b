/*
 * Wraps single .NET file, stream, version-info, time-zone and array calls in static methods that
 * take and return plain object, casting each argument on entry. Callers feed results back in: the
 * stream from CreateFile goes to WriteBytes and then CloseStream, and a FileVersionInfo from
 * GetFileVersionInfo goes to the property getters. No state is kept, and a wrong argument type
 * throws InvalidCastException.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

namespace Reason.rsEngine.Utilities {
	public sealed partial class FileSystemUtils {
		/// <summary>
		/// File.Create overwrites an existing file; the returned stream holds the handle until it
		/// is passed to CloseStream.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateFile(object path) {
			return File.Create((string)path);
		}

		/// <summary>
		/// Writes count bytes starting at buffer[offset]; a range past the buffer's end throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteBytes(object stream, object buffer, int offset, int count) {
			((Stream)stream).Write((byte[])buffer, offset, count);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileVersionInfo(object path) {
			return FileVersionInfo.GetVersionInfo((string)path);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetProductName(object versionInfo) {
			return ((FileVersionInfo)versionInfo).ProductName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileDescription(object versionInfo) {
			return ((FileVersionInfo)versionInfo).FileDescription;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCompanyName(object versionInfo) {
			return ((FileVersionInfo)versionInfo).CompanyName;
		}

		/// <summary>
		/// Needs a FileInfo, not one of the path strings that GetFiles returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long GetFileLength(object fileInfo) {
			return ((FileInfo)fileInfo).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFiles(object path, object searchPattern, SearchOption searchOption) {
			return Directory.GetFiles((string)path, (string)searchPattern, searchOption);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileVersion(object versionInfo) {
			return ((FileVersionInfo)versionInfo).FileVersion;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetOriginalFilename(object versionInfo) {
			return ((FileVersionInfo)versionInfo).OriginalFilename;
		}

		/// <summary>
		/// Takes a FileInfo or a DirectoryInfo, since both derive from FileSystemInfo; the time is
		/// local.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DateTime GetLastAccessTime(object info) {
			return ((FileSystemInfo)info).LastAccessTime;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DateTime GetCreationTime(object info) {
			return ((FileSystemInfo)info).CreationTime;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseStream(object stream) {
			((Stream)stream).Dispose();
		}

		/// <summary>
		/// Reads four bytes at startIndex in machine byte order, so on little-endian bytes 01 00 00
		/// 00 give 1; startIndex past Length-4 throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ReadInt32(object buffer, int startIndex) {
			return BitConverter.ToInt32((byte[])buffer, startIndex);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCurrentTimeZone() {
			return TimeZone.CurrentTimeZone;
		}

		/// <summary>
		/// The offset at the given time includes any daylight saving in effect then.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static TimeSpan GetUtcOffsetAt(object timeZone, DateTime time) {
			return ((TimeZone)timeZone).GetUtcOffset(time);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeBootstrap() {
			global::Bootstrap.Bootstrapper.NoOp();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RunCleanupTasks() {
			global::EmbeddedAssemblyLoader.ResourceAssemblyLoader.EnsureHooked();
		}

		/// <summary>
		/// The array must be a primitive array sized to match the field's static data.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeArrayData(object array, RuntimeFieldHandle fieldHandle) {
			RuntimeHelpers.InitializeArray((Array)array, fieldHandle);
		}
	}
}
