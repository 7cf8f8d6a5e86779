/*
 * Recolors the ripple drawable of a native view with the element's TouchRippleColor attached
 * value, on attach and whenever that value changes. ApplyEffect does nothing unless the control
 * and element are present, the element carries the shared touch-ripple effect, and a ripple
 * drawable is found on the control.
 */
using System;
using XamExCommon.UI;
using Xamarin.Forms;
using Android.Views;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;
using System.Linq;

namespace XamExCommon.Droid.UI
{
    public partial class MaterialTouchRippleEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            try
            {
                UpdateTouchRipple();
            }
            catch (System.Exception ex)
            {
                // Errors during attach are written to the console and not rethrown.
                System.Console.WriteLine("Cannot set property on attached control. Error: {0}", ex.Message);
            }
        }

        protected override void OnDetached()
        {
        }

        protected override void OnElementPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);

            if (args.PropertyName == MaterialEffects.TouchRippleColorProperty.PropertyName)
            {
                UpdateTouchRipple();
            }
        }

        private void UpdateTouchRipple()
        {
            if (Element == null || Control == null)
            {
                return;
            }

            ApplyEffect(Control, Element);
        }

        internal static void ApplyEffect(global::Android.Views.View control, Element element)
        {
            if (control == null || element == null)
            {
                return;
            }

            if (element.Effects.FirstOrDefault(e => e is MaterialEffects.MaterialTouchRippleEffect) == null)
            {
                return;
            }

            var background = FindRippleDrawableOnControl(control);
            if (background == null)
            {
                return;
            }

            var touchRippleColor = MaterialEffects.GetTouchRippleColor(element);

            // One state set, enabled, paired with one ARGB color converted from the Forms color.
            var states = new int[][]
            {
            new int[] { Android.Resource.Attribute.StateEnabled}
            };
            var colors = new int[] { touchRippleColor.ToAndroid().ToArgb() };
            var colorStateList = new Android.Content.Res.ColorStateList(states, colors);

            // Replaces the ripple color in place on the existing drawable rather than creating a
            // new background.
            background.SetColor(colorStateList);
        }
    }
}
