// Stand-in for the Android system: the app's one UI thread, its activity stack and resources, and a console
// that prints the screen and takes commands (click, type, item, check, dialog, back, offline, online, show, quit).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// The body is empty, so no resource id values are updated, unlike Mono.Android's version,
        /// which updates them when the app starts.
        /// </summary>
        public static void UpdateIdValues() { }
    }

    public enum JniHandleOwnership { DoNotTransfer }

    public class Device
    {
        public static Device Current { get; private set; }

        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _uiThread;
        private readonly Assembly _app;
        private readonly string _resources;
        private long _posted, _done;
        private int _busyBefore;

        public readonly List<Activity> Activities = new List<Activity>();
        public readonly List<AlertDialog> Dialogs = new List<AlertDialog>();
        public readonly TextWriter Out;
        public readonly string DataFolder;
        public Application Application { get; private set; }
        public bool Connected = true;

        public Activity Top { get { return Activities.LastOrDefault(); } }

        /// <summary>Starts the app in <paramref name="app"/>: its [Application] class, then its MainLauncher activity.</summary>
        public static Device Start(Assembly app, string dataFolder, TextWriter output)
        {
            var device = new Device(app, dataFolder, output);
            device.Run(() =>
            {
                var type = app.GetTypes().First(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
                device.Application = (Application)Activator.CreateInstance(type, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                device.Application.OnCreate();
                device.StartActivity(new Intent(device.Application, app.GetTypes().First(t =>
                {
                    var attribute = t.GetCustomAttribute<ActivityAttribute>();
                    return attribute != null && attribute.MainLauncher;
                })));
            });
            return device;
        }

        private Device(Assembly app, string dataFolder, TextWriter output)
        {
            _app = app;
            _resources = Path.GetDirectoryName(app.Location);
            Directory.CreateDirectory(dataFolder);
            DataFolder = dataFolder;
            Out = TextWriter.Synchronized(output);
            Current = this;
            ThreadPool.SetMinThreads(16, 16);
            _busyBefore = BusyPoolThreads();
            _uiThread = new Thread(() => { foreach (var action in _queue.GetConsumingEnumerable()) { try { action(); } catch (Exception ex) { Out.WriteLine("crash: {0}", ex); } finally { Interlocked.Increment(ref _done); } } })
            { IsBackground = true, Name = "UI" };
            _uiThread.Start();
        }

        public bool OnUiThread { get { return Thread.CurrentThread == _uiThread; } }

        public void Post(Action action)
        {
            Interlocked.Increment(ref _posted);
            _queue.Add(action);
        }

        /// <summary>Runs the action on the UI thread and waits until the app has settled.</summary>
        public void Run(Action action)
        {
            Exception error = null;
            Post(() => { try { action(); } catch (Exception ex) { error = ex; } });
            Settle();
            if (error != null)
                throw new InvalidOperationException(error.Message, error);
        }

        /// <summary>Waits until no UI work is queued or running and no thread pool thread has had work for a while.</summary>
        private void Settle()
        {
            var deadline = DateTime.Now.AddSeconds(20);
            for (int quiet = 0; quiet < 3 && DateTime.Now < deadline; )
            {
                long posted = Interlocked.Read(ref _posted);
                Thread.Sleep(100);
                bool idle = posted == Interlocked.Read(ref _done) && posted == Interlocked.Read(ref _posted) && ThreadPool.PendingWorkItemCount == 0 && BusyPoolThreads() <= _busyBefore;
                quiet = idle ? quiet + 1 : 0;
            }
        }

        private static int BusyPoolThreads()
        {
            int max, available, io;
            ThreadPool.GetMaxThreads(out max, out io);
            ThreadPool.GetAvailableThreads(out available, out io);
            return max - available - (Thread.CurrentThread.IsThreadPoolThread ? 1 : 0);
        }

        public void Stop()
        {
            _queue.CompleteAdding();
        }

        // Activity stack: as Android does it, after the calling callback returns.
        public void StartActivity(Intent intent)
        {
            // A view intent is only printed as an open: line and no activity starts, where Android
            // would hand it to another app that can show the data.
            if (intent.Action == Intent.ActionView)
            {
                Out.WriteLine("open: {0}", intent.Data);
                return;
            }
            // Only OnCreate, OnResume, OnPause and OnDestroy are driven, so the calls Android
            // makes to OnStart, OnStop and OnRestart have no counterpart here.
            Post(() =>
            {
                var activity = (Activity)Activator.CreateInstance(intent.Component);
                var attribute = activity.GetType().GetCustomAttribute<ActivityAttribute>();
                if (attribute.Icon != null)
                    ResolveFile("drawable", attribute.Icon.Substring("@drawable/".Length));
                if (attribute.Theme != null && !File.ReadAllText(ResolveFile("values", "styles")).Contains("name=\"" + attribute.Theme.Substring("@style/".Length) + "\""))
                    throw new InvalidOperationException("No style " + attribute.Theme);
                var below = Top;
                if (below != null)
                    below.PerformPause();
                Activities.Add(activity);
                activity.Attach(Application, intent);
                activity.PerformCreate();
                if (Top == activity && !activity.IsFinishing)
                    activity.PerformResume();
            });
        }

        public void Finish(Activity activity)
        {
            Post(() =>
            {
                if (!Activities.Contains(activity))
                    return;
                bool wasTop = Top == activity;
                if (wasTop && activity.Resumed)
                    activity.PerformPause();
                Activities.Remove(activity);
                Dialogs.RemoveAll(x => x.Context == activity);
                activity.PerformDestroy();
                if (wasTop && Top != null)
                    Top.PerformResume();
            });
        }

        // Resources: the app's Resources/ and Assets/ folders copied beside it, named through its Resource class.
        public string ResourceName(string kind, int id)
        {
            var field = ResourceClass(kind).GetFields().FirstOrDefault(f => f.IsLiteral && (int)f.GetValue(null) == id);
            if (field == null)
                throw new InvalidOperationException(string.Format("No {0} resource 0x{1:x8}", kind, id));
            return field.Name;
        }

        public int ResourceId(string kind, string name)
        {
            var field = ResourceClass(kind).GetField(name);
            if (field == null)
                throw new InvalidOperationException(string.Format("No {0} resource named {1}", kind, name));
            return (int)field.GetValue(null);
        }

        private Type ResourceClass(string kind)
        {
            return _app.GetTypes().First(t => t.FullName.EndsWith(".Resource+" + kind));
        }

        public string ResolveFile(string folder, string name)
        {
            var dir = Path.Combine(_resources, "Resources", folder);
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
            if (file == null)
                throw new FileNotFoundException(string.Format("The app has no resource {0}/{1}", folder, name));
            return file;
        }

        public string AssetPath(string name)
        {
            return Path.Combine(_resources, "Assets", name);
        }

        public string ManifestPath { get { return Path.Combine(_resources, "AndroidManifest.xml"); } }

        // The console.
        public bool Execute(string line)
        {
            var words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0] == "show")
                return true;
            if (words[0] == "quit")
                return false;
            try
            {
                Run(() => Command(words));
            }
            catch (Exception ex)
            {
                Out.WriteLine("error: {0}", ex.InnerException != null ? ex.InnerException.Message : ex.Message);
            }
            return true;
        }

        private void Command(string[] words)
        {
            switch (words[0])
            {
                case "click": Find<View>(words[1]).PerformClick(); break;
                case "type": Find<EditText>(words[1]).Text = words.Length > 2 ? words[2] : string.Empty; break;
                case "item": Find<ListView>(words[1]).PerformItemClick(int.Parse(words[2])); break;
                case "check": Find<CompoundButton>(words[1]).Checked = true; break;
                case "offline": Connected = false; break;
                case "online": Connected = true; break;
                case "dialog":
                    var dialog = Dialogs.LastOrDefault();
                    if (dialog == null)
                        throw new InvalidOperationException("No dialog is open");
                    dialog.Press(words[1] == "positive");
                    break;
                case "back":
                    if (Dialogs.Any())
                        Dialogs.RemoveAt(Dialogs.Count - 1);
                    else
                        Top.OnBackPressed();
                    break;
                default: throw new InvalidOperationException("Unknown command " + words[0]);
            }
        }

        private T Find<T>(string name) where T : View
        {
            int id = ResourceId("Id", name);
            var view = Top.FindViewById<T>(id);
            if (view == null || !view.Shown || (Top.BehindView != null && Top.BehindView.FindViewById<T>(id) == view && !Top.MenuShown))
                throw new InvalidOperationException("No " + name + " on the screen");
            return view;
        }

        /// <summary>What the screen shows once the app has settled.</summary>
        public string Screen()
        {
            string screen = null;
            Run(() => screen = Draw());
            return screen;
        }

        private string Draw()
        {
            var text = new StringBuilder();
            var top = Top;
            if (top == null)
                return "(the app is closed)\n";
            text.AppendFormat("== {0} ==\n", top.GetType().GetCustomAttribute<ActivityAttribute>().Label);
            Print(top.ContentView, text, "");
            if (top.MenuShown && top.BehindView != null)
            {
                text.Append("-- menu --\n");
                Print(top.BehindView, text, "");
            }
            foreach (var dialog in Dialogs)
                text.AppendFormat("-- dialog: {0} --\n{1}\n[positive: {2}]{3}\n", dialog.Title, dialog.Message, dialog.PositiveText, dialog.NegativeText == null ? "" : " [negative: " + dialog.NegativeText + "]");
            return text.ToString();
        }

        private void Print(View view, StringBuilder text, string indent)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            var list = view as ListView;
            var group = view as ViewGroup;
            if (view.Id != 0 && (view is TextView || view is ImageView || list != null || view.HasClick))
                text.AppendFormat("{0}{1}{2}{3}{4}\n", indent, ResourceName("Id", view.Id), view.Describe(), view.Enabled ? "" : " [disabled]", view.Selected ? " [selected]" : "");
            if (list != null)
            {
                foreach (var row in list.Rows)
                    text.AppendFormat("{0}  {1}. {2}{3}{4}\n", indent, row.Item1, string.Join(" | ", Texts(row.Item2)), row.Item2.Enabled ? "" : " [disabled]", row.Item2.Selected ? " [selected]" : "");
            }
            else if (group != null)
            {
                foreach (var child in group.Children)
                    Print(child, text, indent);
            }
        }

        private static IEnumerable<string> Texts(View view)
        {
            if (view.Visibility != ViewStates.Visible)
                return Enumerable.Empty<string>();
            var textView = view as TextView;
            if (textView != null)
                return string.IsNullOrEmpty(textView.Text) ? Enumerable.Empty<string>() : new[] { textView.Text };
            var group = view as ViewGroup;
            return group == null ? Enumerable.Empty<string>() : group.Children.SelectMany(Texts);
        }
    }
}
