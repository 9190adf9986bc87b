using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Reason.rsEngine.Utilities
{
    /// <summary>File and folder helpers the engine and the program call by name.</summary>
    public sealed partial class FileSystemUtils
    {
        private static readonly string[] SCRIPT_EXTENSIONS = { ".js", ".jse", ".vbs", ".vbe", ".wsf", ".wsh", ".ps1", ".bat", ".cmd", ".hta" };

        private static string expand(string path)
        {
            return Environment.ExpandEnvironmentVariables((path ?? "").Trim().Trim('"'));
        }

        /// <summary>File.Exists after expanding %VARIABLES% and dropping quotes.</summary>
        public static bool fileExistsEx(string path)
        {
            return File.Exists(expand(path));
        }

        public static bool folderExistsEx(string path)
        {
            return Directory.Exists(expand(path));
        }

        public static bool FileExists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        public static bool directoryExists(string path)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(path);
        }

        /// <summary>Lower-case hex SHA-1 of the file, or "" when it can't be read.</summary>
        public static string fileSHA1(string path)
        {
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                using (SHA1 sha1 = SHA1.Create())
                {
                    return BitConverter.ToString(sha1.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
                }
            }
            catch (Exception error) when (error is IOException || error is UnauthorizedAccessException || error is ArgumentException || error is NotSupportedException)
            {
                return "";
            }
        }

        /// <summary>The file's text, or "" when it can't be read.</summary>
        public static string readFile(string path)
        {
            try
            {
                return File.ReadAllText(path, Encoding.UTF8);
            }
            catch (Exception error) when (error is IOException || error is UnauthorizedAccessException || error is ArgumentException || error is NotSupportedException)
            {
                return "";
            }
        }

        /// <summary>Writes the text, appending when append, creating the folder as needed.</summary>
        public static bool writeFile(string path, string text, bool append)
        {
            try
            {
                string folder = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                if (append)
                {
                    File.AppendAllText(path, text);
                }
                else
                {
                    File.WriteAllText(path, text);
                }
                return true;
            }
            catch (Exception error) when (error is IOException || error is UnauthorizedAccessException || error is ArgumentException || error is NotSupportedException)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the file; unless simple, a read-only file is made writable first. True when the
        /// file is gone.
        /// </summary>
        public static bool fileDelete(string path, bool simple, bool internalOnly)
        {
            try
            {
                if (File.Exists(path))
                {
                    if (!simple)
                    {
                        File.SetAttributes(path, FileAttributes.Normal);
                    }
                    File.Delete(path);
                }
                return !File.Exists(path);
            }
            catch (Exception error) when (error is IOException || error is UnauthorizedAccessException || error is ArgumentException || error is NotSupportedException)
            {
                return false;
            }
        }

        /// <summary>Adds every file under the folder, sub-folders included, to files.</summary>
        public static void getAllFiles(string folder, ref List<string> files)
        {
            files.AddRange(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
        }

        /// <summary>Files in the folder matching the pattern; empty when the folder is missing.</summary>
        public static string[] getFileListing(string folder, string pattern)
        {
            return directoryExists(folder) ? Directory.GetFiles(folder, pattern) : new string[0];
        }

        /// <summary>The first count bytes of the file (fewer for a short file); empty when it can't be read.</summary>
        public static byte[] getFileBuffer(string path, int count)
        {
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                {
                    byte[] buffer = new byte[Math.Min(count, stream.Length)];
                    int read = 0;
                    while (read < buffer.Length)
                    {
                        int chunk = stream.Read(buffer, read, buffer.Length - read);
                        if (chunk == 0)
                        {
                            break;
                        }
                        read += chunk;
                    }
                    return buffer;
                }
            }
            catch (Exception error) when (error is IOException || error is UnauthorizedAccessException || error is ArgumentException || error is NotSupportedException)
            {
                return new byte[0];
            }
        }

        public static bool isScriptExtension(string path)
        {
            return Array.IndexOf(SCRIPT_EXTENSIONS, (Path.GetExtension(path ?? "") ?? "").ToLowerInvariant()) >= 0;
        }

        /// <summary>The file's size in bytes, 0 when missing.</summary>
        public static long getFileSize(string path)
        {
            return FileExists(path) ? new FileInfo(path).Length : 0;
        }

        /// <summary>The summed size of the folder's files, 0 when missing.</summary>
        public static long getDirectorySize(string folder, SearchOption searchOption)
        {
            long size = 0;
            if (directoryExists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*", searchOption))
                {
                    size += new FileInfo(file).Length;
                }
            }
            return size;
        }

        public static string getDirectory(string path)
        {
            return string.IsNullOrEmpty(path) ? "" : (Path.GetDirectoryName(path) ?? "");
        }

        /// <summary>The file's creation date, DateTime.MinValue when it is missing.</summary>
        public static DateTime FileCreationDate(string path)
        {
            return FileExists(path) ? File.GetCreationTime(path) : DateTime.MinValue;
        }

        public static DateTime getFileCreationTime(string path)
        {
            return FileCreationDate(path);
        }

        /// <summary>
        /// Whether the file came from the internet, as the browser that saved it noted: here the
        /// origin URL attribute (user.xdg.origin.url), on Windows zone 3 or 4 in the
        /// Zone.Identifier stream.
        /// </summary>
        public static bool isFileFromInternet(string path)
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    return getxattr(path, "user.xdg.origin.url", null, UIntPtr.Zero).ToInt64() > 0;
                }
                string zone = File.ReadAllText(path + ":Zone.Identifier");
                return zone.Contains("ZoneId=3") || zone.Contains("ZoneId=4");
            }
            catch (Exception error) when (error is IOException || error is NotSupportedException || error is UnauthorizedAccessException || error is ArgumentException || error is DllNotFoundException || error is EntryPointNotFoundException)
            {
                return false;
            }
        }

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr getxattr(string path, string name, byte[] value, UIntPtr size);

        public static DateTime getdirectoryCreationDate(string folder)
        {
            return directoryExists(folder) ? Directory.GetCreationTime(folder) : DateTime.MinValue;
        }

        /// <summary>The long form of a path given with 8.3 short names.</summary>
        public static string stripOffShortCuts(string path)
        {
            return string.IsNullOrEmpty(path) ? "" : Path.GetFullPath(path);
        }

        /// <summary>
        /// A file path taken from a registry value: quotes dropped, %VARIABLES% expanded when
        /// expandVariables, and an icon index (",0") cut off when stripIndex.
        /// </summary>
        public static string resolveFilePath(string value, bool expandVariables, bool stripIndex)
        {
            string path = (value ?? "").Trim();
            if (stripIndex)
            {
                int comma = path.LastIndexOf(',');
                if (comma > 0 && path.Substring(comma + 1).Trim().TrimStart('-').Length > 0 && StringUtils.isNumeric(path.Substring(comma + 1).Trim().TrimStart('-')))
                {
                    path = path.Substring(0, comma);
                }
            }
            path = path.Trim().Trim('"');
            return expandVariables ? Environment.ExpandEnvironmentVariables(path) : path;
        }

        /// <summary>
        /// Splits a command line into the program and its arguments: a quoted program, else the
        /// text up to and including ".exe", else the text up to the first space.
        /// </summary>
        public static void resolveFilePathArguments(string commandLine, out string filePath, out string arguments)
        {
            string text = Environment.ExpandEnvironmentVariables((commandLine ?? "").Trim());
            int end;
            if (text.StartsWith("\""))
            {
                end = text.IndexOf('"', 1);
                filePath = end < 0 ? text.Substring(1) : text.Substring(1, end - 1);
                arguments = end < 0 ? "" : text.Substring(end + 1).Trim();
                return;
            }
            end = text.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
            if (end >= 0)
            {
                end += 4;
            }
            else
            {
                end = text.IndexOf(' ');
                if (end < 0)
                {
                    end = text.Length;
                }
            }
            filePath = text.Substring(0, end).Trim();
            arguments = text.Substring(end).Trim();
        }

        /// <summary>The subject name (CN) of the file's Authenticode signer, "" when unsigned or unreadable.</summary>
        public static string getSignerName(string path)
        {
            try
            {
                X509Certificate certificate = X509Certificate.CreateFromSignedFile(path);
                return new X509Certificate2(certificate).GetNameInfo(X509NameType.SimpleName, false) ?? "";
            }
            catch (Exception error) when (error is CryptographicException || error is IOException || error is ArgumentException || error is NotSupportedException)
            {
                return "";
            }
        }

        public static string getFilePublisher(string path)
        {
            return getSignerName(path);
        }
    }
}
