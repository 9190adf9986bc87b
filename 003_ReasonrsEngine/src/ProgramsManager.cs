/*
 * Builds one installed-program record from a registry entry found at regHive under regRootKey
 * joined to regKey with a looked-up separator string. The constructor first reads the entry's
 * values into fields, then fills gaps with fallbacks in a fixed order: the uninstaller path, an
 * icon, an install folder and executable, an installer package, an install date, and a size. The
 * order matters because each later step reads fields set by earlier ones. Each group of steps sits
 * in its own try block, so a failure is logged and the remaining groups still run.
 */
using System;
using System.Globalization;
using System.Text;
using Microsoft.Win32;
using Reason.rsEngine.Utilities;


namespace Reason.rsEngine
{
    partial class ProgramsManager
    {
        internal partial class Program
        {
            /// <summary>
            /// Program constructor
            /// </summary>
            /// <param name="regHive">the registry hive the program information is under</param>
            /// <param name="regRootKey">the registry root path the program information starts in</param>
            /// <param name="regKey">the registry key where this program information is located</param>
            internal Program(RegistryKey regHive, string regRootKey, string regKey)
            {
                // Returns at once when Manager.isInitialized returns false. In that case none of
                // the fields below are assigned by this constructor.
                if (!Manager.isInitialized(true, StringLookup.Strings.D75ygOBQH(164484))) return;

                // Each value is read from the same subkey path, regRootKey plus the separator plus
                // regKey. Appending "" turns a missing value, which GetValue returns as null, into
                // an empty string. That is why the Length checks that follow never need a null
                // test on these fields.
                DisplayName = (regHive.OpenSubKey(regRootKey + StringLookup.Strings.D75ygOBQH(6524) + regKey).GetValue(StringLookup.Strings.D75ygOBQH(111608)) + "");
                Publisher = (regHive.OpenSubKey(regRootKey + StringLookup.Strings.D75ygOBQH(6524) + regKey).GetValue(StringLookup.Strings.D75ygOBQH(122422)) + "");
                UninstallString = (regHive.OpenSubKey(regRootKey + StringLookup.Strings.D75ygOBQH(6524) + regKey).GetValue(StringLookup.Strings.D75ygOBQH(122256)) + "");
                QuietUninstallString = (regHive.OpenSubKey(regRootKey + StringLookup.Strings.D75ygOBQH(6524) + regKey).GetValue(StringLookup.Strings.D75ygOBQH(196782)) + "");
                RegHive = regHive.ToString();
                RegRootKey = regRootKey;
                RegKey = regKey;

                // The quiet uninstall command is parsed first, and it sets both UninstallFilePath
                // and UninstallArguments.
                if (QuietUninstallString.Length > 0)
                {
                    FileSystemUtils.resolveFilePathArguments(QuietUninstallString, out UninstallFilePath, out UninstallArguments);
                }
                // If the parsed file is not on disk and a normal uninstall command exists, that
                // command is parsed instead and overwrites both outputs. A quiet command that
                // resolves to a real file therefore takes precedence.
                if (FileSystemUtils.FileExists(UninstallFilePath) == false && UninstallString.Length > 0)
                {
                    FileSystemUtils.resolveFilePathArguments(UninstallString, out UninstallFilePath, out UninstallArguments);
                }

                // ProductCode is set only when regKey is exactly 40 or 38 characters long. Two
                // looked-up strings are stripped from it, and the same two strings are wrapped
                // back around ProductCode wherever it is passed to MsiGetProductInfo.
                if (regKey.Length == 40 || regKey.Length == 38)
                {
                    ProductCode = regKey.Replace(StringLookup.Strings.D75ygOBQH(99778), "").Replace(StringLookup.Strings.D75ygOBQH(104222), "");
                }

                DisplayVersion = (regHive.OpenSubKey(regRootKey + StringLookup.Strings.D75ygOBQH(6524) + regKey).GetValue(StringLookup.Strings.D75ygOBQH(122444)) + "");
                HelpLink = (regHive.OpenSubKey(regRootKey + StringLookup.Strings.D75ygOBQH(6524) + regKey).GetValue(StringLookup.Strings.D75ygOBQH(196826)) + "");
                InstallSource = (regHive.OpenSubKey(regRootKey + StringLookup.Strings.D75ygOBQH(6524) + regKey).GetValue(StringLookup.Strings.D75ygOBQH(196846)) + "");
                URLInfoAbout = (regHive.OpenSubKey(regRootKey + StringLookup.Strings.D75ygOBQH(6524) + regKey).GetValue(StringLookup.Strings.D75ygOBQH(196876)) + "");
                URLUpdateInfo = (regHive.OpenSubKey(regRootKey + StringLookup.Strings.D75ygOBQH(6524) + regKey).GetValue(StringLookup.Strings.D75ygOBQH(196904)) + "");
                Language = (regHive.OpenSubKey(regRootKey + StringLookup.Strings.D75ygOBQH(6524) + regKey).GetValue(StringLookup.Strings.D75ygOBQH(11480)) + "");

                string EstimatedSizeStr = (regHive.OpenSubKey(regRootKey + StringLookup.Strings.D75ygOBQH(6524) + regKey).GetValue(StringLookup.Strings.D75ygOBQH(196934)) + "");
                // On a parse failure, TryParse sets EstimatedSize to 0. For example, "2048" gives
                // 2048 and "n/a" gives 0. An empty value skips the parse and leaves the field as
                // it was.
                if (EstimatedSizeStr.Length > 0) long.TryParse(EstimatedSizeStr, out EstimatedSize);

                try
                {
                    // The raw icon value has one looked-up string turned into the path separator
                    // string and another removed entirely.
                    DisplayIcon = (regHive.OpenSubKey(regRootKey + StringLookup.Strings.D75ygOBQH(6524) + regKey).GetValue(StringLookup.Strings.D75ygOBQH(196964)) + "").Replace(StringLookup.Strings.D75ygOBQH(120710), StringLookup.Strings.D75ygOBQH(6524)).Replace(StringLookup.Strings.D75ygOBQH(147782), "");
                    // The icon fallbacks run only when the registry icon is shorter than 5
                    // characters and a ProductCode exists. The branch is chosen by comparing the
                    // lowercased uninstaller path with a looked-up value.
                    if (DisplayIcon.Length < 5 && ProductCode.Length > 0)
                    {
                        if (UninstallFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(122290))
                        {
                            // The buffer is sized at 512 and the capacity is passed by reference.
                            // Whatever text the buffer holds after the call becomes the icon path,
                            // and it is kept only if it resolves to an existing file.
                            int capacity = 512;
                            StringBuilder buffer = new StringBuilder(capacity);
                            NativeMethods.MsiGetProductInfo(StringLookup.Strings.D75ygOBQH(99778) + ProductCode + StringLookup.Strings.D75ygOBQH(104222), StringLookup.Strings.D75ygOBQH(196990), buffer, ref capacity);
                            DisplayIcon = buffer.ToString();
                            DisplayIcon = FileSystemUtils.resolveFilePath(DisplayIcon, true, true);
                            if (FileSystemUtils.FileExists(DisplayIcon) == false) DisplayIcon = "";
                        }
                        else
                        {
                            // Otherwise the icon is looked for in a folder whose path is a
                            // looked-up prefix plus ProductCode plus the closing string.
                            string productFolder = StringLookup.Strings.D75ygOBQH(197016) + ProductCode + StringLookup.Strings.D75ygOBQH(104222);
                            if (System.IO.Directory.Exists(productFolder))
                            {
                                // Two fixed file names are tried in order. Each later check
                                // requires DisplayIcon to still be empty, so the first existing
                                // file wins.
                                if (DisplayIcon.Length == 0 && FileSystemUtils.FileExists(System.IO.Path.Combine(productFolder, StringLookup.Strings.D75ygOBQH(196662))))
                                {
                                    DisplayIcon = System.IO.Path.Combine(productFolder, StringLookup.Strings.D75ygOBQH(196662));
                                }
                                if (DisplayIcon.Length == 0 && FileSystemUtils.FileExists(System.IO.Path.Combine(productFolder, StringLookup.Strings.D75ygOBQH(196680))))
                                {
                                    DisplayIcon = System.IO.Path.Combine(productFolder, StringLookup.Strings.D75ygOBQH(196680));
                                }

                                string[] IconFiles;
                                if (DisplayIcon.Length == 0)
                                {
                                    // Three file patterns are then tried in turn. The first entry
                                    // of the first non-empty listing is used.
                                    IconFiles = FileSystemUtils.getFileListing(productFolder, StringLookup.Strings.D75ygOBQH(197064));
                                    if (IconFiles != null && IconFiles.Length > 0) DisplayIcon = IconFiles[0];
                                }
                                if (DisplayIcon.Length == 0)
                                {
                                    IconFiles = FileSystemUtils.getFileListing(productFolder, StringLookup.Strings.D75ygOBQH(197078));
                                    if (IconFiles != null && IconFiles.Length > 0) DisplayIcon = IconFiles[0];
                                }
                                if (DisplayIcon.Length == 0)
                                {
                                    IconFiles = FileSystemUtils.getFileListing(productFolder, StringLookup.Strings.D75ygOBQH(197092));
                                    if (IconFiles != null && IconFiles.Length > 0) DisplayIcon = IconFiles[0];
                                }
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // An exception anywhere in the icon steps is logged here, and the constructor
                    // continues. DisplayIcon keeps whatever value it had when the failure
                    // occurred.
                    LogManager.logError(StringLookup.Strings.D75ygOBQH(177598), StringLookup.Strings.D75ygOBQH(164484), StringLookup.Strings.D75ygOBQH(7422), "", exc);
                }

                try
                {
                    // The install location from the registry is trimmed. Then one character is
                    // removed from each end that starts or ends with a looked-up string, and the
                    // same is done for the two strings that wrap ProductCode.
                    InstallLocation = (regHive.OpenSubKey(regRootKey + StringLookup.Strings.D75ygOBQH(6524) + regKey).GetValue(StringLookup.Strings.D75ygOBQH(197106)) + "").Trim();
                    if (InstallLocation.StartsWith(StringLookup.Strings.D75ygOBQH(147782)) == true) InstallLocation = InstallLocation.Substring(1);
                    if (InstallLocation.EndsWith(StringLookup.Strings.D75ygOBQH(147782)) == true) InstallLocation = InstallLocation.Substring(0, InstallLocation.Length - 1);

                    if (InstallLocation.StartsWith(StringLookup.Strings.D75ygOBQH(99778)) == true) InstallLocation = InstallLocation.Substring(1);
                    if (InstallLocation.EndsWith(StringLookup.Strings.D75ygOBQH(104222)) == true) InstallLocation = InstallLocation.Substring(0, InstallLocation.Length - 1);

                    // The icon path is only considered as an executable when it is longer than 2
                    // characters and, once lowercased, matches none of five looked-up values.
                    if (DisplayIcon.Length > 2 &&
                        DisplayIcon.ToLower() != StringLookup.Strings.D75ygOBQH(122290) &&
                        DisplayIcon.ToLower() != StringLookup.Strings.D75ygOBQH(147600) &&
                        DisplayIcon.ToLower() != StringLookup.Strings.D75ygOBQH(197140) &&
                        DisplayIcon.ToLower() != StringLookup.Strings.D75ygOBQH(197156) &&
                        DisplayIcon.ToLower() != StringLookup.Strings.D75ygOBQH(147582))
                    {
                        // Ten looked-up substrings are removed from the icon value before it is
                        // treated as a file path. The result is trimmed and then passed through
                        // stripOffShortCuts.
                        string DIconFile = DisplayIcon.Replace(StringLookup.Strings.D75ygOBQH(197182), "")
                                                      .Replace(StringLookup.Strings.D75ygOBQH(197190), "")
                                                      .Replace(StringLookup.Strings.D75ygOBQH(197198), "")
                                                      .Replace(StringLookup.Strings.D75ygOBQH(197206), "")
                                                      .Replace(StringLookup.Strings.D75ygOBQH(197214), "")
                                                      .Replace(StringLookup.Strings.D75ygOBQH(197222), "")
                                                      .Replace(StringLookup.Strings.D75ygOBQH(197230), "")
                                                      .Replace(StringLookup.Strings.D75ygOBQH(197238), "")
                                                      .Replace(StringLookup.Strings.D75ygOBQH(197246), "")
                                                      .Replace(StringLookup.Strings.D75ygOBQH(197254), "").Trim();
                        DIconFile = FileSystemUtils.stripOffShortCuts(DIconFile);
                        // An exception from here on jumps to the catch at the end of this block.
                        // That skips every later install-location, executable and package step.
                        System.IO.FileInfo fi = new System.IO.FileInfo(DIconFile);
                        if (fi.Extension.ToLower().EndsWith(StringLookup.Strings.D75ygOBQH(197262)))
                        {
                            // FullName gives an absolute path. It is kept only when the extension
                            // ends with a looked-up string; otherwise ExeFilePath keeps its
                            // earlier value.
                            ExeFilePath = fi.FullName;

                            // Any of these eleven matches clears ExeFilePath. Every comparison
                            // lowercases the path. Only the last one also lowercases the looked-up
                            // value, so the other ten can match only if their stored strings are
                            // already lowercase.
                            if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(147600)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(147582)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(197272)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(197286)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(197302)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(150832)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(197322)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(150890)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(147658)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(147700)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(197342).ToLower()) ExeFilePath = "";
                        }
                    }

                    // When no install location came from the registry, it is taken from the
                    // executable's directory. It is given the same end trimming and discarded if
                    // the directory is missing or equals either of two looked-up values.
                    if (InstallLocation.Length == 0 && ExeFilePath.Length > 1)
                    {
                        InstallLocation = FileSystemUtils.getDirectory(ExeFilePath);

                        if (InstallLocation.StartsWith(StringLookup.Strings.D75ygOBQH(147782)) == true) InstallLocation = InstallLocation.Substring(1);
                        if (InstallLocation.EndsWith(StringLookup.Strings.D75ygOBQH(147782)) == true) InstallLocation = InstallLocation.Substring(0, InstallLocation.Length - 1);

                        if (FileSystemUtils.directoryExists(InstallLocation) == false) InstallLocation = "";

                        if (InstallLocation.ToLower() == StringLookup.Strings.D75ygOBQH(147600)) InstallLocation = "";
                        if (InstallLocation.ToLower() == StringLookup.Strings.D75ygOBQH(147582)) InstallLocation = "";
                    }

                    // This inner try has an empty catch, so a failure while deriving the location
                    // from the uninstaller is dropped silently. Execution then continues with the
                    // executable search.
                    try
                    {
                        if (InstallLocation.Length == 0)
                        {
                            // The uninstaller path is used only when it is longer than 2
                            // characters and matches neither of two looked-up values. Its parent
                            // directory then goes through the same trimming and the same rejection
                            // checks as the executable-based location.
                            if (UninstallFilePath.Length > 2 &&
                                UninstallFilePath.ToLower() != StringLookup.Strings.D75ygOBQH(197382) &&
                                UninstallFilePath.ToLower() != StringLookup.Strings.D75ygOBQH(122344))
                            {
                                System.IO.FileInfo UninstallFile = new System.IO.FileInfo(UninstallFilePath);
                                InstallLocation = UninstallFile.DirectoryName;

                                if (InstallLocation.StartsWith(StringLookup.Strings.D75ygOBQH(147782)) == true) InstallLocation = InstallLocation.Substring(1);
                                if (InstallLocation.EndsWith(StringLookup.Strings.D75ygOBQH(147782)) == true) InstallLocation = InstallLocation.Substring(0, InstallLocation.Length - 1);

                                if (FileSystemUtils.directoryExists(InstallLocation) == false) InstallLocation = "";

                                if (InstallLocation.ToLower() == StringLookup.Strings.D75ygOBQH(147600)) InstallLocation = "";
                                if (InstallLocation.ToLower() == StringLookup.Strings.D75ygOBQH(147582)) InstallLocation = "";
                            }
                        }
                    }
                    catch { }

                    // The install folder is searched only when no executable is known yet.
                    if (ExeFilePath.Length == 0 && InstallLocation.Length > 0 && System.IO.Directory.Exists(InstallLocation))
                    {
                        string[] ExeFiles = FileSystemUtils.getFileListing(InstallLocation, StringLookup.Strings.D75ygOBQH(197064));
                        // A match is taken only when exactly one file fits the pattern. Zero or
                        // several matches leave ExeFilePath empty rather than guessing.
                        if (ExeFiles != null && ExeFiles.Length == 1)
                        {
                            ExeFilePath = ExeFiles[0];

                            // This is the same blacklist as for the icon path, except that one
                            // entry uses a different looked-up value.
                            if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(147600)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(147582)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(197272)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(197286)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(197302)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(197400)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(197322)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(150890)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(147658)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(147700)) ExeFilePath = "";
                            else if (ExeFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(197342).ToLower()) ExeFilePath = "";
                        }
                    }

                    // The installer-package lookup runs only when there is still no install
                    // location, the uninstaller path equals a looked-up value, and a ProductCode
                    // exists.
                    if (InstallLocation.Length == 0 && UninstallFilePath.ToLower() == StringLookup.Strings.D75ygOBQH(197382) && ProductCode.Length > 0)
                    {
                        int capacity = 512;
                        StringBuilder buffer = new StringBuilder(capacity);
                        NativeMethods.MsiGetProductInfo(StringLookup.Strings.D75ygOBQH(99778) + ProductCode + StringLookup.Strings.D75ygOBQH(104222), StringLookup.Strings.D75ygOBQH(197422), buffer, ref capacity);

                        MSILocalPackage = buffer.ToString();
                        // The second property is queried only when the first answer is non-empty
                        // but the file is missing. An empty first answer skips it, leaving
                        // MSIPackageCache unchanged.
                        if (MSILocalPackage.Length > 0 && FileSystemUtils.FileExists(MSILocalPackage) == false)
                        {
                            MSILocalPackage = "";

                            capacity = 512;
                            buffer = new StringBuilder(capacity);
                            NativeMethods.MsiGetProductInfo(StringLookup.Strings.D75ygOBQH(99778) + ProductCode + StringLookup.Strings.D75ygOBQH(104222), StringLookup.Strings.D75ygOBQH(197450), buffer, ref capacity);
                            MSIPackageCache = buffer.ToString();
                            if (MSIPackageCache.Length > 1 && FileSystemUtils.FileExists(MSIPackageCache) == false)
                            {
                                MSIPackageCache = "";
                            }
                        }

                        // The local package is preferred over the cached one.
                        MSIPackage = (MSILocalPackage.Length > 0) ? MSILocalPackage : MSIPackageCache;
                        // Only sizes below 102400 are replaced by the package file's size. For
                        // example, a registry value of 0 becomes the package size, while 500000 is
                        // kept.
                        if (MSIPackage.Length > 0 && (EstimatedSize < 102400)) EstimatedSize = FileSystemUtils.getFileSize(MSIPackage);
                    }

                    // This final existence check also applies to a location taken directly from
                    // the registry. Any folder that is not on disk ends up empty.
                    if (FileSystemUtils.directoryExists(InstallLocation) == false) InstallLocation = "";
                }
                catch (Exception exc)
                {
                    // The logged context string differs from the icon block's, which tells the two
                    // failure points apart in the log.
                    LogManager.logError(StringLookup.Strings.D75ygOBQH(177598), StringLookup.Strings.D75ygOBQH(164484), StringLookup.Strings.D75ygOBQH(197478), "", exc);
                }

                try
                {
                    // The date value is parsed against three looked-up formats using invariant
                    // culture, with whitespace allowed. A failed parse sets InstallDate to
                    // DateTime.MinValue.
                    string InstallDateStr = (regHive.OpenSubKey(regRootKey + StringLookup.Strings.D75ygOBQH(6524) + regKey).GetValue(StringLookup.Strings.D75ygOBQH(197514)) + "");
                    if (InstallDateStr.Length > 0)
                    {
                        DateTime.TryParseExact(InstallDateStr,
                            new string[] { StringLookup.Strings.D75ygOBQH(197540), StringLookup.Strings.D75ygOBQH(197560), StringLookup.Strings.D75ygOBQH(197580) },
                            CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AllowWhiteSpaces, out InstallDate);
                        // Any date earlier than one day before getWindowsInstallDate(), or later
                        // than now, is treated as invalid and reset to MinValue. The same window
                        // is applied to each fallback below.
                        if (InstallDate < getWindowsInstallDate().AddDays(-1) || InstallDate > DateTime.Now)
                        {
                            InstallDate = System.DateTime.MinValue;
                        }
                    }

                    // MinValue marks "no date yet". The fallbacks run in order: the executable's
                    // creation time, then the icon file's, then the install folder's. Each runs
                    // only if the earlier ones left MinValue. Appending "" guards against a null
                    // path, and the length test skips paths of 5 characters or fewer.
                    if (InstallDate == System.DateTime.MinValue && (ExeFilePath + "").Length > 5)
                    {
                        InstallDate = FileSystemUtils.FileCreationDate(ExeFilePath);
                        if (InstallDate < getWindowsInstallDate().AddDays(-1) || InstallDate > DateTime.Now)
                        {
                            InstallDate = System.DateTime.MinValue;
                        }
                    }

                    if (InstallDate == System.DateTime.MinValue && (DisplayIcon + "").Length > 5)
                    {
                        InstallDate = FileSystemUtils.FileCreationDate(DisplayIcon);
                        if (InstallDate < getWindowsInstallDate().AddDays(-1) || InstallDate > DateTime.Now)
                        {
                            InstallDate = System.DateTime.MinValue;
                        }
                    }

                    if (InstallDate == System.DateTime.MinValue && InstallLocation.Length > 5 && FileSystemUtils.directoryExists(InstallLocation))
                    {
                        InstallDate = FileSystemUtils.getdirectoryCreationDate(InstallLocation);
                        if (InstallDate < getWindowsInstallDate().AddDays(-1) || InstallDate > DateTime.Now)
                        {
                            InstallDate = System.DateTime.MinValue;
                        }
                    }
                }
                catch (Exception exc)
                {
                    // A failure in the date steps is logged, and InstallDate keeps whatever value
                    // it had reached.
                    LogManager.logError(StringLookup.Strings.D75ygOBQH(177598), StringLookup.Strings.D75ygOBQH(164484), StringLookup.Strings.D75ygOBQH(197514), "", exc);
                }
                try
                {
                    //determine if we are to asume size based on install location
                    if (EstimatedSize < (1024 * 100))
                    {
                        // The folder must pass both Directory.Exists and
                        // FileSystemUtils.directoryExists. Its size is summed over all
                        // subdirectories.
                        if (InstallLocation.Length > 2 && System.IO.Directory.Exists(InstallLocation) && FileSystemUtils.directoryExists(InstallLocation))
                        {
                            // This step runs after the package step, so a package size of 102400
                            // or more is kept. A smaller one, or a registry value such as 50000,
                            // is replaced by the folder total whenever the folder exists.
                            EstimatedSize = FileSystemUtils.getDirectorySize(InstallLocation, System.IO.SearchOption.AllDirectories);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // A failure while sizing the folder is logged, and EstimatedSize keeps its
                    // earlier value.
                    LogManager.logError(StringLookup.Strings.D75ygOBQH(177598), StringLookup.Strings.D75ygOBQH(164484), StringLookup.Strings.D75ygOBQH(197586), "", exc);
                }
            }
        }
    }
}
