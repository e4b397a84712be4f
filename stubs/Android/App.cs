// Stand-in for Mono.Android's Android.App: activities, the application, dialogs and notifications.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ApplicationAttribute : Attribute
    {
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public class Application : Context
    {
        public Application(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        public static Context Context { get { return Device.Current.Application; } }

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : Context
    {
        public Intent Intent { get; private set; }
        public Application Application { get; private set; }
        public bool IsFinishing { get; private set; }
        public View ContentView { get; private set; }
        public View BehindView { get; protected set; }
        internal bool Resumed;
        internal bool MenuShown;

        public Window Window { get { return new Window(); } }
        public LayoutInflater LayoutInflater { get { return new LayoutInflater(this); } }

        internal void Attach(Application application, Intent intent)
        {
            Application = application;
            Intent = intent;
        }

        /// <summary>
        /// OnCreate always receives null, which Android passes only on a first creation, so saved
        /// state is never restored.
        /// </summary>
        internal void PerformCreate() { OnCreate(null); }
        internal void PerformResume() { Resumed = true; OnResume(); }
        internal void PerformPause() { Resumed = false; OnPause(); }
        internal void PerformDestroy() { OnDestroy(); }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnDestroy() { }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void Finish()
        {
            IsFinishing = true;
            Device.Current.Finish(this);
        }

        /// <summary>
        /// The result is discarded, where Android delivers it to the calling activity's
        /// OnActivityResult.
        /// </summary>
        public void SetResult(Result result)
        {
        }

        public void SetContentView(int layoutResId)
        {
            ContentView = LayoutInflater.Inflate(layoutResId, null);
        }

        public T FindViewById<T>(int id) where T : View
        {
            var view = ContentView == null ? null : ContentView.FindViewById<T>(id);
            return view ?? (BehindView == null ? null : BehindView.FindViewById<T>(id));
        }

        public void RunOnUiThread(Action action)
        {
            if (Device.Current.OnUiThread)
                action();
            else
                Device.Current.Post(action);
        }
    }

    public class AlertDialog
    {
        public Context Context { get; private set; }
        public string Title { get; private set; }
        public string Message { get; private set; }
        public string PositiveText { get; private set; }
        public string NegativeText { get; private set; }
        private EventHandler<DialogClickEventArgs> _positive, _negative;

        public void Show()
        {
            if (!Device.Current.Dialogs.Contains(this))
                Device.Current.Dialogs.Add(this);
        }

        internal void Press(bool positive)
        {
            Device.Current.Dialogs.Remove(this);
            var handler = positive ? _positive : _negative;
            if (handler != null)
                handler(this, new DialogClickEventArgs());
        }

        public class Builder
        {
            private readonly AlertDialog _dialog = new AlertDialog();

            public Builder(Context context)
            {
                _dialog.Context = context;
            }

            public Builder SetTitle(string title) { _dialog.Title = title; return this; }
            public Builder SetMessage(string message) { _dialog.Message = message; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.PositiveText = text; _dialog._positive = handler; return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.NegativeText = text; _dialog._negative = handler; return this; }

            public AlertDialog Create()
            {
                // Every call returns the same dialog object, where Android's Builder creates a new
                // dialog on each call.
                return _dialog;
            }

            public AlertDialog Show()
            {
                _dialog.Show();
                return _dialog;
            }
        }
    }

    public class PendingIntent
    {
        /// <summary>
        /// All arguments are ignored, and the returned object carries no intent.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, int flags)
        {
            return new PendingIntent();
        }
    }

    public class Notification
    {
        public string Title, Text;
    }

    public class NotificationManager
    {
        /// <summary>
        /// The notification is only printed and the id is ignored, so posting again with the same
        /// id adds a line instead of replacing the earlier notification as Android does.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            Device.Current.Out.WriteLine("notification: {0}: {1}", notification.Title, notification.Text);
        }
    }
}
