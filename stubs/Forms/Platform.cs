// Stand-in for Xamarin.Forms.Platform.Android, the Android platform of Xamarin.Forms (Forms.Init,
// Platform, the renderer contract, the colour and context extensions, PlatformEffect and
// ExportRendererAttribute): plain, keeps what is set, no drawing. The elements, the registrar and
// the effects are Xamarin.Forms' own core.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using AColor = Android.Graphics.Color;
using AUri = Android.Net.Uri;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using MeasureSpec = Android.Views.View.MeasureSpec;
using MeasureSpecMode = Android.Views.MeasureSpecMode;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute(Type handler, Type target) : HandlerAttribute(handler, target)
    {
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }

        AView View { get; }

        void SetElement(VisualElement element);

        SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class PlatformEffect : PlatformEffect<AViewGroup, AView>
    {
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self)
            => new AColor(Channel(self.R), Channel(self.G), Channel(self.B), Channel(self.A));

        private static byte Channel(double value) => (byte)Math.Max(0, Math.Min(255, Math.Round(value * 255)));
    }

    public static class ContextExtensions
    {
        public static float ToPixels(this Context self, double dp) => (float)(dp * self.Resources.DisplayMetrics.Density);
    }

    public static class Forms
    {
        // Loads the caller's references, so that the registrar finds their export attributes.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Init(Context activity, Bundle bundle = null)
        {
            foreach (AssemblyName reference in Assembly.GetCallingAssembly().GetReferencedAssemblies())
            {
                try
                {
                    Assembly.Load(reference);
                }
                catch (IOException)
                {
                }
            }

            Device.PlatformServices = new PlatformServices(activity);
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }

    public static class Platform
    {
        private static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers =
            new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        // The registered renderer of the element's type (or of its nearest base type), else a plain one.
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            IVisualElementRenderer renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context)
                ?? new DefaultRenderer(context);
            renderer.SetElement(element);
            return renderer;
        }

        internal static IVisualElementRenderer GetRenderer(VisualElement element)
            => renderers.TryGetValue(element, out IVisualElementRenderer renderer) ? renderer : null;

        internal static void SetRenderer(VisualElement element, IVisualElementRenderer renderer)
        {
            renderers.Remove(element);
            renderers.Add(element, renderer);
            element.IsPlatformEnabled = true;
        }
    }

    internal sealed class PlatformServices : IPlatformServices
    {
        private readonly Context context;

        public PlatformServices(Context context) => this.context = context;

        public bool IsInvokeRequired => false;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public void BeginInvokeOnMainThread(Action action) => action();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => throw NotAvailable();

        public string GetMD5Hash(string input) => throw NotAvailable();

        // Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            => new[] { 14, 10, 14, 17, 22, 16, 96, 24, 16, 12 }[(int)size];

        public Color GetNamedColor(string name) => Color.Default;

        public void OpenUriAction(Uri uri)
            => context.StartActivity(new Intent(Intent.ActionView).SetData(AUri.Parse(uri.ToString())).SetFlags(ActivityFlags.NewTask));

        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw NotAvailable();

        // The size that the element's renderer wants, in device-independent units.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            IVisualElementRenderer renderer = Platform.GetRenderer(view);
            double density = context.Resources.DisplayMetrics.Density;
            Func<double, int> spec = constraint => double.IsPositiveInfinity(constraint)
                ? MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified)
                : MeasureSpec.MakeMeasureSpec((int)(constraint * density), MeasureSpecMode.AtMost);
            SizeRequest size = renderer?.GetDesiredSize(spec(widthConstraint), spec(heightConstraint)) ?? new SizeRequest();
            return new SizeRequest(
                new Size(size.Request.Width / density, size.Request.Height / density),
                new Size(size.Minimum.Width / density, size.Minimum.Height / density));
        }

        public Ticker CreateTicker() => throw NotAvailable();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw NotAvailable();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw NotAvailable();

        public void QuitApplication() => throw NotAvailable();

        private static Exception NotAvailable([CallerMemberName] string member = null)
            => new NotSupportedException(member + " is not available in the stand-in host.");
    }
}
