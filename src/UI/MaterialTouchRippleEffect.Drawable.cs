using Android.Graphics.Drawables;

namespace XamExCommon.Droid.UI
{
    public partial class MaterialTouchRippleEffect
    {
        /// <summary>
        /// The ripple that the control draws as its background, or null when it draws none.
        /// </summary>
        private static RippleDrawable FindRippleDrawableOnControl(global::Android.Views.View control)
        {
            return control.Background as RippleDrawable;
        }
    }
}
