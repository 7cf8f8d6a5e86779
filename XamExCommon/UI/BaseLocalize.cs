using System.Globalization;
using System.Resources;
using XamExCommon.Contracts;

namespace XamExCommon.UI
{
    /// <summary>
    /// Translates keys through the Strings resource in the culture last set; each platform tells
    /// which culture the device prefers.
    /// </summary>
    public abstract class BaseLocalize : ILocalize
    {
        private static readonly ResourceManager strings = new ResourceManager("XamExCommon.UI.Strings", typeof(BaseLocalize).Assembly);

        protected CultureInfo ci = CultureInfo.CurrentUICulture;

        public abstract CultureInfo GetPreferredCultureInfo();

        public virtual void SetCurrentLocale(string netLocale)
        {
            ci = new CultureInfo(netLocale);
        }

        public string Trans(string key, params object[] args)
        {
            string text = strings.GetString(key, ci) ?? key;
            return args.Length == 0 ? text : string.Format(ci, text, args);
        }
    }
}
