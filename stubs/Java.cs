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
        public Locale(string language, string country) : this(language, country, "")
        {
        }

        private Locale(string language, string country, string script)
        {
            Language = (language ?? "").ToLowerInvariant();
            Country = (country ?? "").ToUpperInvariant();
            Script = script;
        }

        public static Locale Default { get; set; } = new Locale("en", "US");
        public string Language { get; }
        public string Country { get; }
        public string Script { get; }

        // A BCP 47 tag: the language, an optional four-letter script (as written), an optional region.
        public static Locale ForLanguageTag(string languageTag)
        {
            string[] parts = languageTag.Split('-');
            int next = parts.Length > 1 && parts[1].Length == 4 ? 2 : 1;
            return new Locale(parts[0], parts.Length > next ? parts[next] : "", next == 2 ? parts[1] : "");
        }

        // en_US, or en without a country; a script follows as _#Latn (sr_RS_#Latn, sr__#Latn).
        public override string ToString()
            => Language + (Country.Length > 0 || Script.Length > 0 ? "_" + Country : "") + (Script.Length > 0 ? "_#" + Script : "");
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
