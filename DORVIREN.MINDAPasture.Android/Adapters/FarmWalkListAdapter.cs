/*
 * Shows HomeViewModel.FarmWalk as list rows, each with the paddock name, today's cover and an
 * upload status. The Paddocks property reads and writes the view model's list directly, so setting
 * it replaces HomeViewModel.FarmWalk itself.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using DORVIREN.MINDAPasture.Core.Domain.Model;
using DORVIREN.MINDAPasture.Core.ViewModels;

namespace DORVIREN.MINDAPasture.Android.Adapters
{
    /// <summary>
    /// The farm walk tab: each paddock with today's cover and its upload status.
    /// </summary>
    public class FarmWalkListAdapter : BaseAdapter<FarmWalkPaddockViewModel>
    {
        private readonly Activity _context;
        private readonly HomeViewModel _viewModel;

        public FarmWalkListAdapter(Activity context, HomeViewModel viewModel)
        {
            _context = context;
            _viewModel = viewModel;
        }

        public List<FarmWalkPaddockViewModel> Paddocks
        {
            get { return _viewModel.FarmWalk; }
            set { _viewModel.FarmWalk = value; }
        }

        public override FarmWalkPaddockViewModel this[int position] { get { return Paddocks[position]; } }
        public override int Count { get { return Paddocks.Count; } }

        /// <summary>
        /// Row IDs are paddock IDs.
        /// </summary>
        public override long GetItemId(int position)
        {
            return Paddocks[position].ID;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var paddock = Paddocks[position];
            var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.PaddockItem, null);
            view.FindViewById<TextView>(Resource.Id.PaddockName).Text = paddock.Name;
            view.FindViewById<TextView>(Resource.Id.TodaysCover).Text = paddock.PastureCover;
            // An uploaded paddock with no cover value shows an empty status. Every other case
            // shows the status name, so a cover waiting to be sent reads Pending and one being
            // sent reads Uploading.
            view.FindViewById<TextView>(Resource.Id.UploadInProgress).Text =
                paddock.Status == PastureCoverStatus.Uploaded && !paddock.HasCoverValue ? string.Empty : paddock.Status.ToString();
            return view;
        }
    }
}
