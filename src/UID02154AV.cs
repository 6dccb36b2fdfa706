/*
 * Builds and renders one web screen for a table of logon records (logon id, authorized agent,
 * logon MD5, user name, active dates and flag), with a form, a lookup search and a paged grid.
 * OnInit must run first: it reads per-request state from an XStatus store, resolves the logon id
 * and language from a live block, and creates one StreamContext shared by every helper. It then
 * builds the fixed fields, dynamic fields from ZZCDF rows, permission-gated captions and the grid,
 * and adds them all to a Window. setValue copies control text into the entity and getValue copies
 * it back to the controls and the shared panels. Render then builds the toolbar, writes view state
 * back to the store, filters the grid and renders the window.
 */
using System;
using System.IO;
using System.Web.UI;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Holds the controls, entity and helpers for one request; fields are filled by OnInit and read
    /// by setValue, getValue and Render.
    /// </summary>
    public class UID02154AV
    {
        /// <summary>
        /// Passed as the source tag on every ZZTrace call in this class.
        /// </summary>
        private const string ZFILE_NAME = "UID02154AV";
        /// <summary>
        /// Copied into the grid panel's ZZMUKI_EDITION in OnInit.
        /// </summary>
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// Null until OnInit creates it; collects the fixed, dynamic, permission-gated and hidden
        /// items before it is handed to oWindow.
        /// </summary>
        private XForm oWebForm;
        /// <summary>
        /// The instance created here is replaced in OnInit by the panels from dbTab. getValue
        /// writes into it and Render reads from it, and ZZPanels lets a caller swap it.
        /// </summary>
        private WebPanels objWebPanels = new WebPanels();
        /// <summary>
        /// Created once in OnInit from DbName and handed to the converter, permissions, dbTab,
        /// window, settings, lookup, depends, toolbars and grid, so all of them share one context.
        /// Null before OnInit.
        /// </summary>
        private StreamContext Trans;

        // Integrate with Key Specifica
        private XEventArgs objXEventArgs                   = new XEventArgs();

        /// <summary>
        /// Keyed string store bound to the HttpContext in OnInit; OnInit reads the event and view
        /// values from it, setValue checks its IsPostBack entry, and Render writes the view codes
        /// back and passes it to the window.
        /// </summary>
        private XStatus _STATUS_DATA                       = new XStatus();

        /// <summary>
        /// Its Text is the search text, exposed as ZZLookup; Render filters the grid only when this
        /// and the option text are both non-empty.
        /// </summary>
        private WebLookup _WebLookup                       = new WebLookup();
        /// <summary>
        /// Its entries are the searchable columns and its Text, exposed as ZZWebOption, is the
        /// chosen column or column list.
        /// </summary>
        private WebOption _WebOption                       = new WebOption();

        /// <summary>
        /// Receives the panels, lookup, form, grid panel and toolbar, and its Render writes the
        /// whole page.
        /// </summary>
        private Window    oWindow                          = new Window();
        /// <summary>
        /// Replaced in Render by the dbToolbar output before it is added to the window.
        /// </summary>
        private WebBTNS   objWebBTNS                       = new WebBTNS();

        /// <summary>
        /// The grid, configured in OnInit with the query code and a page size of 15, then filtered
        /// and processed in Render.
        /// </summary>
        private WebCellsPanel   _WebCellsPanel             = new WebCellsPanel();

        /// <summary>
        /// Its AccessRight result decides whether the security and audit captions are added to the
        /// form.
        /// </summary>
        private ZZDocsPermission _DocsPermission           = new ZZDocsPermission();

        //xdata_0010_var.useq.get is "START"

        Ixlelin.Framework.UI.WebTextBox objZNAGENTM_LOGON_ID = new Ixlelin.Framework.UI.WebTextBox();
        /// <summary>
        /// Attached as the logon id box's Browser in OnInit, bound to the BXD20018A code.
        /// </summary>
        Ixlelin.Framework.UI.WebBrowser objZNAGENTM_LOGON_IDBrw = new Ixlelin.Framework.UI.WebBrowser();
        Ixlelin.Framework.UI.WebTextBox objZNAGENTM_AUTHORIZED_AGENT = new Ixlelin.Framework.UI.WebTextBox();
        Ixlelin.Framework.UI.WebTextBox objZNAGENTM_LOGON_MD5 = new Ixlelin.Framework.UI.WebTextBox();
        Ixlelin.Framework.UI.WebTextBox objZNAGENTM_USER_NAME01 = new Ixlelin.Framework.UI.WebTextBox();
        Ixlelin.Framework.UI.WebDateBox objZNAGENTM_ACTIVE_FM = new Ixlelin.Framework.UI.WebDateBox();
        Ixlelin.Framework.UI.WebDateBox objZNAGENTM_ACTIVE_TO = new Ixlelin.Framework.UI.WebDateBox();
        Ixlelin.Framework.UI.WebCheckBox objZNAGENTM_ACTIVE_BIT = new Ixlelin.Framework.UI.WebCheckBox();

        /// <summary>
        /// These captions are filled in getValue, but OnInit adds them to the form only when the
        /// permission check passes.
        /// </summary>
        Ixlelin.Framework.UI.WebCaption objZNAGENTM_USECURITY_CODE1 = new Ixlelin.Framework.UI.WebCaption();
        Ixlelin.Framework.UI.WebCaption objZNAGENTM_USECURITY_CODE2 = new Ixlelin.Framework.UI.WebCaption();
        Ixlelin.Framework.UI.WebCaption objZNAGENTM_USECURITY_CODE3 = new Ixlelin.Framework.UI.WebCaption();
        Ixlelin.Framework.UI.WebCaption objZNAGENTM_USECURITY_CODE4 = new Ixlelin.Framework.UI.WebCaption();
        Ixlelin.Framework.UI.WebCaption objZNAGENTM_USECURITY_CODE5 = new Ixlelin.Framework.UI.WebCaption();
        Ixlelin.Framework.UI.WebCaption objZNAGENTM_USECURITY_CODE6 = new Ixlelin.Framework.UI.WebCaption();
        Ixlelin.Framework.UI.WebCaption objZNAGENTM_UZADD_DATE = new Ixlelin.Framework.UI.WebCaption();
        Ixlelin.Framework.UI.WebCaption objZNAGENTM_UZADD_USER = new Ixlelin.Framework.UI.WebCaption();
        Ixlelin.Framework.UI.WebCaption objZNAGENTM_UZCHG_DATE = new Ixlelin.Framework.UI.WebCaption();
        Ixlelin.Framework.UI.WebCaption objZNAGENTM_UZCHG_USER = new Ixlelin.Framework.UI.WebCaption();

        Ixlelin.Framework.UI.WebCaption objZNAGENTM_USECURITY_RIGHT = new Ixlelin.Framework.UI.WebCaption();
        Ixlelin.Framework.UI.WebCaption objZNAGENTM_USTAGE_CODE = new Ixlelin.Framework.UI.WebCaption();
        /// <summary>
        /// Added as a hidden item in OnInit; no value is assigned to it in this class.
        /// </summary>
        Ixlelin.Framework.UI.WebHideBox objDATA_VFS_UXDIR_CODE = new Ixlelin.Framework.UI.WebHideBox();
        /// <summary>
        /// Its Text is fixed to the screen code in OnInit, and it is added to the form whatever the
        /// permission check returns.
        /// </summary>
        Ixlelin.Framework.UI.WebCaption objZNAGENTM_XUID_CODE = new Ixlelin.Framework.UI.WebCaption();

        /// <summary>
        /// Collects each dynamic control built from ZZCDF rows in OnInit, in the same order they
        /// are added to the form.
        /// </summary>
        private List<AComponent> _ZZCDFElect = new List<AComponent>();

        //xdata_0010_var.useq.get is "END"

        //*** ZZEVE_XGET_0016 ***
        public List<LogisticException> Exceptions = new List<LogisticException>();

        /// <summary>
        /// Does nothing; the field initializers create the controls, and OnInit must run before
        /// Render, which relies on Trans, the panels and the grid set up there.
        /// </summary>
        public UID02154AV()
        {
        }

        private string _ATVT_CODE                          = "";
        /// <summary>
        /// Key for captions, panels, permissions, toolbars and the grid; OnInit assigns the same
        /// value again.
        /// </summary>
        private string UID_CODE                            = "UID02154A";
        private string _DbName                             = "";
        /// <summary>
        /// Exposed only through DATA_STATUS_CODE; the toolbars in Render read the entity's
        /// DATA_STATUS_CODE instead.
        /// </summary>
        private string _DATA_STATUS_CODE                   = "NONE";
        private string _LOGON_LANG                         = "";

        /// <summary>
        /// Key into XLiveManagement, taken from the status store in OnInit and also given to the
        /// converter and the window.
        /// </summary>
        private string _ZZLiveBlock                        = "";
        private string _ZZEventOpts                        = "";
        private string _ZZVIEW_STATUS_CODE                 = "";
        private string _ZZVIEW_STAGEU_CODE                 = "";
        private string _ZZEventStatus                      = "";
        private string _ZZEventStage                       = "";
        private string _ZZEventArgs                        = "";

        //*** ZZEVE_XGET_0050 ***
        //*** ZZEVE_XGET_0051 ***

        private string _ZZLOGON_ID = "";

        /// <summary>
        /// All control-to-entity conversions in setValue and getValue go through it; OnInit gives
        /// it the live block and Trans.
        /// </summary>
        private XConvert _Convert                          = new XConvert();
        private ZZCaptions _Captions                       = new ZZCaptions();

        /// <summary>
        /// The record being shown or edited; Render also reads its PK_DATA and DATA_STATUS_CODE.
        /// The Entity property can replace it.
        /// </summary>
        private UID02154AE _UID02154AEntity                = new UID02154AE();

        //xdata_0010_var.define.get is "START"

        public void setValue()
        {
            //*** Assign Value ***

            #region Assign Value

            _UID02154AEntity.LOGON_ID = _Convert.ToString(objZNAGENTM_LOGON_ID.Text);
            // On a first request, when IsPostBack is empty, a non-empty lnk_ request value
            // overrides the box text. For example, IsPostBack "" with lnk_ZNAGENTM_LOGON_ID "A01"
            // gives LOGON_ID "A01" whatever the box holds; on a postback the box text is kept.
            if (_STATUS_DATA["IsPostBack"] == "")
            {
                if (ZZGeneral.XRequest("lnk_ZNAGENTM_LOGON_ID") != "")
                {
                    _UID02154AEntity.LOGON_ID = ZZGeneral.XRequest("lnk_ZNAGENTM_LOGON_ID");
                }
            }

            _UID02154AEntity.AUTHORIZED_AGENT = _Convert.ToString(objZNAGENTM_AUTHORIZED_AGENT.Text);
            // Same first-request override as for LOGON_ID, read from
            // lnk_ZNAGENTM_AUTHORIZED_AGENT.
            if (_STATUS_DATA["IsPostBack"] == "")
            {
                if (ZZGeneral.XRequest("lnk_ZNAGENTM_AUTHORIZED_AGENT") != "")
                {
                    _UID02154AEntity.AUTHORIZED_AGENT = ZZGeneral.XRequest("lnk_ZNAGENTM_AUTHORIZED_AGENT");
                }
            }

            // The remaining fields come only from their controls, with no request override.
            _UID02154AEntity.LOGON_MD5 = _Convert.ToString(objZNAGENTM_LOGON_MD5.Text);
            _UID02154AEntity.USER_NAME01 = _Convert.ToString(objZNAGENTM_USER_NAME01.Text);
            // The date and flag fields are parsed from control text by _Convert, so their result
            // for empty or malformed text is whatever XConvert returns.
            _UID02154AEntity.ACTIVE_FM = _Convert.ToDateTime(objZNAGENTM_ACTIVE_FM.Text);
            _UID02154AEntity.ACTIVE_TO = _Convert.ToDateTime(objZNAGENTM_ACTIVE_TO.Text);
            _UID02154AEntity.ACTIVE_BIT = _Convert.ToBoolean(objZNAGENTM_ACTIVE_BIT.Text);

            #endregion
        }

        /// <summary>
        /// Mirrors setValue in the other direction, and also publishes the two key values into the
        /// shared panel store.
        /// </summary>
        public void getValue()
        {
            //*** Value Clause ***
            objWebPanels[UID_CODE, "XLOGON_ID"] = _Convert.ToString(_UID02154AEntity.LOGON_ID);
            // Stored under this screen's code with X-prefixed names; Render reads XLOGON_ID from
            // the same store, but under the UID02210A code, to filter the grid.
            objWebPanels[UID_CODE, "XAUTHORIZED_AGENT"] = _Convert.ToString(_UID02154AEntity.AUTHORIZED_AGENT);

            #region Value Clause

            // Each editable control gets the entity value back as text through _Convert, including
            // the dates and the flag.
            objZNAGENTM_LOGON_ID.Text = _Convert.ToString(_UID02154AEntity.LOGON_ID);
            objZNAGENTM_AUTHORIZED_AGENT.Text = _Convert.ToString(_UID02154AEntity.AUTHORIZED_AGENT);
            objZNAGENTM_LOGON_MD5.Text = _Convert.ToString(_UID02154AEntity.LOGON_MD5);
            objZNAGENTM_USER_NAME01.Text = _Convert.ToString(_UID02154AEntity.USER_NAME01);
            objZNAGENTM_ACTIVE_FM.Text = _Convert.ToString(_UID02154AEntity.ACTIVE_FM);
            objZNAGENTM_ACTIVE_TO.Text = _Convert.ToString(_UID02154AEntity.ACTIVE_TO);
            objZNAGENTM_ACTIVE_BIT.Text = _Convert.ToString(_UID02154AEntity.ACTIVE_BIT);

            // The security captions take the entity strings directly, without _Convert;
            // USECURITY_RIGHT goes through ToString.
            objZNAGENTM_USECURITY_CODE1.Text = _UID02154AEntity.USECURITY_CODE1;
            objZNAGENTM_USECURITY_CODE2.Text = _UID02154AEntity.USECURITY_CODE2;
            objZNAGENTM_USECURITY_CODE3.Text = _UID02154AEntity.USECURITY_CODE3;
            objZNAGENTM_USECURITY_CODE4.Text = _UID02154AEntity.USECURITY_CODE4;
            objZNAGENTM_USECURITY_CODE5.Text = _UID02154AEntity.USECURITY_CODE5;
            objZNAGENTM_USECURITY_CODE6.Text = _UID02154AEntity.USECURITY_CODE6;
            objZNAGENTM_USECURITY_RIGHT.Text = _UID02154AEntity.USECURITY_RIGHT.ToString();

            // Audit captions for when a record was added and changed, and by whom.
            objZNAGENTM_UZADD_DATE.Text = _UID02154AEntity.UZADD_DATE;
            objZNAGENTM_UZADD_USER.Text = _UID02154AEntity.UZADD_USER;
            objZNAGENTM_UZCHG_DATE.Text = _UID02154AEntity.UZCHG_DATE;
            objZNAGENTM_UZCHG_USER.Text = _UID02154AEntity.UZCHG_USER;

            #endregion
        }

        //*** ZZEVE_XGET_0065 ***
        //*** ZZEVE_XGET_0080 ***

        //xdata_0010_var.define.get is "END"

        public void OnInit(System.Web.HttpContext objHttpContext)
        {
            //xdata_0010_var.onInit_begin.get is "START"

            //*** Integrate Key Specifica ***

            UID_CODE                                       = "UID02154A";
            // DbName must be set first, because the StreamContext, live management, captions, form
            // and grid all take it from here.
            DbName                                         = ZZGeneral.DbName();

            // The store must be bound to the context before the reads below; the two codes written
            // next identify this screen and its query to later steps.
            _STATUS_DATA.OnInit(objHttpContext);
            _STATUS_DATA["ZZXUID_CODE"]                    = UID_CODE;
            _STATUS_DATA["ZZUSQL_CODE"]                    = "QID02154A";

            // Loads event and view state saved by an earlier Render, so view status and stage
            // carry over between requests.
            ZZEventOpts                                    = _STATUS_DATA["ZZEventOpts"];
            ZZLiveBlock                                    = _STATUS_DATA["ZZLiveBlock"];
            LOGON_LANG                                     = _STATUS_DATA["LOGON_LANG"];
            ZZEventStatus                                  = _STATUS_DATA["ZZEventStatus"];
            ZZEventStage                                   = _STATUS_DATA["ZZEventStage"];
            ZZEventArgs                                    = _STATUS_DATA["ZZEventArgs"];
            ZZVIEW_STATUS_CODE                             = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
            ZZVIEW_STAGEU_CODE                             = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];

            // The single context shared by all helpers configured below.
            Trans                                          = new StreamContext(DbName);
            //*** ZZEVE_XGET_0015 ***

            ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);
            // Shared instance from getInstance. DbName is set before it is indexed by the live
            // block to read the logon id; the language comes from the status store when it is
            // non-empty, otherwise from the live block.
            XLiveManagement objXLiveManagement = XLiveManagement.getInstance();
            objXLiveManagement.DbName                      = DbName;
            ZZLOGON_ID                                     = objXLiveManagement[ZZLiveBlock].getValue("LOGON_ID");
            if (LOGON_LANG == "")
            {
                LOGON_LANG                                 = objXLiveManagement[ZZLiveBlock].getValue("LOGON_LANG");
            }

            // The converter needs the live block and context before setValue or getValue use it.
            _Convert.ZZLiveBlock                           = ZZLiveBlock;
            _Convert.Trans                                 = Trans;
            // Replaces the instance from the field initializer; LoadCaption, a few lines down,
            // runs before any Caption call in this method.
            _Captions                                      = new ZZCaptions();
            _Captions.DbName                               = DbName;
            _DocsPermission.Trans  = Trans;

            // Creates the panel set for this screen code; it replaces objWebPanels and is added to
            // the window.
            dbTab oDbTab                                   = new dbTab();
            oDbTab.UID_CODE                                = UID_CODE;
            oDbTab.Trans                                   = Trans;
            oDbTab.Create();
            objWebPanels                                   = oDbTab.Panels;

            oWindow.AddPanels(objWebPanels);
            oWindow.Trans                                  = Trans;
            oWindow.ZZLiveBlock                            = ZZLiveBlock;
            oWindow.LOGON_LANG                             = LOGON_LANG;

            // Read once below to decide whether the any-column search entry is offered.
            ZZSetting objZZSetting = new ZZSetting();
            objZZSetting.Trans     = Trans;
            //*** ZZEVE_XGET_0017 ***
            //*** ZZEVE_XGET_0018 ***

            //*** ZZEVE_XGET_0020 ***

            _Captions.LoadCaption();

            //*** Look Up ***

            #region Look Up

            _WebOption.Name = "Txt_Quick_Field";
            // Defaults for the search option list, which the any-column branch below partly
            // overrides.
            _WebOption.STATUS_CODE = "VIEW";
            _WebOption.VIEW_STATUS_CODE = "VIEW";

            // When the setting is true, an any-column entry is added first and STATUS_CODE and
            // VIEW_STAGEU_CODE become HIDDEN, replacing the VIEW set above.
            Boolean bLookupAnyColumn = objZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
            if (bLookupAnyColumn)
            {
                _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
                _WebOption.STATUS_CODE = "HIDDEN";
                _WebOption.VIEW_STAGEU_CODE    = "HIDDEN";
            }

            // Column entries use table.column names, the same four that Render joins into the list
            // for an any-column search.
            _WebOption.Add("ZNAGENTM.LOGON_ID", _Captions.Caption(UID_CODE, "lbl_LOGON_ID"));
            _WebOption.Add("ZNAGENTM.AUTHORIZED_AGENT", _Captions.Caption(UID_CODE, "lbl_AUTHORIZED_AGENT"));
            _WebOption.Add("ZNAGENTM.LOGON_MD5", _Captions.Caption(UID_CODE, "lbl_LOGON_MD5"));
            _WebOption.Add("ZNAGENTM.USER_NAME01", _Captions.Caption(UID_CODE, "lbl_USER_NAME01"));

            // Binds the search to the QDD02154A query and its option list, then registers it with
            // the window.
            _WebLookup.UGET_CODE = "QDD02154A";
            _WebLookup.Trans = Trans;
            _WebLookup.DbName = DbName;
            _WebLookup.XWebOption = _WebOption;
            oWindow.AddLookUp(_WebLookup);

            #endregion
            //xdata_0010_layout.oxform.01.get is "START"

            XOption oXOption = new XOption();
            oXOption.UID_CODE                              = UID_CODE;
            oXOption.Trans                                 = Trans;

            // Processed after all items are added, and its Depends are attached to the form.
            XDepend oDepend = new XDepend();
            oDepend.UID_CODE                               = UID_CODE;
            oDepend.Trans                                  = Trans;

            // Source of the dynamic field definitions; its Process call fills ZZCDFS before the
            // loop.
            ZZCDF objuRow = new ZZCDF();
            objuRow.UID_CODE = UID_CODE;
            objuRow.Trans = Trans;

            // The form that every item below is added to, tied to this screen code and database.
            oWebForm = new XForm();
            oWebForm.UID_CODE                              = UID_CODE;
            oWebForm.DbName                                = DbName;

            //*** Display Items ***

            #region Display Items

            objZNAGENTM_LOGON_ID.Name = "Txt_ZNAGENTM_LOGON_ID";
            // Cleared here, then replaced by the RefreshData script once the browser is attached.
            objZNAGENTM_LOGON_ID.OnBlurEvents = "";
            // Index orders the items: 102000, 103000, 104000 and so on. The hidden box at 102002
            // sits between logon id and agent, and dynamic fields fall wherever their ORDINAL
            // lands.
            objZNAGENTM_LOGON_ID.Length = 20;
            objZNAGENTM_LOGON_ID.Height = 0;
            objZNAGENTM_LOGON_ID.Decimal_Point = 0;
            // STATUS_CODE values are comma-separated status lists: empty here, ADDNEW for the
            // agent, ADDNEW,UPDATE for the other fields.
            objZNAGENTM_LOGON_ID.STATUS_CODE = "";
            objZNAGENTM_LOGON_ID.Compulsory = true;
            objZNAGENTM_LOGON_ID.Caption = _Captions.Caption(UID_CODE, "lbl_LOGON_ID");
            objZNAGENTM_LOGON_ID.COLSPAN = 1;
            objZNAGENTM_LOGON_ID.ROWSPAN = 1;
            objZNAGENTM_LOGON_ID.Index = 102000;
            objZNAGENTM_LOGON_ID.NEW_LINE = true;
            objZNAGENTM_LOGON_ID.NEW_CELL = true;
            objZNAGENTM_LOGON_ID.LINE_REVEAL = false;

            oWebForm.AddObject(objZNAGENTM_LOGON_ID);

            // The browser uses the BXD20018A code and the ZNUSERTM.LOGON_ID field, a different
            // table from the one this form edits.
            objZNAGENTM_LOGON_ID.Browser = objZNAGENTM_LOGON_IDBrw;
            objZNAGENTM_LOGON_IDBrw.UGET_CODE = "BXD20018A";
            objZNAGENTM_LOGON_IDBrw.Data_Viewer = "";
            objZNAGENTM_LOGON_IDBrw.ACTIVE_FIELD = "ZNUSERTM.LOGON_ID";

            // On blur, the browser code and this box's name are passed to the page's RefreshData
            // script.
            objZNAGENTM_LOGON_ID.OnBlurEvents = "RefreshData('BXD20018A','XREF','Txt_ZNAGENTM_LOGON_ID');";
            objZNAGENTM_LOGON_ID.UGET_CODE = "BXD20018A";

            objZNAGENTM_AUTHORIZED_AGENT.Name = "Txt_ZNAGENTM_AUTHORIZED_AGENT";
            objZNAGENTM_AUTHORIZED_AGENT.OnBlurEvents = "";
            objZNAGENTM_AUTHORIZED_AGENT.Length = 20;
            objZNAGENTM_AUTHORIZED_AGENT.Height = 0;
            objZNAGENTM_AUTHORIZED_AGENT.Decimal_Point = 0;
            objZNAGENTM_AUTHORIZED_AGENT.STATUS_CODE = "ADDNEW";
            objZNAGENTM_AUTHORIZED_AGENT.Compulsory = false;
            objZNAGENTM_AUTHORIZED_AGENT.Caption = _Captions.Caption(UID_CODE, "lbl_AUTHORIZED_AGENT");
            objZNAGENTM_AUTHORIZED_AGENT.COLSPAN = 1;
            objZNAGENTM_AUTHORIZED_AGENT.ROWSPAN = 1;
            objZNAGENTM_AUTHORIZED_AGENT.Index = 103000;
            objZNAGENTM_AUTHORIZED_AGENT.NEW_LINE = true;
            objZNAGENTM_AUTHORIZED_AGENT.NEW_CELL = true;
            objZNAGENTM_AUTHORIZED_AGENT.LINE_REVEAL = false;

            oWebForm.AddObject(objZNAGENTM_AUTHORIZED_AGENT);

            objZNAGENTM_LOGON_MD5.Name = "Txt_ZNAGENTM_LOGON_MD5";
            objZNAGENTM_LOGON_MD5.OnBlurEvents = "";
            // MD5 and name boxes are 40 long and span 4 columns, where the other fields use 20 or
            // 0 and span 1.
            objZNAGENTM_LOGON_MD5.Length = 40;
            objZNAGENTM_LOGON_MD5.Height = 0;
            objZNAGENTM_LOGON_MD5.Decimal_Point = 0;
            objZNAGENTM_LOGON_MD5.STATUS_CODE = "ADDNEW,UPDATE";
            objZNAGENTM_LOGON_MD5.Compulsory = true;
            objZNAGENTM_LOGON_MD5.Caption = _Captions.Caption(UID_CODE, "lbl_LOGON_MD5");
            objZNAGENTM_LOGON_MD5.COLSPAN = 4;
            objZNAGENTM_LOGON_MD5.ROWSPAN = 1;
            objZNAGENTM_LOGON_MD5.Index = 104000;
            objZNAGENTM_LOGON_MD5.NEW_LINE = true;
            objZNAGENTM_LOGON_MD5.NEW_CELL = true;
            objZNAGENTM_LOGON_MD5.LINE_REVEAL = false;

            oWebForm.AddObject(objZNAGENTM_LOGON_MD5);

            objZNAGENTM_USER_NAME01.Name = "Txt_ZNAGENTM_USER_NAME01";
            objZNAGENTM_USER_NAME01.OnBlurEvents = "";
            objZNAGENTM_USER_NAME01.Length = 40;
            objZNAGENTM_USER_NAME01.Height = 0;
            objZNAGENTM_USER_NAME01.Decimal_Point = 0;
            objZNAGENTM_USER_NAME01.STATUS_CODE = "ADDNEW,UPDATE";
            objZNAGENTM_USER_NAME01.Compulsory = true;
            objZNAGENTM_USER_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_USER_NAME01");
            objZNAGENTM_USER_NAME01.COLSPAN = 4;
            objZNAGENTM_USER_NAME01.ROWSPAN = 1;
            objZNAGENTM_USER_NAME01.Index = 105000;
            objZNAGENTM_USER_NAME01.NEW_LINE = true;
            objZNAGENTM_USER_NAME01.NEW_CELL = true;
            objZNAGENTM_USER_NAME01.LINE_REVEAL = false;

            oWebForm.AddObject(objZNAGENTM_USER_NAME01);

            objZNAGENTM_ACTIVE_FM.Name = "Txt_ZNAGENTM_ACTIVE_FM";
            objZNAGENTM_ACTIVE_FM.OnBlurEvents = "";
            objZNAGENTM_ACTIVE_FM.Length = 0;
            objZNAGENTM_ACTIVE_FM.Height = 0;
            objZNAGENTM_ACTIVE_FM.Decimal_Point = 0;
            objZNAGENTM_ACTIVE_FM.STATUS_CODE = "ADDNEW,UPDATE";
            objZNAGENTM_ACTIVE_FM.Compulsory = true;
            objZNAGENTM_ACTIVE_FM.Caption = _Captions.Caption(UID_CODE, "lbl_ACTIVE_FM");
            objZNAGENTM_ACTIVE_FM.COLSPAN = 1;
            objZNAGENTM_ACTIVE_FM.ROWSPAN = 1;
            objZNAGENTM_ACTIVE_FM.Index = 109000;
            objZNAGENTM_ACTIVE_FM.NEW_LINE = true;
            objZNAGENTM_ACTIVE_FM.NEW_CELL = true;
            objZNAGENTM_ACTIVE_FM.LINE_REVEAL = false;
            // The date title caption is looked up without the screen code, unlike the field
            // captions.
            objZNAGENTM_ACTIVE_FM.Title = _Captions.Caption("lbl_Date_Column_Title");

            oWebForm.AddObject(objZNAGENTM_ACTIVE_FM);

            objZNAGENTM_ACTIVE_TO.Name = "Txt_ZNAGENTM_ACTIVE_TO";
            objZNAGENTM_ACTIVE_TO.OnBlurEvents = "";
            objZNAGENTM_ACTIVE_TO.Length = 0;
            objZNAGENTM_ACTIVE_TO.Height = 0;
            objZNAGENTM_ACTIVE_TO.Decimal_Point = 0;
            objZNAGENTM_ACTIVE_TO.STATUS_CODE = "ADDNEW,UPDATE";
            objZNAGENTM_ACTIVE_TO.Compulsory = true;
            objZNAGENTM_ACTIVE_TO.Caption = _Captions.Caption(UID_CODE, "lbl_ACTIVE_TO");
            objZNAGENTM_ACTIVE_TO.COLSPAN = 1;
            objZNAGENTM_ACTIVE_TO.ROWSPAN = 1;
            objZNAGENTM_ACTIVE_TO.Index = 110000;
            // NEW_LINE false keeps ACTIVE_TO on the same row as ACTIVE_FM.
            objZNAGENTM_ACTIVE_TO.NEW_LINE = false;
            objZNAGENTM_ACTIVE_TO.NEW_CELL = true;
            objZNAGENTM_ACTIVE_TO.LINE_REVEAL = false;
            objZNAGENTM_ACTIVE_TO.Title = _Captions.Caption("lbl_Date_Column_Title");

            oWebForm.AddObject(objZNAGENTM_ACTIVE_TO);

            objZNAGENTM_ACTIVE_BIT.Name = "Txt_ZNAGENTM_ACTIVE_BIT";
            objZNAGENTM_ACTIVE_BIT.OnBlurEvents = "";
            objZNAGENTM_ACTIVE_BIT.Length = 0;
            objZNAGENTM_ACTIVE_BIT.Height = 0;
            objZNAGENTM_ACTIVE_BIT.Decimal_Point = 0;
            objZNAGENTM_ACTIVE_BIT.STATUS_CODE = "ADDNEW,UPDATE";
            objZNAGENTM_ACTIVE_BIT.Compulsory = true;
            objZNAGENTM_ACTIVE_BIT.Caption = _Captions.Caption(UID_CODE, "lbl_ACTIVE_BIT");
            objZNAGENTM_ACTIVE_BIT.COLSPAN = 1;
            objZNAGENTM_ACTIVE_BIT.ROWSPAN = 1;
            objZNAGENTM_ACTIVE_BIT.Index = 111000;
            objZNAGENTM_ACTIVE_BIT.NEW_LINE = true;
            objZNAGENTM_ACTIVE_BIT.NEW_CELL = true;
            objZNAGENTM_ACTIVE_BIT.LINE_REVEAL = false;

            oWebForm.AddObject(objZNAGENTM_ACTIVE_BIT);

            #endregion
            //*** Dynamic Items ***

            #region Dynamic Items
            objuRow.Process();

            // Holds the current dynamic control; its concrete type is chosen per row.
            AComponent oElect;
            // CDF_TP_CODE chooses the control: "D" gives a date box, "L" a checkbox, "N" a float
            // box, and any other value a text box. CDF_CODE "X1" gives the name "Txt_CDF_X1".
            foreach (VContexts theRow in objuRow.ZZCDFS)
            {
                if (theRow.getValue("CDF_TP_CODE") == "D")
                {
                    oElect = new WebDateBox();
                }
                else if (theRow.getValue("CDF_TP_CODE") == "L")
                {
                    oElect = new WebCheckBox();
                }
                else if (theRow.getValue("CDF_TP_CODE") == "N")
                {
                    oElect = new WebFloatBox();
                }
                else
                {
                    oElect = new WebTextBox();
                }
                oElect.Name = "Txt_CDF_" + theRow.getValue("CDF_CODE");
                oElect.Length = theRow.getInteger("CDF_LENGTH");
                // Dynamic items use Height 1, the fixed items 0.
                oElect.Height = 1;
                oElect.Decimal_Point = theRow.getInteger("DECIMAL_POINT");
                oElect.STATUS_CODE = theRow.getValue("STATUS_CODE");
                // A nullable column is optional; a non-nullable one is compulsory.
                oElect.Compulsory = (!theRow.getBoolean("COLUMN_NULLABLE"));
                // A row with a LABEL_ID gets a translated caption; otherwise its CDF_NAME01 text
                // is used as is.
                if (theRow.getValue("LABEL_ID") != "")
                {
                    oElect.Caption = _Captions.Caption(UID_CODE, theRow.getValue("LABEL_ID"));
                }
                else
                {
                    oElect.Caption = theRow.getValue("CDF_NAME01");
                }
                oElect.COLSPAN = 1;
                oElect.ROWSPAN = 1;
                // ORDINAL from the row places the item among the fixed Index values.
                oElect.Index = theRow.getInteger("ORDINAL");
                oElect.NEW_LINE = true;
                oElect.NEW_CELL = true;
                oElect.LINE_REVEAL = false;
                // Kept in the list and added to the form, so both hold the same instances.
                _ZZCDFElect.Add(oElect);

                oWebForm.AddObject(oElect);
            }
            #endregion
            //*** Authorization Area ***

            #region Authorization Area

            if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
            {
                // NEW_LINE on every other caption pairs them in rows: codes 1 and 2, 3 and 4, 5
                // and 6, right and stage, add date and user, change date and user. They are added
                // with AuthObject rather than AddObject.
                objZNAGENTM_USECURITY_CODE1.NEW_LINE = true;
                objZNAGENTM_USECURITY_CODE1.Name = "Txt_ZNAGENTM_USECURITY_CODE1";
                objZNAGENTM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
                oWebForm.AuthObject(objZNAGENTM_USECURITY_CODE1);

                objZNAGENTM_USECURITY_CODE2.Name = "Txt_ZNAGENTM_USECURITY_CODE2";
                objZNAGENTM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
                oWebForm.AuthObject(objZNAGENTM_USECURITY_CODE2);

                objZNAGENTM_USECURITY_CODE3.NEW_LINE = true;
                objZNAGENTM_USECURITY_CODE3.Name = "Txt_ZNAGENTM_USECURITY_CODE3";
                objZNAGENTM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
                oWebForm.AuthObject(objZNAGENTM_USECURITY_CODE3);

                objZNAGENTM_USECURITY_CODE4.Name = "Txt_ZNAGENTM_USECURITY_CODE4";
                objZNAGENTM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
                oWebForm.AuthObject(objZNAGENTM_USECURITY_CODE4);

                objZNAGENTM_USECURITY_CODE5.NEW_LINE = true;
                objZNAGENTM_USECURITY_CODE5.Name = "Txt_ZNAGENTM_USECURITY_CODE5";
                objZNAGENTM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
                oWebForm.AuthObject(objZNAGENTM_USECURITY_CODE5);

                objZNAGENTM_USECURITY_CODE6.Name = "Txt_ZNAGENTM_USECURITY_CODE6";
                objZNAGENTM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
                oWebForm.AuthObject(objZNAGENTM_USECURITY_CODE6);

                objZNAGENTM_USECURITY_RIGHT.NEW_LINE = true;
                objZNAGENTM_USECURITY_RIGHT.Name = "Txt_ZNAGENTM_USECURITY_RIGHT";
                objZNAGENTM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
                oWebForm.AuthObject(objZNAGENTM_USECURITY_RIGHT);

                // The stage caption's Text is set in Render from the view stage code.
                objZNAGENTM_USTAGE_CODE.NEW_LINE = false;
                objZNAGENTM_USTAGE_CODE.Name = "Txt_ZNAGENTM_USTAGE_CODE";
                objZNAGENTM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
                oWebForm.AuthObject(objZNAGENTM_USTAGE_CODE);

                objZNAGENTM_UZADD_DATE.NEW_LINE = true;
                objZNAGENTM_UZADD_DATE.Name = "Txt_ZNAGENTM_UZADD_DATE";
                objZNAGENTM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
                oWebForm.AuthObject(objZNAGENTM_UZADD_DATE);

                objZNAGENTM_UZADD_USER.Name = "Txt_ZNAGENTM_UZADD_USER";
                objZNAGENTM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
                oWebForm.AuthObject(objZNAGENTM_UZADD_USER);

                objZNAGENTM_UZCHG_DATE.NEW_LINE = true;
                objZNAGENTM_UZCHG_DATE.Name = "Txt_ZNAGENTM_UZCHG_DATE";
                objZNAGENTM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
                oWebForm.AuthObject(objZNAGENTM_UZCHG_DATE);

                objZNAGENTM_UZCHG_USER.Name = "Txt_ZNAGENTM_UZCHG_USER";
                objZNAGENTM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
                oWebForm.AuthObject(objZNAGENTM_UZCHG_USER);

            }

            #endregion
            //*** Assign Hidden Items ***

            #region Assign Hidden Items

            objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
            // Hidden item with the 102002 index, so it sits just after the logon id field.
            objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
            objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
            objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
            objDATA_VFS_UXDIR_CODE.Index = 102002;
            objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
            oWebForm.AddObject(objDATA_VFS_UXDIR_CODE);

            // Added with AuthObject outside the permission block, so it is on the form for every
            // user.
            objZNAGENTM_XUID_CODE.NEW_LINE = true;
            objZNAGENTM_XUID_CODE.Name = "Txt_ZNAGENTM_XUID_CODE";
            objZNAGENTM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            objZNAGENTM_XUID_CODE.Text = "UID02154A";
            oWebForm.AuthObject(objZNAGENTM_XUID_CODE);
            _Captions.Caption(UID_CODE, "lbl_XUID_CODE");

            #endregion
            //*** ZZEVE_XGET_0150 ***
            oDepend.Process();

            // Dependencies are attached after every item is on the form.
            oWebForm.AddXDepend(oDepend.Depends);

            //xdata_0010_layout.oxform.01.get is "END"
            //xdata_002a_value.oxform.get is "START" 

            #region Assign Value
            //*** Assign Value ***
            //xdata_002a_value.oxform.get is "END" 

            //*** ZZEVE_XGET_0151 ***
            //*** ZZEVE_XGET_0152 ***
            //xdata_0010_layout_2.oxcells.01.get is "START"

            oWindow.AddWebForm(oWebForm);

            //xdata_0010_layout_2.oxcells.01.get is "END"

            _WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
            // The grid is configured before its own OnInit call; WxfLook_Up is set after that
            // call.
            _WebCellsPanel.Name = "Wxf";
            _WebCellsPanel.UID_CODE = UID_CODE;
            _WebCellsPanel.USQL_CODE = "QID02154A";
            _WebCellsPanel.STATUS_CODE = "VIEW";
            _WebCellsPanel.IsRender = true;
            _WebCellsPanel.DbName = DbName;
            _WebCellsPanel.PageSize = 15;
            _WebCellsPanel.OnInit(objHttpContext);
            _WebCellsPanel.WxfLook_Up = true;
            // USQL_CODE was set to a non-empty code above, so the grid is added unless its OnInit
            // cleared it.
            if (_WebCellsPanel.USQL_CODE != "")
            {
                oWindow.AddWxfPanel(_WebCellsPanel);
            }


            // Window OnInit runs last, after the panels, lookup, form and grid have all been
            // added.
            oWindow.DbName = DbName;
            oWindow.OnInit(objHttpContext);

            //*** ZZEVE_XGET_0013 ***
            //*** ZZEVE_XGET_0014 ***
            //xdata_0010_onInit_end.get is "START"
            //xdata_0010_onInit_end.get is "END"

            #endregion
        }

        /// <summary>
        /// Requires OnInit to have run. Builds the toolbar, saves view state, filters and processes
        /// the grid, then renders the window.
        /// </summary>
        public void Render(HtmlTextWriter objTextWriter)
        {
            //xdata_0010_var.define.get is "START"

            #region Set-up Authorized Items

            //*** Function And View Options ***

            objWebPanels.setValue(UID_CODE, "view_status", _WebCellsPanel.VIEW_STATUS);

            // The view stage is published to the panels under this screen's code.
            objWebPanels[UID_CODE, "stage"] = ZZVIEW_STAGEU_CODE;

            // Built from the BASIC set and the entity's data status; its XWebBTNS replaces
            // objWebBTNS and is the button set added to the window.
            dbToolbar objdbToolbar = new dbToolbar();
            objdbToolbar.BTNS_CODE = "BASIC;";
            objdbToolbar.UID_CODE = UID_CODE;
            objdbToolbar.Trans = Trans;
            objdbToolbar.DATA_STATUS_CODE = _UID02154AEntity.DATA_STATUS_CODE;
            objdbToolbar.Process();

            objWebBTNS = objdbToolbar.XWebBTNS;

            // Function and print button sets are processed with the same data status; only the
            // dbToolbar buttons are added to the window below.
            ZZBTNS objZZBTNS_Funs = new ZZBTNS();            
            objZZBTNS_Funs.BTNS_CODE = "UID02154A_FUNS;Basic_VFS";
            objZZBTNS_Funs.UID_CODE = UID_CODE;
            objZZBTNS_Funs.BTN_CLASS_CODE = "FUNS";
            objZZBTNS_Funs.Trans = Trans;
            objZZBTNS_Funs.DATA_STATUS_CODE = _UID02154AEntity.DATA_STATUS_CODE;
            objZZBTNS_Funs.Process();
            if (objZZBTNS_Funs.BTNS != null)
            {
            }

            ZZBTNS objZZBTNS = new ZZBTNS();
            objZZBTNS.BTNS_CODE = "ADVANCE;UID02154A";
            objZZBTNS.UID_CODE = UID_CODE;
            objZZBTNS.BTN_CLASS_CODE = "PRINT";
            objZZBTNS.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            objZZBTNS.Trans = Trans;
            objZZBTNS.DATA_STATUS_CODE = _UID02154AEntity.DATA_STATUS_CODE;
            objZZBTNS.Process();
            if (objZZBTNS.BTNS != null)
            {
            }


            // The toolbar is added before the window renders.
            oWindow.AddToolBar(objWebBTNS);

            #endregion
            //*** Set-up Items Controls Here ***

            objZNAGENTM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;

            //xdata_0010_var.define.get is "END"

            //*** ZZEVE_XGET_0103 ***
            //*** ZZEVE_XGET_0104 ***

            _STATUS_DATA["ZZVIEW_STATUS_CODE"]             = ZZVIEW_STATUS_CODE;
            // Written back so the next request's OnInit reads the same view status and stage.
            _STATUS_DATA["ZZVIEW_STAGEU_CODE"]             = ZZVIEW_STAGEU_CODE;

            // The window gets the same view codes as the grid below.
            oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;

            //xdata_0010_cells_prepare.get is "START"

            _WebCellsPanel.Trans = Trans;
            // The grid gets the shared context, view state, event arguments and the entity's
            // PK_DATA as its pointer.
            _WebCellsPanel.VIEW_STATUS_CODE                = ZZVIEW_STATUS_CODE;
            _WebCellsPanel.VIEW_STAGEU_CODE                = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.ZZEventArgs                     = ZZEventArgs;
            _WebCellsPanel.Pointer_Value                   = _UID02154AEntity.PK_DATA;

            if (_WebCellsPanel.USQL_CODE != "")
            {
                // The grid is limited to rows whose LOGON_ID equals XLOGON_ID stored under the
                // UID02210A code in the shared panels.
                _WebCellsPanel.AddSimpleWhereClause("ZNAGENTM", "LOGON_ID", objWebPanels["UID02210A", "XLOGON_ID"]);

                //Look Up
                if (_WebOption.Text != "" && _WebLookup.Text != "")
                {
                    // Builds
                    // ";ZNAGENTM.LOGON_ID;ZNAGENTM.AUTHORIZED_AGENT;ZNAGENTM.LOGON_MD5;ZNAGENTM.USER_NAME01",
                    // with a leading semicolon, for the any-column case.
                    string sXWhereClause = "";
                    sXWhereClause = sXWhereClause + ";" + "ZNAGENTM.LOGON_ID";
                    sXWhereClause = sXWhereClause + ";" + "ZNAGENTM.AUTHORIZED_AGENT";
                    sXWhereClause = sXWhereClause + ";" + "ZNAGENTM.LOGON_MD5";
                    sXWhereClause = sXWhereClause + ";" + "ZNAGENTM.USER_NAME01";

                    // The chosen option is logged at error level on every search.
                    ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
                    // Three cases: option text with a semicolon is passed as a column list in
                    // any-column mode, exactly ZZLOOKUP_ANY_COLUMN uses the list built above, and
                    // anything else is one column with an empty mode. For example,
                    // "ZNAGENTM.USER_NAME01" with search "abc" calls AddXWhereClause with "", that
                    // column and "abc".
                    if (_WebOption.Text.IndexOf(";") >= 0)
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
                    }
                    else if (_WebOption.Text== "ZZLOOKUP_ANY_COLUMN")
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", sXWhereClause, _WebLookup.Text);
                    }
                    else
                    {
                        _WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
                    }
                }
            }

            //*** ZZEVE_XGET_0105 ***

            _WebCellsPanel.Process();

            //xdata_0010_cells_prepare.get is "END"
            //*** ZZEVE_XGET_0107 ***

            //xdata_0010_render_begin.get is "START"
            //xdata_0010_render_begin.get is "END"

            oWindow.WindowsStatus = _STATUS_DATA;
            // Final window settings: the status store, screen code, empty template and shared
            // context. The Exceptions list is passed as the same instance, so entries added to it
            // before Render reach the window.
            oWindow.UID_CODE = "UID02154A";
            oWindow.Template = "";
            oWindow.Trans = Trans;
            oWindow.Exceptions = Exceptions;
            oWindow.Render(objTextWriter);

            //xdata_0010_render_end.get is "START"
            //xdata_0010_render_end.get is "END"
        }

        /// <summary>
        /// Setting a new entity changes what getValue and Render read, including PK_DATA and
        /// DATA_STATUS_CODE.
        /// </summary>
        public UID02154AE Entity
        {
            get { return _UID02154AEntity; }
            set { _UID02154AEntity = value; }
        }

        /// <summary>
        /// Passes straight through to the lookup control's Text, which Render uses as the search
        /// text.
        /// </summary>
        public String ZZLookup
        {
            get { return _WebLookup.Text; }
            set { _WebLookup.Text = value; }
        }

        /// <summary>
        /// Passes straight through to the option control's Text, which Render uses to choose the
        /// column or column list.
        /// </summary>
        public String ZZWebOption
        {
            get { return _WebOption.Text; }
            set { _WebOption.Text = value; }
        }

        /// <summary>
        /// Setting it before OnInit has no lasting effect, because OnInit replaces it with the
        /// dbTab panels.
        /// </summary>
        public WebPanels ZZPanels
        {
            get { return objWebPanels; }
            set { objWebPanels = value; }
        }

        /// <summary>
        /// OnInit overwrites any value set earlier with ZZGeneral.DbName().
        /// </summary>
        public String DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }

        public String ZZLiveBlock
        {
            get { return _ZZLiveBlock; }
            set { _ZZLiveBlock = value; }
        }


        /// <summary>
        /// Filled in OnInit from the live block and used as the user for the permission check.
        /// </summary>
        public String ZZLOGON_ID
        {
            get { return _ZZLOGON_ID; }
            set { _ZZLOGON_ID = value; }
        }
        public String ZZEventOpts
        {
            get { return _ZZEventOpts; }
            set { _ZZEventOpts = value; }
        }

        public String ZZVIEW_STATUS_CODE
        {
            get { return _ZZVIEW_STATUS_CODE; }
            set { _ZZVIEW_STATUS_CODE = value; }
        }

        public String ZZVIEW_STAGEU_CODE
        {
            get { return _ZZVIEW_STAGEU_CODE; }
            set { _ZZVIEW_STAGEU_CODE = value; }
        }

        public String ZZEventStatus
        {
            get { return _ZZEventStatus; }
            set { _ZZEventStatus = value; }
        }

        public String ZZEventStage
        {
            get { return _ZZEventStage; }
            set { _ZZEventStage = value; }
        }

        public String ZZEventArgs
        {
            get { return _ZZEventArgs; }
            set { _ZZEventArgs = value; }
        }

        public String LOGON_LANG
        {
            get { return _LOGON_LANG; }
            set { _LOGON_LANG = value; }
        }


        public String ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }

        /// <summary>
        /// Starts as "NONE"; the toolbars read the entity's DATA_STATUS_CODE, not this one.
        /// </summary>
        public String DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }
    }
}
