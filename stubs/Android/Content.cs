// Stand-in for Mono.Android's Android.Content, Android.OS, Android.Accounts, Android.Net and Java.IO:
// contexts, intents, bundles, the app's accounts (kept in its data folder) and connectivity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    public class Context
    {
        public const string NotificationService = "notification";
        public const string ConnectivityService = "connectivity";

        public Context ApplicationContext { get { return Device.Current.Application; } }
        public PackageManager PackageManager { get { return new PackageManager(); } }
        public string PackageName { get { return PackageManager.Manifest.Attribute("package").Value; } }
        public AssetManager Assets { get { return new AssetManager(); } }
        public Java.IO.File FilesDir { get { return new Java.IO.File(Device.Current.DataFolder); } }

        /// <summary>
        /// Only the notification and connectivity services exist in this stub, and any other name
        /// throws NotSupportedException, unlike Android, which knows many more services and gives
        /// null for a name it does not know.
        /// </summary>
        public object GetSystemService(string name)
        {
            if (name == NotificationService)
                return new NotificationManager();
            if (name == ConnectivityService)
                return new Android.Net.ConnectivityManager();
            throw new NotSupportedException(name);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public void StartActivity(Intent intent)
        {
            Device.Current.StartActivity(intent);
        }
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public string Action { get; private set; }
        public Android.Net.Uri Data { get; private set; }
        public Type Component { get; private set; }
        public Bundle Extras { get; private set; }

        public Intent(Context context, Type type)
        {
            Component = type;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent PutExtra(string name, string value) { return Put(name, value); }
        public Intent PutExtra(string name, bool value) { return Put(name, value); }

        private Intent Put(string name, object value)
        {
            if (Extras == null)
                Extras = new Bundle();
            Extras.Values[name] = value;
            return this;
        }

        public string GetStringExtra(string name)
        {
            return Extras == null ? null : Extras.Get(name) as string;
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
    }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        public Stream Open(string fileName)
        {
            return File.OpenRead(Device.Current.AssetPath(fileName));
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified, Portrait }

    [Flags]
    public enum ConfigChanges { Orientation = 128 }

    public class PackageInfo
    {
        public string VersionName { get; set; }
    }

    public class PackageManager
    {
        internal XElement Manifest { get { return XDocument.Load(Device.Current.ManifestPath).Root; } }

        /// <summary>
        /// The package name and flags are ignored here and this app's manifest is always read,
        /// unlike Android, which looks the package up and throws NameNotFoundException when it is
        /// not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            return new PackageInfo { VersionName = Manifest.Attributes().First(a => a.Name.LocalName == "versionName").Value };
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public object Get(string key)
        {
            object value;
            return Values.TryGetValue(key, out value) ? value : null;
        }

        public bool GetBoolean(string key)
        {
            return Get(key) as bool? ?? false;
        }
    }
}

namespace Android.Accounts
{
    public class Account
    {
        public string Name { get; private set; }
        public string Type { get; private set; }

        public Account(string name, string type)
        {
            Name = name;
            Type = type;
        }
    }

    /// <summary>The app's accounts, one "type name" line each in the data folder's accounts file.</summary>
    public class AccountManager
    {
        private static string FilePath { get { return Path.Combine(Device.Current.DataFolder, "accounts"); } }

        public static AccountManager Get(Context context)
        {
            return new AccountManager();
        }

        private static List<Account> Read()
        {
            return File.Exists(FilePath)
                ? File.ReadAllLines(FilePath).Select(x => x.Split(new[] { ' ' }, 2)).Select(x => new Account(x[1], x[0])).ToList()
                : new List<Account>();
        }

        private static void Write(IEnumerable<Account> accounts)
        {
            File.WriteAllLines(FilePath, accounts.Select(x => x.Type + " " + x.Name));
        }

        public Account[] GetAccountsByType(string type)
        {
            lock (typeof(AccountManager)) return Read().Where(x => x.Type == type).ToArray();
        }

        /// <summary>
        /// The password and user data are dropped in this stub, unlike Android, which stores them
        /// with the account.
        /// </summary>
        public bool AddAccountExplicitly(Account account, string password, Bundle userdata)
        {
            lock (typeof(AccountManager))
            {
                var accounts = Read();
                if (accounts.Any(x => x.Type == account.Type && x.Name == account.Name))
                    return false;
                accounts.Add(account);
                Write(accounts);
                return true;
            }
        }

        public bool RemoveAccountExplicitly(Account account)
        {
            lock (typeof(AccountManager))
            {
                var accounts = Read();
                Write(accounts.Where(x => x.Type != account.Type || x.Name != account.Name));
                return accounts.Count(x => x.Type == account.Type && x.Name == account.Name) > 0;
            }
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        private string _uri;

        public static Uri Parse(string uriString)
        {
            return new Uri { _uri = uriString };
        }

        public override string ToString()
        {
            return _uri;
        }
    }

    public class NetworkInfo
    {
        /// <summary>
        /// Always true in this stub, whereas Android's NetworkInfo can report a network that is
        /// present but not yet connected.
        /// </summary>
        public bool IsConnected { get { return true; } }
    }

    /// <summary>Connected unless the console's "offline" switched it off.</summary>
    public class ConnectivityManager
    {
        public NetworkInfo ActiveNetworkInfo { get { return Device.Current.Connected ? new NetworkInfo() : null; } }
    }
}

namespace Java.IO
{
    public class File
    {
        public string AbsolutePath { get; private set; }

        public File(string path)
        {
            AbsolutePath = path;
        }
    }
}
