/*
 * Checks two material effects on rendered controls: HasShadow, which takes away and gives back a
 * button's shadow, and TouchRippleColor, which colours a ripple background but leaves a plain
 * shape fill alone. Each control is rendered through the platform's renderer lookup, and its
 * Android view is read back.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XamExCommon.UI;
using XamExCommon.UI.Controls;
using Xunit;

namespace XamExCommon.Droid.Tests
{
    public class EffectTests
    {
        [Fact]
        public void HasShadowKeepsOrRemovesTheControlsShadow()
        {
            var element = new MdButton();
            // The renderer's view hosts the native button as its first child, so child 0 is the
            // control the effect works on.
            var button = (Android.Widget.Button)((ViewGroup)Render(element)).GetChildAt(0);
            var animator = button.StateListAnimator;
            // Nonzero elevation and lift, so that clearing them to zero below can be seen.
            button.Elevation = 2;
            button.TranslationZ = 1;

            MaterialEffects.SetHasShadow(element, true);
            Assert.Same(animator, button.StateListAnimator);
            MaterialEffects.SetHasShadow(element, false);
            Assert.Equal((null, 0f, 0f), (button.StateListAnimator, button.Elevation, button.TranslationZ));
            // Turning the shadow back on restores the very animator object that was taken away,
            // not a new one.
            MaterialEffects.SetHasShadow(element, true);
            Assert.Same(animator, button.StateListAnimator);

            var fresh = new MdButton();
            // Set before rendering, the effect already applies when the control is created.
            MaterialEffects.SetHasShadow(fresh, false);
            Assert.Null(((Android.Widget.Button)((ViewGroup)Render(fresh)).GetChildAt(0)).StateListAnimator);
        }

        [Fact]
        public void TouchRippleColorColoursTheControlsRippleForTheEnabledState()
        {
            var selectable = new SelectableContentView();
            var ripple = (RippleDrawable)Render(selectable).Background;
            MaterialEffects.SetTouchRippleColor(selectable, Color.Red);
            // 0xFFFF0000 is opaque red as a signed ARGB int, the form the colour list returns.
            Assert.Equal(unchecked((int)0xFFFF0000), ripple.Color.GetColorForState(new[] { Android.Resource.Attribute.StateEnabled }, 0));

            var rounded = new RoundedContentView { FillColor = Color.White };
            var shape = (GradientDrawable)Render(rounded).Background;
            var fill = shape.Color;
            MaterialEffects.SetTouchRippleColor(rounded, Color.Red);
            // A rounded view without a ripple keeps the same fill colour list.
            Assert.Same(fill, shape.Color);
        }

        private static Android.Views.View Render(VisualElement element)
        {
            return Platform.CreateRendererWithContext(element, TestDevice.Activity).View;
        }
    }
}
