// Replacement of the framework's web controls (Ixlelin.Framework.UI), written from the screen's
// calls: plain HTML with a small script of its own (ZZEvent, ZZPage, RefreshData), values encoded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    internal static class Html
    {
        public static string Attr(string name, object value)
        {
            return " " + name + "=\"" + HttpUtility.HtmlAttributeEncode(Convert.ToString(value, CultureInfo.InvariantCulture)) + "\"";
        }

        public static string Text(string text)
        {
            return HttpUtility.HtmlEncode(text ?? "");
        }

        /// <summary>An onclick that fires an event: ZZEvent(args, status, opts).</summary>
        public static string Event(string args, string status, string opts)
        {
            return Attr("onclick", "ZZEvent('" + HttpUtility.JavaScriptStringEncode(args) + "','" + HttpUtility.JavaScriptStringEncode(status)
                + "','" + HttpUtility.JavaScriptStringEncode(opts) + "');return false;");
        }

        public static string Hidden(string name, string value)
        {
            return "<input type=\"hidden\"" + Attr("name", name) + Attr("value", value ?? "") + " />";
        }

        /// <summary>The values of a stored query's column (TABLE.COLUMN, or the first column), for a datalist.</summary>
        public static string DataList(string id, StreamContext trans, string usqlCode, string column)
        {
            ZZSQLStatement statement = new ZZSQLStatement();
            statement.Trans = trans;
            statement.Process(usqlCode);
            ZZQLite query = statement.oZZQLite;
            query.Make();
            int index = Math.Max(0, query.AttributeMappings.FindIndex(m => string.Equals(m.TableName + "." + m.ColumnName, column, StringComparison.OrdinalIgnoreCase)));
            StringBuilder html = new StringBuilder("<datalist" + Attr("id", id) + ">");
            foreach (object[] row in trans.Query(query.SQLStatement).Where(r => r[index] != null).GroupBy(r => Convert.ToString(r[index])).Select(g => g.First()))
            {
                html.Append("<option" + Attr("value", row[index]) + "></option>");
            }
            return html.Append("</datalist>").ToString();
        }
    }

    /// <summary>A control of the form. STATUS_CODE: "" editable in every view status, a comma list
    /// editable in those, HIDDEN a hidden input; a control that is not editable is read-only.</summary>
    public abstract class AComponent
    {
        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public string Caption { get; set; } = "";
        public int Length { get; set; }
        public int Height { get; set; }
        public int Decimal_Point { get; set; }
        public string STATUS_CODE { get; set; } = "";
        public bool Compulsory { get; set; }
        public int COLSPAN { get; set; } = 1;
        public int ROWSPAN { get; set; } = 1;
        public int Index { get; set; }
        public bool NEW_LINE { get; set; }
        public bool NEW_CELL { get; set; }
        public bool LINE_REVEAL { get; set; }
        public string OnBlurEvents { get; set; } = "";
        public string Title { get; set; } = "";
        public string UGET_CODE { get; set; } = "";

        /// <summary>Whether the control posts its value back.</summary>
        internal virtual bool Posted { get { return true; } }

        internal bool Editable(string viewStatus)
        {
            string status = viewStatus == "" ? "VIEW" : viewStatus;
            return STATUS_CODE == "" || STATUS_CODE.Split(',').Select(s => s.Trim()).Contains(status);
        }

        internal string Render(string viewStatus, string extra, StreamContext trans)
        {
            return STATUS_CODE == "HIDDEN" ? Html.Hidden(Name, Text) : Input(Editable(viewStatus), extra, trans);
        }

        protected string Field(string type, bool editable, string extra)
        {
            return "<input" + Attr("type", type) + Attr("name", Name) + Attr("id", Name) + Attr("value", Text)
                + (Title != "" ? Attr("title", Title) : "") + (OnBlurEvents != "" ? Attr("onblur", OnBlurEvents) : "")
                + (editable ? "" : " readonly=\"readonly\"") + extra + " />";
        }

        protected static string Attr(string name, object value)
        {
            return Html.Attr(name, value);
        }

        protected abstract string Input(bool editable, string extra, StreamContext trans);
    }

    public class WebTextBox : AComponent
    {
        public WebBrowser Browser { get; set; }

        protected override string Input(bool editable, string extra, StreamContext trans)
        {
            string size = Length > 0 ? Attr("maxlength", Length) : "";
            if (Browser == null) return Field("text", editable, size + extra);
            return Field("text", editable, size + Attr("list", Name + "_list") + extra)
                + Html.DataList(Name + "_list", trans, Browser.UGET_CODE, Browser.ACTIVE_FIELD);
        }
    }

    /// <summary>Offers the ACTIVE_FIELD values of query UGET_CODE to its text box.</summary>
    public class WebBrowser
    {
        public string UGET_CODE { get; set; } = "";
        public string Data_Viewer { get; set; } = "";
        public string ACTIVE_FIELD { get; set; } = "";
    }

    public class WebDateBox : AComponent
    {
        protected override string Input(bool editable, string extra, StreamContext trans)
        {
            return Field("date", editable, extra);
        }
    }

    /// <summary>Posts YES when checked; checked when Text is true.</summary>
    public class WebCheckBox : AComponent
    {
        protected override string Input(bool editable, string extra, StreamContext trans)
        {
            return "<input type=\"checkbox\"" + Attr("name", Name) + Attr("id", Name) + " value=\"YES\""
                + (new XConvert().ToBoolean(Text) ? " checked=\"checked\"" : "") + (editable ? "" : " onclick=\"return false;\"") + extra + " />";
        }
    }

    public class WebFloatBox : AComponent
    {
        protected override string Input(bool editable, string extra, StreamContext trans)
        {
            return Field("number", editable, Attr("step", Math.Pow(10, -Decimal_Point)) + extra);
        }
    }

    /// <summary>Text only; posts nothing.</summary>
    public class WebCaption : AComponent
    {
        internal override bool Posted { get { return false; } }

        protected override string Input(bool editable, string extra, StreamContext trans)
        {
            return "<span" + Attr("id", Name) + ">" + Html.Text(Text) + "</span>";
        }
    }

    public class WebHideBox : AComponent
    {
        protected override string Input(bool editable, string extra, StreamContext trans)
        {
            return Html.Hidden(Name, Text);
        }
    }

    /// <summary>The form: controls laid out by Index, NEW_LINE and COLSPAN, then the authorisation area.</summary>
    public class XForm
    {
        private readonly Dictionary<string, string> _Depends = new Dictionary<string, string>();

        public string UID_CODE { get; set; } = "";
        public string DbName { get; set; } = "";
        internal List<AComponent> Controls { get; } = new List<AComponent>();
        internal List<AComponent> AuthControls { get; } = new List<AComponent>();

        public void AddObject(AComponent component) { Controls.Add(component); }

        public void AuthObject(AComponent component) { AuthControls.Add(component); }

        /// <summary>Changing CONTROL_NAME clears DEPEND_NAME.</summary>
        public void AddXDepend(List<VContexts> depends)
        {
            foreach (VContexts depend in depends)
            {
                string name = depend["CONTROL_NAME"];
                _Depends[name] = (_Depends.ContainsKey(name) ? _Depends[name] : "")
                    + "var d=this.form.elements['" + HttpUtility.JavaScriptStringEncode(depend["DEPEND_NAME"]) + "'];if(d)d.value='';";
            }
        }

        internal string Render(string viewStatus, StreamContext trans)
        {
            return Table("form", Controls, viewStatus, trans) + Table("auth", AuthControls, viewStatus, trans);
        }

        private string Table(string cssClass, List<AComponent> controls, string viewStatus, StreamContext trans)
        {
            StringBuilder html = new StringBuilder("<table" + Html.Attr("class", cssClass) + ">");
            StringBuilder hidden = new StringBuilder();
            bool open = false;
            foreach (AComponent control in controls.OrderBy(c => c.Index))
            {
                string extra = _Depends.ContainsKey(control.Name) ? Html.Attr("onchange", _Depends[control.Name]) : "";
                if (control.STATUS_CODE == "HIDDEN")
                {
                    hidden.Append(control.Render(viewStatus, extra, trans));
                    continue;
                }
                if (control.NEW_LINE || !open)
                {
                    html.Append(open ? "</tr><tr>" : "<tr>");
                    open = true;
                }
                html.Append("<th><label" + Html.Attr("for", control.Name) + ">" + Html.Text(control.Caption) + (control.Compulsory ? " *" : "")
                    + "</label></th><td" + Html.Attr("colspan", Math.Max(1, control.COLSPAN)) + ">" + control.Render(viewStatus, extra, trans) + "</td>");
            }
            return html.Append(open ? "</tr></table>" : "</table>").Append(hidden).ToString();
        }
    }

    /// <summary>A choice of values; a select, or a hidden input of Text (else the first value) when HIDDEN.</summary>
    public class WebOption
    {
        private readonly List<KeyValuePair<string, string>> _Options = new List<KeyValuePair<string, string>>();

        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";

        public void Add(string value, string caption)
        {
            _Options.Add(new KeyValuePair<string, string>(value, caption));
        }

        internal string Render()
        {
            if (STATUS_CODE == "HIDDEN")
            {
                return Html.Hidden(Name, Text != "" ? Text : _Options.Select(o => o.Key).FirstOrDefault());
            }
            return "<select" + Html.Attr("name", Name) + ">" + string.Concat(_Options.Select(o => "<option" + Html.Attr("value", o.Key)
                + (o.Key == Text ? " selected=\"selected\"" : "") + ">" + Html.Text(o.Value) + "</option>")) + "</select>";
        }
    }

    /// <summary>The quick lookup: a search box with suggestions of query UGET_CODE and its column choice.</summary>
    public class WebLookup
    {
        public string Text { get; set; } = "";
        public string UGET_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public string DbName { get; set; } = "";
        public WebOption XWebOption { get; set; }

        internal string Render(ZZCaptions captions, string uid)
        {
            return "<div class=\"lookup\">" + (XWebOption != null ? XWebOption.Render() : "")
                + "<input type=\"search\" name=\"Txt_Quick_Lookup\" list=\"Txt_Quick_Lookup_list\"" + Html.Attr("value", Text) + " />"
                + (UGET_CODE != "" ? Html.DataList("Txt_Quick_Lookup_list", Trans, UGET_CODE, "") : "")
                + "<button type=\"button\" name=\"btn_LOOKUP\"" + Html.Event("RETRIEVE:LOOKUP", "VIEW", "") + ">"
                + Html.Text(captions.Caption(uid, "lbl_Lookup")) + "</button></div>";
        }
    }

    /// <summary>The list of query USQL_CODE, a page at a time; each row picks its record.</summary>
    public class WebCellsPanel
    {
        private readonly List<Action<ZZQLite>> _Clauses = new List<Action<ZZQLite>>();
        private bool _HasNext;

        public string ZZMUKI_EDITION { get; set; } = "";
        public string Name { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string USQL_CODE { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public bool IsRender { get; set; }
        public string DbName { get; set; } = "";
        public int PageSize { get; set; } = 15;
        public bool WxfLook_Up { get; set; }
        /// <summary>The panel's state: PAGE, the page shown from 0.</summary>
        public VContexts VIEW_STATUS { get; set; } = new VContexts();
        public StreamContext Trans { get; set; }
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string Pointer_Value { get; set; } = "";
        public Wxf Wxf { get; private set; } = new Wxf();

        /// <summary>Takes the page from the posted field Name_PAGE.</summary>
        public void OnInit(HttpContext context)
        {
            VIEW_STATUS["PAGE"] = ZZGeneral.XRequest(Name + "_PAGE");
        }

        /// <summary>TABLE.COLUMN equals value; a blank value adds nothing.</summary>
        public void AddSimpleWhereClause(string table, string column, string value)
        {
            _Clauses.Add(q => q.AddEquals(table + "." + column, value));
        }

        public void AddXWhereClause(string kind, string columns, string value)
        {
            _Clauses.Add(q => q.AddXWhereClause(kind, columns, value));
        }

        /// <summary>Reads the page into Wxf, each row with its PK_DATA.</summary>
        public void Process()
        {
            int page = VIEW_STATUS.getInteger("PAGE");
            ZZSQLStatement statement = new ZZSQLStatement();
            statement.Trans = Trans;
            statement.UID_CODE = UID_CODE;
            statement.Restrict = (page + 1) * PageSize + 1;
            statement.Process(USQL_CODE);
            ZZQLite query = statement.oZZQLite;
            _Clauses.ForEach(c => c(query));
            query.Make();
            List<object[]> rows = Trans.Query(query.SQLStatement);
            if (page > 0 && rows.Count <= page * PageSize)
            {
                // A page past the rows, as after a narrower lookup, shows the last page instead.
                page = Math.Max(0, rows.Count - 1) / PageSize;
                VIEW_STATUS["PAGE"] = page.ToString();
            }
            _HasNext = rows.Count > (page + 1) * PageSize;

            ZZCOLUMN column = new ZZCOLUMN();
            column.Trans = Trans;
            Wxf = new Wxf();
            Wxf.XDeclareStart();
            query.AttributeMappings.ForEach(Wxf.XDeclare);
            Wxf.XDeclareFinal();
            foreach (object[] row in rows.Skip(page * PageSize).Take(PageSize))
            {
                Wxf.AddNew();
                List<string> key = new List<string>();
                for (int i = 0; i < query.AttributeMappings.Count; i++)
                {
                    AttributeMapping mapping = query.AttributeMappings[i];
                    Wxf[mapping.Name] = row[i];
                    column.getDefault(mapping.TableName, mapping.ColumnName);
                    if (column.PK_COLUMN_BIT) key.Add(ZZGeneral.Base64Encoder(mapping.ColumnName + "=" + row[i]));
                }
                Wxf.PK_DATA = string.Join("|", key);
                Wxf.Update();
            }
        }

        internal string Render(ZZCaptions captions)
        {
            XConvert convert = new XConvert();
            int page = VIEW_STATUS.getInteger("PAGE");
            StringBuilder html = new StringBuilder(Html.Hidden(Name + "_PAGE", page.ToString()) + "<table" + Html.Attr("class", "list") + Html.Attr("id", Name) + "><tr>");
            Wxf.Columns.ForEach(c => html.Append("<th>" + Html.Text(captions.Caption(UID_CODE, "lbl_" + c)) + "</th>"));
            html.Append("</tr>");
            foreach (Dictionary<string, object> row in Wxf.Rows)
            {
                string key = (string)row["PK_DATA"];
                html.Append("<tr" + (key == Pointer_Value ? " class=\"current\"" : "") + (WxfLook_Up ? Html.Event("RETRIEVE:PICKUP", "VIEW", key) : "") + ">");
                foreach (string c in Wxf.Columns)
                {
                    object value = row[c];
                    string text = value is DateTime ? convert.ToString((DateTime)value) : value is bool ? convert.ToString((bool)value) : Convert.ToString(value);
                    html.Append("<td>" + Html.Text(text) + "</td>");
                }
                html.Append("</tr>");
            }
            html.Append("</table><div class=\"pages\">");
            if (page > 0) html.Append("<a href=\"#\"" + Html.Attr("onclick", "return ZZPage('" + Name + "'," + (page - 1) + ");") + ">&lt;</a> ");
            html.Append(page + 1);
            if (_HasNext) html.Append(" <a href=\"#\"" + Html.Attr("onclick", "return ZZPage('" + Name + "'," + (page + 1) + ");") + ">&gt;</a>");
            return html.Append("</div>").ToString();
        }
    }

    /// <summary>The button rows of a set: BTN_CODE, LABEL_ID, EVENT_ARGS, EVENT_STATUS, VIEW_STATUS_CODE.</summary>
    public class WebBTNS
    {
        public List<VContexts> Rows { get; set; } = new List<VContexts>();
    }

    /// <summary>The page of a screen: status fields, title, toolbar, messages, lookup, form and list.</summary>
    public class Window
    {
        private const string Script = @"
function ZZEvent(a,s,o){var f=document.forms[0];f.ZZEventArgs.value=a;f.ZZEventStatus.value=s;f.ZZEventOpts.value=o;f.submit();}
function ZZPage(n,p){var f=document.forms[0];f.elements[n+'_PAGE'].value=p;f.submit();return false;}
function RefreshData(c,m,n){var e=document.forms[0].elements[n],l=e.list,ok=e.value=='';
for(var i=0;l&&i<l.options.length;i++)if(l.options[i].value==e.value)ok=true;e.className=ok?'':'ZZInvalid';}";

        private WebPanels _Panels = new WebPanels();
        private WebLookup _Lookup;
        private XForm _Form;
        private WebCellsPanel _List;
        private WebBTNS _Toolbar = new WebBTNS();

        public StreamContext Trans { get; set; }
        public string DbName { get; set; } = "";
        public string ZZLiveBlock { get; set; } = "";
        public string LOGON_LANG { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string Template { get; set; } = "";
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public XStatus WindowsStatus { get; set; } = new XStatus();
        public List<LogisticException> Exceptions { get; set; } = new List<LogisticException>();

        public void AddPanels(WebPanels panels) { _Panels = panels; }
        public void AddLookUp(WebLookup lookup) { _Lookup = lookup; }
        public void AddWebForm(XForm form) { _Form = form; }
        public void AddWxfPanel(WebCellsPanel list) { _List = list; }
        public void AddToolBar(WebBTNS toolbar) { _Toolbar = toolbar ?? new WebBTNS(); }

        /// <summary>On a POST, puts the posted values into the input controls of the form and the lookup.</summary>
        public void OnInit(HttpContext context)
        {
            if (context.Request.HttpMethod != "POST") return;
            Func<string, string> posted = name => context.Request.Form[name] ?? "";
            if (_Form != null)
            {
                foreach (AComponent control in _Form.Controls.Concat(_Form.AuthControls).Where(c => c.Posted)) control.Text = posted(control.Name);
            }
            if (_Lookup != null)
            {
                _Lookup.Text = posted("Txt_Quick_Lookup");
                if (_Lookup.XWebOption != null) _Lookup.XWebOption.Text = posted(_Lookup.XWebOption.Name);
            }
        }

        public void Render(HtmlTextWriter writer)
        {
            ZZCaptions captions = new ZZCaptions();
            captions.DbName = DbName;
            captions.LoadCaption();
            string view = VIEW_STATUS_CODE == "" ? "VIEW" : VIEW_STATUS_CODE;
            string title = captions.Caption(UID_CODE, "lbl_" + UID_CODE);

            StringBuilder html = new StringBuilder("<!DOCTYPE html><html><head><meta charset=\"utf-8\" /><title>" + Html.Text(title) + "</title>"
                + "<style>.current{background:#ddf}.ZZInvalid{border:2px solid red}.exceptions{color:#b00}h1{cursor:pointer}tr[onclick]{cursor:pointer}</style>"
                + "<script>" + Script + "</script></head><body><form method=\"post\">");
            foreach (string name in WindowsStatus.Names.Where(n => n != "IsPostBack" && n != "ZZEventArgs" && n != "ZZEventStatus" && n != "ZZEventOpts"))
            {
                html.Append(Html.Hidden(name, WindowsStatus[name]));
            }
            html.Append(Html.Hidden("ZZEventArgs", "") + Html.Hidden("ZZEventStatus", "") + Html.Hidden("ZZEventOpts", "") + Html.Hidden("XPANELS", _Panels.ToString()));
            html.Append("<h1" + Html.Event("RETRIEVE:ACTIVETAB", "VIEW", "") + ">" + Html.Text(title) + "</h1><div class=\"toolbar\">");
            foreach (VContexts button in _Toolbar.Rows.Where(b => b["VIEW_STATUS_CODE"].Split(',').Select(s => s.Trim()).Contains(view)))
            {
                html.Append("<button type=\"button\"" + Html.Attr("name", "btn_" + button["BTN_CODE"]) + Html.Event(button["EVENT_ARGS"], button["EVENT_STATUS"], "") + ">"
                    + Html.Text(captions.Caption(UID_CODE, button["LABEL_ID"])) + "</button>");
            }
            html.Append("</div><ul class=\"exceptions\">");
            foreach (LogisticException exception in Exceptions)
            {
                html.Append("<li>" + Html.Text(captions.Caption(UID_CODE, "lbl_" + exception.Name) + ": " + captions.Caption(UID_CODE, exception.Logistic)
                    + (exception.Refx != "" ? " (" + exception.Refx + ")" : "")) + "</li>");
            }
            html.Append("</ul>");
            if (_Lookup != null) html.Append(_Lookup.Render(captions, UID_CODE));
            if (_Form != null) html.Append(_Form.Render(VIEW_STATUS_CODE, Trans));
            if (_List != null) html.Append(_List.Render(captions));
            writer.Write(html.Append("</form></body></html>").ToString());
        }
    }
}
