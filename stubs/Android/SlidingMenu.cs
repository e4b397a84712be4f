// Stand-in for the SlidingMenu library (Com.Slidingmenu.Lib): an activity with a menu behind its content
// that Toggle shows and hides.
using Android.App;
using Android.OS;
using Android.Views;

namespace Com.Slidingmenu.Lib
{
    public class SlidingMenu
    {
        private readonly Activity _activity;

        internal SlidingMenu(Activity activity)
        {
            _activity = activity;
        }

        public int BehindOffset { get; set; }

        public T FindViewById<T>(int id) where T : View
        {
            return _activity.BehindView.FindViewById<T>(id);
        }
    }
}

namespace Com.Slidingmenu.Lib.App
{
    /// <summary>Takes Android's protected OnCreate and hands it to SlidingActivity's public one.</summary>
    public abstract class SlidingActivityBase : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            CreateSliding(savedInstanceState);
        }

        internal abstract void CreateSliding(Bundle savedInstanceState);
    }

    public class SlidingActivity : SlidingActivityBase
    {
        public SlidingMenu SlidingMenu { get; private set; }

        internal override void CreateSliding(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        public new virtual void OnCreate(Bundle savedInstanceState)
        {
            SlidingMenu = new SlidingMenu(this);
        }

        public void SetBehindContentView(int layoutResId)
        {
            BehindView = LayoutInflater.Inflate(layoutResId, null);
        }

        public void Toggle()
        {
            MenuShown = !MenuShown;
        }
    }
}
