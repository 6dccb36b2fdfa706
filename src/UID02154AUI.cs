/*
 * Drives the UID02154A screen by moving data between its view, UID02154AV, and its model,
 * UID02154AM. OnInit copies the database name, event arguments, view status and logon id from the
 * view. Process opens a writable StreamContext on that database, hands it to the model and runs
 * base.Process, rolling back on any exception and closing the context in every case. Each handler
 * sends the view's entity to the model and, when the result has no exceptions (or, for retrieval,
 * is "Verified"), stores it in the view with the event status and stage, then passes the result's
 * exceptions to the view.
 */
using System;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;

//============================================
// This controls the behavior of this component.
//============================================

namespace Ixlelin.UserPanel
{

    public class UID02154AUI : BaseAction
    {
        /// <summary>
        /// Tag passed to every ZZTrace call in this class.
        /// </summary>
        private const string ZFILE_NAME     = "UID02154AC";
        private const string IXLELIN_EDITION   = "MIN";

        /// <summary>
        /// Shared by OnRetrieve and OnUserDef for the life of this instance, so entries LOOKUP
        /// writes into Data stay there for later calls on the same object.
        /// </summary>
        private XEventArgs _XEventArgs      = new XEventArgs();
        private UID02154AM _UID02154AM      = new UID02154AM();
        private WebLookup objWebLookup      = new WebLookup();
        private WebOption objWebOption      = new WebOption();
        private WebCellsPanel oWebWxfPanel  = new WebCellsPanel();

        private ZZCaptions _Captions        = new ZZCaptions();
        private UID02154AV _UID02154AV      = new UID02154AV();
        //=========================
        // CONSTRUCTOR
        //=========================

        public UID02154AUI()
            : base()
        {
        }//constructor

