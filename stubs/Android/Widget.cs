// Stand-in for Mono.Android's Android.Widget: text views, buttons, radio buttons and list views with adapters.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Text.Method;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public enum ChoiceMode { None, Single }

    public class TextView : View
    {
        public enum BufferType { Normal, Spannable }

        public string Text { get; set; }
        /// <summary>
        /// Styling is flattened to plain text here and there is no getter, unlike Android, which
        /// keeps the spans.
        /// </summary>
        public ICharSequence TextFormatted { set { Text = value.ToString(); } }
        public IMovementMethod MovementMethod { get; set; }

        public void SetText(ICharSequence text, BufferType type)
        {
            Text = text.ToString();
        }

        internal override string Describe()
        {
            return ": " + (Text ?? string.Empty).Replace("\n", " / ") + base.Describe();
        }
    }

    public class Button : TextView
    {
    }

    public class EditText : TextView
    {
    }

    public class ImageView : View
    {
    }

    public class LinearLayout : ViewGroup
    {
    }

    public class RadioGroup : LinearLayout
    {
    }

    public class CompoundButton : Button
    {
        private bool _checked;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                if (value && Parent is RadioGroup)
                    foreach (var other in Parent.Children.OfType<CompoundButton>().Where(x => x != this))
                        other.Checked = false;
                if (CheckedChange != null)
                    CheckedChange(this, new CheckedChangeEventArgs(value));
            }
        }

        public override void PerformClick()
        {
            Checked = this is RadioButton || !Checked;
            base.PerformClick();
        }

        internal override string Describe()
        {
            return ": (" + (Checked ? "x" : " ") + ") " + base.Describe().Substring(2);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public bool IsChecked { get; private set; }

            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }
        }
    }

    public class RadioButton : CompoundButton
    {
    }

    public abstract class BaseAdapter
    {
        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        /// <summary>
        /// Does nothing here, unlike Android, which notifies the adapter's registered observers so
        /// attached lists redraw.
        /// </summary>
        public void NotifyDataSetChanged()
        {
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public class AdapterView : ViewGroup
    {
        public event EventHandler<ItemClickEventArgs> ItemClick;

        internal void RaiseItemClick(ItemClickEventArgs args)
        {
            if (ItemClick != null)
                ItemClick(this, args);
        }

        public class ItemClickEventArgs : EventArgs
        {
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }

            public ItemClickEventArgs(View view, int position, long id)
            {
                View = view;
                Position = position;
                Id = id;
            }
        }
    }

    public class ListView : AdapterView
    {
        private List<View> _rows = new List<View>();

        public BaseAdapter Adapter { get; set; }
        public ChoiceMode ChoiceMode { get; set; }

        /// <summary>
        /// Empty here, unlike Android, which redraws the list's rows.
        /// </summary>
        public void InvalidateViews()
        {
        }

        // the stand-in shows every row, from the first
        public int FirstVisiblePosition { get { return 0; } }

        public View GetChildAt(int index)
        {
            return index < _rows.Count ? _rows[index] : null;
        }

        /// <summary>The rows as the adapter draws them now.</summary>
        internal IEnumerable<Tuple<int, View>> Rows
        {
            get
            {
                var rows = new List<View>();
                for (int i = 0; Adapter != null && i < Adapter.Count; i++)
                    rows.Add(Adapter.GetView(i, GetChildAt(i), this));
                _rows = rows;
                return rows.Select((row, i) => Tuple.Create(i, row));
            }
        }

        /// <summary>
        /// Ignores ChoiceMode here, unlike Android, where a click in single-choice mode also marks
        /// that row as checked.
        /// </summary>
        internal void PerformItemClick(int position)
        {
            if (Adapter == null || position < 0 || position >= Adapter.Count)
                throw new InvalidOperationException("No row " + position);
            if (!Enabled)
                throw new InvalidOperationException("It is disabled");
            RaiseItemClick(new ItemClickEventArgs(GetChildAt(position), position, Adapter.GetItemId(position)));
        }
    }
}
