// Stand-in for the Android platform (Mono.Android): AdapterView, ListView and Spinner with their item events.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context)
        {
        }

        internal abstract IAdapter RawAdapter { get; }

        public int Count => RawAdapter?.Count ?? 0;

        public virtual int SelectedItemPosition => -1;

        public Java.Lang.Object SelectedItem => SelectedItemPosition >= 0 ? GetItemAtPosition(SelectedItemPosition) : null;

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public Java.Lang.Object GetItemAtPosition(int position) => RawAdapter == null || position < 0 ? null : RawAdapter.GetItem(position);

        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null)
                return false;
            ItemClick(this, new ItemClickEventArgs(position, id));
            return true;
        }

        internal void OnItemSelected(int position)
        {
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(position));
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position, long id)
            {
                Position = position;
                Id = id;
            }

            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context)
        {
        }

        public IListAdapter Adapter { get; set; }

        internal override IAdapter RawAdapter => Adapter;

        /// <summary>
        /// Always 1 pixel here, with no setter; on Android the divider height comes from the list's
        /// divider drawable or its dividerHeight attribute, and it can be changed.
        /// </summary>
        public int DividerHeight { get; } = 1;
    }

    public class Spinner : AdapterView
    {
        private ISpinnerAdapter adapter;
        private int selected = -1;
        private int notified = -1;
        private bool checkPosted;

        public Spinner(Context context) : base(context)
        {
        }

        // A new adapter selects its first item; listeners hear of it after the current callback.
        public ISpinnerAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                notified = -1;
                SetSelection(value != null && value.Count > 0 ? 0 : -1);
            }
        }

        internal override IAdapter RawAdapter => adapter;

        public override int SelectedItemPosition => selected;

        public void SetSelection(int position)
        {
            selected = position;
            if (checkPosted)
                return;
            checkPosted = true;
            Context.Main.Post(() =>
            {
                checkPosted = false;
                if (selected != notified)
                {
                    notified = selected;
                    // When the selection becomes -1, as after an empty adapter is set, no listener
                    // is told here, whereas Android reports that nothing is selected.
                    if (selected >= 0)
                        OnItemSelected(selected);
                }
            });
        }
    }
}
