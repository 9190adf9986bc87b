/*
 * Wraps single calls to framework and project members in static methods of the nested Firefox
 * class so callers can pass loosely typed arguments, mostly as object. Each wrapper casts its
 * arguments to the types the target member expects and makes exactly one call, returning the
 * result boxed as object or as a plain int or bool. The calls cover reflection, string handling,
 * file and path I/O, encodings, JSON nodes, logging, and the Firefox preference and search-plugin
 * helpers. The wrappers share no state and need no call order, except that a reader opened through
 * OpenTextFile stays open until CloseReader or DisposeObject is called on it. Manifest at the end
 * holds the fields describing one manifest entry.
 */
namespace Reason.rsEngine.Utilities
{
    internal sealed partial class WebBrowserUtils
    {
        internal sealed partial class Firefox
        {
            #region Call wrappers
            #region Type = System.Reflection.Assembly; Member = Location
            /// <summary>
            /// Reads Assembly.Location from the boxed assembly. An argument of another type fails
            /// the cast with InvalidCastException, and null passes the cast but throws
            /// NullReferenceException on the property read. The returned path can be passed to
            /// GetDirectoryPath to get the folder the assembly file sits in.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetAssemblyLocation(object a)
            {
            #pragma warning disable 219
               System.Reflection.Assembly obj = (System.Reflection.Assembly)a; 
            #pragma warning restore 219
               return obj.Location;
            }
            #endregion
            #region Type = System.IO.Path; Member = GetDirectoryName
            /// <summary>
            /// Path.GetDirectoryName drops the last path segment, so "C:\\app\\engine.dll" gives
            /// "C:\\app". Null input returns null, and a bare root such as "C:\\" also returns
            /// null, so callers joining paths onto the result must handle null.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetDirectoryPath(object a)
            {
            #pragma warning disable 219
               string a0 = (string)a; 
            #pragma warning restore 219
               return System.IO.Path.GetDirectoryName(a0);
            }
            #endregion
            #region Type = System.Reflection.Assembly; Member = LoadFrom
            /// <summary>
            /// Assembly.LoadFrom loads the file at the given path into the current domain. It
            /// throws FileNotFoundException when the file is absent and BadImageFormatException
            /// when the file is not a valid assembly. The result is returned as object and can be
            /// fed to GetTypeFromAssembly, GetAssemblyName or GetAssemblyLocation.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object LoadAssemblyFrom(object a)
            {
            #pragma warning disable 219
               string a0 = (string)a; 
            #pragma warning restore 219
               return System.Reflection.Assembly.LoadFrom(a0);
            }
            #endregion
            #region Type = System.Reflection.Assembly; Member = GetType
            /// <summary>
            /// The single-string overload of Assembly.GetType returns null rather than throwing
            /// when no type of that name exists. The name must be namespace-qualified, with nested
            /// types joined by '+'. A non-null result can be passed on to CreateInstance.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static System.Type GetTypeFromAssembly(object a,object b)
            {
            #pragma warning disable 219
               System.Reflection.Assembly obj = (System.Reflection.Assembly)a; string a0 = (string)b; 
            #pragma warning restore 219
               return obj.GetType(a0);
            }
            #endregion
            #region Type = System.String; Member = Concat
            /// <summary>
            /// string.Concat treats a null part as empty, so ("a", null, "c") gives "ac". Only a
            /// non-string argument fails, at the cast.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ConcatThreeStrings(object a,object b,object c)
            {
            #pragma warning disable 219
               string a0 = (string)a; string a1 = (string)b; string a2 = (string)c; 
            #pragma warning restore 219
               return string.Concat(a0,a1,a2);
            }
            #endregion
            #region Type = System.Activator; Member = CreateInstance
            /// <summary>
            /// Activator.CreateInstance chooses the public constructor whose parameters match the
            /// runtime types of the array elements. A null or empty array selects the parameterless
            /// constructor. With { "x", 5 }, a (string, int) constructor is used. It throws
            /// MissingMethodException when no constructor fits, and an exception thrown inside the
            /// constructor arrives wrapped in TargetInvocationException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object CreateInstance(System.Type a,object b)
            {
            #pragma warning disable 219
               // Parameter a is already typed System.Type, so its cast is an identity conversion;
               // only b can fail, when it is not an object[].
               System.Type obj = (System.Type)a; object[] a0 = (object[])b; 
            #pragma warning restore 219
               return System.Activator.CreateInstance(obj,a0);
            }
            #endregion
            #region Type = System.Reflection.MethodBase; Member = Invoke
            /// <summary>
            /// MethodBase.Invoke calls the method on target b with argument array c. b is null for
            /// static methods, and the array length must equal the parameter count or
            /// TargetParameterCountException is thrown. Exceptions raised by the called method are
            /// wrapped in TargetInvocationException, so the real cause is its InnerException. A
            /// void method returns null, and value results come back boxed.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object InvokeMethod(object a,object b,object c)
            {
            #pragma warning disable 219
               System.Reflection.MethodBase obj = (System.Reflection.MethodBase)a; object a0 = (object)b; object[] a1 = (object[])c; 
            #pragma warning restore 219
               return obj.Invoke(a0,a1);
            }
            #endregion
            #region Type = System.String; Member = Concat
            /// <summary>
            /// Joins every element in order with no separator, treating null elements as empty: {
            /// "a", null, "b" } gives "ab". A null array throws ArgumentNullException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ConcatStrings(object a)
            {
            #pragma warning disable 219
               string[] a0 = (string[])a; 
            #pragma warning restore 219
               return string.Concat(a0);
            }
            #endregion
            #region Type = System.Reflection.PropertyInfo; Member = SetValue
            /// <summary>
            /// PropertyInfo.SetValue takes target b, new value c and index array d. b is null for a
            /// static property and d is null for a non-indexed one. A value not assignable to the
            /// property type throws ArgumentException, and a read-only property throws
            /// ArgumentException too.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetPropertyValue(object a,object b,object c,object d)
            {
            #pragma warning disable 219
               System.Reflection.PropertyInfo obj = (System.Reflection.PropertyInfo)a; object a0 = (object)b; object a1 = (object)c; object[] a2 = (object[])d; 
            #pragma warning restore 219
               obj.SetValue(a0,a1,a2);
            }
            #endregion
            #region Type = System.Type; Member = GetTypeFromHandle
            /// <summary>
            /// Maps a RuntimeTypeHandle back to its System.Type. This is the only wrapper here that
            /// takes a value-type argument directly, so it has no cast step.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static System.Type GetTypeFromHandle(System.RuntimeTypeHandle a)
            {
               return System.Type.GetTypeFromHandle(a);
            }
            #endregion
            #region Type = System.Exception; Member = Message
            /// <summary>
            /// Returns only the outermost exception's text. For a TargetInvocationException coming
            /// out of InvokeMethod or CreateInstance, this text describes the wrapper rather than
            /// the underlying failure, which sits in InnerException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetExceptionMessage(object a)
            {
            #pragma warning disable 219
               System.Exception obj = (System.Exception)a; 
            #pragma warning restore 219
               return obj.Message;
            }
            #endregion
            #region Type = System.Reflection.Assembly; Member = GetName
            /// <summary>
            /// Assembly.GetName returns an AssemblyName carrying the name, version, culture and
            /// public key token. Pass it to GetAssemblyNameText to get just the simple name.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetAssemblyName(object a)
            {
            #pragma warning disable 219
               System.Reflection.Assembly obj = (System.Reflection.Assembly)a; 
            #pragma warning restore 219
               return obj.GetName();
            }
            #endregion
            #region Type = System.Reflection.AssemblyName; Member = Name
            /// <summary>
            /// AssemblyName.Name is the simple name, the part before the first comma of the full
            /// display name, with no file extension.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetAssemblyNameText(object a)
            {
            #pragma warning disable 219
               System.Reflection.AssemblyName obj = (System.Reflection.AssemblyName)a; 
            #pragma warning restore 219
               return obj.Name;
            }
            #endregion
            #region Type = LogManager; Member = logError
            /// <summary>
            /// Forwards five values to LogManager.logError in the order received. The first four
            /// must be strings or null and the fifth an Exception or null. Any other type throws
            /// InvalidCastException here before anything is logged, so arguments passed in the
            /// wrong order show up as a cast failure.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void LogError(object a,object b,object c,object d,object e)
            {
            #pragma warning disable 219
               string a0 = (string)a; string a1 = (string)b; string a2 = (string)c; string a3 = (string)d; System.Exception a4 = (System.Exception)e; 
            #pragma warning restore 219
               LogManager.logError(a0,a1,a2,a3,a4);
            }
            #endregion
            #region Type = FileSystemUtils; Member = readFile
            /// <summary>
            /// Forwards the path to the one-argument FileSystemUtils.readFile overload;
            /// ReadFileWithEncoding reaches the overload that also takes an Encoding.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ReadFile(object a)
            {
            #pragma warning disable 219
               string a0 = (string)a; 
            #pragma warning restore 219
               return FileSystemUtils.readFile(a0);
            }
            #endregion
            #region Type = System.String; Member = Length
            /// <summary>
            /// Returns the count of UTF-16 code units, so a character outside the Basic
            /// Multilingual Plane counts as 2. A null string throws NullReferenceException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetStringLength(object a)
            {
            #pragma warning disable 219
               string obj = (string)a; 
            #pragma warning restore 219
               return obj.Length;
            }
            #endregion
            #region Type = System.String; Member = ToLower
            /// <summary>
            /// ToLower() uses the current culture, so under a Turkish culture "I" becomes a dotless
            /// i and a lowercased ASCII key may not match its expected spelling.
            /// EqualsWithComparison with StringComparison.OrdinalIgnoreCase compares
            /// case-insensitively without that culture dependence.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ToLowerCase(object a)
            {
            #pragma warning disable 219
               string obj = (string)a; 
            #pragma warning restore 219
               return obj.ToLower();
            }
            #endregion
            #region Type = System.String; Member = IndexOf
            /// <summary>
            /// String.IndexOf(string) is culture-sensitive. It returns -1 when the text is absent
            /// and 0 for an empty search string. Example: ("browser.startup", "startup") returns 8.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int IndexOfSubstring(object a,object b)
            {
            #pragma warning disable 219
               string obj = (string)a; string a0 = (string)b; 
            #pragma warning restore 219
               return obj.IndexOf(a0);
            }
            #endregion
            #region Type = System.String; Member = IndexOf
            /// <summary>
            /// Searches from start index c onward. For ("key;val;x", ";", 4) the first ';' at 3 is
            /// skipped and 7 is returned. A start of Length is allowed and finds nothing, while a
            /// larger start throws ArgumentOutOfRangeException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int IndexOfFrom(object a,object b,int c)
            {
            #pragma warning disable 219
               string obj = (string)a; string a0 = (string)b; int a1 = (int)c; 
            #pragma warning restore 219
               return obj.IndexOf(a0,a1);
            }
            #endregion
            #region Type = System.String; Member = Remove
            /// <summary>
            /// Returns a new string with c characters removed from index b: ("abcdef", 1, 2) gives
            /// "adef". A negative index, or b + c past Length, throws ArgumentOutOfRangeException,
            /// so a -1 from a failed IndexOf must be checked before it is used here.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object RemoveSubstring(object a,int b,int c)
            {
            #pragma warning disable 219
               string obj = (string)a; int a0 = (int)b; int a1 = (int)c; 
            #pragma warning restore 219
               return obj.Remove(a0,a1);
            }
            #endregion
            #region Type = System.String; Member = Insert
            /// <summary>
            /// Returns a new string with c inserted before index b: ("abc", 1, "X") gives "aXbc".
            /// Valid indexes run from 0 to Length inclusive, and Length appends. Removing a span
            /// with RemoveSubstring and inserting at the same index replaces that span.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object InsertString(object a,int b,object c)
            {
            #pragma warning disable 219
               string obj = (string)a; int a0 = (int)b; string a1 = (string)c; 
            #pragma warning restore 219
               return obj.Insert(a0,a1);
            }
            #endregion
            #region Type = FileSystemUtils; Member = writeFile
            /// <summary>
            /// blnAppend is already a bool, so its cast is an identity conversion. Only the two
            /// strings can fail the cast before the call is forwarded to FileSystemUtils.writeFile.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteFile(object a,object b,bool blnAppend)
            {
            #pragma warning disable 219
               string a0 = (string)a; string a1 = (string)b; bool valblnAppend = (bool)blnAppend; 
            #pragma warning restore 219
               FileSystemUtils.writeFile(a0,a1,valblnAppend);
            }
            #endregion
            #region Type = System.IO.File; Member = OpenText
            /// <summary>
            /// File.OpenText returns a StreamReader that reads UTF-8 and honours a byte order mark
            /// if present. The file stays open until CloseReader or DisposeObject is called, and
            /// lines are pulled one at a time through ReadLine2.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object OpenTextFile(object a)
            {
            #pragma warning disable 219
               string a0 = (string)a; 
            #pragma warning restore 219
               return System.IO.File.OpenText(a0);
            }
            #endregion
            #region Type = System.String; Member = Contains
            /// <summary>
            /// String.Contains(string) is ordinal and case-sensitive. An empty search string
            /// returns true, and a null one throws ArgumentNullException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool StringContains(object a,object b)
            {
            #pragma warning disable 219
               string obj = (string)a; string text = (string)b; 
            #pragma warning restore 219
               return obj.Contains(text);
            }
            #endregion
            #region Type = System.Environment; Member = get_NewLine
            /// <summary>
            /// Returns the platform line terminator, "\r\n" on Windows and "\n" on Unix-like
            /// systems, as an object.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetNewLine()
            {
               return System.Environment.NewLine;
            }
            #endregion
            #region Type = System.IO.TextReader; Member = ReadLine
            /// <summary>
            /// Returns the next line without its terminator, or null at end of stream, so a read
            /// loop stops on null. A file holding "a\r\nb" yields "a", then "b", then null.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ReadLine2(object a)
            {
            #pragma warning disable 219
               System.IO.TextReader obj = (System.IO.TextReader)a; 
            #pragma warning restore 219
               return obj.ReadLine();
            }
            #endregion
            #region Type = System.IO.TextReader; Member = Close
            /// <summary>
            /// Close releases the reader and its underlying stream. Any later read through
            /// ReadLine2 throws ObjectDisposedException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseReader(object a)
            {
            #pragma warning disable 219
               System.IO.TextReader obj = (System.IO.TextReader)a; 
            #pragma warning restore 219
               obj.Close();
            }
            #endregion
            #region Type = System.IDisposable; Member = Dispose
            /// <summary>
            /// Disposes any IDisposable, including the reader from OpenTextFile, which makes it an
            /// alternative to CloseReader. An object that does not implement IDisposable fails the
            /// cast.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void DisposeObject(object a)
            {
            #pragma warning disable 219
               System.IDisposable obj = (System.IDisposable)a; 
            #pragma warning restore 219
               obj.Dispose();
            }
            #endregion
            #region Type = System.IO.File; Member = WriteAllText
            /// <summary>
            /// File.WriteAllText creates the file or replaces its entire content, writing UTF-8
            /// without a byte order mark. The target directory must already exist.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteAllText(object a,object b)
            {
            #pragma warning disable 219
               string a0 = (string)a; string contents = (string)b; 
            #pragma warning restore 219
               System.IO.File.WriteAllText(a0,contents);
            }
            #endregion
            #region Type = System.String; Member = EndsWith
            /// <summary>
            /// String.EndsWith(string) is culture-sensitive and case-sensitive: ("prefs.js", ".js")
            /// is true and ("prefs.JS", ".js") is false.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool EndsWithText(object a,object b)
            {
            #pragma warning disable 219
               string obj = (string)a; string a0 = (string)b; 
            #pragma warning restore 219
               return obj.EndsWith(a0);
            }
            #endregion
            #region Type = System.IO.Path; Member = GetFileNameWithoutExtension
            /// <summary>
            /// Drops the directory and only the last extension: "C:\\dir\\engine.xml" gives
            /// "engine" and "a.json.lz4" gives "a.json". Null input returns null.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetFileNameWithoutExtension(object a)
            {
            #pragma warning disable 219
               string a0 = (string)a; 
            #pragma warning restore 219
               return System.IO.Path.GetFileNameWithoutExtension(a0);
            }
            #endregion
            #region Type = System.String; Member = IndexOf
            /// <summary>
            /// The explicit StringComparison makes the match rules independent of the current
            /// culture. With OrdinalIgnoreCase, ("MyHomePage", "homepage") returns 2, and it
            /// returns -1 when the text is absent.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int IndexOfWithComparison(object a,object b,System.StringComparison c)
            {
            #pragma warning disable 219
               string obj = (string)a; string v0 = (string)b; System.StringComparison v1 = (System.StringComparison)c; 
            #pragma warning restore 219
               return obj.IndexOf(v0,v1);
            }
            #endregion
            #region Type = System.String; Member = Substring
            /// <summary>
            /// Here b is the start index and c the length: ("abcdef", 2, 3) gives "cde". b + c must
            /// not exceed Length, or ArgumentOutOfRangeException is thrown.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSubstring(object a,int b,int c)
            {
            #pragma warning disable 219
               string obj = (string)a; int val1 = (int)b; int a0 = (int)c; 
            #pragma warning restore 219
               return obj.Substring(val1,a0);
            }
            #endregion
            #region Type = System.String; Member = Replace
            /// <summary>
            /// Replaces every occurrence using ordinal matching. A null replacement deletes the
            /// matches, so ("a-b-c", "-", null) gives "abc". An empty search string throws
            /// ArgumentException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ReplaceText(object a,object b,object c)
            {
            #pragma warning disable 219
               string obj = (string)a; string a0 = (string)b; string a1 = (string)c; 
            #pragma warning restore 219
               return obj.Replace(a0,a1);
            }
            #endregion
            #region Type = System.String; Member = Trim
            /// <summary>
            /// Removes leading and trailing whitespace, including tabs and line breaks, and leaves
            /// inner spaces alone: "  a b \r\n" gives "a b".
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object TrimText(object a)
            {
            #pragma warning disable 219
               string obj = (string)a; 
            #pragma warning restore 219
               return obj.Trim();
            }
            #endregion
            #region Type = System.Text.Encoding; Member = get_UTF8
            /// <summary>
            /// Returns the shared Encoding.UTF8 instance, whose preamble is the UTF-8 byte order
            /// mark. It is the kind of value ReadFileWithEncoding expects as its second argument.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetUtf8Encoding()
            {
               return System.Text.Encoding.UTF8;
            }
            #endregion
            #region Type = FileSystemUtils; Member = readFile
            /// <summary>
            /// Forwards to the two-argument FileSystemUtils.readFile overload. The second argument
            /// must be an Encoding or null, otherwise the cast throws before the read.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ReadFileWithEncoding(object a,object b)
            {
            #pragma warning disable 219
               string a0 = (string)a; System.Text.Encoding a1 = (System.Text.Encoding)b; 
            #pragma warning restore 219
               return FileSystemUtils.readFile(a0,a1);
            }
            #endregion
            #region Type = Firefox; Member = getUserPref
            /// <summary>
            /// Forwards two strings to getUserPref in the enclosing Firefox class and returns
            /// whatever it produces, boxed as object.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetUserPreference(object a,object b)
            {
            #pragma warning disable 219
               string a0 = (string)a; string a1 = (string)b; 
            #pragma warning restore 219
               return getUserPref(a0,a1);
            }
            #endregion
            #region Type = Firefox; Member = getHomePageURL
            /// <summary>
            /// Forwards to getHomePageURL of the enclosing Firefox class with no arguments.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetHomePageUrl()
            {
               return getHomePageURL();
            }
            #endregion
            #region Type = WebBrowserUtils; Member = excludeAsset
            /// <summary>
            /// Calls excludeAsset on the outer WebBrowserUtils class with the string argument and
            /// returns its bool result unchanged.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool IsAssetExcluded(object a)
            {
            #pragma warning disable 219
               string exe = (string)a; 
            #pragma warning restore 219
               return WebBrowserUtils.excludeAsset(exe);
            }
            #endregion
            #region Type = Firefox; Member = resetUserPref
            /// <summary>
            /// save is already a bool, so its cast is an identity conversion. Only the preference
            /// name can fail the cast before resetUserPref runs.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool ResetUserPreference(object a,bool save)
            {
            #pragma warning disable 219
               string name = (string)a; System.Boolean val1 = (System.Boolean)save; 
            #pragma warning restore 219
               return resetUserPref(name, val1);
            }
            #endregion
            #region Type = EventLogManager; Member = addQueuedEventLog
            /// <summary>
            /// The argument must be an EventLogManager.EventLog instance or null; anything else
            /// throws InvalidCastException before EventLogManager.addQueuedEventLog runs.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddQueuedEventLog(object a)
            {
            #pragma warning disable 219
               EventLogManager.EventLog val = (EventLogManager.EventLog)a; 
            #pragma warning restore 219
               EventLogManager.addQueuedEventLog(val);
            }
            #endregion
            #region Type = Firefox; Member = getNewTabURL
            /// <summary>
            /// Forwards to getNewTabURL of the enclosing Firefox class with no arguments.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetNewTabUrl()
            {
               return getNewTabURL();
            }
            #endregion
            #region Type = Firefox; Member = getDefaultSearchPlugin_SearchJSON_mozlz4
            /// <summary>
            /// Forwards to getDefaultSearchPlugin_SearchJSON_mozlz4 with no arguments and returns
            /// its result as object.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetDefaultSearchPluginSearchJsonMozLz4()
            {
               return getDefaultSearchPlugin_SearchJSON_mozlz4();
            }
            #endregion
            #region Type = Firefox; Member = getDefaultSearchPlugin_SearchJSON
            /// <summary>
            /// Forwards to getDefaultSearchPlugin_SearchJSON with no arguments and returns its
            /// result as object.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetDefaultSearchPluginSearchJson()
            {
               return getDefaultSearchPlugin_SearchJSON();
            }
            #endregion
            #region Type = System.Collections.Generic.List<WebBrowserUtils.Firefox.SearchPlugin>; Member = Count
            /// <summary>
            /// The argument must be exactly a List of SearchPlugin. List&lt;T&gt; is not covariant,
            /// so a list with any other element type fails the cast. Null throws
            /// NullReferenceException on the Count read.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetSearchPluginCount(object a)
            {
            #pragma warning disable 219
               System.Collections.Generic.List<WebBrowserUtils.Firefox.SearchPlugin> obj = (System.Collections.Generic.List<WebBrowserUtils.Firefox.SearchPlugin>)a; 
            #pragma warning restore 219
               return obj.Count;
            }
            #endregion
            #region Type = FileSystemUtils; Member = fileExistsEx
            /// <summary>
            /// Forwards the path to FileSystemUtils.fileExistsEx and returns its bool result
            /// unchanged.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool FileExists(object a)
            {
            #pragma warning disable 219
               string a0 = (string)a; 
            #pragma warning restore 219
               return FileSystemUtils.fileExistsEx(a0);
            }
            #endregion
            #region Type = FileSystemUtils; Member = fileDelete
            /// <summary>
            /// Both flags are forwarded in the order Simple, then internalonly. Because both are
            /// bool, a call site that swaps them compiles and runs without any error.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool DeleteFile(object a,bool Simple,bool internalonly)
            {
            #pragma warning disable 219
               string a0 = (string)a; System.Boolean v1 = (System.Boolean)Simple; System.Boolean v2 = (System.Boolean)internalonly; 
            #pragma warning restore 219
               return FileSystemUtils.fileDelete(a0, v1, v2);
            }
            #endregion
            #region Type = Firefox; Member = deleteSearch
            /// <summary>
            /// Forwards the plugin and keyword strings, in that order, to deleteSearch of the
            /// enclosing class.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool DeleteSearch(object a,object b)
            {
            #pragma warning disable 219
               string searchPlugin = (string)a; string keyword = (string)b; 
            #pragma warning restore 219
               return deleteSearch(searchPlugin, keyword);
            }
            #endregion
            #region Type = Firefox; Member = deleteSearchPlugin
            /// <summary>
            /// Forwards plugin, keyword and engine name, in that order, to deleteSearchPlugin. All
            /// three are strings, so a call site that swaps them is not caught by the casts.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool DeleteSearchPlugin(object a,object b,object c)
            {
            #pragma warning disable 219
               string searchPlugin = (string)a; string keyword = (string)b; string engineName = (string)c; 
            #pragma warning restore 219
               return deleteSearchPlugin(searchPlugin, keyword, engineName);
            }
            #endregion
            #region Type = NetUtils; Member = getDomainFromURL
            /// <summary>
            /// Forwards the URL string to NetUtils.getDomainFromURL and returns its result as
            /// object.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetDomainFromUrl(object a)
            {
            #pragma warning disable 219
               string url = (string)a; 
            #pragma warning restore 219
               return NetUtils.getDomainFromURL(url);
            }
            #endregion
            #region Type = System.IO.File; Member = ReadAllLines
            /// <summary>
            /// Reads the whole file into a string array, splitting on "\r\n", "\n" or "\r". The
            /// file is opened and closed inside the call, so no CloseReader is needed. An empty
            /// file yields an empty array.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ReadAllLines(object a)
            {
            #pragma warning disable 219
               string a0 = (string)a; 
            #pragma warning restore 219
               return System.IO.File.ReadAllLines(a0);
            }
            #endregion
            #region Type = System.IO.File; Member = WriteAllLines
            /// <summary>
            /// Writes each element followed by Environment.NewLine, replacing any existing content.
            /// Reading with ReadAllLines and writing back with this method therefore ends the file
            /// with a line break even if the original had none.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteAllLines(object a,object b)
            {
            #pragma warning disable 219
               string a0 = (string)a; string[] a1 = (string[])b; 
            #pragma warning restore 219
               System.IO.File.WriteAllLines(a0,a1);
            }
            #endregion
            #region Type = System.String; Member = Equals
            /// <summary>
            /// Compares with the given StringComparison. A null curKeyword throws
            /// NullReferenceException because this is an instance call, while a null keyword simply
            /// returns false.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool EqualsWithComparison(object a,object b,System.StringComparison c)
            {
            #pragma warning disable 219
               string curKeyword = (string)a; string keyword = (string)b; System.StringComparison v2 = (System.StringComparison)c; 
            #pragma warning restore 219
               return curKeyword.Equals(keyword, v2);
            }
            #endregion
            #region Type = JSON; Member = Parse
            /// <summary>
            /// Parses JSON text with JSONUtils.JSON.Parse and returns the root as object. Children
            /// are then read through GetNodeByKey, GetNodeByIndex, GetNodeValue and GetNodeCount.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ParseJson(object a)
            {
            #pragma warning disable 219
               string json = (string)a; 
            #pragma warning restore 219
               return Reason.rsEngine.Utilities.JSONUtils.JSON.Parse(json);
            }
            #endregion
            #region Type = Reason.rsEngine.Utilities.JSONUtils.JSONNode; Member = op_Inequality
            /// <summary>
            /// Because the left operand is typed JSONNode, C# binds != to any operator JSONNode
            /// declares for these operand types instead of object reference inequality. The result
            /// of comparing against null or a missing node is whatever that operator defines. The
            /// bool cast is an identity conversion.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool IsNotEqual(object a,object b)
            {
            #pragma warning disable 219
               Reason.rsEngine.Utilities.JSONUtils.JSONNode obj = (Reason.rsEngine.Utilities.JSONUtils.JSONNode)a; object other = b; 
            #pragma warning restore 219
               return (bool) (obj != other);
            }
            #endregion
            #region Type = Reason.rsEngine.Utilities.JSONUtils.JSONNode; Member = Item
            /// <summary>
            /// Uses the string indexer of JSONNode; the result for a key that is not present is
            /// decided by JSONNode.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetNodeByKey(object a,object b)
            {
            #pragma warning disable 219
               Reason.rsEngine.Utilities.JSONUtils.JSONNode obj = (Reason.rsEngine.Utilities.JSONUtils.JSONNode)a; string aKey = (string)b; 
            #pragma warning restore 219
               return obj[aKey];
            }
            #endregion
            #region Type = Reason.rsEngine.Utilities.JSONUtils.JSONNode; Member = Item
            /// <summary>
            /// Uses the int indexer of JSONNode; aIndex is already an int, so its cast changes
            /// nothing.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetNodeByIndex(object a,int aIndex)
            {
            #pragma warning disable 219
               Reason.rsEngine.Utilities.JSONUtils.JSONNode obj = (Reason.rsEngine.Utilities.JSONUtils.JSONNode)a; int val1 = (int)aIndex; 
            #pragma warning restore 219
               return obj[val1];
            }
            #endregion
            #region Type = Reason.rsEngine.Utilities.JSONUtils.JSONNode; Member = Value
            /// <summary>
            /// Returns the node's Value property as object.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetNodeValue(object a)
            {
            #pragma warning disable 219
               Reason.rsEngine.Utilities.JSONUtils.JSONNode obj = (Reason.rsEngine.Utilities.JSONUtils.JSONNode)a; 
            #pragma warning restore 219
               return obj.Value;
            }
            #endregion
            #region Type = System.IO.File; Member = Delete
            /// <summary>
            /// File.Delete does nothing when the file is absent. It still throws
            /// DirectoryNotFoundException when the directory is missing and IOException when the
            /// file is in use. This path does not go through FileSystemUtils, unlike DeleteFile.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RemoveFile(object a)
            {
            #pragma warning disable 219
               string a0 = (string)a; 
            #pragma warning restore 219
               System.IO.File.Delete(a0);
            }
            #endregion
            #region Type = Reason.rsEngine.Utilities.JSONUtils.JSONNode; Member = Remove
            /// <summary>
            /// Calls JSONNode.Remove with an int index and returns its result; the range check and
            /// the shape of the result belong to JSONNode.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object RemoveNodeAt(object a,int aIndex)
            {
            #pragma warning disable 219
               Reason.rsEngine.Utilities.JSONUtils.JSONNode obj = (Reason.rsEngine.Utilities.JSONUtils.JSONNode)a; int val1 = (int)aIndex; 
            #pragma warning restore 219
               return obj.Remove(val1);
            }
            #endregion
            #region Type = System.Collections.IEnumerator; Member = MoveNext
            /// <summary>
            /// MoveNext must return true before Current may be read. It returns false once the
            /// sequence is exhausted. Only the move is wrapped here, not the Current read.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool MoveNextEnumerator(object a)
            {
            #pragma warning disable 219
               System.Collections.IEnumerator obj = (System.Collections.IEnumerator)a; 
            #pragma warning restore 219
               return obj.MoveNext();
            }
            #endregion
            #region Type = Firefox; Member = getDefaultSearchPluginName
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetDefaultSearchPluginName()
            {
               return getDefaultSearchPluginName();
            }
            #endregion
            #region Type = Reason.rsEngine.Utilities.JSONUtils.JSONNode; Member = op_Equality
            /// <summary>
            /// As in IsNotEqual, == binds to any operator JSONNode declares for these operand
            /// types, so equality with null or with another value follows that operator's rules.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool IsNodeEqual(object a,object b)
            {
            #pragma warning disable 219
               Reason.rsEngine.Utilities.JSONUtils.JSONNode obj = (Reason.rsEngine.Utilities.JSONUtils.JSONNode)a; object other = b; 
            #pragma warning restore 219
               return (bool) (obj == other);
            }
            #endregion
            #region Type = Reason.rsEngine.Utilities.JSONUtils.JSONNode; Member = Count
            /// <summary>
            /// Reads JSONNode.Count and returns it as an int.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetNodeCount(object a)
            {
            #pragma warning disable 219
               Reason.rsEngine.Utilities.JSONUtils.JSONNode obj = (Reason.rsEngine.Utilities.JSONUtils.JSONNode)a; 
            #pragma warning restore 219
               return obj.Count;
            }
            #endregion
            #region Type = System.String; Member = Concat
            /// <summary>
            /// string.Concat(a, b) treats a null part as empty, so (null, "x") gives "x".
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ConcatTwoStrings(object a,object b)
            {
            #pragma warning disable 219
               string a0 = (string)a; string a1 = (string)b; 
            #pragma warning restore 219
               return string.Concat(a0,a1);
            }
            #endregion
            #region Type = System.String; Member = TrimEnd
            /// <summary>
            /// Removes the trailing run of any characters in the array: ("value;\r\n", { '\r',
            /// '\n', ';' }) gives "value". A null or empty array trims trailing whitespace instead.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object TrimEndChars(object a,object b)
            {
            #pragma warning disable 219
               string line = (string)a; char[] array = (char[])b; 
            #pragma warning restore 219
               return line.TrimEnd(array);
            }
            #endregion
            #region Type = System.Runtime.InteropServices.Marshal; Member = PtrToStringAnsi
            /// <summary>
            /// Copies single-byte characters from unmanaged memory up to the first null terminator
            /// into a new managed string. IntPtr.Zero returns null. The unmanaged memory is not
            /// freed here and stays the caller's to release.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object PtrToStringAnsi(System.IntPtr a)
            {
               return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(a);
            }
            #endregion
            #region Type = System.String; Member = StartsWith
            /// <summary>
            /// String.StartsWith(string) is culture-sensitive and returns true for an empty prefix.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool StartsWithText(object a,object b)
            {
            #pragma warning disable 219
               string obj = (string)a; string val = (string)b; 
            #pragma warning restore 219
               return obj.StartsWith(val);
            }
            #endregion
            #region Type = System.String; Member = TrimStart
            /// <summary>
            /// Removes the leading run of any characters in the array: ("//  note", { '/', ' ' })
            /// gives "note".
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object TrimStartChars(object a,object b)
            {
            #pragma warning disable 219
               string text = (string)a; char[] array = (char[])b; 
            #pragma warning restore 219
               return text.TrimStart(array);
            }
            #endregion
            #region Type = Bootstrap.Bootstrapper; Member = NoOp
            /// <summary>
            /// Calling a static member of Bootstrap.Bootstrapper runs its static constructor first,
            /// if it has one that has not yet run, before NoOp executes.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RunDelegatedTask()
            {
               Bootstrap.Bootstrapper.NoOp();
            }
            #endregion
            #region Type = EmbeddedAssemblyLoader.ResourceAssemblyLoader; Member = EnsureHooked
            /// <summary>
            /// Calling EnsureHooked likewise runs any pending static constructor of
            /// ResourceAssemblyLoader first. The wrapper adds nothing to the call.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RunDelegatedAction()
            {
               EmbeddedAssemblyLoader.ResourceAssemblyLoader.EnsureHooked();
            }
            #endregion
            #endregion
            internal sealed partial class Manifest
            {
                /// <summary>
                /// Both bool flags start false and the string fields start null, so a newly created
                /// Manifest reports not loaded and not active until its fields are set.
                /// </summary>
                internal bool IsLoaded = false;
                internal string Name;
                internal string Description;
                internal string Version;
                internal string Creator;
                internal string HomePageURL;
                internal bool IsActive = false;
                /// <summary>
                /// pathicon is declared public while the other fields are internal, but because it
                /// sits inside internal classes it is still reachable only within this assembly.
                /// </summary>
                public string pathicon;
            }
        }
    }
}
