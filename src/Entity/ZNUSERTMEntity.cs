/*
 * Holds one row of table ZNUSERTM as an EntityObject through nine properties. Each property
 * carries an AttributeMapping naming ZNUSERTM and a column spelled like the property, and all nine
 * names also appear on ZNAGENTMEntity.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>A row of ZNUSERTM.</summary>
    public class ZNUSERTMEntity : EntityObject
    {
        /// <summary>
        /// Every string here starts as "" and ZSECURITY_RIGHT starts at 0; this entity has no
        /// DateTime or bool property.
        /// </summary>
        [AttributeMapping(TableName = "ZNUSERTM", ColumnName = "LOGON_ID")]
        public string LOGON_ID { get; set; } = "";
        [AttributeMapping(TableName = "ZNUSERTM", ColumnName = "USER_NAME01")]
        public string USER_NAME01 { get; set; } = "";
        /// <summary>
        /// The six codes are separate string columns numbered 1 to 6, spelled as on ZNAGENTMEntity.
        /// </summary>
        [AttributeMapping(TableName = "ZNUSERTM", ColumnName = "ZSECURITY_CODE1")]
        public string ZSECURITY_CODE1 { get; set; } = "";
        [AttributeMapping(TableName = "ZNUSERTM", ColumnName = "ZSECURITY_CODE2")]
        public string ZSECURITY_CODE2 { get; set; } = "";
        [AttributeMapping(TableName = "ZNUSERTM", ColumnName = "ZSECURITY_CODE3")]
        public string ZSECURITY_CODE3 { get; set; } = "";
        [AttributeMapping(TableName = "ZNUSERTM", ColumnName = "ZSECURITY_CODE4")]
        public string ZSECURITY_CODE4 { get; set; } = "";
        [AttributeMapping(TableName = "ZNUSERTM", ColumnName = "ZSECURITY_CODE5")]
        public string ZSECURITY_CODE5 { get; set; } = "";
        [AttributeMapping(TableName = "ZNUSERTM", ColumnName = "ZSECURITY_CODE6")]
        public string ZSECURITY_CODE6 { get; set; } = "";
        [AttributeMapping(TableName = "ZNUSERTM", ColumnName = "ZSECURITY_RIGHT")]
        public int ZSECURITY_RIGHT { get; set; }
    }
}
