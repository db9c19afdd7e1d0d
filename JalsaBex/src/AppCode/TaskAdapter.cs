/*
 * Binds tasks to list rows. Each row shows the job's sequence number, product and plate, then a
 * summary line with start time, expected and used minutes, deadline and state label, and finally a
 * colour swatch built from the task's hex colour. The caller's list is read directly, and the
 * activity supplies row inflation and localized strings.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables.Shapes;
using Android.Views;
using Android.Widget;
using MiteBex.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalsaBex.AppCode
{
    public class TaskAdapter : BaseAdapter<MiteBex.Model.Task>
    {
        private List<MiteBex.Model.Task> Tasks;
        private Activity context;
        
        public TaskAdapter(Activity currentContext, List<MiteBex.Model.Task> tasks)
        {
            Tasks = tasks;
            context = currentContext;
        }

        public override MiteBex.Model.Task this[int position] => Tasks[position];
        public override int Count => Tasks.Count;

        public override long GetItemId(int position)
        {
            // The task's own Id is used as the row id, not the position.
            return Tasks[position].Id;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // top level list item is a standard layout
            View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.task_list_cell, parent, false);
            view.FindViewById<TextView>(Resource.Id.text_job_information).Text = $"{Tasks[position].Job.SeqNo} - {Tasks[position].Job.ProductDescription} - {Tasks[position].Job.ProductPlateNo}";
            // Start and deadline appear only when set, formatted as day-month-year with 24-hour
            // time. Used minutes are truncated and shown only when at least 1; for example, 12.7
            // used minutes shows as 12, placed directly before the short minute label with no
            // space.
            view.FindViewById<TextView>(Resource.Id.text_task_information).Text = (Tasks[position].Start.HasValue ? Tasks[position].Start.Value.ToString("dd-MM-yyyy HH:mm") + " " : "") + 
                "(" + context.Resources.GetString(Resource.String.Expected) + " " + Tasks[position].DurationInMinutes.ToString() + " " + context.Resources.GetString(Resource.String.Minutes_Short_Form) +
                ((int)Tasks[position].Used.TotalMinutes > 0 ? (" / " + context.Resources.GetString(Resource.String.Used) + " " + ((int)Tasks[position].Used.TotalMinutes).ToString() + context.Resources.GetString(Resource.String.Minutes_Short_Form)) : "") +
                ")" + (Tasks[position].Deadline.HasValue ? " (" + context.Resources.GetString(Resource.String.Deadline_Short) + " " + Tasks[position].Deadline.Value.ToString("dd-MM-yyyy HH:mm") + ")" : "")
                + " (" + context.Resources.GetString(EnumHelper.GetTaskStateResourceString(Tasks[position].State)) + ")";

            // A null colour becomes empty text, and every # is removed, not just a leading one.
            string hexColor = (Tasks[position].Color ?? "").Replace("#", "");
            int red = 0, green = 0, blue = 0;
            // Six digits give one byte per channel. Three digits are doubled, so F80 becomes FF,
            // 88, 00. Any other length leaves the swatch black.
            if (hexColor.Length == 6)
            {
                // Convert.ToInt32 with base 16 throws on a non-hex character.
                red = Convert.ToInt32(hexColor.Substring(0, 2), 16);
                green = Convert.ToInt32(hexColor.Substring(2, 2), 16);
                blue = Convert.ToInt32(hexColor.Substring(4, 2), 16);
            }
            else if (hexColor.Length == 3)
            {
                red = Convert.ToInt32(hexColor.Substring(0, 1) + hexColor.Substring(0, 1), 16);
                green = Convert.ToInt32(hexColor.Substring(1, 1) + hexColor.Substring(1, 1), 16);
                blue = Convert.ToInt32(hexColor.Substring(2, 1) + hexColor.Substring(2, 1), 16);
            }

            // The radii pairs are top-left, top-right, bottom-right and bottom-left, so only the
            // right-hand corners are rounded, at 30 pixels each; the null inset leaves no inner
            // hole.
            RoundRectShape rectShape = new RoundRectShape(new float[] { 0, 0, 30, 30, 30, 30, 0, 0 }, null, null);
            Android.Graphics.Drawables.ShapeDrawable shapeDrawable = new Android.Graphics.Drawables.ShapeDrawable(rectShape);
            // Alpha 255 makes the swatch fully opaque.
            shapeDrawable.Paint.SetARGB(255, red, green, blue);
            view.FindViewById<View>(Resource.Id.iv_color).SetBackgroundDrawable(shapeDrawable);

            return view;
        }
    }
}