        /// <summary>
        /// Prepares the query according to cDefined_Code, asks the model for a record and moves it
        /// into the view if verified. Any code other than LOOKUP, PICKUP or ACTIVETAB, such as
        /// "NEXT" from OnDelete, goes straight to retrieval. No commit is made here.
        /// </summary>
        public override void OnRetrieve(string cDefined_Code)
        {
            _XEventArgs.UDEF_CODE = cDefined_Code;
            // This is a reference to the view's entity, so the key fields set below change the
            // view's entity even if the model's answer is not verified.
            UID02154AE oWxEntity = _UID02154AV.Entity;
            if (cDefined_Code == "LOOKUP")
            {
                if (_UID02154AV.ZZWebOption != "")
                {
                    // The marker "ZZLOOKUP_ANY_COLUMN" is expanded into a column list for the
                    // model, but the panel context keeps the marker itself, so a restored tab sees
                    // the marker rather than the list.
                    if (_UID02154AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
                    {
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02154AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02154AV.ZZWebOption;
                        _UID02154AV.ZZPanels["UID02154A", "lookup"] = _UID02154AV.ZZLookup;
                        _UID02154AV.ZZPanels["UID02154A", "column"] = _UID02154AV.ZZWebOption;
                    }
                    else
                    {
                        // Builds
                        // ";ZNAGENTM.LOGON_ID;ZNAGENTM.AUTHORIZED_AGENT;ZNAGENTM.LOGON_MD5;ZNAGENTM.USER_NAME01",
                        // with a leading semicolon, as the columns to search.
                        string cColumns = "";
                        cColumns = cColumns + ";ZNAGENTM.LOGON_ID";
                        cColumns = cColumns + ";ZNAGENTM.AUTHORIZED_AGENT";
                        cColumns = cColumns + ";ZNAGENTM.LOGON_MD5";
                        cColumns = cColumns + ";ZNAGENTM.USER_NAME01";
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02154AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cColumns;
                        _UID02154AV.ZZPanels["UID02154A", "lookup"] = _UID02154AV.ZZLookup;
                        _UID02154AV.ZZPanels["UID02154A", "column"] = "ZZLOOKUP_ANY_COLUMN";
                    }
                }
                else
                {
                    // With no column chosen the lookup falls back to AUTHORIZED_AGENT, and the
                    // panel context stores that column, so ACTIVETAB searches it again.
                    _XEventArgs.Data["LOOKUP_DATA"] = _UID02154AV.ZZLookup;
                    _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "AUTHORIZED_AGENT";
                    _UID02154AV.ZZPanels["UID02154A", "lookup"] = _UID02154AV.ZZLookup;
                    _UID02154AV.ZZPanels["UID02154A", "column"] = "AUTHORIZED_AGENT";
                }
            }
            else if (cDefined_Code == "PICKUP")
            {
                // ZZEventOpts holds a key laid out like UID02154AE.PK_DATA: pairs split on '|',
                // name and value split on '=', with DecodeBase64 set to match the encoding PK_DATA
                // applies.
                Spliter spl = new Spliter(_UID02154AV.ZZEventOpts);
                spl.Separator = '|';
                spl.Separatorb= '=';
                spl.DecodeBase64 = true;
                spl.Split();
                oWxEntity.LOGON_ID = spl["LOGON_ID"];
                oWxEntity.AUTHORIZED_AGENT = spl["AUTHORIZED_AGENT"];
            }
            else if (cDefined_Code == "ACTIVETAB")
            {
                // Restores the lookup text, column and stage kept in the panel context under
                // "UID02154A", so the tab resumes with the same search.
                _UID02154AV.ZZLookup         = _UID02154AV.ZZPanels["UID02154A", "lookup"];
                _UID02154AV.ZZWebOption      = _UID02154AV.ZZPanels["UID02154A", "column"];
                _UID02154AV.ZZEventStage     = _UID02154AV.ZZPanels["UID02154A", "stage"];
                oWebWxfPanel.VIEW_STATUS     = _UID02154AV.ZZPanels.getVContexts("UID02154A", "view_status");

                oWxEntity.LOGON_ID           = _UID02154AV.ZZPanels["UID02210A", "XLOGON_ID"];
            }

            // Runs for every code, so LOGON_ID comes from the UID02210A panel context at this
            // point. A LOGON_ID parsed by PICKUP is replaced here, and only the AUTHORIZED_AGENT
            // from the pickup is kept.
            oWxEntity.LOGON_ID           = _UID02154AV.ZZPanels["UID02210A", "XLOGON_ID"];

            ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE1 ");
            UID02154AE oWxEntity_RESULT = _UID02154AM.Retrieves(_XEventArgs, oWxEntity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oWxEntity_RESULT.DATA_STATUS_CODE);

            foreach (LogisticException xLog in oWxEntity_RESULT.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + xLog.Name + " - " + xLog.Logistic + " - " + xLog.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + oWxEntity_RESULT.Exceptions.Count);

            ZZTrace.Debug(ZFILE_NAME, oWxEntity_RESULT.LOGON_ID);
            ZZTrace.Debug(ZFILE_NAME, oWxEntity_RESULT.AUTHORIZED_AGENT);
            

            // Both branches apply the same rule: a result whose status is not "Verified" leaves
            // the view's entity object in place, though its LOGON_ID was already set above.
            if (cDefined_Code == "LOOKUP")
            {
                if (oWxEntity_RESULT.DATA_STATUS_CODE == "Verified")
                {
                    _UID02154AV.Entity = oWxEntity_RESULT;
                    _UID02154AV.ZZVIEW_STATUS_CODE = _UID02154AV.ZZEventStatus;
                    _UID02154AV.ZZVIEW_STAGEU_CODE = _UID02154AV.ZZEventStage;
                }
            }
            else
            {
                if (oWxEntity_RESULT.DATA_STATUS_CODE == "Verified")
                {
                    _UID02154AV.Entity = oWxEntity_RESULT;
                    _UID02154AV.ZZVIEW_STATUS_CODE = _UID02154AV.ZZEventStatus;
                    _UID02154AV.ZZVIEW_STAGEU_CODE = _UID02154AV.ZZEventStage;
                }
            }
            // Runs whatever the status, so the view always shows the exceptions from this
            // retrieval.
            _UID02154AV.Exceptions = oWxEntity_RESULT.Exceptions;
        }

        /// <summary>
        /// Asks the model for a default entity; only a result without exceptions is committed and
        /// shown.
        /// </summary>
        public override void OnDefault()
        {
            UID02154AE oWxEntity_RESULT  = _UID02154AM.Default(_UID02154AV.Entity);
            if (oWxEntity_RESULT.Exceptions.Count == 0)
            {
                Trans.Commit();
                _UID02154AV.Entity = oWxEntity_RESULT;
                _UID02154AV.ZZVIEW_STATUS_CODE = _UID02154AV.ZZEventStatus;
                _UID02154AV.ZZVIEW_STAGEU_CODE = _UID02154AV.ZZEventStage;
            }
            _UID02154AV.Exceptions = oWxEntity_RESULT.Exceptions;
        }

        /// <summary>
        /// The update is committed and its result shown only when the exception list is empty;
        /// otherwise the view keeps its entity and shows the errors.
        /// </summary>
        public override void OnUpdate()
        {
            UID02154AE oWxEntity_RESULT  = _UID02154AM.Update(_UID02154AV.Entity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oWxEntity_RESULT.DATA_STATUS_CODE);

            foreach (LogisticException xLog in oWxEntity_RESULT.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + xLog.Name + " - " + xLog.Logistic + " - " + xLog.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + oWxEntity_RESULT.Exceptions.Count);

            if (oWxEntity_RESULT.Exceptions.Count == 0) 
            {
                Trans.Commit();
                _UID02154AV.Entity = oWxEntity_RESULT;
                _UID02154AV.ZZVIEW_STATUS_CODE = _UID02154AV.ZZEventStatus;
                _UID02154AV.ZZVIEW_STAGEU_CODE = _UID02154AV.ZZEventStage;
            }
            _UID02154AV.Exceptions = oWxEntity_RESULT.Exceptions;
        }

        /// <summary>
        /// Adds the view's entity through the model, with the same commit-on-no-exceptions rule as
        /// OnUpdate.
        /// </summary>
        public override void OnAddNew()
        {
            UID02154AE oWxEntity_RESULT = _UID02154AM.AddNew(_UID02154AV.Entity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oWxEntity_RESULT.DATA_STATUS_CODE);

            foreach (LogisticException xLog in oWxEntity_RESULT.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + xLog.Name + " - " + xLog.Logistic + " - " + xLog.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + oWxEntity_RESULT.Exceptions.Count);

            if (oWxEntity_RESULT.Exceptions.Count == 0)
            {
                Trans.Commit();
                _UID02154AV.Entity = oWxEntity_RESULT;
                _UID02154AV.ZZVIEW_STATUS_CODE = _UID02154AV.ZZEventStatus;
                _UID02154AV.ZZVIEW_STAGEU_CODE = _UID02154AV.ZZEventStage;
            }
            _UID02154AV.Exceptions = oWxEntity_RESULT.Exceptions;
        }

        public override void OnDelete()
        {
            UID02154AE oWxEntity_RESULT = _UID02154AM.Delete(_UID02154AV.Entity);
            if (oWxEntity_RESULT.Exceptions.Count == 0)
            {
                Trans.Commit();
                // After the delete is committed, retrieval runs with "NEXT", which matches none of
                // OnRetrieve's prepared branches. It therefore searches with the LOGON_ID from the
                // UID02210A panel and shows the result only if verified.
                OnRetrieve("NEXT");
                _UID02154AV.ZZVIEW_STATUS_CODE = _UID02154AV.ZZEventStatus;
                _UID02154AV.ZZVIEW_STAGEU_CODE = _UID02154AV.ZZEventStage;
            }
            // This replaces the list OnRetrieve just set, so after a successful delete the view
            // shows the delete's exceptions, not the retrieval's.
            _UID02154AV.Exceptions = oWxEntity_RESULT.Exceptions;
        }

        /// <summary>
        /// Passes a user-defined action to the model together with the current view status and the
        /// sender name "UID02154A". Unlike the other handlers it never commits, and the result
        /// replaces the view's entity only when it has no exceptions.
        /// </summary>
        public override void OnUserDef(string cAction_Code, string cDefined_Code)
        {
            _XEventArgs.UDEF_CODE = cDefined_Code;
            _XEventArgs.Events = cAction_Code;
            _XEventArgs.STATUS_CODE = _UID02154AV.ZZVIEW_STATUS_CODE;
            _XEventArgs.Sender = "UID02154A";

            UID02154AE oWxEntity_RESULT  = _UID02154AM.UserDefine(_XEventArgs, _UID02154AV.Entity);
            if (oWxEntity_RESULT.Exceptions.Count == 0)
            {
                _UID02154AV.Entity = oWxEntity_RESULT;
                _UID02154AV.ZZVIEW_STATUS_CODE = _UID02154AV.ZZEventStatus;
                _UID02154AV.ZZVIEW_STAGEU_CODE = _UID02154AV.ZZEventStage;
                ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
            }
            _UID02154AV.Exceptions = oWxEntity_RESULT.Exceptions;
        }

        public override void Process()
        {
            try
            {
                Trans = new StreamContext(DbName);
                Trans.Writeable = true;
                // The model works on this same context, so the Commit calls in the handlers commit
                // the model's changes.
                _UID02154AM.Trans = Trans;
                _UID02154AM.ZZLiveBlock = _UID02154AV.ZZLiveBlock;
                _UID02154AM.Initialize();
                base.Process();
                ZZTrace.Debug(ZFILE_NAME, "Process");
            }
            catch (LogisticException ex)
            {
                // Business errors are added to the view so they are displayed; other exceptions
                // are added below under the screen's name with their message.
                _UID02154AV.Exceptions.Add(ex);
                ZZTrace.Error(ZFILE_NAME, ex);
                try
                {
                    Trans.RollBack();
                }
                catch (Exception ex1)
                {
                    ZZTrace.Error(ZFILE_NAME, ex1);
                }
            }
            catch (Exception ex)
            {
                _UID02154AV.Exceptions.Add(new LogisticException("UID02154A", ex.Message));
                ZZTrace.Error(ZFILE_NAME, ex);
                try
                {
                    Trans.RollBack();
                }
                catch (Exception) { }
            }
            finally
            {
                // Runs after commit, rollback or failure alike, so each request closes the context
                // it opened.
                Trans.Close();
                ZZTrace.Debug(ZFILE_NAME, "Finally");
            }
        }//process

        public override void OnInit(HttpContext objHttpContext)
        {
            _UID02154AV.OnInit(objHttpContext);
            DbName            = _UID02154AV.DbName;
            DbName            = _UID02154AV.DbName;
            ZZEventArgs       = _UID02154AV.ZZEventArgs;
            ZZVIEW_STATUS_CODE= _UID02154AV.ZZVIEW_STATUS_CODE;
            _UID02154AM.ZZLOGON_ID         = _UID02154AV.ZZLOGON_ID;
            _UID02154AV.setValue();
        }

        public override void Render(HtmlTextWriter objTextWriter)
        {
            _UID02154AV.getValue();
            _UID02154AV.Render(objTextWriter);
        }
    }//EntityUI
}//Ixlelin.UserPanel
