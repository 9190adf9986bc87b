/*
 * Wraps engine helpers and .NET calls as static methods, so callers can read system, browser,
 * registry, subscription and setting values, submit and upload files, run processes, and tune HTTP
 * networking through one class. Most parameters, and many return values, are typed as object. Each
 * method casts its arguments to the concrete type and makes one forwarded call, so a wrong runtime
 * type fails with InvalidCastException at the cast rather than at compile time. Every method
 * carries NoInlining, so the runtime never folds it into its caller. The class holds no state of
 * its own. Shared state lives in Manager, Settings, SubscriptionManager, GlobalLists and the
 * process-wide ServicePointManager, which several setters here change for all later connections.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml;
using static Reason.rsEngine.Utilities.FileImagingUtils;
using static Reason.rsEngine.Utilities.GraphicUtils;
using static Reason.rsEngine.Utilities.NetUtils;
using static Reason.rsEngine.Utilities.ProcessesUtils;
using static Reason.rsEngine.Utilities.RegistryUtils;
using static Reason.rsEngine.Utilities.StringUtils;
using Microsoft.Win32;
using Reason.rsEngine.Utilities;
using static Reason.rsEngine.Utilities.AntiMalwareProductUtils;
using static Reason.rsEngine.Utilities.FileSystemUtils;
using File = System.IO.File;

#endregion

namespace Reason.rsEngine
{
    public static partial class APIManager
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetTotalPhysicalMemory()
        {
            return SystemUtils.GetSystemTotalPhysicalMemory();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static WebBrowserUtils.WebBrowsers GetDefaultWebBrowser()
        {
            return WebBrowserUtils.getDefaultWebBrowser();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetInternetExplorerVersion()
        {
            return WebBrowserUtils.InternetExplorer.versionInternetExplorer();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChromeVersion()
        {
            return WebBrowserUtils.Chrome.versionGoogleChrome();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFirefoxVersion()
        {
            return WebBrowserUtils.Firefox.versionMozillaFirefox();
        }
        /// <summary>
        /// The key argument must already be an open RegistryKey, such as a hive root, because it is
        /// cast directly. The subkey and value name pass through as strings, and a null for either
        /// is forwarded unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRegistryValue(object key, object subKey, object valueName)
        {
            return RegistryUtils.GetRegistryValue((RegistryKey)key, (string)subKey, (string)valueName);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWbsid()
        {
            return Manager.getWBSID();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAffiliateId()
        {
            return Manager.getAFFID();
        }
        /// <summary>
        /// Returns the calling thread. Together with GetThreadCulture and GetCultureNativeName it
        /// reads the culture name in its own language, for example "English (United States)" for an
        /// en-US thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentThread()
        {
            return Thread.CurrentThread;
        }
        /// <summary>
        /// Reads CurrentCulture, which governs formatting and culture-sensitive comparisons such as
        /// the one in EndsWithText.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetThreadCulture(object thread)
        {
            return ((Thread)thread).CurrentCulture;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCultureNativeName(object culture)
        {
            return ((System.Globalization.CultureInfo)culture).NativeName;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetApiKey()
        {
            return Manager.APIKEY;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetClientVersion()
        {
            return Manager.CurrentClientVersion;
        }
        /// <summary>
        /// The argument must be exactly a List&lt;AntiMalwareProduct&gt;, so passing a
        /// List&lt;string&gt; fails the cast. A null list passes the cast but then throws
        /// NullReferenceException on Count, and GetStringListCount behaves the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetAntiMalwareProductCount(object products)
        {
            return ((List<AntiMalwareProduct>)products).Count;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetStringListCount(object list)
        {
            return ((List<string>)list).Count;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDomainFromUrl(object url)
        {
            return getDomainFromURL((string)url);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetInternetExplorerSearchScope()
        {
            return WebBrowserUtils.InternetExplorer.getDefaultSearchScope();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetInternetExplorerNewTabUrl()
        {
            return WebBrowserUtils.InternetExplorer.getNewTabURL();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFirefoxHomePageUrl()
        {
            return WebBrowserUtils.Firefox.getHomePageURL();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFirefoxActiveSearchPlugin()
        {
            return WebBrowserUtils.Firefox.getActiveSearchPlugin();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFirefoxNewTabUrl()
        {
            return WebBrowserUtils.Firefox.getNewTabURL();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChromeActiveSearchUrl()
        {
            return WebBrowserUtils.Chrome.getActiveSearchURL();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChromeActiveNewTabUrl()
        {
            return WebBrowserUtils.Chrome.getActiveNewTabURL();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsMicrosoftEdgeInstalled()
        {
            return WebBrowserUtils.MicrosoftEdge.isInstalledMicrosoftEdge();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEdgeSearchScope()
        {
            return WebBrowserUtils.MicrosoftEdge.getDefaultSearchScope();
        }
        /// <summary>
        /// Uses the four-argument submitFileV2 overload. SubmitFileWithPriority uses the
        /// three-argument one, which takes no isExternal flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SubmitFileWithOptions(object filePath, object source, bool isExternal, bool priority)
        {
            return submitFileV2((string)filePath, (string)source, isExternal, priority);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDirectoryName(object path)
        {
            return Path.GetDirectoryName((string)path);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetFileSize(object path)
        {
            return getFileSize((string)path);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileBytes(object path)
        {
            return getFileBytes((string)path);
        }
        /// <summary>
        /// LongLength is the total element count across all dimensions as a 64-bit value. For the
        /// byte array of a 5 MB file from GetFileBytes it is 5242880.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetArrayLongLength(object array)
        {
            return ((Array)array).LongLength;
        }
        /// <summary>
        /// Invoking a null delegate throws NullReferenceException, so the caller must pass a
        /// handler with at least one subscriber. Subscribers run in order, and an exception in one
        /// skips the rest. RaiseCloudConnectEnd follows the same rules.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RaiseCloudConnectStart(object handler, object message)
        {
            ((CloudConectStartEventHandler)handler).Invoke((string)message);
        }
        /// <summary>
        /// Casts to WebClientEx, so a plain WebClient fails here even though the header and proxy
        /// helpers accept one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWebClientTimeout(object client, int value)
        {
            ((Reason.rsEngine.Utilities.WebClientEx)client).Timeout = value;
        }
        /// <summary>
        /// Returns the client's live WebHeaderCollection. Values written through SetWebHeader
        /// therefore go out with the client's next request.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWebClientHeaders(object client)
        {
            return ((WebClient)client).Headers;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUuid()
        {
            return Manager.UUID;
        }
        /// <summary>
        /// NameValueCollection.Add appends rather than replaces. Adding "a"="1" and then "a"="2"
        /// keeps both, and reading "a" back gives "1,2".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddNameValue(object collection, object name, object value)
        {
            ((NameValueCollection)collection).Add((string)name, (string)value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TransformString(object text)
        {
            return StringCrypt.cc((string)text);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalValue()
        {
            return LoadLocalValue();
        }
        /// <summary>
        /// The indexer overwrites any value already set for that header, unlike AddNameValue, which
        /// appends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWebHeader(object headers, HttpRequestHeader header, object value)
        {
            ((WebHeaderCollection)headers)[header] = (string)value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ProxyTypes GetCurrentProxyType()
        {
            return getCurrentProxyType();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool RequiresWebProxy()
        {
            return requiresWebProxy();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWebProxy()
        {
            return getWebProxy();
        }
        /// <summary>
        /// The proxy value can come from GetWebProxy or GetManualProxy. A null proxy makes the
        /// client connect directly instead of using the system default proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetClientProxy(object client, object proxy)
        {
            ((WebClient)client).Proxy = (IWebProxy)proxy;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetManualProxy()
        {
            return getManualProxy();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TransformBytes(object data)
        {
            return StringCrypt.cb((byte[])data);
        }
        /// <summary>
        /// UploadData with a string address sends the bytes as a POST and returns the response
        /// body. HTTP errors and network failures surface as WebException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object UploadData2(object client, object address, object data)
        {
            return ((WebClient)client).UploadData((string)address, (byte[])data);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddGlobalListItem(object listName, object item)
        {
            GlobalLists.addItem((string)listName, (string)item);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SubmitFileExternal(object filePath, bool canSubmitInternal, bool priority)
        {
            return submitFileExternalV2((string)filePath, canSubmitInternal, priority);
        }
        /// <summary>
        /// Takes no message, unlike RaiseCloudConnectStart. Handler rules are otherwise the same.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RaiseCloudConnectEnd(object handler)
        {
            ((CloudConectEndEventHandler)handler).Invoke();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentDirectory()
        {
            return Manager.CurrentDirectory;
        }
        /// <summary>
        /// If path2 is rooted, Path.Combine returns path2 and drops path1. Combining "C:\\a" with
        /// "D:\\b" gives "D:\\b".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombinePath(object path1, object path2)
        {
            return Path.Combine((string)path1, (string)path2);
        }
        /// <summary>
        /// string.Concat treats null arguments as empty. The inputs "a", null, "b" and "c" give
        /// "abc".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatFourStrings(object first, object second, object third, object fourth)
        {
            return string.Concat((string)first, (string)second, (string)third, (string)fourth);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ExecuteProcessElevated(object fileName, object arguments, ProcessWindowStyle WindowStyle)
        {
            return executeProcessElevated((string)fileName, (string)arguments, WindowStyle);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SubmitFileWithPriority(object filePath, object source, bool priority)
        {
            return submitFileV2((string)filePath, (string)source, priority);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTempPath()
        {
            return Path.GetTempPath();
        }
        /// <summary>
        /// EndsWith(string) compares using the current culture. ToEpochTime-style numbers and other
        /// invariant text can therefore match differently depending on the thread culture set on
        /// the machine.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool EndsWithText(object text, object value)
        {
            return ((string)text).EndsWith((string)value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LoadChromeManifest(object path)
        {
            return WebBrowserUtils.Chrome.loadManifest((string)path);
        }
        /// <summary>
        /// Height comes before width, the reverse of the usual width-first order. Callers must pass
        /// them in that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SaveScaledPng(object sourcePath, object targetPath, int height, int width)
        {
            saveScaledImagePNG((string)sourcePath, (string)targetPath, height, width);
        }
        /// <summary>
        /// Together with ConvertIconToBitmap, GetPngImageFormat and SaveImage, this forms a chain
        /// that turns a file's large icon into a PNG on disk.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileIconLarge(object path)
        {
            return getFileIconLarge((string)path);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConvertIconToBitmap(object icon)
        {
            return ((Icon)icon).ToBitmap();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPngImageFormat()
        {
            return ImageFormat.Png;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SaveImage(object image, object path, object format)
        {
            ((Image)image).Save((string)path, (ImageFormat)format);
        }
        /// <summary>
        /// UploadFile posts the file as multipart form data to the Uri and returns the response
        /// body. The address must already be a Uri object, not a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object UploadFileToUri(object client, object address, object fileName)
        {
            return ((WebClient)client).UploadFile((Uri)address, (string)fileName);
        }
        /// <summary>
        /// File.Delete does not throw when the file itself is missing, but it does throw when the
        /// directory part of the path does not exist.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DeleteFile(object path)
        {
            File.Delete((string)path);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetToken(bool noproxies)
        {
            return getToken(noproxies);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetSettingInt64(object name)
        {
            return Settings.getSettingInt64((string)name);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetServerTime(bool force)
        {
            return getServerTime(force);
        }
        /// <summary>
        /// The comparison is strict, so equal times return false. DateTime comparison looks only at
        /// ticks and ignores Kind, so a UTC time and a local time with the same clock reading count
        /// as equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsAfter(DateTime first, DateTime second)
        {
            return first > second;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExecutingAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAssemblyCodeBase(object assembly)
        {
            return ((Assembly)assembly).CodeBase;
        }
        /// <summary>
        /// AbsolutePath keeps escapes, so a space in a folder name appears as %20.
        /// GetAssemblyLocation returns the plain file path instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUriAbsolutePath(object uri)
        {
            return ((Uri)uri).AbsolutePath;
        }
        /// <summary>
        /// Returns the part after the last separator. "C:\\dir\\" gives an empty string, and a null
        /// path gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileName(object path)
        {
            return Path.GetFileName((string)path);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileVersion(object path)
        {
            return getFileVersion((string)path);
        }
        /// <summary>
        /// Contains compares ordinally and is case-sensitive, unlike EndsWithText, which depends on
        /// the culture.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringContains(object text, object value)
        {
            return ((string)text).Contains((string)value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentVersion()
        {
            return Manager.CurrentVersion;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SubscriptionManager.SubscriptionStatuses GetSubscriptionStatus()
        {
            return SubscriptionManager.getSubscriptionStatus();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDaysInstalled()
        {
            return SubscriptionManager.getDaysInstalled();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetSignaturesVersion()
        {
            return SignatureManager.getSignaturesVersion();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long ToEpochTime(DateTime date)
        {
            return toEPOCHTimeTime(date);
        }
        /// <summary>
        /// The argument must be an object[]. Each element's ToString result is joined and null
        /// elements add nothing, so {"v", 3, null} gives "v3".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatObjects(object values)
        {
            return string.Concat((object[])values);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetXmlNodeText(object node, object text)
        {
            ((XmlNode)node).InnerText = (string)text;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ProcessString(object text)
        {
            return StringCrypt.es((string)text);
        }
        /// <summary>
        /// The trim set must be a char[], which ToCharArray2 can produce from a string. "a,b,,"
        /// trimmed with ',' gives "a,b". A null or empty set trims trailing whitespace instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TrimEndChars(object text, object trimChars)
        {
            return ((string)text).TrimEnd((char[])trimChars);
        }
        /// <summary>
        /// On Windows this is "\r\n".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNewLine()
        {
            return Environment.NewLine;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToCharArray2(object text)
        {
            return ((string)text).ToCharArray();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAssemblyLocation(object assembly)
        {
            return ((Assembly)assembly).Location;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadFile(object path)
        {
            return readFile((string)path);
        }
        /// <summary>
        /// All three arguments pass on as object with no cast, so any type checking happens only in
        /// InvokeForwarded. ForwardCallSized adds height and width in that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ForwardCall(object first, object second, object third)
        {
            InvokeForwarded(first, second, third);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GenerateDiagnostics()
        {
            return LogManager.generateDiagnostics();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentPath()
        {
            return Manager.CurrentPath;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSubscriptionCode()
        {
            return SubscriptionManager.getSubscriptionCode();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetInstallDate()
        {
            return SubscriptionManager.getInstallDate();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetTrialEnd()
        {
            return SubscriptionManager.getTrialEnd();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ForwardCallSized(object first, object second, object third, int height, int width)
        {
            InvokeForwardedSized(first, second, third, height, width);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGlobalListsFilePath(object listName)
        {
            return GlobalLists.GlobalListsFilePath((string)listName);
        }
        /// <summary>
        /// blnAppend selects between appending to the file and replacing its contents.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteFile(object path, object content, bool blnAppend)
        {
            writeFile((string)path, (string)content, blnAppend);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid NewGuid()
        {
            return Guid.NewGuid();
        }
        /// <summary>
        /// Blocks the calling thread. Zero gives up the rest of the time slice, -1 waits forever,
        /// and any other negative value throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Sleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ExecuteProcessWaitOutput(object fileName, object arguments, bool Elevate, int maxWaitMS)
        {
            return executeProcessWaitOutput((string)fileName, (string)arguments, Elevate, maxWaitMS);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSettingInt32(object name)
        {
            return Settings.getSettingInt32((string)name);
        }
        /// <summary>
        /// Both proxy-credential setters cast to WebProxy, so an IWebProxy of another type fails.
        /// Order matters: setting UseDefaultCredentials to false afterwards clears credentials
        /// assigned here, and setting it to true replaces them with the default credentials.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetProxyCredentials(object proxy, object credentials)
        {
            ((WebProxy)proxy).Credentials = (ICredentials)credentials;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetProxyUseDefaultCredentials(object proxy, bool value)
        {
            ((WebProxy)proxy).UseDefaultCredentials = value;
        }
        /// <summary>
        /// ServicePointManager settings are process-wide. This one, along with Expect100Continue
        /// and UseNagleAlgorithm below, affects only service points created after the change. The
        /// per-ServicePoint setters further down adjust service points that already exist.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMaxServicePointIdleTime(int value)
        {
            ServicePointManager.MaxServicePointIdleTime = value;
        }
        /// <summary>
        /// Zero means no limit on the number of service points, and a negative value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMaxServicePoints(int value)
        {
            ServicePointManager.MaxServicePoints = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUseNagleAlgorithm(bool value)
        {
            ServicePointManager.UseNagleAlgorithm = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetExpect100Continue(bool value)
        {
            ServicePointManager.Expect100Continue = value;
        }
        /// <summary>
        /// -1 keeps connections open with no lease limit. Zero closes each connection after its
        /// request completes, and positive values are milliseconds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetConnectionLeaseTimeout(object servicePoint, int value)
        {
            ((ServicePoint)servicePoint).ConnectionLeaseTimeout = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMaxIdleTime(object servicePoint, int value)
        {
            ((ServicePoint)servicePoint).MaxIdleTime = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetConnectionLimit(object servicePoint)
        {
            return ((ServicePoint)servicePoint).ConnectionLimit;
        }
        /// <summary>
        /// First 10 and second 4 give 4. This fits capping a value read by GetConnectionLimit
        /// before passing it to SetConnectionLimit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int MinOf(int first, int second)
        {
            return Math.Min(first, second);
        }
        /// <summary>
        /// Changes the limit for this ServicePoint only. Other hosts keep their own limits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetConnectionLimit(object servicePoint, int value)
        {
            ((ServicePoint)servicePoint).ConnectionLimit = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetServicePointExpect100Continue(object servicePoint, bool value)
        {
            ((ServicePoint)servicePoint).Expect100Continue = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetServicePointUseNagleAlgorithm(object servicePoint, bool value)
        {
            ((ServicePoint)servicePoint).UseNagleAlgorithm = value;
        }
        /// <summary>
        /// Replaces any earlier callback for every HTTPS connection in the process. Assigning null
        /// restores the framework's default certificate validation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetServerCertificateValidationCallback(object callback)
        {
            ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)callback;
        }
    }
}
