/*
 * Applies a shared button's truncation mode and material shadow setting to the native AppCompat
 * button. When an element is attached, ellipsizing, default padding and the shadow flag are all
 * set from it. Afterwards, a change to the shadow attached property or to the Ellipsize property
 * reapplies just that setting.
 */
using System.ComponentModel;
using Android.Content;
using Android.Text;
using XamExCommon.UI;
using XamExCommon.UI.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using ButtonRenderer = Xamarin.Forms.Platform.Android.AppCompat.ButtonRenderer;

namespace XamExCommon.Droid.UI.Controls
{
    class MdButtonRenderer : ButtonRenderer
    {
        public MdButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // The cast throws if the button is not an MdButton.
                SetEllipsize((MdButton) e.NewElement);
                
                Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Button.SetUseDefaultPadding(e.NewElement, true);
                // The default shadow is enabled only when the element's HasShadow attached value
                // is true.
                Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Button.SetUseDefaultShadow(e.NewElement, MaterialEffects.GetHasShadow(e.NewElement));
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Handled before the base call, so the platform setting is updated before the base
            // renderer processes the same change.
            if (e.PropertyName == MaterialEffects.HasShadowProperty.PropertyName)
            {
                Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Button.SetUseDefaultShadow(Element, MaterialEffects.GetHasShadow(Element));
            }

            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == "Ellipsize")
            {
                SetEllipsize((MdButton) Element);
            }
        }

        private void SetEllipsize(MdButton element)
        {
            // None means wrapping text: multi-line, with no ellipsis.
            if (element.Ellipsize == MdButton.TruncateAt.None)
            {
                Control.SetSingleLine(false);
                Control.Ellipsize = null;
            }
            else
            {
                // Every other mode switches to a single line before the matching mode is set
                // below.
                Control.SetSingleLine();
            }
            
            // None matches no case here, so the null set above stays.
            switch (element.Ellipsize)
            {
                case MdButton.TruncateAt.Start:
                    Control.Ellipsize = TextUtils.TruncateAt.Start;
                    break;
                case MdButton.TruncateAt.Middle:
                    Control.Ellipsize = TextUtils.TruncateAt.Middle;
                    break;
                case MdButton.TruncateAt.End:
                    Control.Ellipsize = TextUtils.TruncateAt.End;
                    break;
                case MdButton.TruncateAt.Marquee:
                    Control.Ellipsize = TextUtils.TruncateAt.Marquee;
                    break;
            }
        }
    }
}
