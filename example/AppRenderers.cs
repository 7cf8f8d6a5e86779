using Android.Content;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using XamExCommon.Droid.UI.Controls;
using XamExCommon.Droid.UI.Controls.MaskedInput;
using XamExCommon.Example;
using XamExCommon.UI.Controls;
using XamlExCommon.Droid.UI.Controls;

[assembly: ExportRenderer(typeof(HorizontalDashedLine), typeof(AppHorizontalDashedLineRenderer))]
[assembly: ExportRenderer(typeof(RectangularFrame), typeof(AppRectangularFrameRenderer))]
[assembly: ExportRenderer(typeof(MapWithCustomPins), typeof(AppMapWithCustomPinsRenderer))]
[assembly: ExportRenderer(typeof(MdAndroidInput), typeof(AppMdAndroidInputRenderer))]
[assembly: ExportRenderer(typeof(MdAndroidMaskedInput), typeof(AppMdAndroidMaskedInputRenderer))]

namespace XamExCommon.Example
{
    /// <summary>
    /// Looks up the app's own resources by name, as Android names them (lower case).
    /// </summary>
    public static class AppResources
    {
        public static int Id(Context context, string name, string type)
        {
            return context.Resources.GetIdentifier(name.ToLowerInvariant(), type, context.PackageName);
        }

        public static Drawable GetDrawable(Context context, string name)
        {
            return context.GetDrawable(Id(context, name, "drawable"));
        }
    }

    public class AppHorizontalDashedLineRenderer : HorizontalDashedLineRenderer
    {
        public AppHorizontalDashedLineRenderer(Context context) : base(context)
        {
        }

        protected override Drawable GetDashedLineBackgroundDrawable(string resourceName)
        {
            return AppResources.GetDrawable(Context, resourceName);
        }
    }

    public class AppRectangularFrameRenderer : RectangularFrameRenderer
    {
        public AppRectangularFrameRenderer(Context context) : base(context)
        {
        }

        protected override Drawable GetRectangularBackgroundDrawable(string androidBackgroundResourceName)
        {
            return AppResources.GetDrawable(Context, androidBackgroundResourceName);
        }
    }

    public class AppMapWithCustomPinsRenderer : MapWithCustomPinsRenderer
    {
        public AppMapWithCustomPinsRenderer(Context context) : base(context)
        {
        }

        protected override int GetPinDrawableResource(string resourceName)
        {
            return AppResources.Id(Context, resourceName, "drawable");
        }
    }

    public class AppMdAndroidInputRenderer : MdAndroidInputRenderer
    {
        public AppMdAndroidInputRenderer(Context context) : base(context)
        {
        }

        protected override int GetLayoutResource()
        {
            return AppResources.Id(Context, "md_input", "layout");
        }
    }

    public class AppMdAndroidMaskedInputRenderer : MdAndroidMaskedInputRenderer
    {
        public AppMdAndroidMaskedInputRenderer(Context context) : base(context)
        {
        }

        protected override int GetLayoutResource()
        {
            return AppResources.Id(Context, "md_masked_input", "layout");
        }
    }
}
