using System.Linq;
using Xamarin.Forms;

namespace XamExCommon.UI
{
    /// <summary>
    /// Attached properties for Material look: setting one on an element attaches its platform
    /// effect once, and the effect then follows the property's later values.
    /// </summary>
    public static class MaterialEffects
    {
        public static readonly BindableProperty HasShadowProperty = BindableProperty.CreateAttached(
            "HasShadow", typeof(bool), typeof(MaterialEffects), false, propertyChanged: AttachEffect<MaterialShadowEffect>,
            coerceValue: AttachShadowEffectWhenUnchanged);

        public static readonly BindableProperty TouchRippleColorProperty = BindableProperty.CreateAttached(
            "TouchRippleColor", typeof(Color), typeof(MaterialEffects), Color.Default, propertyChanged: AttachEffect<MaterialTouchRippleEffect>);

        public static bool GetHasShadow(BindableObject view)
        {
            return (bool)view.GetValue(HasShadowProperty);
        }

        public static void SetHasShadow(BindableObject view, bool value)
        {
            view.SetValue(HasShadowProperty, value);
        }

        public static Color GetTouchRippleColor(BindableObject view)
        {
            return (Color)view.GetValue(TouchRippleColorProperty);
        }

        public static void SetTouchRippleColor(BindableObject view, Color value)
        {
            view.SetValue(TouchRippleColorProperty, value);
        }

        private static void AttachEffect<TEffect>(BindableObject bindable, object oldValue, object newValue) where TEffect : Effect, new()
        {
            if (bindable is Element element && !element.Effects.OfType<TEffect>().Any())
            {
                element.Effects.Add(new TEffect());
            }
        }

        // propertyChanged is raised only on a change: a value equal to the current one (a first false) attaches here.
        private static object AttachShadowEffectWhenUnchanged(BindableObject bindable, object value)
        {
            if (Equals(value, bindable.GetValue(HasShadowProperty)))
            {
                AttachEffect<MaterialShadowEffect>(bindable, value, value);
            }

            return value;
        }

        public class MaterialShadowEffect : RoutingEffect
        {
            public MaterialShadowEffect() : base("XamExCommon.MaterialShadowEffect")
            {
            }
        }

        public class MaterialTouchRippleEffect : RoutingEffect
        {
            public MaterialTouchRippleEffect() : base("XamExCommon.MaterialTouchRippleEffect")
            {
            }
        }
    }
}
