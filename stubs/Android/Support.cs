// Stand-in for the Android support library v4 (Android.Support.V4.App): NotificationCompat.Builder.
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Android.Support.V4.App
{
    public static class NotificationCompat
    {
        public class Builder
        {
            private readonly Notification _notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder SetContentTitle(string title) { _notification.Title = title; return this; }
            public Builder SetContentText(string text) { _notification.Text = text; return this; }
            /// <summary>
            /// Auto-cancel and the content intent are dropped, so a built notification keeps only
            /// its title and text.
            /// </summary>
            public Builder SetAutoCancel(bool autoCancel) { return this; }
            public Builder SetContentIntent(PendingIntent intent) { return this; }

            public Builder SetSmallIcon(int icon)
            {
                Device.Current.ResolveFile("drawable", Device.Current.ResourceName("Drawable", icon));
                return this;
            }

            public Notification Build()
            {
                return _notification;
            }
        }
    }
}
