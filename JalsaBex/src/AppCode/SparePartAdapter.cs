/*
 * Binds a list of task items to list rows. Each row shows the part's localized status, its part
 * number above its description, the quantity and the price. The adapter holds a reference to the
 * caller's list rather than a copy, so every call reads the current contents. The activity is used
 * both to inflate rows and to look up status strings.
 */
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables.Shapes;
using Android.Views;
using Android.Widget;
using MiteBex.Model;
using System.Collections.Generic;
using System.Linq;

namespace JalsaBex.AppCode
{
    public class SparePartAdapter : BaseAdapter<MiteBex.Model.TaskItem>
    {
        private List<MiteBex.Model.TaskItem> SpareParts;
        private Activity context;

        public SparePartAdapter(Activity currentContext, List<MiteBex.Model.TaskItem> sparePartList)
        {
            SpareParts = sparePartList;
            context = currentContext;
        }

        /// <summary>
        /// The indexer and Count read the shared list directly, so items the caller adds or removes
        /// are seen on the next read.
        /// </summary>
        public override MiteBex.Model.TaskItem this[int position] => SpareParts[position];
        public override int Count => SpareParts.Count;

        public override long GetItemId(int position)
        {
            // The item's own Id is used as the row id, so ids come from the data rather than from
            // the position.
            return SpareParts[position].Id;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // top level list item is a standard layout
            View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.spare_part_list_cell, parent, false);

            // When a recycled convertView is reused, all four fields are overwritten, so no text
            // from a previous row remains.
            view.FindViewById<TextView>(Resource.Id.spare_state).Text = GetStatusName(SpareParts[position].Status);
            // A newline puts the part number and the description on two lines within one text
            // view.
            view.FindViewById<TextView>(Resource.Id.spare_description).Text = SpareParts[position].PartNo + "\n" + SpareParts[position].Description;
            view.FindViewById<TextView>(Resource.Id.spare_quantity).Text = SpareParts[position].Quantity.ToString();
            // The format #,#0.00 gives digit grouping and two decimals; under a culture with comma
            // grouping and dot decimals, 1234.5 shows as 1,234.50.
            view.FindViewById<TextView>(Resource.Id.spare_price).Text = SpareParts[position].Price.ToString("#,#0.00");

            return view;
        }

        private string GetStatusName(SparePartStatus status)
        {
            // Any status not listed here shows the Unknown label.
            switch (status)
            {
                case SparePartStatus.New:
                    return context.Resources.GetString(Resource.String.Status_New);
                case SparePartStatus.PartsRequest:
                    return context.Resources.GetString(Resource.String.Status_PartsRequest);
                case SparePartStatus.PartsReceived:
                    return context.Resources.GetString(Resource.String.Status_PartsReceived);
                case SparePartStatus.InstallPart:
                    return context.Resources.GetString(Resource.String.Status_InstallPart);
                case SparePartStatus.PartInstalled:
                    return context.Resources.GetString(Resource.String.Status_PartInstalled);
                case SparePartStatus.DriverPay:
                    return context.Resources.GetString(Resource.String.Status_DriverPay);
                case SparePartStatus.Closed:
                    return context.Resources.GetString(Resource.String.Status_Closed);
                default:
                    return context.Resources.GetString(Resource.String.Status_Unknown);
            }
        }
    }
}
