/*
 * Holds one row of table ZNAGENTM as an EntityObject. Each of its 18 public properties carries an
 * AttributeMapping that names table ZNAGENTM and a column spelled the same as the property. Only
 * the attribute ties a property to its column, so renaming a property leaves its column unchanged,
 * while editing ColumnName or TableName points the property elsewhere.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>A row of ZNAGENTM.</summary>
    public class ZNAGENTMEntity : EntityObject
    {
        /// <summary>
        /// Every string property starts as "", so a new entity holds no null string until one is
        /// assigned.
        /// </summary>
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "LOGON_ID")]
        public string LOGON_ID { get; set; } = "";
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "AUTHORIZED_AGENT")]
        public string AUTHORIZED_AGENT { get; set; } = "";
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "LOGON_MD5")]
        public string LOGON_MD5 { get; set; } = "";
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "USER_NAME01")]
        public string USER_NAME01 { get; set; } = "";
        /// <summary>
        /// The DateTime properties have no initializer, so they start at DateTime.MinValue, the
        /// default of the type; ACTIVE_BIT likewise starts false.
        /// </summary>
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "ACTIVE_FM")]
        public DateTime ACTIVE_FM { get; set; }
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "ACTIVE_TO")]
        public DateTime ACTIVE_TO { get; set; }
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "ACTIVE_BIT")]
        public bool ACTIVE_BIT { get; set; }
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "ZADD_DATE")]
        public DateTime ZADD_DATE { get; set; }
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "ZADD_USER")]
        public string ZADD_USER { get; set; } = "";
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "ZCHG_DATE")]
        public DateTime ZCHG_DATE { get; set; }
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "ZCHG_USER")]
        public string ZCHG_USER { get; set; } = "";
        /// <summary>
        /// The six code properties are separate string columns numbered 1 to 6, while
        /// ZSECURITY_RIGHT below is an int and starts at 0.
        /// </summary>
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "ZSECURITY_CODE1")]
        public string ZSECURITY_CODE1 { get; set; } = "";
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "ZSECURITY_CODE2")]
        public string ZSECURITY_CODE2 { get; set; } = "";
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "ZSECURITY_CODE3")]
        public string ZSECURITY_CODE3 { get; set; } = "";
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "ZSECURITY_CODE4")]
        public string ZSECURITY_CODE4 { get; set; } = "";
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "ZSECURITY_CODE5")]
        public string ZSECURITY_CODE5 { get; set; } = "";
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "ZSECURITY_CODE6")]
        public string ZSECURITY_CODE6 { get; set; } = "";
        [AttributeMapping(TableName = "ZNAGENTM", ColumnName = "ZSECURITY_RIGHT")]
        public int ZSECURITY_RIGHT { get; set; }
    }
}
