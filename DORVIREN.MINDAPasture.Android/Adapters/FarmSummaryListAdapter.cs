/*
 * Nothing is cached here: Count and the indexer read HomeViewModel.Summary.Paddocks on every call.
 * Once the view model's summary changes, the list shows the new paddocks the next time the
 * ListView asks for rows.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using DORVIREN.MINDAPasture.Core.ViewModels;

namespace DORVIREN.MINDAPasture.Android.Adapters
{
    /// <summary>
    /// The summary tab: each paddock's area, current and previous cover and available dry matter.
    /// </summary>
    public class FarmSummaryListAdapter : BaseAdapter<PaddockSummaryViewModel>
    {
        private readonly Activity _context;
        private readonly HomeViewModel _viewModel;

        public FarmSummaryListAdapter(Activity context, HomeViewModel viewModel)
        {
            _context = context;
            _viewModel = viewModel;
        }

        public override PaddockSummaryViewModel this[int position] { get { return _viewModel.Summary.Paddocks[position]; } }
        public override int Count { get { return _viewModel.Summary.Paddocks.Count; } }

        public override long GetItemId(int position)
        {
            // Row IDs are paddock IDs, so a click handler can identify the paddock from the ID
            // alone.
            return this[position].Id;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var paddock = this[position];
            // A recycled row is reused as is; every text view is overwritten below, so no stale
            // values remain from its earlier paddock.
            var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.SummaryItem, null);
            view.FindViewById<TextView>(Resource.Id.PaddockName).Text = paddock.Name;
            view.FindViewById<TextView>(Resource.Id.PaddockArea).Text = paddock.AreaDisplay;
            view.FindViewById<TextView>(Resource.Id.TotalToday).Text = paddock.CurrentPastureCoverDisplay;
            view.FindViewById<TextView>(Resource.Id.AvailableToday).Text = paddock.CurrentAvailableDryMatterDisplay;
            // The Yesterday views show the previous cover, whatever day it was taken, and
            // PreviousDaysAgo shows that cover's date text.
            view.FindViewById<TextView>(Resource.Id.TotalYesterday).Text = paddock.PreviousPastureCoverDisplay;
            view.FindViewById<TextView>(Resource.Id.AvailableYesterday).Text = paddock.PreviousAvailableDryMatterDisplay;
            view.FindViewById<TextView>(Resource.Id.PreviousDaysAgo).Text = paddock.PreviousCoverDateDisplay;
            return view;
        }
    }
}
