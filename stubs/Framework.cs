// Replacement of the framework's core classes (Ixlelin.Framework), written from the screen's calls:
// exceptions, named-value bags, the key format, the list rows, tracing, status data, panels and
// the live block of a signed-in session.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework
{
    /// <summary>A business error: the field (Name), the message label (Logistic) and a reference.</summary>
    public class LogisticException : Exception
    {
        public string Name { get; private set; }
        public string Logistic { get; private set; }
        public string Refx { get; private set; }

        public LogisticException(string name, string logistic) : this(name, logistic, "") { }

        public LogisticException(string name, string logistic, string refx)
            : base(name + ": " + logistic + " " + refx)
        {
            Name = name;
            Logistic = logistic;
            Refx = refx ?? "";
        }
    }

    /// <summary>A name -> text bag; ToString gives the Base64 pairs that Spliter reads back.</summary>
    public class VContexts
    {
        private readonly Dictionary<string, string> _Values = new Dictionary<string, string>();

        public string this[string name]
        {
            get { return getValue(name); }
            set { _Values[name] = value ?? ""; }
        }

        public int Count { get { return _Values.Count; } }

        public IEnumerable<string> Names { get { return _Values.Keys; } }

        public string getValue(string name)
        {
            string value;
            return _Values.TryGetValue(name, out value) ? value : "";
        }

        public int getInteger(string name)
        {
            int value;
            return int.TryParse(getValue(name).Trim(), out value) ? value : 0;
        }

        public bool getBoolean(string name)
        {
            return XConvert.IsTrue(getValue(name));
        }

        public override string ToString()
        {
            return string.Join("|", _Values.Select(v => ZZGeneral.Base64Encoder(v.Key + "=" + v.Value)));
        }

        /// <summary>Reads back the form ToString gives.</summary>
        public static VContexts Parse(string text)
        {
            Spliter spliter = new Spliter(text);
            spliter.Split();
            VContexts contexts = new VContexts();
            foreach (KeyValuePair<string, string> pair in spliter.Pairs)
            {
                contexts[pair.Key] = pair.Value;
            }
            return contexts;
        }
    }

    /// <summary>Splits "a=1|b=2" text into named values, each pair Base64-encoded when DecodeBase64.</summary>
    public class Spliter
    {
        private readonly string _Text;
        internal readonly Dictionary<string, string> Pairs = new Dictionary<string, string>();

        public char Separator { get; set; } = '|';
        public char Separatorb { get; set; } = '=';
        public bool DecodeBase64 { get; set; } = true;

        public Spliter(string text)
        {
            _Text = text ?? "";
        }

        public void Split()
        {
            Pairs.Clear();
            foreach (string part in _Text.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries))
            {
                string pair = part;
                if (DecodeBase64)
                {
                    try { pair = Encoding.UTF8.GetString(Convert.FromBase64String(part)); }
                    catch (FormatException) { continue; }
                }
                int at = pair.IndexOf(Separatorb);
                if (at > 0)
                {
                    Pairs[pair.Substring(0, at)] = pair.Substring(at + 1);
                }
            }
        }

        public string this[string name]
        {
            get { string value; return Pairs.TryGetValue(name, out value) ? value : ""; }
        }
    }

    /// <summary>What an event hands to the model.</summary>
    public class XEventArgs
    {
        public string UDEF_CODE { get; set; } = "";
        public string Events { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public string Sender { get; set; } = "";
        public int Top { get; set; }
        public VContexts Data { get; set; } = new VContexts();
    }

    /// <summary>Rows of named values, as a list panel shows them; each row keeps its PK_DATA.</summary>
    public class Wxf
    {
        private Dictionary<string, object> _Row = new Dictionary<string, object>();

        public List<string> Columns { get; } = new List<string>();
        public List<Dictionary<string, object>> Rows { get; } = new List<Dictionary<string, object>>();

        public void XDeclareStart()
        {
            Columns.Clear();
            Rows.Clear();
        }

        public void XDeclare(AttributeMapping mapping)
        {
            Columns.Add(mapping.Name);
        }

        public void XDeclareFinal() { }

        public void AddNew()
        {
            _Row = new Dictionary<string, object>();
        }

        public object this[string name]
        {
            get { object value; return _Row.TryGetValue(name, out value) ? value : null; }
            set { _Row[name] = value; }
        }

        public string PK_DATA
        {
            get { return (string)this["PK_DATA"] ?? ""; }
            set { this["PK_DATA"] = value; }
        }

        /// <summary>Appends the current row.</summary>
        public void Update()
        {
            Rows.Add(_Row);
        }
    }

    /// <summary>Traces to standard error; Debug only while IXLELIN_DEBUG_LOG is on.</summary>
    public static class ZZTrace
    {
        public static bool IXLELIN_DEBUG_LOG = false;

        public static void Debug(string file, string text)
        {
            if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine("DEBUG " + file + ": " + text);
        }

        public static void Error(string file, string text)
        {
            Console.Error.WriteLine("ERROR " + file + ": " + text);
        }

        public static void Error(string file, Exception exception)
        {
            Error(file, exception.ToString());
        }
    }

    /// <summary>The status data of a request: its ZZ* values and LOGON_LANG, and IsPostBack.</summary>
    public class XStatus
    {
        private readonly VContexts _Values = new VContexts();

        public string this[string name]
        {
            get { return _Values[name]; }
            set { _Values[name] = value; }
        }

        public IEnumerable<string> Names { get { return _Values.Names; } }

        public void OnInit(HttpContext context)
        {
            HttpRequest request = context.Request;
            foreach (var values in new[] { request.QueryString, request.HttpMethod == "POST" ? request.Form : null })
            {
                if (values == null) continue;
                foreach (string name in values.AllKeys)
                {
                    if (name != null && (name.StartsWith("ZZ") || name == "LOGON_LANG"))
                    {
                        _Values[name] = values[name];
                    }
                }
            }
            _Values["IsPostBack"] = request.HttpMethod == "POST" ? "YES" : "";
        }
    }

    /// <summary>Values that panels of the screens share, kept in the hidden field XPANELS.</summary>
    public class WebPanels
    {
        private readonly VContexts _Values;

        public WebPanels() : this(new VContexts()) { }

        internal WebPanels(VContexts values)
        {
            _Values = values;
        }

        public string this[string uid, string name]
        {
            get { return _Values[uid + ":" + name]; }
            set { _Values[uid + ":" + name] = value; }
        }

        public void setValue(string uid, string name, VContexts contexts)
        {
            this[uid, name] = contexts.ToString();
        }

        public VContexts getVContexts(string uid, string name)
        {
            return VContexts.Parse(this[uid, name]);
        }

        public override string ToString()
        {
            return _Values.ToString();
        }
    }

    /// <summary>The signed-in sessions of table ZZLIVEBLOCK.</summary>
    public class XLiveManagement
    {
        private static readonly XLiveManagement Instance = new XLiveManagement();

        public string DbName { get; set; } = "";

        public static XLiveManagement getInstance()
        {
            return Instance;
        }

        /// <summary>LOGON_ID and LOGON_LANG of a live block; empty when there is none.</summary>
        public VContexts this[string liveBlock]
        {
            get
            {
                StreamContext context = new StreamContext(DbName);
                QueryRows rows = new QueryRows(context);
                rows.CommandText = "SELECT LOGON_ID, LOGON_LANG FROM ZZLIVEBLOCK WHERE LIVE_BLOCK = " + context.Parameter(liveBlock ?? "");
                rows.Open();
                VContexts values = new VContexts();
                if (!rows.EOF)
                {
                    values["LOGON_ID"] = rows[0] as string;
                    values["LOGON_LANG"] = rows[1] as string;
                }
                rows.Close();
                return values;
            }
        }
    }
}
