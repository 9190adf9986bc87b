// Stand-in for the Windows Task Scheduler and the part of the TaskScheduler package's API
// (Microsoft.Win32.TaskScheduler) that the program calls. The package cannot be used under Mono
// (its finalizer ends the process), and there is no Task Scheduler off Windows. This stand-in runs
// nothing: it records each registered task, with its triggers and command line, as one XML file in
// a folder (TASKSCHEDULER_STORE, else <LocalApplicationData>/TaskScheduler/Tasks), where the
// program and its tests read them back.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Win32.TaskScheduler
{
    public sealed class TaskService : IDisposable
    {
        public TaskService()
        {
            string store = Environment.GetEnvironmentVariable("TASKSCHEDULER_STORE");
            if (string.IsNullOrEmpty(store))
                store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaskScheduler", "Tasks");
            RootFolder = new TaskFolder(store);
        }

        public TaskFolder RootFolder { get; private set; }

        public TaskDefinition NewTask() { return new TaskDefinition(); }

        /// <summary>The registered task of that name, or null.</summary>
        public Task GetTask(string taskPath) { return RootFolder.Tasks.FirstOrDefault(t => t.Name.Equals(taskPath, StringComparison.OrdinalIgnoreCase)); }

        public void Dispose() { }
    }

    public sealed class TaskFolder
    {
        private readonly string store;

        internal TaskFolder(string store) { this.store = store; }

        public IEnumerable<Task> Tasks
        {
            get
            {
                if (!Directory.Exists(store))
                    return new Task[0];
                return Directory.GetFiles(store, "*.xml").Select(f => Task.Load(f)).ToList();
            }
        }

        /// <summary>Registers the task under its name, replacing one of the same name.</summary>
        public Task RegisterTaskDefinition(string path, TaskDefinition definition)
        {
            Directory.CreateDirectory(store);
            Task task = new Task(path, definition);
            task.Save(FileOf(path));
            return task;
        }

        public void DeleteTask(string name, bool exceptionOnNotExists = true)
        {
            string file = FileOf(name);
            if (File.Exists(file))
                File.Delete(file);
            else if (exceptionOnNotExists)
                throw new FileNotFoundException("The task does not exist.", name);
        }

        private string FileOf(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            return Path.Combine(store, name + ".xml");
        }
    }

    public sealed class Task
    {
        internal Task(string name, TaskDefinition definition)
        {
            Name = name;
            Definition = definition;
        }

        public string Name { get; private set; }
        public TaskDefinition Definition { get; private set; }

        internal void Save(string file)
        {
            new XElement("Task", new XAttribute("Name", Name),
                new XElement("Description", Definition.RegistrationInfo.Description ?? ""),
                new XElement("Triggers", Definition.Triggers.Select(t => t.ToXml())),
                new XElement("Actions", Definition.Actions.Select(a => a.ToXml()))).Save(file);
        }

        internal static Task Load(string file)
        {
            XElement x = XElement.Load(file);
            TaskDefinition definition = new TaskDefinition();
            definition.RegistrationInfo.Description = (string)x.Element("Description");
            foreach (XElement t in x.Element("Triggers").Elements())
                definition.Triggers.Add(Trigger.FromXml(t));
            foreach (XElement a in x.Element("Actions").Elements())
                definition.Actions.Add(new ExecAction((string)a.Attribute("Path"), (string)a.Attribute("Arguments"), (string)a.Attribute("WorkingDirectory")));
            return new Task((string)x.Attribute("Name"), definition);
        }
    }

    public sealed class TaskDefinition
    {
        public TaskRegistrationInfo RegistrationInfo { get; } = new TaskRegistrationInfo();
        public TriggerCollection Triggers { get; } = new TriggerCollection();
        public ActionCollection Actions { get; } = new ActionCollection();
    }

    public sealed class TaskRegistrationInfo
    {
        public string Description { get; set; }
    }

    public sealed class TriggerCollection : Collection<Trigger>
    {
        public new TTrigger Add<TTrigger>(TTrigger trigger) where TTrigger : Trigger
        {
            base.Add(trigger);
            return trigger;
        }
    }

    public sealed class ActionCollection : Collection<Action>
    {
        public new TAction Add<TAction>(TAction action) where TAction : Action
        {
            base.Add(action);
            return action;
        }
    }

    public abstract class Trigger
    {
        public DateTime StartBoundary { get; set; } = DateTime.Now;

        internal virtual XElement ToXml()
        {
            return new XElement(GetType().Name, new XAttribute("StartBoundary", StartBoundary.ToString("s")));
        }

        internal static Trigger FromXml(XElement x)
        {
            Trigger trigger = new DailyTrigger((short)(int)x.Attribute("DaysInterval"));
            trigger.StartBoundary = DateTime.Parse((string)x.Attribute("StartBoundary"));
            return trigger;
        }
    }

    /// <summary>Runs every DaysInterval days at the time of day of StartBoundary.</summary>
    public sealed class DailyTrigger : Trigger
    {
        public DailyTrigger(short daysInterval = 1) { DaysInterval = daysInterval; }

        public short DaysInterval { get; set; }

        internal override XElement ToXml()
        {
            XElement x = base.ToXml();
            x.Add(new XAttribute("DaysInterval", DaysInterval));
            return x;
        }
    }

    public abstract class Action
    {
        internal abstract XElement ToXml();
    }

    /// <summary>Starts a program: its path, command-line arguments and working folder.</summary>
    public sealed class ExecAction : Action
    {
        public ExecAction(string path, string arguments = null, string workingDirectory = null)
        {
            Path = path;
            Arguments = arguments;
            WorkingDirectory = workingDirectory;
        }

        public string Path { get; set; }
        public string Arguments { get; set; }
        public string WorkingDirectory { get; set; }

        internal override XElement ToXml()
        {
            return new XElement("Exec", new XAttribute("Path", Path ?? ""), new XAttribute("Arguments", Arguments ?? ""), new XAttribute("WorkingDirectory", WorkingDirectory ?? ""));
        }
    }
}
