/*
 * Sends a request to the engine through files in the logging folder and waits for the answer.
 * sendMessageToEngineSync writes the message to a file named after a tick-count token. It then
 * polls the shared synctokens dictionary until a reply under that same token appears. A
 * FileSystemWatcher, built on the first call and kept in a static field, passes Created and
 * Changed events for text files to tokenProcessing, which reads each reply file, deletes it and
 * stores its content under the number in its name. Timeouts on ordinary messages are counted, and
 * once enough build up the engine communications check runs with its flag set to true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Reason.rsEngine.Utilities;
namespace Reason.rsEngine
{
    partial class EngineServiceManager
    {
        internal static partial class CommunicationClientManager
        {
            /// <summary>
            /// Returns the reply text, or "" when setup is off, the message is empty, no reply came
            /// in time or an exception was caught. failed is set true only on the timeout, so
            /// callers must check it to tell an empty reply from a lost one.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string sendMessageToEngineSync(string message, out bool failed)
            {
                string response = "";
                failed = false;

                if (!Manager.GE_SETUP) { return ""; }

                try
                {
                    if (message == null || message == "")
                    {
                        if (Manager.DebugMode) { LogManager.logDebugEvent("EngineServiceManager", "Debug - sendMessageToEngineSync() - message is empty"); }
                        return "";
                    }

                    // The folder must exist before the watcher can watch it.
                    if(!Directory.Exists("" + Config.get_rF5_logging_dir()))
                    { Directory.CreateDirectory("" + Config.get_rF5_logging_dir()); }

                    // The watcher is built once and reused by later calls. Its filter admits only
                    // .txt files, so replies reach tokenProcessing only if they are written with
                    // that extension.
                    if(fileWatcherClientListenerSync == null)
                    {
                        fileWatcherClientListenerSync = new FileSystemWatcher("" + Config.get_rF5_logging_dir());
                        fileWatcherClientListenerSync.IncludeSubdirectories = false;
                        fileWatcherClientListenerSync.NotifyFilter = NotifyFilters.Size | NotifyFilters.LastWrite | NotifyFilters.CreationTime;
                        fileWatcherClientListenerSync.Filter = "*.txt";
                        fileWatcherClientListenerSync.Changed += new FileSystemEventHandler(fileSystemWatcherClientListenerSync_Changed);
                        fileWatcherClientListenerSync.Created += new FileSystemEventHandler(fileSystemWatcherClientListenerSync_Created);
                        fileWatcherClientListenerSync.Renamed += new RenamedEventHandler(fileSystemWatcherClientListenerSync_Renamed);
                        fileWatcherClientListenerSync.Error += new ErrorEventHandler(fileSystemWatcherClientListenerSync_Error);
                        fileWatcherClientListenerSync.EnableRaisingEvents = true;

                        runningClientListenerSync = true;
                    }

                    if (synctokens == null)
                    {
                        synctokens = new Dictionary<long, string>();
                    }

                    // The current time in ticks both names the request file and keys the reply.
                    // tokenProcessing later uses the same number to judge the reply's age.
                    DateTime tokenDateTimeStart = DateTime.Now;
                    long tokenID = tokenDateTimeStart.Ticks;
                    try
                    {
                        // A tick value already seen, or a leftover file with the same name, would
                        // mix up two requests, so the old file is removed and a fresh tick count
                        // is taken after 10 ms. This happens once, and the new token is not
                        // checked again.
                        if (synctokens.ContainsKey(tokenID) || File.Exists(Path.Combine("" + Config.get_rF5_logging_dir(), (tokenID + "." + FILE_SYNC))))
                        {
                            File.Delete(Path.Combine("" + Config.get_rF5_logging_dir(), (tokenID + "." + FILE_SYNC)));
                            Thread.Sleep(10);
                            tokenID = DateTime.Now.Ticks;
                        }
                    }
                    catch (Exception e) { LogManager.logError("EngineServiceManager", "CommunicationClientManager", "sendMessageToEngineSync()", "filewatcher activity failure", e); }

                    // The client ID is put in front of every message except a shutdown message.
                    FileSystemUtils.writeFile(Path.Combine("" + Config.get_rF5_logging_dir(), (tokenID + "." + FILE_SYNC)),
                            (!message.StartsWith(Manager.shutdownmessage) ? "" + ClientID : "") + message, false);

                    // Polls every 100 ms and gives up once the counter passes 50, so the wait
                    // lasts 51 sleeps, roughly 5.1 seconds, before failed is set.
                    int failcounter = 0;
                    while (!synctokens.ContainsKey(tokenID))
                    {
                        Thread.Sleep(100);
                        failcounter++;
                        if (failcounter > 50)
                        { failed = true; break; }
                    }

                    // The reply is read but left in synctokens; entries are dropped only by the
                    // size check below.
                    if (synctokens.ContainsKey(tokenID))
                    {
                        response = synctokens[tokenID];
                    }

                    try
                    {
                        // Shutdown, communication-information and restart messages are left out of
                        // the failure count, so a timeout on them never adds an entry or triggers
                        // the check below.
                        bool failSetup = false;
                        if (message.StartsWith(Manager.shutdownmessage)) { failSetup = true; }
                        if (message == Manager.getcommunicationinformation) { failSetup = true; }
                        if (message.StartsWith(Manager.getcommunicationinformation)) { failSetup = true; }
                        if (message.StartsWith(Manager.restartrf2message)) { failSetup = true; }

                        if (failed && !failSetup)
                        {
                            // With more than five recorded failures the communications check runs
                            // with true as its first argument. Its outcome goes only to the debug
                            // log, and the failed flag returned to the caller stays true.
                            if (failed_sendMessageToEngineSync.Count() > 5)
                            {
                                bool restartFailed = false;
                                checkEngineCommunications(true, out restartFailed);
                                if (Manager.DebugMode) { LogManager.logDebugEvent("EngineServiceManager", "Debug - sendMessageToEngineSync() - after restart: " + restartFailed + " (passed)"); }
                            }
                            else
                            {
                                // Each failure is keyed by the current tick count as a string and
                                // stored with a time five minutes ahead. A second failure within
                                // the same tick is not added twice.
                                DateTime failureTimer = DateTime.Now;
                                long failCounter = failureTimer.Ticks;
                                if (!failed_sendMessageToEngineSync.ContainsKey("" + failCounter))
                                {
                                    failed_sendMessageToEngineSync.add("" + failCounter, DateTime.Now.AddMinutes(5));
                                }
                                if (Manager.DebugMode) { LogManager.logDebugEvent("EngineServiceManager", "Debug - sendMessageToEngineSync() - failure count (" + failed_sendMessageToEngineSync.Count() + ")"); }
                            }
                        }
                    }
                    catch (Exception e) { LogManager.logError("EngineServiceManager", "CommunicationClientManager", "sendMessageToEngineSync()", "general failure count error", e); }

                    try
                    {
                        // Replies are never removed on read, so the whole dictionary is replaced
                        // once it holds more than 1000 entries. This also discards any reply not
                        // yet collected.
                        if (synctokens.Count() > 1000)
                        {
                            synctokens = new Dictionary<long, string>();
                        }
                    }
                    catch (Exception e) { LogManager.logError("EngineServiceManager", "CommunicationClientManager", "sendMessageToEngineSync()", "dictionary failure", e); }
                }catch(Exception e) { LogManager.logError("EngineServiceManager", "CommunicationClientManager", "sendMessageToEngineSync()", "failure", e); }

                return response;
            }

            /// <summary>
            /// One write can raise both Changed and Created. Whichever call comes second finds the
            /// file deleted or the token already stored and returns without effect.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static void fileSystemWatcherClientListenerSync_Changed(object sender, FileSystemEventArgs e)
            {
                try
                {
                    tokenProcessing(e.FullPath);
                }catch(Exception eex) { LogManager.logError("EngineServiceManager", "CommunicationClientManager", "fileSystemWatcherClientListenerSync_Changed()", "failure", eex); }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private static void fileSystemWatcherClientListenerSync_Created(object sender, FileSystemEventArgs e)
            {
                try
                {
                    tokenProcessing(e.FullPath);
                }catch(Exception eex) { LogManager.logError("EngineServiceManager", "CommunicationClientManager", "fileSystemWatcherClientListenerSync_Created()", "failure", eex); }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private static void fileSystemWatcherClientListenerSync_Renamed(object sender, FileSystemEventArgs e)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private static void fileSystemWatcherClientListenerSync_Error(object sender, ErrorEventArgs e)
            {
            }

            // The watcher's events can come on several threads at once (so under Mono); one reply
            // is taken at a time, so two replies are never added to synctokens together.
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
            private static void tokenProcessing(object o)
            {
                try
                {
                    // A file handled by an earlier event has already been deleted, so this check
                    // ends the duplicate call.
                    if (!File.Exists((string)o)) { return; }

                    string content = File.ReadAllText((string)o);
                    long token = 0;
                    // The name without its extension must be a tick number; a name that doesn't
                    // parse leaves token at 0, which is rejected below.
                    long.TryParse(Path.GetFileNameWithoutExtension((string)o), out token);
                    try
                    {
                        // The file is deleted before its content is checked, so empty or rejected
                        // replies are removed too; a failed delete is ignored.
                        File.Delete((string)o);                        
                    }
                    catch { }

                    if (content == null || content == "")
                    {
                        if (Manager.DebugMode) { LogManager.logDebugEvent("EngineServiceManager", "Debug - content == ''" + token); }
                        return;
                    }

                    if (token == 0)
                    {
                        if (Manager.DebugMode) { LogManager.logDebugEvent("EngineServiceManager", "Debug - content is empty"); }
                        return;
                    }

                    // The first reply stored for a token is kept, and later ones with the same
                    // token are dropped.
                    if (synctokens.ContainsKey(token))
                    {
                        if (Manager.DebugMode) { LogManager.logDebugEvent("EngineServiceManager", "Debug - previous token exists.  " + token); }
                        return;
                    }

                    // The age is now minus the token's tick count. One minute is 600,000,000
                    // ticks, so a token 700,000,000 ticks old (70 seconds) is refused, while a
                    // 3-second-old reply is accepted even though the sender waits only about 5
                    // seconds.
                    TimeSpan span = new TimeSpan(DateTime.Now.Ticks - token);
                    if (span.TotalMinutes > 1)
                    {
                        if (Manager.DebugMode) { LogManager.logDebugEvent("EngineServiceManager", "Debug - token is more than a min old.  " + token); }
                        return;
                    }

                    // The sending thread finds the reply here on its next 100 ms poll.
                    synctokens.Add(token, content);
                }
                catch (Exception e)
                {
                    LogManager.logError("EngineServiceManager", "CommunicationClientManager", "tokenProcessing()", "failure", e);
                }
            }
        }
    }
}
