/*
 * An abstract Android renderer that paints a RectangularFrame with a background drawable, which a
 * subclass picks from the element's AndroidBackgroundResourceName. The drawable is set when an
 * element attaches and again whenever that name changes, each time after the base handler runs.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;
using XamExCommon.UI.Controls;

namespace XamExCommon.Droid.UI.Controls
{
    public abstract class RectangularFrameRenderer : VisualElementRenderer<RectangularFrame>
    {
        public RectangularFrameRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<RectangularFrame> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                this.Background = GetRectangularBackgroundDrawable(e.NewElement.AndroidBackgroundResourceName);
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == nameof(RectangularFrame.AndroidBackgroundResourceName))
            {
                this.Background = GetRectangularBackgroundDrawable(this.Element.AndroidBackgroundResourceName);
            }
        }

        /// <summary>
        /// Maps a resource name to the drawable to show; it is called on every attach and on every
        /// change of the name.
        /// </summary>
        protected abstract Drawable GetRectangularBackgroundDrawable(string androidBackgroundResourceName);
    }
}
