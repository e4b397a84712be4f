// Stand-in for Mono.Android's Android.Views and Android.Graphics.Drawables: views, and the inflater that builds
// them from the app's Resources/layout/*.xml, resolving each @+id/Name through the app's Resource class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views.Animations;
using Android.Widget;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public class View
    {
        private EventHandler _click;

        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Clickable { get; set; } = true;
        public bool Selected { get; set; }
        public ViewGroup Parent { get; internal set; }
        public Drawable Background { get; } = new Drawable();
        public Animation Animation { get; private set; }

        public event EventHandler Click { add { _click += value; } remove { _click -= value; } }

        internal bool HasClick { get { return _click != null; } }
        internal bool Shown { get { return Visibility == ViewStates.Visible && (Parent == null || Parent.Shown); } }

        internal virtual string Describe()
        {
            return Animation != null ? " (animating)" : string.Empty;
        }

        /// <summary>
        /// Throws when the view is disabled or not clickable, whereas Android's PerformClick checks
        /// neither and returns whether a listener ran.
        /// </summary>
        public virtual void PerformClick()
        {
            if (!Enabled || !Clickable)
                throw new InvalidOperationException("It is disabled");
            if (_click != null)
                _click(this, EventArgs.Empty);
        }

        public void StartAnimation(Animation animation)
        {
            Animation = animation;
        }

        public void ClearAnimation()
        {
            Animation = null;
        }

        public void Invalidate()
        {
        }

        public T FindViewById<T>(int id) where T : View
        {
            if (Id == id)
                return (T)this;
            var group = this as ViewGroup;
            return group == null ? null : group.Children.Select(x => x.FindViewById<T>(id)).FirstOrDefault(x => x != null);
        }
    }

    public class ViewGroup : View
    {
        public readonly List<View> Children = new List<View>();

        public void AddView(View child)
        {
            child.Parent = this;
            Children.Add(child);
        }
    }

    public class Display
    {
        /// <summary>
        /// Always 480, whatever screen Android would report.
        /// </summary>
        public int Width { get { return 480; } }
    }

    public class WindowManager
    {
        public Display DefaultDisplay { get { return new Display(); } }
    }

    public class Window
    {
        public WindowManager WindowManager { get { return new WindowManager(); } }
    }

    public class LayoutInflater
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        public LayoutInflater(Context context)
        {
        }

        /// <summary>
        /// The root argument is ignored: the new view is never attached to it and is returned
        /// itself, where Android attaches it to a non-null root and returns the root.
        /// </summary>
        public View Inflate(int resource, ViewGroup root)
        {
            var device = Device.Current;
            return Create(XDocument.Load(device.ResolveFile("layout", device.ResourceName("Layout", resource))).Root, device);
        }

        private static View Create(XElement element, Device device)
        {
            var name = element.Name.LocalName;
            var type = typeof(View).Assembly.GetType("Android.Widget." + name) ?? typeof(View).Assembly.GetType("Android.Views." + name);
            if (type == null)
                throw new InvalidOperationException("No view class " + name);
            var view = (View)Activator.CreateInstance(type);
            foreach (var attribute in element.Attributes().Where(x => x.Name.Namespace == AndroidNs))
            {
                var value = attribute.Value;
                // Only id, text, checked, visibility, background and src are read, and every other
                // android: attribute is skipped.
                switch (attribute.Name.LocalName)
                {
                    case "id": view.Id = device.ResourceId("Id", value.Substring(value.IndexOf('/') + 1)); break;
                    case "text": ((TextView)view).Text = value; break;
                    case "checked": ((CompoundButton)view).Checked = value == "true"; break;
                    case "visibility": view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), value, true); break;
                    case "background":
                    case "src":
                        if (value.StartsWith("@drawable/"))
                            device.ResolveFile("drawable", value.Substring(10));
                        break;
                }
            }
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Create(child, device));
            return view;
        }
    }
}

namespace Android.Views.Animations
{
    public class Animation
    {
    }

    public static class AnimationUtils
    {
        public static Animation LoadAnimation(Context context, int id)
        {
            Device.Current.ResolveFile("drawable", Device.Current.ResourceName("Drawable", id));
            return new Animation();
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        /// <summary>
        /// The alpha is ignored.
        /// </summary>
        public void SetAlpha(int alpha)
        {
        }
    }
}
