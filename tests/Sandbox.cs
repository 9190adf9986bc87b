using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

// WinForms on two test threads at once can deadlock under Mono, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlraVia.Tests
{
    /// <summary>
    /// Keeps what tests write to the settings and the registry away from the user's. On first
    /// use it makes a temp folder the home: HOME, XDG_DATA_HOME (so LocalApplicationData is
    /// Root/.local/share), XDG_CONFIG_HOME and MONO_REGISTRY_PATH point into it. Mono reads HOME
    /// once per process and keeps the registry folders from their first use, so its registry
    /// store paths are pointed there too. Test classes that use it join the Sandbox collection
    /// (they then run one after another) and call Reset() to begin from a fresh machine.
    /// </summary>
    public static class Sandbox
    {
        public const string Collection = "Sandbox";

        public static readonly string Root = Path.Combine(Path.GetTempPath(), "alravia-tests-" + Guid.NewGuid().ToString("N"));

        static Sandbox()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("HOME", Root);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, ".local", "share"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, ".config"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Type keyHandler = typeof(Registry).Assembly.GetType("Microsoft.Win32.KeyHandler");
            if (keyHandler == null)
            {
                throw new InvalidOperationException("The registry sandbox needs Mono's file registry.");
            }
            BindingFlags statics = BindingFlags.Static | BindingFlags.NonPublic;
            keyHandler.GetField("user_store", statics).SetValue(null, Path.Combine(Root, ".mono", "registry"));
            keyHandler.GetField("machine_store", statics).SetValue(null, Path.Combine(Root, "registry"));
            ((Hashtable)keyHandler.GetField("key_to_handler", statics).GetValue(null)).Clear();
            ((Hashtable)keyHandler.GetField("dir_to_handler", statics).GetValue(null)).Clear();
        }

        /// <summary>A fresh machine: no application data (settings, queues, logs) and no SOFTWARE keys.</summary>
        public static void Reset()
        {
            string data = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (!data.StartsWith(Root, StringComparison.Ordinal))
            {
                throw new InvalidOperationException("Application data is outside the sandbox: " + data);
            }
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
            Registry.CurrentUser.DeleteSubKeyTree("SOFTWARE", false);
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE", false);
        }
    }

    [CollectionDefinition(Sandbox.Collection, DisableParallelization = true)]
    public class SandboxCollection
    {
    }
}
