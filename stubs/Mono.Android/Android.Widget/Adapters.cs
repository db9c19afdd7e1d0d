// Stand-in for the Android platform (Mono.Android): adapters; items leave them as Java objects, .NET items wrapped in a JavaObject whose Instance holds them.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        // The screen draws a list's rows from its adapter each time, so there is no old row to redraw.
        public void NotifyDataSetChanged()
        {
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => new JavaObject(this[position]);
    }

    public class ArrayAdapter : BaseAdapter
    {
        private readonly Context context;
        private readonly int resource;
        internal readonly List<object> Items;

        internal ArrayAdapter(Context context, int resource, IEnumerable<object> items)
        {
            this.context = context;
            this.resource = resource;
            Items = items.ToList();
        }

        public static ArrayAdapter CreateFromResource(Context context, int textArrayResId, int textViewResId) => new ArrayAdapter(context, textViewResId, context.Resources.GetStringArray(textArrayResId));

        // The screen lists a spinner's items as text, so the drop-down layout changes nothing.
        public void SetDropDownViewResource(int resource)
        {
        }

        public override int Count => Items.Count;

        public override Java.Lang.Object GetItem(int position) => new JavaObject(Items[position]);

        public override long GetItemId(int position) => position;

        // The row is the layout given, a TextView showing the item's text.
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = (TextView)(convertView ?? new LayoutInflater(context).Inflate(resource, parent, false));
            view.Text = Items[position]?.ToString();
            return view;
        }
    }

    // Holds a copy of the list it is given, as the Java side does.
    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, objects.Cast<object>())
        {
        }

        public new T GetItem(int position) => (T)Items[position];

        public void Add(T item)
        {
            Items.Add(item);
        }

        public int GetPosition(T item) => Items.IndexOf(item);
    }
}
