// Stand-in for the Android platform (Mono.Android): colours, paint and shape drawables, which keep their colour for the screen.
namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
    }

    public class Paint : Java.Lang.Object
    {
        public Color Color { get; set; }

        public void SetARGB(int a, int r, int g, int b)
        {
            // Alpha is dropped in this stub; Android keeps it in the paint's colour.
            Color = new Color(r, g, b);
        }
    }

    public class RectF : Java.Lang.Object
    {
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable(Shapes.Shape s)
        {
        }

        public Paint Paint { get; } = new Paint();
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object
    {
    }

    public class RoundRectShape : Shape
    {
        public RoundRectShape(float[] outerRadii, RectF inset, float[] innerRadii)
        {
        }
    }
}
