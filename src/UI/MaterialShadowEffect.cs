/*
 * Turns a view's material shadow on or off according to the element's HasShadow attached value. On
 * attach, the control's current StateListAnimator is cached. Turning the shadow on puts that
 * cached animator back, and turning it off removes the animator and zeroes elevation and Z
 * translation. The static helpers take the control and element directly and return early on nulls.
 */
using System;
using XamExCommon.UI;
using Xamarin.Forms;
using System.Linq;
using Xamarin.Forms.Platform.Android;
using Android.Animation;
using Android.Views;

namespace XamExCommon.Droid.UI
{
    public class MaterialShadowEffect : PlatformEffect
    {
        private StateListAnimator cachedShadowAnimator;

        protected override void OnAttached()
        {
            try
            {
                // Cached before any change, so it holds the control's original animator for later
                // restores.
                cachedShadowAnimator = Control.StateListAnimator;
                UpdateShadow();
            }
            catch (Exception ex)
            {
                // Attach errors are written to the console and not rethrown, and the view keeps
                // whatever settings it had when the error occurred.
                Console.WriteLine("Cannot set property on attached control. Error: {0}", ex.Message);
            }
        }

        protected override void OnDetached()
        {
        }

        protected override void OnElementPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);

            if (args.PropertyName == MaterialEffects.HasShadowProperty.PropertyName)
            {
                UpdateShadow();
            }
        }

        private void UpdateShadow()
        {
            if (Element == null || Control == null)
            {
                return;
            }

            if (MaterialEffects.GetHasShadow(Element))
            {
                MaterialShadowEffect.ApplyDefaultEffect(Control, Element, cachedShadowAnimator);
                return;
            }

            MaterialShadowEffect.DisableEffect(Control, Element);
        }

        internal static void ApplyDefaultEffect(
            global::Android.Views.View control,
            Element element,
            StateListAnimator restorableAnimator)
        {
            if (control == null || element == null)
            {
                return;
            }

            // Restores the animator only when the element carries the shared shadow effect;
            // otherwise the control is left as it is.
            if (element.Effects.FirstOrDefault(e => e is MaterialEffects.MaterialShadowEffect) == null)
            {
                return;
            }

            control.StateListAnimator = restorableAnimator;
        }

        internal static void DisableEffect(global::Android.Views.View control, Element element)
        {
            if (control == null || element == null)
            {
                return;
            }

            // Clearing the animator stops state changes such as presses from raising the view
            // again after its elevation is zeroed.
            control.StateListAnimator = null;
            control.Elevation = 0f;
            control.TranslationZ = 0f;
        }
    }
}
