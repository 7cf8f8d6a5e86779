// Stand-in for the Java.* bindings of Mono.Android (java.lang, java.util, java.io) and for
// Android.Runtime: plain, keeps what is set, no drawing.
namespace Android.Runtime
{
    public interface IJavaObject
    {
    }
}

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
    }

    public interface ICharSequence
    {
    }
}

namespace Java.Util
{
    public class Locale
    {
        public Locale(string language, string country)
        {
            Language = (language ?? "").ToLowerInvariant();
            Country = (country ?? "").ToUpperInvariant();
        }

        public static Locale Default { get; set; } = new Locale("en", "US");
        public string Language { get; }
        public string Country { get; }

        // en_US, or en without a country.
        public override string ToString() => Country.Length == 0 ? Language : Language + "_" + Country;
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string pathname) => Path = pathname;

        public string Path { get; }
    }
}
