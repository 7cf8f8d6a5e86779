using System.Globalization;

namespace XamExCommon.Contracts
{
    public interface ILocalize
    {
        CultureInfo GetPreferredCultureInfo();
        void SetCurrentLocale(string netLocale);
        string Trans(string key, params object[] args);
    }
}
