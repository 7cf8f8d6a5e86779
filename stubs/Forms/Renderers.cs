// Stand-in for the renderers of Xamarin.Forms.Platform.Android (VisualElementRenderer,
// ViewRenderer and the few stock renderers that the library subclasses): plain, keeps what is
// set, no drawing. A renderer follows its element's property changes and hosts its effects.
using System;
using System.ComponentModel;
using Android.Content;
using AndroidX.AppCompat.Widget;
using AListView = Android.Widget.ListView;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using AWebView = Android.Webkit.WebView;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsViewGroup(Context context) : AViewGroup(context)
    {
    }

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer, IEffectControlProvider
        where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        AView IVisualElementRenderer.View => this;

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        // Raises OnElementChanged, then follows the element's property changes and hosts its effects.
        public void SetElement(TElement element)
        {
            TElement oldElement = Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            }

            Element = element;
            if (element != null)
            {
                element.PropertyChanged += OnElementPropertyChanged;
            }

            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
            if (element != null)
            {
                element.EffectControlProvider = this;
            }
        }

        // The stock list and navigation renderers fail when attached or detached after the element is gone.
        private protected void ThrowIfElementGone()
        {
            if (Element == null)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        public virtual SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint)
        {
            Measure(widthConstraint, heightConstraint);
            return new SizeRequest(new Size(MeasuredWidth, MeasuredHeight));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        void IEffectControlProvider.RegisterEffect(Effect effect)
        {
            if (effect is PlatformEffect platformEffect)
            {
                OnRegisterEffect(platformEffect);
            }
        }

        // The core's PlatformEffect<,> has public SetContainer and SetControl.
        protected virtual void OnRegisterEffect(PlatformEffect effect)
        {
            effect.SetContainer(this);
            effect.SetControl(this);
        }
    }

    internal class DefaultRenderer(Context context) : VisualElementRenderer<VisualElement>(context)
    {
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View
        where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        // Creates the control when the subclass has set none.
        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            if (e.NewElement != null && Control == null)
            {
                SetNativeControl(CreateNativeControl());
            }

            base.OnElementChanged(e);
        }

        /// <summary>
        /// Builds TNativeView through its Context constructor; in Xamarin.Forms this method returns
        /// the default, null, and the library's renderers create their own controls instead.
        /// </summary>
        protected virtual TNativeView CreateNativeControl() => (TNativeView)Activator.CreateInstance(typeof(TNativeView), Context);

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }

        protected virtual Size MinimumSize() => new Size();

        protected override void OnRegisterEffect(PlatformEffect effect)
        {
            base.OnRegisterEffect(effect);
            effect.SetControl(Control);
        }
    }

    public class WebViewRenderer(Context context) : ViewRenderer<WebView, AWebView>(context)
    {
    }

    public class ListViewRenderer(Context context) : ViewRenderer<ListView, AListView>(context)
    {
        protected override void OnAttachedToWindow() => ThrowIfElementGone();

        protected override void OnDetachedFromWindow() => ThrowIfElementGone();
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public abstract class ViewRenderer<TView, TControl> : Android.ViewRenderer<TView, TControl>
        where TView : View
        where TControl : AView
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }
    }

    public class ButtonRenderer(Context context) : ViewRenderer<Button, AppCompatButton>(context)
    {
    }

    public class NavigationPageRenderer(Context context) : VisualElementRenderer<NavigationPage>(context)
    {
        protected override void OnAttachedToWindow() => ThrowIfElementGone();

        protected override void OnDetachedFromWindow() => ThrowIfElementGone();
    }
}
