/*
 * Holds one ZNAGENTM record for the user panel, along with the state that travels with it between
 * the view, the UI action and the model. Seven properties carry AttributeMapping to ZNAGENTM
 * columns; the rest carry no mapping, including the status codes, security codes and
 * change-tracking strings. UID02154AUI reads DATA_STATUS_CODE and the Exceptions list of each
 * entity the model returns to decide whether the view takes it. Its PICKUP branch splits strings
 * laid out like PK_DATA.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{

    public class UID02154AE : EntityObject
    {
        /// <summary>
        /// String fields start as empty strings, not null, so reads such as the concatenation in
        /// PK_DATA see "" until a value is set.
        /// </summary>
        private string _LOGON_ID            = "";
        private string _AUTHORIZED_AGENT    = "";
        private string _LOGON_MD5           = "";
        private string _USER_NAME01         = "";
        /// <summary>
        /// Left unassigned, ACTIVE_FM and ACTIVE_TO hold DateTime's default value,
        /// DateTime.MinValue, until something sets them.
        /// </summary>
        private DateTime _ACTIVE_FM;
        private DateTime _ACTIVE_TO;
        private bool _ACTIVE_BIT            = false;

        /// <summary>
        /// Business errors gathered for this entity. UID02154AUI treats an empty list as success
        /// and commits default, update, add and delete only then, and its handlers always hand the
        /// list to the view.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        private string _DATA_ATVT_CODE      = "";
        /// <summary>
        /// Starts as "Unproven"; OnRetrieve in UID02154AUI copies a retrieved entity into the view
        /// only when the model has set this to "Verified".
        /// </summary>
        private string _DATA_STATUS_CODE    = "Unproven";
        private string _ATVT_CODE           = "";
        private string _P_DATA              = "";
        /// <summary>
        /// Starts as a new Wxf, so the Wxf property does not return null unless a caller assigns
        /// null.
        /// </summary>
        private Wxf _Wxf                    = new Wxf();

        private string _USECURITY_CODE1 = "";
        private string _USECURITY_CODE2 = "";
        private string _USECURITY_CODE3 = "";
        private string _USECURITY_CODE4 = "";
        private string _USECURITY_CODE5 = "";
        private string _USECURITY_CODE6 = "";
        /// <summary>
        /// Starts at 50 rather than the int default of zero.
        /// </summary>
        private int    _USECURITY_RIGHT = 50;
        private string _UZADD_DATE      = "";
        private string _UZADD_USER      = "";
        private string _UZCHG_DATE      = "";
        private string _UZCHG_USER      = "";
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "LOGON_ID")]
        public string LOGON_ID
        {
            get { return _LOGON_ID; }
            set { _LOGON_ID = value; }
        } //LOGON_ID
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "AUTHORIZED_AGENT")]
        public string AUTHORIZED_AGENT
        {
            get { return _AUTHORIZED_AGENT; }
            set { _AUTHORIZED_AGENT = value; }
        } //AUTHORIZED_AGENT
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "LOGON_MD5")]
        public string LOGON_MD5
        {
            get { return _LOGON_MD5; }
            set { _LOGON_MD5 = value; }
        } //LOGON_MD5
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "USER_NAME01")]
        public string USER_NAME01
        {
            get { return _USER_NAME01; }
            set { _USER_NAME01 = value; }
        } //USER_NAME01
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "ACTIVE_FM")]
        public DateTime ACTIVE_FM
        {
            get { return _ACTIVE_FM; }
            set { _ACTIVE_FM = value; }
        } //ACTIVE_FM
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "ACTIVE_TO")]
        public DateTime ACTIVE_TO
        {
            get { return _ACTIVE_TO; }
            set { _ACTIVE_TO = value; }
        } //ACTIVE_TO
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "ACTIVE_BIT")]
        public bool ACTIVE_BIT
        {
            get { return _ACTIVE_BIT; }
            set { _ACTIVE_BIT = value; }
        } //ACTIVE_BIT
        
        public string DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        } //DATA_STATUS_CODE
        public string DATA_ATVT_CODE
        {
            get { return _DATA_ATVT_CODE; }
            set { _DATA_ATVT_CODE = value; }
        } //DATA_ATVT_CODE
        public string ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        } //ATVT_CODE
        public string P_DATA
        {
            get { return _P_DATA; }
            set { _P_DATA = value; }
        } //P_DATA
        public Wxf Wxf
        {
            get { return _Wxf; }
            set { _Wxf = value; }
        } //WXF
        /// <summary>
        /// Read-only key string built from the two key fields: each "NAME=value" pair goes through
        /// ZZGeneral.Base64Encoder on its own, and the encoded pairs are joined with "|". For
        /// LOGON_ID "u1" and AUTHORIZED_AGENT "A7" the result is Encoded("LOGON_ID=u1") + "|" +
        /// Encoded("AUTHORIZED_AGENT=A7"). The PICKUP branch of UID02154AUI.OnRetrieve reads the
        /// same two names back using '|' and '=' as separators.
        /// </summary>
        public string PK_DATA
        {
            get {
                return ZZGeneral.Base64Encoder("LOGON_ID=" + LOGON_ID) + "|" + ZZGeneral.Base64Encoder("AUTHORIZED_AGENT=" + AUTHORIZED_AGENT); 
            }
        } //PK_DATA
        
        public string USECURITY_CODE1
        {
            get { return _USECURITY_CODE1; }
            set { _USECURITY_CODE1 = value; }
        } //USECURITY_CODE1
        public string USECURITY_CODE2
        {
            get { return _USECURITY_CODE2; }
            set { _USECURITY_CODE2 = value; }
        } //USECURITY_CODE2
        public string USECURITY_CODE3
        {
            get { return _USECURITY_CODE3; }
            set { _USECURITY_CODE3 = value; }
        } //USECURITY_CODE3
        public string USECURITY_CODE4
        {
            get { return _USECURITY_CODE4; }
            set { _USECURITY_CODE4 = value; }
        } //USECURITY_CODE4
        public string USECURITY_CODE5
        {
            get { return _USECURITY_CODE5; }
            set { _USECURITY_CODE5 = value; }
        } //USECURITY_CODE5
        public string USECURITY_CODE6
        {
            get { return _USECURITY_CODE6; }
            set { _USECURITY_CODE6 = value; }
        } //USECURITY_CODE6
        public int USECURITY_RIGHT
        {
            get { return _USECURITY_RIGHT; }
            set { _USECURITY_RIGHT = value; }
        } //USECURITY_RIGHT
        public string UZADD_DATE
        {
            get { return _UZADD_DATE; }
            set { _UZADD_DATE = value; }
        } //UZADD_DATE
        public string UZADD_USER
        {
            get { return _UZADD_USER; }
            set { _UZADD_USER = value; }
        } //UZADD_USER
        public string UZCHG_DATE
        {
            get { return _UZCHG_DATE; }
            set { _UZCHG_DATE = value; }
        } //UZCHG_DATE
        public string UZCHG_USER
        {
            get { return _UZCHG_USER; }
            set { _UZCHG_USER = value; }
        } //UZCHG_USER
    }//EntityObject

}//Ixlelin.UserPanel
