// Stand-in for Mono.Android's Android.Text and Java.Lang.ICharSequence: Html.FromHtml keeps the text readable.
using System.Net;
using System.Text.RegularExpressions;
using Java.Lang;

namespace Java.Lang
{
    public interface ICharSequence
    {
    }
}

namespace Android.Text
{
    public interface ISpanned : ICharSequence
    {
    }

    public static class Html
    {
        private class Spanned : ISpanned
        {
            public string Text;

            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// Returns plain text with tags removed and entities decoded, where Android keeps
        /// formatting and links as spans.
        /// </summary>
        public static ISpanned FromHtml(string source)
        {
            var text = Regex.Replace(source, @"<br\s*/?>|</(p|h\d|li|div)>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(Regex.Replace(text, "<[^>]*>", string.Empty), @"[ \t\r]*\n\s*", "\n");
            return new Spanned { Text = WebUtility.HtmlDecode(text).Trim() };
        }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod
    {
    }

    public class LinkMovementMethod : IMovementMethod
    {
        public static readonly IMovementMethod Instance = new LinkMovementMethod();
    }
}
