// Stand-in for the graphics side of Mono.Android (Android.Graphics, Android.Graphics.Drawables and
// Android.Animation): plain, keeps what is set, no drawing. Drawables keep their colours, radius
// and stroke; a paint measures text from its characters, size and typeface style.
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int argb;

        public Color(int argb) => this.argb = argb;

        public Color(byte r, byte g, byte b, byte a) => argb = a << 24 | r << 16 | g << 8 | b;

        public static Color Argb(int alpha, int red, int green, int blue) => new Color((byte)red, (byte)green, (byte)blue, (byte)alpha);

        public int ToArgb() => argb;

        public static implicit operator int(Color color) => color.argb;
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3
    }

    public class Typeface
    {
        public TypefaceStyle Style { get; private set; }

        public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface { Style = style };
    }

    public class Paint
    {
        public float TextSize { get; set; } = 12f;
        public Typeface Typeface { get; private set; }

        public Typeface SetTypeface(Typeface typeface) => Typeface = typeface;

        // Each character's advance in ems, from its shape; bold type is a tenth wider.
        public float MeasureText(string text)
        {
            float ems = 0f;
            foreach (char c in text)
            {
                ems += "iljtf.,;:'!|I ".IndexOf(c) >= 0 ? 0.3f : "mwMW@".IndexOf(c) >= 0 ? 0.85f : char.IsUpper(c) ? 0.65f : 0.55f;
            }

            return ems * TextSize * (Typeface != null && (Typeface.Style & TypefaceStyle.Bold) != 0 ? 1.1f : 1f);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable
    {
        // Stand-in: the drawable resource it was made from, 0 when made in code.
        public int ResourceId { get; set; }
    }

    public class BitmapDrawable : Drawable
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) => Color = color;

        public Color Color { get; set; }
    }

    public class GradientDrawable : Drawable
    {
        public float CornerRadius { get; set; }
        public ColorStateList Color { get; private set; }

        // Stand-in: the stroke set last.
        public int StrokeWidth { get; private set; }
        public int StrokeColor { get; private set; }

        public void SetCornerRadius(float radius) => CornerRadius = radius;

        public void SetColor(int argb) => Color = ColorStateList.ValueOf(new Color(argb));

        public void SetStroke(int width, int color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }
    }

    public class LayerDrawable : Drawable
    {
        private readonly Drawable[] layers;

        public LayerDrawable(Drawable[] layers) => this.layers = layers;

        public Drawable GetDrawable(int index) => layers[index];
    }

    public class RippleDrawable : LayerDrawable
    {
        public RippleDrawable(ColorStateList color, Drawable content, Drawable mask) : base(content == null ? new Drawable[0] : new[] { content })
        {
            Color = color;
        }

        // Stand-in: the ripple's colour.
        public ColorStateList Color { get; private set; }

        public void SetColor(ColorStateList color) => Color = color;
    }

    public class StateListDrawable : Drawable
    {
        public void AddState(int[] stateSet, Drawable drawable)
        {
        }
    }
}

namespace Android.Animation
{
    public class StateListAnimator
    {
    }
}
