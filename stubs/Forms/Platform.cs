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
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;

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

    public class ElementChangedEventArgs<TElement>(TElement oldElement, TElement newElement) : EventArgs where TElement : Element
    {
        public TElement OldElement { get; } = oldElement;
        public TElement NewElement { get; } = newElement;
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
        // The activity that Init was given.
        public static Context Context { get; private set; }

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

            Context = activity;
            Device.PlatformServices = new PlatformServices();
            // Only renderer exports are registered here; Xamarin.Forms' Android Init also
            // registers cell and image-source handler exports.
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }

    public static class Platform
    {
        // The renderer registered for the element's type (or nearest base type), else a plain one.
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            IVisualElementRenderer renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context)
                ?? new DefaultRenderer(context);
            renderer.SetElement(element);
            return renderer;
        }
    }

    // Runs on the calling thread; what needs a real device is not available.
    internal sealed class PlatformServices : IPlatformServices
    {
        /// <summary>
        /// Always false here, on any thread; Android compares the current looper with the main one.
        /// </summary>
        public bool IsInvokeRequired => false;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        /// <summary>
        /// Runs the action at once, before returning; Android posts it to the main looper to run
        /// later.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => throw NotAvailable();

        public string GetMD5Hash(string input) => throw NotAvailable();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw NotAvailable();

        public Color GetNamedColor(string name) => Color.Default;

        public void OpenUriAction(Uri uri) => throw NotAvailable();

        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw NotAvailable();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw NotAvailable();

        public Ticker CreateTicker() => throw NotAvailable();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw NotAvailable();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw NotAvailable();

        public void QuitApplication() => throw NotAvailable();

        private static Exception NotAvailable([CallerMemberName] string member = null)
            => new NotSupportedException(member + " is not available in the stand-in host.");
    }
}
