/*
 * Suspends newly started processes whose executables are unsigned and either downloaded from the
 * internet or recognised as installers. It resumes them when a scan of that file finds nothing.
 * The process-start handler filters each process and calls suspendProcess, which records the PID
 * and the lower-cased path in LockedProcesses and then suspends the process. The scan-completed
 * handler looks that path up in the dictionary and resumes the matching PIDs through
 * unsuspendProcess. The helpers that touch the dictionary use locker_LockedProcesses and give up
 * after five seconds rather than blocking.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;

namespace AlraVia.Managers
{
    class RTPSupplementManager
    {
        #region Declarations

        /// <summary>
        /// Maps each suspended PID to its executable path in lower case, e.g. 4242 -&gt;
        /// "c:\downloads\setup.exe". Several PIDs can share one path, and a lookup by path scans
        /// every value.
        /// </summary>
        static internal Dictionary<int, string> LockedProcesses;
        /// <summary>
        /// Guards LockedProcesses. Monitor is reentrant, so suspendProcess can hold it with lock
        /// while the helpers it calls take it again with TryEnter on the same thread.
        /// </summary>
        static readonly object locker_LockedProcesses;

        #endregion

        #region Input Events Code

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void subscribe_RTPInputEventsHandlers()
        {

            try
            {
                // The handlers are attached only if real-time protection is on at the moment of
                // this call.
                if (ConfigurationManager.isRealTimeProtectionEnabled())
                {

                    //EVENTS USED for supplementing RTP (Real-Time Protection). Event Name: ProcessStartedFirstSeenNotDetected
                    Reason.rsEngine.ProcessManager.ProcessStartedFirstSeenNotDetectedEvent += on_ProcessStartedFirstSeenNotDetectedEvent;

                    //Event from scanManager finished the scanning of a file (in handler it resumes the processes suspended for that file)
                    Reason.rsEngine.FileScanManager.ScanCompletedEvent += on_FileScanCompletedEvent;

                }
            }
            catch (Exception exc)
            {
                // Failures are logged and never rethrown, so the caller carries on without the
                // handlers.
                Reason.rsEngine.LogManager.logError("ByteFence", "RTPSupplementManager", "subscribe_RTPInputEventsHandlers", "Exception", exc);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void unsubscribe_OurPipeHandlers()
        {
            // Detaches both handlers whatever the protection setting is now.
            try
            {
                {

                    //EVENTS USED for supplementing RTP (Real-Time Protection). Event Name: ProcessStartedFirstSeenNotDetected
                    Reason.rsEngine.ProcessManager.ProcessStartedFirstSeenNotDetectedEvent -= on_ProcessStartedFirstSeenNotDetectedEvent;

                    //Event from scanManager finished the scanning of a file (in handler it resumes the processes suspended for that file)
                    Reason.rsEngine.FileScanManager.ScanCompletedEvent -= on_FileScanCompletedEvent;

                }
            }
            catch (Exception exc)
            {
                Reason.rsEngine.LogManager.logError("ByteFence", "RTPSupplementManager", "unsubscribe_OurPipeHandlers", "Exception", exc);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void on_ProcessStartedFirstSeenNotDetectedEvent(int PID, object fullPath)
        {
            string signerName;

            try
            {
                // PID 0 is rejected up front, like the same guard in unsuspendProcess.
                if (PID == 0)
                    return;

                bool suspendNeeded = false;

                // (0) Process already suspended by us
                if (isPIDlocked(PID))
                    return;

                // (1) Excluded or trusted files are not suspended
                if (Program.isPathExcluded(fullPath, true))
                    return;
                if (Program.isTrustedFile(fullPath, true))
                    return;
                // Paths on the engine's KnowledgeBaseList global list are also left running.
                if (Program.isPathInGlobalList(fullPath, Reason.rsEngine.GlobalLists.getGlobalLists("KnowledgeBaseList"), true))
                    return;

                // (2) Only unsigned files coming from internet or looking like installers are suspended
                signerName = (string)Reason.rsEngine.Utilities.FileSystemUtils.getSignerName((string)fullPath);
                // Only files with no signer name go further. Any signed file leaves suspendNeeded
                // false.
                if (signerName.Length == 0)
                {
                    // Internet origin alone is enough. Otherwise the lower-cased path must contain
                    // "installer" and the engine must also classify the file as an installer.
                    if (Reason.rsEngine.Utilities.FileSystemUtils.isFileFromInternet((string)fullPath))
                        suspendNeeded = true;
                    else if ((((string)fullPath).ToLower().Contains("installer") || ((string)fullPath).ToLower().Contains("installer"))
                        && Reason.rsEngine.FileObject.isInstaller((string)fullPath))
                        suspendNeeded = true;
                }

                if (suspendNeeded)
                    suspendProcess(PID, fullPath, true);
            }
            catch (Exception exc)
            {
                // Any exception, such as a fullPath that is not a string, is logged here and the
                // process is not suspended by this call.
                Reason.rsEngine.LogManager.logError("ByteFence", "RTPSupplementManager", "on_ProcessStartedFirstSeenNotDetectedEvent", "Exception", exc);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void on_FileScanCompletedEvent(object SHA1, object fullPath)
        {
            try
            {
                // A cheap dictionary check comes first, so scans of files that no recorded PID
                // came from return without querying the engine.
                if (isFilePathSuspended(fullPath) == false)
                    return;

                // A detected hash leaves the processes suspended and their entries still in
                // LockedProcesses.
                if (Reason.rsEngine.FileScanManager.isDetected_bySHA1((string)SHA1) == false)
                {
                    // Finds every PID currently running from this path. unsuspendProcess then acts
                    // only on those present in LockedProcesses, so other instances are skipped.
                    List<int> PIDsList = Reason.rsEngine.Utilities.ProcessesUtils.getPIDsFromFilePath((string)fullPath);
                    if (PIDsList != null)
                        if (PIDsList.Count > 0)
                        {
                            foreach (int OneOfPID in PIDsList)
                            {
                                unsuspendProcess(OneOfPID);
                            }
                        }
                }
            }
            catch (Exception exc)
            {
                Reason.rsEngine.LogManager.logError("ByteFence", "RTPSupplementManager", "on_FileScanCompletedEvent", "Exception", exc);
            }
        }

        #endregion

        #region Suspending Helpers

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void suspendProcess(int PID, object fullPath, bool notify)
        {
            try
            {
                // Holding the lock across the check and the add makes them one step against other
                // threads, so two start events for the same PID record it once.
                lock (locker_LockedProcesses)
                if (isPIDlocked(PID) == false)
                {
                    // The entry is written before the suspend calls and is kept whatever they
                    // return.
                    PutPIDtoLockedProcesses(PID, fullPath);

                    // If the first suspend call returns false the Zw variant is tried. Its result
                    // is not checked.
                    if (Reason.rsEngine.Utilities.ProcessesUtils.suspendProcess(PID) == false)
                        Reason.rsEngine.Utilities.ProcessesUtils.suspendProcessZw(PID);
                }
            }
            catch (Exception exc)
            {
                Reason.rsEngine.LogManager.logError("ByteFence", "RTPSupplementManager", "suspendProcess", "Exception", exc);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void unsuspendProcess(int PID)
        {
            try
            {
                if (PID == 0)
                    return;

                // Only PIDs recorded by this class are resumed.
                if (isPIDlocked(PID))
                {
                    // Same fallback as suspending: the Zw variant runs only when resumeProcess
                    // returns false, and the entry is removed afterwards in either case.
                    if (Reason.rsEngine.Utilities.ProcessesUtils.resumeProcess(PID) == false)
                        Reason.rsEngine.Utilities.ProcessesUtils.resumeProcessZw(PID);

                    RemovePIDfromLockedProcesses(PID);
                }
            }
            catch (Exception exc)
            {
                Reason.rsEngine.LogManager.logError("ByteFence", "RTPSupplementManager", "unsuspendProcess", "Exception", exc);
            }
        }

        /// <summary>
        /// Forwards straight to unsuspendProcess with the same PID.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void ECUVaQ4vYP(int PID) { unsuspendProcess(PID); }

        #endregion

        #region Locking Helpers

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal bool isPIDlocked(int PID)
        {
            bool result = false;

            try
            {
                // If the lock is not obtained within five seconds the method returns false, so
                // callers treat the PID as not suspended.
                if (Monitor.TryEnter(locker_LockedProcesses, new TimeSpan(0, 0, 5)))
                {
                    try
                    {
                        result = LockedProcesses.ContainsKey(PID);
                    }
                    finally
                    {
                        Monitor.Exit(locker_LockedProcesses);
                    }
                }
            }
            catch (Exception exc)
            {
                Reason.rsEngine.LogManager.logError("ByteFence", "RTPSupplementManager", "isPIDlocked", "Exception", exc);
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal bool isFilePathSuspended(object path)
        {
            bool result = false;

            try
            {
                if (Monitor.TryEnter(locker_LockedProcesses, new TimeSpan(0, 0, 5)))
                {
                    try
                    {
                        // The query is lower-cased to match the stored values, so "C:\Setup.EXE"
                        // matches a stored "c:\setup.exe". A non-string path throws, is logged,
                        // and gives false.
                        result = LockedProcesses.ContainsValue(((string)path).ToLower());
                    }
                    finally
                    {
                        Monitor.Exit(locker_LockedProcesses);
                    }
                }
            }
            catch (Exception exc)
            {
                Reason.rsEngine.LogManager.logError("ByteFence", "RTPSupplementManager", "isFilePathSuspended", "Exception", exc);
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void PutPIDtoLockedProcesses(int PID, object path)
        {
            try
            {
                // On a five-second timeout the entry is silently not added.
                if (Monitor.TryEnter(locker_LockedProcesses, new TimeSpan(0, 0, 5)))
                {
                    try
                    {
                        // An existing entry for the PID is kept unchanged, so the first path
                        // recorded wins.
                        if (LockedProcesses.ContainsKey(PID) == false)
                            LockedProcesses.Add(PID, ((string)path).ToLower());
                    }
                    finally
                    {
                        Monitor.Exit(locker_LockedProcesses);
                    }
                }
            }
            catch (Exception exc)
            {
                Reason.rsEngine.LogManager.logError("ByteFence", "RTPSupplementManager", "PutPIDtoLockedProcesses", "Exception", exc);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void RemovePIDfromLockedProcesses(int PID)
        {
            try
            {
                // On a timeout the entry stays in the dictionary.
                if (Monitor.TryEnter(locker_LockedProcesses, new TimeSpan(0, 0, 5)))
                {
                    try
                    {
                        if (LockedProcesses.ContainsKey(PID))
                            LockedProcesses.Remove(PID);
                    }
                    finally
                    {
                        Monitor.Exit(locker_LockedProcesses);
                    }
                }
            }
            catch (Exception exc)
            {
                Reason.rsEngine.LogManager.logError("ByteFence", "RTPSupplementManager", "RemovePIDfromLockedProcesses", "Exception", exc);
            }
        }


        #endregion

        #region CTOR/DTOR

        /// <summary>
        /// Runs before any static member is used, so the dictionary and the lock object exist
        /// before the first event is handled.
        /// </summary>
        static RTPSupplementManager()
        {
            LockedProcesses = new Dictionary<int, string>();
            locker_LockedProcesses = new Object();
        }

        #endregion
    }
}
