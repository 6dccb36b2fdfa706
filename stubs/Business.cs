// Replacement of the framework's business classes (Ixlelin.Framework.Business), written from the
// screen's calls: the model's and the action's bases, defaults, settings, rights, stored queries,
// captions, panels, buttons and custom fields, read from the tables of db/ixlelin.sql.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Business
{
    public class BLogic
    {
        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; } = "";
        public string ZZLOGON_ID { get; set; } = "";

        /// <summary>The rows of a query whose values are given in order, each bound as a parameter.</summary>
        internal static List<object[]> Rows(StreamContext trans, string sql, params object[] values)
        {
            return trans.Query(string.Format(sql, values.Select(v => (object)trans.Parameter(v)).ToArray()));
        }

        /// <summary>Each row of a query as named values, the names as the select list gives them.</summary>
        internal static List<VContexts> Contexts(StreamContext trans, string[] columns, string sql, params object[] values)
        {
            return Rows(trans, "SELECT " + string.Join(", ", columns) + " " + sql, values).Select(row =>
            {
                VContexts contexts = new VContexts();
                for (int i = 0; i < columns.Length; i++) contexts[columns[i]] = Convert.ToString(row[i]);
                return contexts;
            }).ToList();
        }
    }

    /// <summary>
    /// Emptiness of the model's values. It stands here, not in Ixlelin.Framework, because a type
    /// Ixlelin.Framework.Util cannot stand beside the namespace of that name (CS0101, CS0434).
    /// </summary>
    public static class Util
    {
        public static bool IsNullOrEmpty(string value) { return string.IsNullOrEmpty(value); }
        public static bool IsNullOrEmpty(DateTime value) { return value == DateTime.MinValue; }
        public static bool IsNullOrEmpty(bool value) { return false; }
    }

    /// <summary>Runs one request: the event in ZZEventArgs, "ACTION" or "ACTION:CODE", goes to its handler.</summary>
    public abstract class BaseAction
    {
        public StreamContext Trans { get; set; }
        public string DbName { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string ZZVIEW_STATUS_CODE { get; set; } = "";

        public virtual void OnInit(HttpContext context) { }
        public virtual void Render(HtmlTextWriter writer) { }
        public virtual void OnRetrieve(string code) { }
        public virtual void OnDefault() { }
        public virtual void OnAddNew() { }
        public virtual void OnUpdate() { }
        public virtual void OnDelete() { }
        public virtual void OnUserDef(string action, string code) { }

        public virtual void Process()
        {
            string args = ZZEventArgs ?? "";
            int at = args.IndexOf(':');
            string action = at < 0 ? args : args.Substring(0, at);
            string code = at < 0 ? "" : args.Substring(at + 1);
            switch (action)
            {
                case "": break;
                case "RETRIEVE": OnRetrieve(code); break;
                case "DEFAULT": OnDefault(); break;
                case "DELETE": OnDelete(); break;
                case "SAVE":
                    if (ZZVIEW_STATUS_CODE == "ADDNEW") OnAddNew();
                    else if (ZZVIEW_STATUS_CODE == "UPDATE") OnUpdate();
                    break;
                default: OnUserDef(action, code); break;
            }
        }
    }

    /// <summary>The ZZDEFAULT value of a screen's column, else the current value.</summary>
    public class ZZDefault : BLogic
    {
        private readonly XConvert _Convert = new XConvert();
        public string UID_CODE { get; set; } = "";

        private string Lookup(string column)
        {
            List<object[]> rows = Rows(Trans, "SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = {0} AND COLUMN_NAME = {1}", UID_CODE, column);
            return rows.Count == 0 ? null : Convert.ToString(rows[0][0]);
        }

        public string getDefault(string column, string current) { return Lookup(column) ?? current; }

        public DateTime getDefault(string column, DateTime current)
        {
            string value = Lookup(column);
            return value == null ? current : _Convert.ToDateTime(value);
        }

        public bool getDefault(string column, bool current)
        {
            string value = Lookup(column);
            return value == null ? current : _Convert.ToBoolean(value);
        }
    }

    /// <summary>A setting of table ZZSETTING: the logon's row, else the row for everyone, else the default.</summary>
    public class ZZSetting : BLogic
    {
        public bool getBoolean(string code, string defaultValue)
        {
            List<object[]> rows = Rows(Trans, "SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = {0} AND LOGON_ID IN ({1}, '') ORDER BY LOGON_ID DESC", code, ZZLOGON_ID ?? "");
            return XConvert.IsTrue(rows.Count > 0 ? Convert.ToString(rows[0][0]) : defaultValue);
        }
    }

    /// <summary>Rights of a logon on a screen: table ZZDOCSRIGHT.</summary>
    public class ZZDocsPermission : BLogic
    {
        public bool AccessRight(string uid, string logon, string right)
        {
            return Rows(Trans, "SELECT 1 FROM ZZDOCSRIGHT WHERE UID_CODE = {0} AND LOGON_ID = {1} AND RIGHT_CODE = {2}", uid, logon ?? "", right).Count > 0;
        }
    }

    /// <summary>Rights of a logon on a table's rows: table ZZDATARIGHT.</summary>
    public class ZZDataPermission : BLogic
    {
        public string TABLE_NAME { get; set; } = "";
        public VContexts ACCESS_AUTH { get; private set; } = new VContexts();

        private static readonly string[] Columns = { "SECURITY_CODE1", "SECURITY_CODE2", "SECURITY_CODE3", "SECURITY_CODE4", "SECURITY_CODE5", "SECURITY_CODE6", "SECURITY_RIGHT" };

        private VContexts Rights()
        {
            return Contexts(Trans, Columns, "FROM ZZDATARIGHT WHERE LOGON_ID = {0} AND upper(TABLE_NAME) = upper({1})", ZZLOGON_ID ?? "", TABLE_NAME)
                .FirstOrDefault() ?? new VContexts();
        }

        public void DataAccessRight()
        {
            ACCESS_AUTH = Rights();
        }

        /// <summary>Rows must carry each security code the logon has on TABLE_NAME.</summary>
        public void AccessCondition(Condition condition)
        {
            Add(condition, Rights(), false);
        }

        public void UpdateCondition(Condition condition)
        {
            Add(condition, Rights(), true);
        }

        public void DeleteCondition(Condition condition)
        {
            Add(condition, Rights(), true);
        }

        private static void Add(Condition condition, VContexts rights, bool withRight)
        {
            if (rights.Count == 0) return;
            for (int i = 1; i <= 6; i++)
            {
                string code = rights["SECURITY_CODE" + i];
                if (code != "") condition.Equals("ZSECURITY_CODE" + i, code);
            }
            if (withRight) condition.LessThan("ZSECURITY_RIGHT", rights.getInteger("SECURITY_RIGHT") + 1);
        }
    }

    /// <summary>Loads a stored query of table ZZUSQL into oZZQLite.</summary>
    public class ZZSQLStatement : BLogic
    {
        public string UID_CODE { get; set; } = "";
        /// <summary>Rows the statement reads at most (SQL LIMIT); 0 reads all.</summary>
        public int Restrict { get; set; }
        public ZZQLite oZZQLite { get; private set; }

        public void Process(string code)
        {
            List<object[]> rows = Rows(Trans, "SELECT SQL_TEXT, ORDER_TEXT FROM ZZUSQL WHERE USQL_CODE = {0}", code);
            if (rows.Count == 0) throw new LogisticException(code, "DataNotFd", code);
            oZZQLite = new ZZQLite(Trans, Convert.ToString(rows[0][0]), Convert.ToString(rows[0][1]), Restrict);
        }
    }

    /// <summary>A stored query with the clauses added to it; values become parameters of its context.</summary>
    public class ZZQLite
    {
        private readonly StreamContext _Trans;
        private readonly string _SqlText;
        private readonly string _OrderText;
        private readonly int _Restrict;
        private readonly List<string> _Where = new List<string>();

        /// <summary>One mapping for each TABLE.COLUMN of the select list.</summary>
        public List<AttributeMapping> AttributeMappings { get; private set; }
        public string SQLStatement { get; private set; } = "";

        internal ZZQLite(StreamContext trans, string sqlText, string orderText, int restrict)
        {
            _Trans = trans;
            _SqlText = sqlText.Trim();
            _OrderText = orderText ?? "";
            _Restrict = restrict;
            Match select = Regex.Match(_SqlText, @"^SELECT\s+(.*?)\s+FROM\s", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            AttributeMappings = select.Groups[1].Value.Split(',').Select(c => c.Trim().Split('.'))
                .Select(p => new AttributeMapping { TableName = p.Length > 1 ? p[0] : "", ColumnName = p[p.Length - 1] }).ToList();
        }

        /// <summary>
        /// Kind "": the one column contains the value; ZZLOOKUP_ANY_COLUMN: any of the columns split
        /// on ';' does. Blank columns or value add nothing.
        /// </summary>
        public void AddXWhereClause(string kind, string columns, string value)
        {
            if (string.IsNullOrEmpty(columns) || string.IsNullOrEmpty(value)) return;
            Condition condition = new Condition();
            foreach (string column in kind == "ZZLOOKUP_ANY_COLUMN" ? columns.Split(';') : new[] { columns })
            {
                condition.NewCondition().Expression(column.Trim(), value);
            }
            Add(condition);
        }

        internal void AddEquals(string column, string value)
        {
            if (string.IsNullOrEmpty(value)) return;
            Condition condition = new Condition();
            condition.Equals(column, value);
            Add(condition);
        }

        private void Add(Condition condition)
        {
            string sql = condition.ToSql(_Trans);
            if (sql != "") _Where.Add(sql);
        }

        public void Make()
        {
            string sql = _SqlText;
            if (_Where.Count > 0)
            {
                sql += (Regex.IsMatch(sql, @"\sWHERE\s", RegexOptions.IgnoreCase) ? " AND " : " WHERE ") + string.Join(" AND ", _Where);
            }
            if (_OrderText.Trim() != "") sql += " ORDER BY " + _OrderText;
            if (_Restrict > 0) sql += " LIMIT " + _Restrict;
            SQLStatement = sql;
        }
    }

    /// <summary>What the catalog says of a column.</summary>
    public class ZZCOLUMN : BLogic
    {
        public bool PK_COLUMN_BIT { get; private set; }

        public void getDefault(string table, string column)
        {
            PK_COLUMN_BIT = Trans.PrimaryKey(table).Contains(column.ToUpperInvariant());
        }
    }

    public class ZZHDKeyLib : BLogic
    {
        public string UID_CODE { get; set; } = "";
    }

    public class XOption : BLogic
    {
        public string UID_CODE { get; set; } = "";
    }

    /// <summary>Captions of table ZZCAPTION; UID_CODE '' holds those of every screen.</summary>
    public class ZZCaptions
    {
        private Dictionary<string, string> _Captions;

        public string DbName { get; set; } = "";

        public void LoadCaption()
        {
            if (_Captions != null) return;
            _Captions = new Dictionary<string, string>();
            foreach (object[] row in BLogic.Rows(new StreamContext(DbName), "SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
            {
                _Captions[row[0] + "\n" + row[1]] = Convert.ToString(row[2]);
            }
        }

        public string Caption(string uid, string label)
        {
            string caption;
            if (_Captions != null && _Captions.TryGetValue(uid + "\n" + label, out caption)) return caption;
            return Caption(label);
        }

        public string Caption(string label)
        {
            string caption;
            return _Captions != null && _Captions.TryGetValue("\n" + label, out caption) ? caption : label;
        }
    }

    /// <summary>Restores the panels from the posted field XPANELS.</summary>
    public class dbTab : BLogic
    {
        public string UID_CODE { get; set; } = "";
        public WebPanels Panels { get; private set; } = new WebPanels();

        public void Create()
        {
            HttpContext context = HttpContext.Current;
            bool post = context != null && context.Request.HttpMethod == "POST";
            Panels = new WebPanels(post ? VContexts.Parse(context.Request.Form["XPANELS"]) : new VContexts());
        }
    }

    /// <summary>The button rows of sets BTNS_CODE (split on ';') whose class and data status fit.</summary>
    public class ZZBTNS : BLogic
    {
        internal static readonly string[] Columns = { "BTN_CODE", "LABEL_ID", "EVENT_ARGS", "EVENT_STATUS", "VIEW_STATUS_CODE" };

        public string BTNS_CODE { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string BTN_CLASS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public string DATA_STATUS_CODE { get; set; } = "";
        /// <summary>Null when no row fits.</summary>
        public List<VContexts> BTNS { get; private set; }

        public virtual void Process()
        {
            BTNS = Read(Trans, BTNS_CODE, BTN_CLASS_CODE, DATA_STATUS_CODE);
        }

        internal static List<VContexts> Read(StreamContext trans, string sets, string buttonClass, string dataStatus)
        {
            List<VContexts> rows = new List<VContexts>();
            foreach (string set in (sets ?? "").Split(';').Where(s => s != ""))
            {
                rows.AddRange(Contexts(trans, Columns, "FROM ZZBTNS WHERE BTNS_CODE = {0} AND (DATA_STATUS_CODE = '' OR DATA_STATUS_CODE = {1})"
                    + (buttonClass == null ? "" : " AND BTN_CLASS_CODE = {2}") + " ORDER BY ORDINAL", set, dataStatus ?? "", buttonClass ?? ""));
            }
            return rows.Count > 0 ? rows : null;
        }
    }

    /// <summary>The buttons of sets BTNS_CODE, of every class, as the window's toolbar.</summary>
    public class dbToolbar : BLogic
    {
        public string BTNS_CODE { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string DATA_STATUS_CODE { get; set; } = "";
        public WebBTNS XWebBTNS { get; private set; }

        public void Process()
        {
            XWebBTNS = new WebBTNS();
            XWebBTNS.Rows = ZZBTNS.Read(Trans, BTNS_CODE, null, DATA_STATUS_CODE) ?? new List<VContexts>();
        }
    }

    /// <summary>Custom fields of a screen: table ZZCDF, by ORDINAL.</summary>
    public class ZZCDF : BLogic
    {
        public string UID_CODE { get; set; } = "";
        public List<VContexts> ZZCDFS { get; private set; } = new List<VContexts>();

        public void Process()
        {
            ZZCDFS = Contexts(Trans, new[] { "CDF_CODE", "CDF_NAME01", "CDF_TP_CODE", "CDF_LENGTH", "DECIMAL_POINT", "STATUS_CODE", "COLUMN_NULLABLE", "LABEL_ID", "ORDINAL" },
                "FROM ZZCDF WHERE UID_CODE = {0} ORDER BY ORDINAL", UID_CODE);
        }
    }

    /// <summary>Dependent controls of a screen: table ZZDEPEND.</summary>
    public class XDepend : BLogic
    {
        public string UID_CODE { get; set; } = "";
        public List<VContexts> Depends { get; private set; } = new List<VContexts>();

        public void Process()
        {
            Depends = Contexts(Trans, new[] { "CONTROL_NAME", "DEPEND_NAME" }, "FROM ZZDEPEND WHERE UID_CODE = {0}", UID_CODE);
        }
    }
}
