// Stand-in for the widget side of Mono.Android (Android.Widget, Android.Text, Android.Text.Method
// and Android.Webkit): plain, keeps what is set, no drawing. A toast that is shown is printed as
// one line and kept as the last one shown.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        TextVariationEmailAddress = 0x20,
        TextVariationPassword = 0x80,
        TextFlagCapSentences = 0x4000,
        TextFlagMultiLine = 0x20000
    }

    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    public class SpannedString : ISpanned
    {
        private readonly string text;

        public SpannedString(string source) => text = source;

        public override string ToString() => text;
    }

    public class TextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// start, before and after are dropped in this stub; Xamarin's args expose them as Start,
        /// BeforeCount and AfterCount.
        /// </summary>
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after) => Text = text;

        public IEnumerable<char> Text { get; }
    }

    public static class TextUtils
    {
        public sealed class TruncateAt
        {
            private readonly string name;

            private TruncateAt(string name) => this.name = name;

            public static TruncateAt Start { get; } = new TruncateAt("START");
            public static TruncateAt Middle { get; } = new TruncateAt("MIDDLE");
            public static TruncateAt End { get; } = new TruncateAt("END");
            public static TruncateAt Marquee { get; } = new TruncateAt("MARQUEE");

            public override string ToString() => name;
        }
    }

    // The text of the HTML: white space collapsed, line breaks and paragraphs kept, other tags
    // dropped, entities decoded.
    public static class Html
    {
        /// <summary>
        /// Spans for bold, links and the like are not kept here, unlike Android's result; for
        /// example, &lt;p&gt;x&lt;/p&gt;&lt;p&gt;y&lt;/p&gt; gives x, a blank line, then y.
        /// </summary>
        public static ISpanned FromHtml(string source)
        {
            string text = Regex.Replace(source, @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\s*</?(p|div|h[1-6])(\s[^>]*)?>\s*", "\n\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(Regex.Replace(text, "<[^>]*>", ""), @"\n{3,}", "\n\n").Trim('\n');
            return new SpannedString(WebUtility.HtmlDecode(text));
        }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod
    {
    }

    public class LinkMovementMethod : IMovementMethod
    {
        public static LinkMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast
    {
        public static Toast LastShown { get; set; }

        public string Text { get; private set; }
        public ToastLength Duration { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { Text = text, Duration = duration };

        public void Show()
        {
            LastShown = this;
            Console.WriteLine("toast (" + Duration + "): " + Text);
        }
    }

    public class TextView : View
    {
        private string text = "";
        private Java.Lang.ICharSequence textFormatted;

        public TextView(Context context) : this(context, null)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        // Raised when the text changes.
        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Text
        {
            get => text;
            set => SetText(value, null);
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            get => textFormatted ?? new SpannedString(text);
            set => SetText(value?.ToString(), value);
        }

        public GravityFlags Gravity { get; set; }
        public float TextSize { get; set; } = 14f;
        public IMovementMethod MovementMethod { get; set; }
        public TextUtils.TruncateAt Ellipsize { get; set; }
        public int MinLines { get; set; }
        public int MaxLines { get; set; } = int.MaxValue;
        public InputTypes InputType { get; set; }
        public ImeAction ImeOptions { get; set; }

        // Stand-in: whether SetSingleLine made it one line.
        public bool IsSingleLine { get; private set; }

        private void SetText(string value, Java.Lang.ICharSequence formatted)
        {
            string old = text;
            text = value ?? "";
            textFormatted = formatted;
            // Same text raises nothing here; Android reports a text change on every SetText, even
            // when the text is unchanged.
            if (old != text)
            {
                TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, old.Length, text.Length));
            }
        }

        /// <summary>
        /// Does nothing in this stub; on Android it makes the text selectable and focusable.
        /// </summary>
        public void SetTextIsSelectable(bool selectable)
        {
        }

        public void SetSingleLine() => SetSingleLine(true);

        public void SetSingleLine(bool singleLine)
        {
            IsSingleLine = singleLine;
            MaxLines = singleLine ? 1 : int.MaxValue;
            MinLines = singleLine ? 1 : MinLines;
        }

        public void SetLines(int lines) => MinLines = MaxLines = lines;

        // Its longest line and its lines at the text size (sp, here as dp).
        internal override int[] MeasureContent(int widthMeasureSpec, int heightMeasureSpec)
        {
            var paint = new Paint { TextSize = TextSize * Resources.DisplayMetrics.Density };
            string[] lines = text.Split('\n');
            int count = Math.Min(Math.Max(lines.Length, MinLines), MaxLines);
            // Line height is taken as 1.2 times the text size in this stub, not from font metrics.
            return new[] { (int)Math.Ceiling(lines.Max(paint.MeasureText)), (int)Math.Ceiling(count * paint.TextSize * 1.2f) };
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : this(context, null)
        {
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) => InputType = InputTypes.ClassText;

        public int SelectionStart { get; private set; }

        public void SetSelection(int index)
        {
            // Throws .NET's IndexOutOfRangeException with the platform's message; on a device this
            // surfaces as Java.Lang.IndexOutOfBoundsException.
            if (index < 0 || index > Text.Length)
            {
                throw new IndexOutOfRangeException("setSpan (" + index + " ... " + index + ") ends beyond length " + Text.Length);
            }

            SelectionStart = index;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : this(context, null)
        {
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs) => StateListAnimator = new Animation.StateListAnimator();
    }

    public class FrameLayout(Context context) : ViewGroup(context)
    {
        public new class LayoutParams(int width, int height) : MarginLayoutParams(width, height)
        {
        }
    }

    public class LinearLayout(Context context, IAttributeSet attrs) : ViewGroup(context, attrs)
    {
        public LinearLayout(Context context) : this(context, null)
        {
        }

        public new class LayoutParams(int width, int height) : MarginLayoutParams(width, height)
        {
        }
    }

    public class RelativeLayout(Context context) : ViewGroup(context)
    {
        public new class LayoutParams(int width, int height) : MarginLayoutParams(width, height)
        {
        }
    }

    public class ListView(Context context) : ViewGroup(context)
    {
    }
}

namespace Android.Webkit
{
    public class WebSettings
    {
        private bool supportMultipleWindows;
        private bool supportZoom = true;

        public bool JavaScriptEnabled { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; } = true;
        public bool UseWideViewPort { get; set; }
        public bool LoadWithOverviewMode { get; set; }

        public void SetSupportMultipleWindows(bool support) => supportMultipleWindows = support;

        public bool SupportMultipleWindows() => supportMultipleWindows;

        public void SetSupportZoom(bool support) => supportZoom = support;

        public bool SupportZoom() => supportZoom;
    }

    public class WebChromeClient
    {
        public virtual bool OnCreateWindow(WebView view, bool isDialog, bool isUserGesture, OS.Message resultMsg) => false;

        public virtual void OnCloseWindow(WebView window)
        {
        }
    }

    public class WebView(Context context) : ViewGroup(context)
    {
        public WebSettings Settings { get; } = new WebSettings();
        public WebChromeClient WebChromeClient { get; private set; }

        public void SetWebChromeClient(WebChromeClient client) => WebChromeClient = client;

        public class WebViewTransport : Java.Lang.Object
        {
            public WebViewTransport(WebView outer)
            {
            }

            public WebView WebView { get; set; }
        }
    }
}
