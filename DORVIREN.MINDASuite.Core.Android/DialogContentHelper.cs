/*
 * Turns a platform-neutral DialogContent into an Android alert dialog builder, which the caller
 * still has to show.
 */
using System;
using Android.App;
using Android.Content;

namespace DORVIREN.MINDASuite.Core.Android
{
    public static class DialogContentHelper
    {
        public static AlertDialog.Builder GetBuilder(this DialogContent content, Context context, EventHandler<DialogClickEventArgs> positive, EventHandler<DialogClickEventArgs> negative = null)
        {
            var builder = new AlertDialog.Builder(context)
                .SetTitle(content.Title)
                .SetMessage(content.Message)
                .SetPositiveButton(content.PositiveButtonText, positive);
            // A null negative text gives a one-button dialog, and the negative handler is then
            // ignored even if one was passed.
            if (content.NegativeButtonText != null)
                builder.SetNegativeButton(content.NegativeButtonText, negative);
            return builder;
        }
    }
}
