/*
 * Builds the rows of the farms menu from the given MenuFarm list and the ID of the selected farm.
 * A farm whose IsEnabled is false gets a disabled row. Only a farm with unsent covers shows its
 * count.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using DORVIREN.MINDAPasture.Core.Domain.Model;

namespace DORVIREN.MINDAPasture.Android.Adapters
{
    /// <summary>
    /// The farms menu: the selected farm marked, a farm without access disabled, and each farm's unsent covers.
    /// </summary>
    public class MenuFarmListAdapter : BaseAdapter<MenuFarm>
    {
        private readonly Activity _context;
        private readonly List<MenuFarm> _farms;
        /// <summary>
        /// Compared with each farm's ID in GetView; if no farm has this ID, no row is marked
        /// selected.
        /// </summary>
        private readonly int _selectedFarmId;

        public MenuFarmListAdapter(Activity context, List<MenuFarm> farms, int selectedFarmId)
        {
            _context = context;
            _farms = farms;
            _selectedFarmId = selectedFarmId;
        }

        public override MenuFarm this[int position] { get { return _farms[position]; } }
        public override int Count { get { return _farms.Count; } }

        public override long GetItemId(int position)
        {
            return _farms[position].ID;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var farm = _farms[position];
            var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.MenuFarmItem, null);
            view.FindViewById<TextView>(Resource.Id.FarmName).Text = farm.Name;
            view.FindViewById<TextView>(Resource.Id.FarmCustomerName).Text = farm.OwnerName;
            var unsent = view.FindViewById<TextView>(Resource.Id.UnsentEventsCount);
            // The text is always set, but it is shown only when the count is above zero: 3 gives
            // "3 unsent", while 0 hides the view with Gone and frees its space.
            unsent.Text = farm.UnsentEventsCount + " unsent";
            unsent.Visibility = farm.UnsentEventsCount > 0 ? ViewStates.Visible : ViewStates.Gone;
            // Enabled and Selected are set on every call because a recycled row still carries the
            // values of the farm it showed before.
            view.Enabled = farm.IsEnabled;
            view.Selected = farm.ID == _selectedFarmId;
            return view;
        }
    }
}
