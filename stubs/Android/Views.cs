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
        Software = 1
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

        public View(Context context) => Context = context;

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public event EventHandler Click
        {
            add => click += value;
            remove => click -= value;
        }

        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        // Stand-in: no generic motion comes here.
        public event EventHandler<GenericMotionEventArgs> GenericMotion
        {
            add
            {
            }

            remove
            {
            }
        }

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

        /// <summary>
        /// Does nothing in this stub; on Android it sets the flag that lets a view skip drawing.
        /// </summary>
        public void SetWillNotDraw(bool willNotDraw)
        {
        }

        public virtual void Invalidate() => InvalidateCount++;

        public bool RequestFocus() => SetFocus(true);

        public virtual void ClearFocus() => SetFocus(false);

        /// <summary>
        /// Raises FocusChange and returns true each time, even when focus does not change; Android
        /// returns false for a view that cannot take focus.
        /// </summary>
        private bool SetFocus(bool focused)
        {
            FocusChange?.Invoke(this, new FocusChangeEventArgs(focused));
            return true;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            var args = new TouchEventArgs(true, e);
            Touch?.Invoke(this, args);
            // Touch handlers run here even when Enabled is false; Android passes a touch to the
            // view's listener only when the view is enabled.
            return (Touch != null && args.Handled) || OnTouchEvent(e);
        }

        // A view with click handlers clicks when the touch ends on it.
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (Enabled && e.Action == MotionEventActions.Up)
            {
                click?.Invoke(this, EventArgs.Empty);
            }

            return click != null;
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int[] content = MeasureContent(widthMeasureSpec, heightMeasureSpec);
            MeasuredWidth = Resolve(content[0] + PaddingLeft + PaddingRight, widthMeasureSpec);
            MeasuredHeight = Resolve(content[1] + PaddingTop + PaddingBottom, heightMeasureSpec);
        }

        internal virtual int[] MeasureContent(int widthMeasureSpec, int heightMeasureSpec) => new[] { 0, 0 };

        /// <summary>
        /// Android's default view measure gives the spec size for AtMost, but this takes the
        /// smaller value: content 120 with AtMost 100 gives 100.
        /// </summary>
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

        // Stand-in: what the window calls when it attaches the view or detaches it.
        public void DispatchAttachedToWindow() => OnAttachedToWindow();

        public void DispatchDetachedFromWindow() => OnDetachedFromWindow();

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

        public class FocusChangeEventArgs(bool hasFocus) : EventArgs
        {
            public bool HasFocus { get; } = hasFocus;
        }

        public class TouchEventArgs(bool handled, MotionEvent e) : EventArgs
        {
            public bool Handled { get; set; } = handled;
            public MotionEvent Event { get; } = e;
        }

        public class GenericMotionEventArgs(bool handled, MotionEvent e) : EventArgs
        {
            public bool Handled { get; set; } = handled;
            public MotionEvent Event { get; } = e;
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

        public void AddView(View child) => AddView(child, -1, child.LayoutParameters ?? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent));

        public void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            // A child that already has a parent is taken without a check here; Android throws
            // IllegalStateException for it.
            child.LayoutParameters = @params;
            child.Parent = this;
            children.Insert(index < 0 ? children.Count : index, child);
        }

        public virtual void RemoveAllViews()
        {
            children.ForEach(child => child.Parent = null);
            children.Clear();
        }

        /// <summary>
        /// Nothing in this stub calls it: a group uses View's DispatchTouchEvent, so no touch
        /// reaches a child.
        /// </summary>
        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        internal override int[] MeasureContent(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Every group, LinearLayout too, sizes to its largest child, each measured with the
            // group's own specs; Android's LinearLayout stacks its children.
            children.ForEach(child => child.Measure(widthMeasureSpec, heightMeasureSpec));
            return new[] { children.Select(c => c.MeasuredWidth).DefaultIfEmpty().Max(), children.Select(c => c.MeasuredHeight).DefaultIfEmpty().Max() };
        }

        public class LayoutParams(int width, int height)
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public int Width { get; set; } = width;
            public int Height { get; set; } = height;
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

        /// <summary>
        /// x, y and metaState are dropped in this stub; Android's event keeps them.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState)
            => new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action };

        public static MotionEvent Obtain(MotionEvent other) => Obtain(other.DownTime, other.EventTime, other.Action, 0, 0, 0);

        public void Recycle()
        {
        }
    }

    public class WindowManagerBadTokenException(string message) : Exception(message)
    {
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

        public GestureDetector(Context context, IOnGestureListener listener) => this.listener = listener;

        public bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                down = MotionEvent.Obtain(e);
                return false;
            }

            // Android fires OnLongPress from a timer while the touch is held, but here a later
            // event must come: a Down at 1000 and an Up at 1600 give 600, so one call and true.
            bool longPress = down != null && e.Action != MotionEventActions.Cancel && e.EventTime - down.DownTime >= ViewConfiguration.LongPressTimeout;
            if (longPress)
            {
                listener.OnLongPress(down);
            }

            down = e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel || longPress ? null : down;
            return longPress;
        }

        public interface IOnGestureListener
        {
            void OnLongPress(MotionEvent e);
        }

        public class SimpleOnGestureListener : IOnGestureListener
        {
            public virtual void OnLongPress(MotionEvent e)
            {
            }
        }
    }

    // Builds a layout resource's views by class name, each given its XML attributes.
    public class LayoutInflater
    {
        private readonly Context context;

        private LayoutInflater(Context context) => this.context = context;

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root)
        {
            View view = Build(XDocument.Load(context.Resources.GetPath(resource)).Root);
            // The view gets its own params or wrap-content params here; Android would read
            // layout_width and layout_height from the XML for it.
            root?.AddView(view);
            return root ?? view;
        }

        private View Build(XElement element)
        {
            var view = (View)Activator.CreateInstance(FindType(element.Name.LocalName), context, new AttributeSet(element));
            foreach (XElement child in element.Elements())
            {
                ((ViewGroup)view).AddView(Build(child));
            }

            return view;
        }

        // Plain names are the platform's widgets; dotted ones are matched to a loaded view type.
        private static Type FindType(string name)
        {
            string[] names = name.Contains(".")
                ? new[] { name, Regex.Replace(name, @"^(com|androidx)\.", "") }
                : new[] { "Android.Widget." + name, "Android.Views." + name };
            // Matching ignores case here, so androidx.appcompat.widget.AppCompatButton finds
            // AndroidX.AppCompat.Widget.AppCompatButton; Android matches class names exactly.
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                .FirstOrDefault(t => typeof(View).IsAssignableFrom(t) && names.Any(n => string.Equals(t.FullName, n, StringComparison.OrdinalIgnoreCase)))
                ?? throw new InvalidOperationException("Error inflating class " + name);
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

        private class AttributeSet(XElement element) : IAttributeSet
        {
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
