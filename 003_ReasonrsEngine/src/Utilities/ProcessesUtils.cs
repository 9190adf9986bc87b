using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;

namespace Reason.rsEngine.Utilities
{
    /// <summary>Finding, starting and stopping processes.</summary>
    public static class ProcessesUtils
    {
        private static string mainModulePath(Process process)
        {
            try
            {
                string fileName = process.MainModule.FileName;
                // Under Mono the main module is the runtime; the program is the first .exe of
                // its command line.
                if (Path.GetFileName(fileName).StartsWith("mono", StringComparison.Ordinal) && File.Exists("/proc/" + process.Id + "/cmdline"))
                {
                    foreach (string argument in File.ReadAllText("/proc/" + process.Id + "/cmdline").Split('\0'))
                    {
                        if (argument.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                        {
                            // A relative path is the process's own working folder's.
                            return Path.Combine(readLink("/proc/" + process.Id + "/cwd"), argument);
                        }
                    }
                }
                return fileName;
            }
            catch (IOException)
            {
                return "";
            }
            catch (Exception error) when (error is Win32Exception || error is InvalidOperationException || error is NotSupportedException)
            {
                return "";
            }
        }

        [System.Runtime.InteropServices.DllImport("libc", SetLastError = true)]
        private static extern int readlink(string path, byte[] buffer, int size);

        /// <summary>The target of a symbolic link (Linux), or "" when it can't be read.</summary>
        private static string readLink(string path)
        {
            byte[] buffer = new byte[4096];
            int length = readlink(path, buffer, buffer.Length);
            return length > 0 ? System.Text.Encoding.UTF8.GetString(buffer, 0, length) : "";
        }

        private static bool samePath(string first, string second)
        {
            return first.Length > 0 && string.Equals(Path.GetFullPath(first), Path.GetFullPath(second), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Ids of the running processes whose main module is the file.</summary>
        public static List<int> getPIDsFromFilePath(string filePath)
        {
            List<int> pids = new List<int>();
            if (string.IsNullOrEmpty(filePath))
            {
                return pids;
            }
            foreach (Process process in Process.GetProcesses())
            {
                if (samePath(mainModulePath(process), filePath))
                {
                    pids.Add(process.Id);
                }
            }
            return pids;
        }

        public static List<Process> getProcessesEx()
        {
            return new List<Process>(Process.GetProcesses());
        }

        /// <summary>The idle and system processes (ids 0 and 4).</summary>
        public static bool isSystemProcess(Process process)
        {
            return process.Id == 0 || process.Id == 4;
        }

        public static string getFilePathForMainProcess(int pid, bool resolve)
        {
            try
            {
                string path = mainModulePath(Process.GetProcessById(pid));
                return resolve && path.Length > 0 ? Path.GetFullPath(path) : path;
            }
            catch (ArgumentException)
            {
                return "";
            }
        }

        /// <summary>Paths of the modules loaded in the process; empty when it can't be read.</summary>
        public static List<string> getProcessModules(int pid)
        {
            List<string> paths = new List<string>();
            try
            {
                foreach (ProcessModule module in Process.GetProcessById(pid).Modules)
                {
                    paths.Add(module.FileName);
                }
            }
            catch (Exception error) when (error is ArgumentException || error is Win32Exception || error is InvalidOperationException || error is NotSupportedException)
            {
            }
            return paths;
        }

        /// <summary>Command lines by process id (from WMI); empty where WMI is not available.</summary>
        public static Dictionary<int, string> getProcessCommandLines()
        {
            Dictionary<int, string> commandLines = new Dictionary<int, string>();
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT ProcessId, CommandLine FROM Win32_Process"))
                {
                    foreach (ManagementObject item in searcher.Get())
                    {
                        object commandLine = item["CommandLine"];
                        if (commandLine != null)
                        {
                            commandLines[Convert.ToInt32(item["ProcessId"])] = commandLine.ToString();
                        }
                    }
                }
            }
            catch (Exception error) when (error is ManagementException || error is NotImplementedException || error is PlatformNotSupportedException || error is TypeInitializationException)
            {
                LogManager.logDebugEvent("ProcessesUtils", "getProcessCommandLines: " + error.Message);
            }
            return commandLines;
        }

        /// <summary>The program part of a command line: the quoted path, or the text up to ".exe".</summary>
        public static string removeParametersFromCommandLine(string commandLine)
        {
            string path;
            string arguments;
            FileSystemUtils.resolveFilePathArguments(commandLine, out path, out arguments);
            return path;
        }

        /// <summary>Turns an NT path (\??\C:\…, \\?\C:\…, \SystemRoot\…) into an ordinary one.</summary>
        public static string replaceDosPathToUnixPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return "";
            }
            if (path.StartsWith(@"\??\") || path.StartsWith(@"\\?\"))
            {
                return path.Substring(4);
            }
            if (path.StartsWith(@"\SystemRoot\", StringComparison.OrdinalIgnoreCase))
            {
                return Path.Combine(Environment.GetEnvironmentVariable("SystemRoot") ?? "", path.Substring(12));
            }
            return path;
        }

        private static bool start(ProcessStartInfo startInfo)
        {
            try
            {
                using (Process.Start(startInfo))
                {
                    return true;
                }
            }
            catch (Exception error) when (error is Win32Exception || error is InvalidOperationException || error is FileNotFoundException)
            {
                LogManager.logDebugEvent("ProcessesUtils", "start " + startInfo.FileName + ": " + error.Message);
                return false;
            }
        }

        /// <summary>
        /// Starts the file with the command line (whose first part names the program), as its own
        /// process that outlives this one; false when it could not be started.
        /// </summary>
        public static bool executeProcessBreakAwayFromJob(string fileName, string commandLine)
        {
            string path;
            string arguments;
            FileSystemUtils.resolveFilePathArguments(commandLine, out path, out arguments);
            return start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false });
        }

        /// <summary>Starts the file as administrator; false when it could not be started.</summary>
        public static bool executeProcessElevated(string fileName, string arguments, ProcessWindowStyle windowStyle)
        {
            return start(new ProcessStartInfo(fileName, arguments) { Verb = "runas", UseShellExecute = true, WindowStyle = windowStyle });
        }

        /// <summary>Runs the file and waits up to maxWaitMS; true when it ended in time (and, with checkExitCode, with 0).</summary>
        public static bool executeProcessWait(string fileName, string arguments, bool elevate, ProcessWindowStyle windowStyle, int maxWaitMS, bool checkExitCode)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(fileName, arguments) { UseShellExecute = true, WindowStyle = windowStyle };
            if (elevate)
            {
                startInfo.Verb = "runas";
            }
            try
            {
                using (Process process = Process.Start(startInfo))
                {
                    if (process == null || !process.WaitForExit(maxWaitMS))
                    {
                        return false;
                    }
                    return !checkExitCode || process.ExitCode == 0;
                }
            }
            catch (Exception error) when (error is Win32Exception || error is InvalidOperationException)
            {
                LogManager.logDebugEvent("ProcessesUtils", "executeProcessWait " + fileName + ": " + error.Message);
                return false;
            }
        }

        /// <summary>Opens the URL in the default web browser.</summary>
        public static bool executeProcessWebBrowser(string url, bool newWindow, bool activate = true)
        {
            return !string.IsNullOrEmpty(url) && start(new ProcessStartInfo(url) { UseShellExecute = true });
        }

        public static bool killProcess(int pid, bool waitForExit, bool killTree)
        {
            try
            {
                using (Process process = Process.GetProcessById(pid))
                {
                    process.Kill();
                    if (waitForExit)
                    {
                        process.WaitForExit(5000);
                    }
                    return true;
                }
            }
            catch (Exception error) when (error is ArgumentException || error is Win32Exception || error is InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>Kills every process running the file except exceptPID; true when any was killed.</summary>
        public static bool killProcessByFilePath(string filePath, bool waitForExit, bool killTree, int exceptPID = -1)
        {
            bool killed = false;
            foreach (int pid in getPIDsFromFilePath(filePath))
            {
                if (pid != exceptPID)
                {
                    killed |= killProcess(pid, waitForExit, killTree);
                }
            }
            return killed;
        }

        /// <summary>Kills every other process whose command line holds the text; true when any was killed.</summary>
        public static bool killProcessByCommandLine(string commandLine, bool waitForExit, bool killTree, bool allSessions)
        {
            bool killed = false;
            foreach (KeyValuePair<int, string> process in getProcessCommandLines())
            {
                if (process.Key != Process.GetCurrentProcess().Id && process.Value.IndexOf(commandLine, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    killed |= killProcess(process.Key, waitForExit, killTree);
                }
            }
            return killed;
        }

        private static readonly HashSet<int> suspended = new HashSet<int>();

        /// <summary>Whether suspendProcess stopped the process and resumeProcess has not let it go on.</summary>
        public static bool isProcessSuspended(int pid)
        {
            lock (suspended)
            {
                return suspended.Contains(pid);
            }
        }

        /// <summary>Stops every thread of the process (on Linux with SIGSTOP).</summary>
        public static bool suspendProcess(int pid)
        {
            return signalProcess(pid, true);
        }

        /// <summary>Lets a suspended process go on (on Linux with SIGCONT).</summary>
        public static bool resumeProcess(int pid)
        {
            return signalProcess(pid, false);
        }

        /// <summary>suspendProcess through ntdll's Zw entry point (on Linux the same SIGSTOP).</summary>
        public static bool suspendProcessZw(int pid)
        {
            return signalProcess(pid, true, true);
        }

        /// <summary>resumeProcess through ntdll's Zw entry point (on Linux the same SIGCONT).</summary>
        public static bool resumeProcessZw(int pid)
        {
            return signalProcess(pid, false, true);
        }

        /// <summary>Stops or resumes the process and notes which ones stand stopped.</summary>
        private static bool signalProcess(int pid, bool stop, bool zw = false)
        {
            bool done = sendSignal(pid, stop, zw);
            lock (suspended)
            {
                if (!stop)
                {
                    suspended.Remove(pid);
                }
                else if (done)
                {
                    suspended.Add(pid);
                }
            }
            return done;
        }

        private static bool sendSignal(int pid, bool stop, bool zw)
        {
            bool done;
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    done = NativeMethods.kill(pid, stop ? NativeMethods.SIGSTOP : NativeMethods.SIGCONT) == 0;
                }
                else
                {
                    using (Process process = Process.GetProcessById(pid))
                    {
                        if (zw)
                        {
                            done = (stop ? NativeMethods.ZwSuspendProcess(process.Handle) : NativeMethods.ZwResumeProcess(process.Handle)) == 0;
                        }
                        else
                        {
                            done = (stop ? NativeMethods.NtSuspendProcess(process.Handle) : NativeMethods.NtResumeProcess(process.Handle)) == 0;
                        }
                    }
                }
            }
            catch (Exception error) when (error is ArgumentException || error is Win32Exception || error is InvalidOperationException || error is DllNotFoundException || error is EntryPointNotFoundException)
            {
                LogManager.logDebugEvent("ProcessesUtils", (stop ? "suspend " : "resume ") + pid + ": " + error.Message);
                done = false;
            }
            return done;
        }

        private static class NativeMethods
        {
            internal const int SIGSTOP = 19;
            internal const int SIGCONT = 18;

            [DllImport("libc", SetLastError = true)]
            internal static extern int kill(int pid, int signal);

            [DllImport("ntdll.dll")]
            internal static extern int NtSuspendProcess(IntPtr processHandle);

            [DllImport("ntdll.dll")]
            internal static extern int NtResumeProcess(IntPtr processHandle);

            [DllImport("ntdll.dll")]
            internal static extern int ZwSuspendProcess(IntPtr processHandle);

            [DllImport("ntdll.dll")]
            internal static extern int ZwResumeProcess(IntPtr processHandle);
        }
    }
}
