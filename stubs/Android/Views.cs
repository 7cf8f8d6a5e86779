// Stand-in for the view side of Mono.Android (Android.Views and Android.Views.InputMethods): plain,
// keeps what is set, no drawing. A view takes a touch itself (its Touch handlers first, else
// OnTouchEvent); measuring is plain, from the content's size; a layout is inflated by class name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Views
{
    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1 << 30,
        AtMost = unchecked((int)(2u << 30))
    }

    public enum LayerType
    {
        None = 0,
        Software = 1,
        Hardware = 2
    }

    [Flags]
    public enum GravityFlags
    {
        Left = 3,
        Right = 5,
        Center = 17,
        Top = 48
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3
    }

    [Flags]
    public enum MetaKeyStates
    {
        None = 0
    }

    public interface IViewParent
    {
    }

    public class View
    {
        private EventHandler click;
        private bool willNotDraw;

        public View(Context context) => Context = context;

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public event EventHandler Click
        {
            add
            {
                click += value;
                Clickable = true;
            }

            remove => click -= value;
        }

        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<GenericMotionEventArgs> GenericMotion;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public Context Context { get; }
        public Resources Resources => Context.Resources;
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Drawable Background { get; set; }
        public ColorStateList BackgroundTintList { get; set; }
        public float Elevation { get; set; }
        public float TranslationZ { get; set; }
        public StateListAnimator StateListAnimator { get; set; }
        public LayerType LayerType { get; private set; }
        public bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool IsFocused { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }

        // Stand-in: how many times the view was asked to draw again.
        public int InvalidateCount { get; private set; }

        public void SetLayerType(LayerType layerType, Paint paint) => LayerType = layerType;

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetWillNotDraw(bool willNotDraw) => this.willNotDraw = willNotDraw;

        public bool WillNotDraw() => willNotDraw;

        public virtual void Invalidate() => InvalidateCount++;

        public bool RequestFocus() => SetFocus(true);

        public virtual void ClearFocus() => SetFocus(false);

        private bool SetFocus(bool focused)
        {
            if (IsFocused != focused)
            {
                IsFocused = focused;
                FocusChange?.Invoke(this, new FocusChangeEventArgs(focused));
            }

            return true;
        }

        public bool PerformClick()
        {
            click?.Invoke(this, EventArgs.Empty);
            return click != null;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            var args = new TouchEventArgs(true, e);
            if (Touch != null && Enabled)
            {
                Touch(this, args);
            }

            return (Touch != null && Enabled && args.Handled) || OnTouchEvent(e);
        }

        public bool DispatchGenericMotionEvent(MotionEvent e)
        {
            var args = new GenericMotionEventArgs(true, e);
            GenericMotion?.Invoke(this, args);
            return GenericMotion != null && args.Handled;
        }

        // A clickable view clicks when the touch ends on it.
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (Clickable && Enabled && e.Action == MotionEventActions.Up)
            {
                PerformClick();
            }

            return Clickable;
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int[] content = MeasureContent(widthMeasureSpec, heightMeasureSpec);
            MeasuredWidth = Resolve(content[0] + PaddingLeft + PaddingRight, widthMeasureSpec);
            MeasuredHeight = Resolve(content[1] + PaddingTop + PaddingBottom, heightMeasureSpec);
        }

        internal virtual int[] MeasureContent(int widthMeasureSpec, int heightMeasureSpec) => new[] { 0, 0 };

        private static int Resolve(int size, int measureSpec)
        {
            MeasureSpecMode mode = MeasureSpec.GetMode(measureSpec);
            int specSize = MeasureSpec.GetSize(measureSpec);
            return mode == MeasureSpecMode.Exactly ? specSize : mode == MeasureSpecMode.AtMost ? Math.Min(size, specSize) : size;
        }

        public void Layout(int l, int t, int r, int b) => OnLayout(true, l, t, r, b);

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => GetSize(size) | (int)mode;

            public static int GetSize(int measureSpec) => measureSpec & ~(3 << 30);

            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & (3 << 30));
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) => HasFocus = hasFocus;

            public bool HasFocus { get; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class GenericMotionEventArgs : EventArgs
        {
            public GenericMotionEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
    }

    public abstract class ViewGroup : View, IViewParent
    {
        private readonly List<View> children = new List<View>();

        protected ViewGroup(Context context, IAttributeSet attrs = null) : base(context, attrs)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public void AddView(View child) => AddView(child, -1, child.LayoutParameters ?? GenerateDefaultLayoutParams());

        public void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null)
            {
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }

            child.LayoutParameters = @params;
            child.Parent = this;
            children.Insert(index < 0 ? children.Count : index, child);
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view))
            {
                view.Parent = null;
            }
        }

        public virtual void RemoveAllViews() => children.ToList().ForEach(RemoveView);

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        internal override int[] MeasureContent(int widthMeasureSpec, int heightMeasureSpec)
        {
            children.ForEach(child => child.Measure(widthMeasureSpec, heightMeasureSpec));
            return new[] { children.Select(c => c.MeasuredWidth).DefaultIfEmpty().Max(), children.Select(c => c.MeasuredHeight).DefaultIfEmpty().Max() };
        }

        public class LayoutParams
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams(int width, int height) : LayoutParams(width, height)
        {
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    public sealed class MotionEvent
    {
        public MotionEventActions Action { get; set; }
        public long DownTime { get; private set; }
        public long EventTime { get; private set; }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState)
            => new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action };

        public static MotionEvent Obtain(MotionEvent other) => Obtain(other.DownTime, other.EventTime, other.Action, 0, 0, 0);
    }

    public static class ViewConfiguration
    {
        public static int LongPressTimeout => 500;
    }

    // Times come from the events: a touch still down past the long-press timeout is a long press.
    public class GestureDetector
    {
        private readonly IOnGestureListener listener;
        private MotionEvent down;
        private bool longPressed;

        public GestureDetector(Context context, IOnGestureListener listener) => this.listener = listener;

        public bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                down = MotionEvent.Obtain(e);
                longPressed = false;
                return listener.OnDown(e);
            }

            if (down == null || e.Action == MotionEventActions.Cancel)
            {
                down = null;
                return false;
            }

            bool handled = !longPressed && e.EventTime - down.DownTime >= ViewConfiguration.LongPressTimeout;
            if (handled)
            {
                longPressed = true;
                listener.OnLongPress(down);
            }

            if (e.Action == MotionEventActions.Up)
            {
                handled = longPressed ? handled : listener.OnSingleTapUp(e);
                down = null;
            }

            return handled;
        }

        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);

            void OnLongPress(MotionEvent e);

            bool OnSingleTapUp(MotionEvent e);
        }

        public class SimpleOnGestureListener : IOnGestureListener
        {
            public virtual bool OnDown(MotionEvent e) => false;

            public virtual void OnLongPress(MotionEvent e)
            {
            }

            public virtual bool OnSingleTapUp(MotionEvent e) => false;
        }
    }

    // Builds the views of a layout resource by class name, each given its XML attributes.
    public class LayoutInflater
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private readonly Context context;

        private LayoutInflater(Context context) => this.context = context;

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root)
        {
            View view = Build(XDocument.Load(context.Resources.GetPath(resource)).Root);
            root?.AddView(view);
            return root ?? view;
        }

        private View Build(XElement element)
        {
            Type type = FindType(element.Name.LocalName);
            ConstructorInfo withAttributes = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            var view = (View)(withAttributes?.Invoke(new object[] { context, new AttributeSet(element) })
                ?? Activator.CreateInstance(type, context));
            foreach (XElement child in element.Elements())
            {
                ((ViewGroup)view).AddView(Build(child));
            }

            return view;
        }

        // Plain names are the platform's widgets; dotted ones are matched to a loaded view type.
        private static Type FindType(string name)
        {
            lock (types)
            {
                if (!types.TryGetValue(name, out Type type))
                {
                    string[] names = name.Contains(".")
                        ? new[] { name, Regex.Replace(name, @"^(com|androidx)\.", "") }
                        : new[] { "Android.Widget." + name, "Android.Views." + name };
                    types[name] = type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                        .FirstOrDefault(t => typeof(View).IsAssignableFrom(t) && names.Any(n => string.Equals(t.FullName, n, StringComparison.OrdinalIgnoreCase)))
                        ?? throw new InvalidOperationException("Error inflating class " + name);
                }

                return type;
            }
        }

        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }

        private class AttributeSet : IAttributeSet
        {
            private readonly XElement element;

            public AttributeSet(XElement element) => this.element = element;

            public string GetAttributeValue(string namespaceUri, string name) => (string)element.Attribute(XName.Get(name, namespaceUri ?? ""));
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Done = 6
    }
}
