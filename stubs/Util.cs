// Replacement of the framework's helpers (Ixlelin.Framework.Util), written from the screen's calls:
// encoding, keys, request values, hashing and text conversions.
using System;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
    public static class ZZGeneral
    {
        private const string KeyCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        public static string Base64Encoder(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? ""));
        }

        /// <summary>Random upper-case letters and digits.</summary>
        public static string GenerateKey(int length)
        {
            byte[] bytes = new byte[length];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            return new string(bytes.Select(b => KeyCharacters[b % KeyCharacters.Length]).ToArray());
        }

        /// <summary>A value of the current request, posted or in the query string; "" when absent.</summary>
        public static string XRequest(string name)
        {
            HttpContext context = HttpContext.Current;
            if (context == null) return "";
            return context.Request.Form[name] ?? context.Request.QueryString[name] ?? "";
        }

        /// <summary>The name of the database's connection string: appSettings ZZDbName.</summary>
        public static string DbName()
        {
            return ConfigurationManager.AppSettings["ZZDbName"] ?? "";
        }
    }

    public static class ZString
    {
        /// <summary>MD5 of the UTF-8 text as 32 lower-case hex digits.</summary>
        public static string ComputeHash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? "")).Select(b => b.ToString("x2")));
            }
        }
    }

    /// <summary>Text conversions of the screen's values.</summary>
    public class XConvert
    {
        public string ZZLiveBlock { get; set; } = "";
        public StreamContext Trans { get; set; }

        public string ToString(string value)
        {
            return value ?? "";
        }

        public string ToString(DateTime value)
        {
            return value == DateTime.MinValue ? "" : value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        public string ToString(bool value)
        {
            return value ? "YES" : "NO";
        }

        /// <summary>yyyy-MM-dd and the other invariant forms; anything else is DateTime.MinValue.</summary>
        public DateTime ToDateTime(string text)
        {
            DateTime value;
            if (DateTime.TryParseExact(text ?? "", "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out value)
                || DateTime.TryParse(text ?? "", CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            {
                return value;
            }
            return DateTime.MinValue;
        }

        public bool ToBoolean(string text)
        {
            return IsTrue(text);
        }

        public string ToDateTimeString(DateTime value)
        {
            return value == DateTime.MinValue ? "" : value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>YES, TRUE, Y, 1 and ON, in any case, are true.</summary>
        internal static bool IsTrue(string text)
        {
            return new[] { "YES", "TRUE", "Y", "1", "ON" }.Contains((text ?? "").Trim().ToUpperInvariant());
        }
    }
}
