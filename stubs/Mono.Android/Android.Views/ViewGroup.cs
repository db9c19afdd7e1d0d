// Stand-in for the Android platform (Mono.Android): ViewGroup, its children and layout params.
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.Views
{
    public class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public virtual void AddView(View child)
        {
            if (child.ParentGroup != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.ParentGroup = this;
            children.Add(child);
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in children)
                child.ParentGroup = null;
            children.Clear();
        }

        internal override View FindViewTraversal(int id) => base.FindViewTraversal(id) ?? children.Select(c => c.FindViewTraversal(id)).FirstOrDefault(v => v != null);

        // Children stacked, as a vertical LinearLayout or a frame of one child lays them out.
        internal override int ContentHeight() => children.Where(c => c.Visibility != ViewStates.Gone).Sum(c => Measured(c));

        /// <summary>
        /// Each child gets unspecified specs here, whatever the parent's size; Android derives them
        /// from the parent's spec and the child's layout params.
        /// </summary>
        internal static int Measured(View child)
        {
            child.Measure(MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified), MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
            return child.MeasuredHeight;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }
}
