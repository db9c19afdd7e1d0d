// Stand-in for the Android platform (Mono.Android): layouts and simple widgets (LinearLayout, RadioGroup, RelativeLayout, ScrollView, Space, ImageView, ImageButton, ProgressBar).
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }

        // A row is as high as its highest child; a column is the sum of its children.
        internal override int ContentHeight()
        {
            if (Orientation == Orientation.Vertical)
                return base.ContentHeight();
            return Enumerable.Range(0, ChildCount).Select(GetChildAt).Where(c => c.Visibility != ViewStates.Gone).Select(Measured).DefaultIfEmpty(0).Max();
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            // Margins change no height the app measures.
            public void SetMargins(int left, int top, int right, int bottom)
            {
            }
        }
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;
        }

        // Checking one radio button unchecks the others in the group.
        internal void Exclude(RadioButton button)
        {
            for (int i = 0; i < ChildCount; i++)
            {
                if (GetChildAt(i) is RadioButton other && other != button && other.Checked)
                    other.Checked = false;
            }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }

    public class ScrollView : ViewGroup
    {
        public ScrollView(Context context) : base(context)
        {
        }

        // The screen shows every view, so scrolling changes nothing on it.
        public void ScrollTo(int x, int y)
        {
        }
    }

    public class Space : View
    {
        public Space(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        internal Bitmap Bitmap;

        public void SetImageBitmap(Bitmap bm)
        {
            Bitmap = bm;
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }

    public class ProgressBar : View
    {
        private int progress;

        public ProgressBar(Context context) : base(context)
        {
        }

        public int Max { get; set; } = 100;

        public int Progress
        {
            get => progress;
            set => progress = Math.Max(0, Math.Min(value, Max));
        }
    }
}
