/*
 * Feeds a ListView from the farm list it is given, showing each farm's name and owner, with the
 * farm ID as the row ID.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using DORVIREN.MINDAPasture.Core.Domain.Model;

namespace DORVIREN.MINDAPasture.Android.Adapters
{
    public class FarmListAdapter : BaseAdapter<Farm>
    {
        private readonly Activity _context;
        private readonly List<Farm> _farms;

        public FarmListAdapter(Activity context, List<Farm> farms)
        {
            _context = context;
            _farms = farms;
        }

        public override Farm this[int position] { get { return _farms[position]; } }
        public override int Count { get { return _farms.Count; } }

        public override long GetItemId(int position)
        {
            return _farms[position].ID;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Reuses the recycled row when the ListView passes one and inflates the FarmItem
            // layout only when it passes null.
            var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.FarmItem, null);
            view.FindViewById<TextView>(Resource.Id.FarmName).Text = _farms[position].Name;
            view.FindViewById<TextView>(Resource.Id.FarmCustomerName).Text = _farms[position].OwnerName;
            return view;
        }
    }
}
