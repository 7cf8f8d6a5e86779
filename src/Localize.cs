using System;
using System.Globalization;
using System.Threading;
using Java.Util;
using XamExCommon.UI;
using Console = System.Console;

namespace XamExCommon.Droid
{
    /// <summary>
    /// Android we gets the current culture info from native android code (Java code), because we can get current culture information there
    /// </summary>
    public class Localize : BaseLocalize
    {
        public override CultureInfo GetPreferredCultureInfo()
        {
            string netLanguage = "en-US";
            string firstPart = "en";
            string androidLanguage = Locale.Default.ToString();
            firstPart = androidLanguage.Substring(0, 2);
            netLanguage = androidLanguage.Replace("_", "-");

            CultureInfo cultureInfo = null;
            try
            {
                cultureInfo = new CultureInfo(netLanguage);
            }
            catch
            {
                cultureInfo = new CultureInfo(firstPart);
            }

            return cultureInfo;
        }

        public override void SetCurrentLocale(string netLocale)
        {
            base.SetCurrentLocale(netLocale);
            // update the culture also in Thread.CurrentThread
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }
    }
}
