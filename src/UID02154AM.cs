/*
 * Handles ZNAGENTM records, each keyed by LOGON_ID plus AUTHORIZED_AGENT, for one screen, and
 * checks every LOGON_ID against the user table ZNUSERTM. Initialize must run before any database
 * method; it copies the transaction, live block and logon id into the default, permission, setting
 * and conversion helpers and computes data access rights for ZNAGENTM. Search, Retrieves, AddNew,
 * Update and Delete first check a document right for UID02154A. Most failures are added to the
 * entity's Exceptions list and the entity is returned, rather than thrown. AddNew and Update run
 * Verify before writing. objRetrieveEntity, objCondition and _DataPermission.TABLE_NAME are shared
 * state that each method overwrites for its own query.
 */
using System;
using System.Collections.Generic;

using Dot.StreamObject;

using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework;

using Ixlelin.Entity;

namespace Ixlelin.UserPanel {
	public class UID02154AM :  BLogic {
		/// <summary>
		/// Tag passed to every ZZTrace call in this class.
		/// </summary>
		private const string ZFILE_NAME = "UID02154AM";
		private const string IXLELIN_EDITION = "MIN";

		/// <summary>
		/// Scratch query objects reused by Verify, Retrieves, AddNew, Update and Delete; each
		/// method replaces them before use, so values never carry over between calls.
		/// </summary>
		private CriteriaRetrieve objRetrieveEntity = null;
		private List<EntityObject> objEntityContainer = null;
		private Condition objCondition = null;

		/// <summary>
		/// Supplies per-field defaults for Default, looked up under the UID_CODE set in the
		/// constructor.
		/// </summary>
		private ZZDefault objDefault = new ZZDefault();
		private ZZDataPermission _DataPermission = new ZZDataPermission();
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		private ZZSetting _Setting = new ZZSetting();
		private XConvert _Convert  = new XConvert();


		/// <summary>
		/// Only UID_CODE is set here; the transaction and logon values are copied into the helpers
		/// by Initialize.
		/// </summary>
		public UID02154AM() {
			objDefault.UID_CODE = "UID02154A";
		}

		/// <summary>
		/// Must be called after Trans, ZZLiveBlock and ZZLOGON_ID are available and before any
		/// other method, since every helper below reads them.
		/// </summary>
		public void Initialize() {
			objDefault.ZZLiveBlock = ZZLiveBlock;
			objDefault.Trans = Trans;
			objDefault.ZZLOGON_ID = ZZLOGON_ID;

			_Convert.ZZLiveBlock = ZZLiveBlock;
			_Convert.Trans = Trans;

			_DataPermission.ZZLiveBlock = ZZLiveBlock;
			_DataPermission.Trans = Trans;
			// DataAccessRight computes the user's rights for ZNAGENTM now; AccessCondition,
			// UpdateCondition and DeleteCondition later add filters based on the current
			// TABLE_NAME.
			_DataPermission.TABLE_NAME = "ZNAGENTM";
			_DataPermission.ZZLOGON_ID = ZZLOGON_ID;
			_DataPermission.DataAccessRight();

			_DocsPermission.ZZLiveBlock = ZZLiveBlock;
			_DocsPermission.Trans = Trans;

			_Setting.ZZLOGON_ID = ZZLOGON_ID;
			_Setting.Trans = Trans;
		}

        /// <summary>
        /// Trims the two key fields, collects a DataMiss for each missing required field, then
        /// confirms LOGON_ID exists in ZNUSERTM. All checks run, so several exceptions can pile up
        /// on one call. The same entity instance is returned.
        /// </summary>
        public UID02154AE Verify(UID02154AE _Entity) {
            // Trimming comes before the empty checks so a value of only spaces counts as missing;
            // a null LOGON_ID or AUTHORIZED_AGENT throws NullReferenceException here before any
            // check.
            _Entity.LOGON_ID = _Entity.LOGON_ID.Trim();
            _Entity.AUTHORIZED_AGENT = _Entity.AUTHORIZED_AGENT.Trim();
			#region Check Hard Code...
            if (Util.IsNullOrEmpty(_Entity.LOGON_ID)) {
                _Entity.Exceptions.Add(new LogisticException(@"LOGON_ID", @"DataMiss"));
            }
            if (Util.IsNullOrEmpty(_Entity.LOGON_MD5)) {
                _Entity.Exceptions.Add(new LogisticException(@"LOGON_MD5", @"DataMiss"));
            }
			if (Util.IsNullOrEmpty(_Entity.USER_NAME01)) {
				_Entity.Exceptions.Add(new LogisticException(@"USER_NAME01", @"DataMiss"));
			}
			if (Util.IsNullOrEmpty(_Entity.ACTIVE_FM)) {
				_Entity.Exceptions.Add(new LogisticException(@"ACTIVE_FM", @"DataMiss"));
			}
			if (Util.IsNullOrEmpty(_Entity.ACTIVE_TO)) {
				_Entity.Exceptions.Add(new LogisticException(@"ACTIVE_TO", @"DataMiss"));
			}
			if (Util.IsNullOrEmpty(_Entity.ACTIVE_BIT)) {
				_Entity.Exceptions.Add(new LogisticException(@"ACTIVE_BIT", @"DataMiss"));
			}

			#endregion
			#region Check Database Data...
			#region Check Owner...
            // Skipped when LOGON_ID is empty, so a missing id yields only the DataMiss above and
            // no DataNotFd.
            if (!Util.IsNullOrEmpty(_Entity.LOGON_ID)) {
                objRetrieveEntity = new CriteriaRetrieve(typeof(ZNUSERTMEntity));
                objRetrieveEntity.Top = 1;
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);
				// Switches the permission helper to the user table for this filter; the value
				// stays ZNUSERTM after Verify returns until another method sets it again.
				_DataPermission.TABLE_NAME = "ZNUSERTM";               	
				_DataPermission.AccessCondition(objCondition);

                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                // A missing row and a row whose Verified flag is false both report DataNotFd with
                // the submitted id.
                if (objEntityContainer.Count == 0) {
                    _Entity.Exceptions.Add(new LogisticException(@"LOGON_ID", @"DataNotFd", _Entity.LOGON_ID));
                } else {
                    ZNUSERTMEntity objEntity = (ZNUSERTMEntity)objEntityContainer[0];
                    if (objEntity.Verified) {
                        // Replaces the submitted id with the stored one, so later steps in AddNew
                        // and Update use the database value.
                        _Entity.LOGON_ID = objEntity.LOGON_ID;                       
                    }
                    else {
                        _Entity.Exceptions.Add(new LogisticException(@"LOGON_ID", @"DataNotFd", _Entity.LOGON_ID));
                    }
                }
            }
			#endregion
			#endregion

			return _Entity;
		}

		/// <summary>
		/// Returns a new list holding the same entity instances, in input order; an empty input
		/// gives an empty list.
		/// </summary>
		public List<UID02154AE> Verify(List<UID02154AE> _Entitys) {
			List<UID02154AE> _ReturnData = new List<UID02154AE>();
			
            foreach (UID02154AE _Entity in _Entitys) {
                _ReturnData.Add(Verify(_Entity));
            }
            
            return _ReturnData;
		}

		/// <summary>
		/// Each field is passed with its current value to getDefault under its own key. LOGON_ID is
		/// not defaulted, and AUTHORIZED_AGENT is not trimmed here.
		/// </summary>
		public UID02154AE Default(UID02154AE _Entity) {
			_Entity.AUTHORIZED_AGENT = objDefault.getDefault("AUTHORIZED_AGENT", _Entity.AUTHORIZED_AGENT);
			_Entity.LOGON_MD5 = objDefault.getDefault("LOGON_MD5", _Entity.LOGON_MD5);
			_Entity.USER_NAME01 = objDefault.getDefault("USER_NAME01", _Entity.USER_NAME01);
			_Entity.ACTIVE_FM = objDefault.getDefault("ACTIVE_FM", _Entity.ACTIVE_FM);
			_Entity.ACTIVE_TO = objDefault.getDefault("ACTIVE_TO", _Entity.ACTIVE_TO);
			_Entity.ACTIVE_BIT = objDefault.getDefault("ACTIVE_BIT", _Entity.ACTIVE_BIT);

			return _Entity;
		}

		/// <summary>
		/// Same pattern as the list form of Verify: new list, same instances, same order.
		/// </summary>
		public List<UID02154AE> Default(List<UID02154AE> _Entitys) {
			List<UID02154AE> _ReturnData = new List<UID02154AE>();
			
            foreach (UID02154AE _Entity in _Entitys) {
                _ReturnData.Add(Default(_Entity));
            }
            
            return _ReturnData;
		}

        /// <summary>
        /// Runs the stored query QID02154A with up to three extra filters and loads every row into
        /// a Wxf grid. Each row also gets PK_DATA, built from its key columns.
        /// </summary>
        public UID02154AE Search(XEventArgs objEventArgs, UID02154AE _Entity) {
			if (!_DocsPermission.AccessRight("UID02154A", ZZLOGON_ID, "ACCESS")) {
				_Entity.Exceptions.Add(new LogisticException("UID02154A", "NotAccessRight"));
				return _Entity;
			}
			
            ZZSQLStatement objSQLStatement = new ZZSQLStatement();
            objSQLStatement.Trans = Trans;
            objSQLStatement.UID_CODE = "UID02154A";
            objSQLStatement.ZZLiveBlock = ZZLiveBlock;
            // One more row than the requested page is read; a Top of 20 allows up to 21 rows.
            objSQLStatement.Restrict = objEventArgs.Top + 1;
            objSQLStatement.Process("QID02154A");
            ZZQLite objQLite = objSQLStatement.oZZQLite;

			// Each filter pair comes from the event data keys T1/V1, T2/V2 and T3/V3 and is passed
			// straight to AddXWhereClause.
			objQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
			objQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
			objQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);


            objQLite.Make();

            QueryRows objRows = new QueryRows(Trans);
			objRows.CommandText = objQLite.SQLStatement;
			objRows.Top = objSQLStatement.Restrict;
			objRows.Open();

			// Grid columns are declared in AttributeMappings order; the row loop below depends on
			// that same order.
			Wxf objWxf = new Wxf();
			objWxf.XDeclareStart();
			foreach(AttributeMapping objMapping in objQLite.AttributeMappings) {
				objWxf.XDeclare(objMapping);				
			}
			objWxf.XDeclareFinal();

			ZZCOLUMN oZZCOLUMN = new ZZCOLUMN();
			oZZCOLUMN.Trans = Trans;

			while (!objRows.EOF) {
				string objDBCompareString = "";
				objWxf.AddNew();
				int i = 0;
				foreach(AttributeMapping objMapping in objQLite.AttributeMappings) {
					// Reads by position, so column i of the query must match the i-th mapping.
					object objData = objRows[i];
					objWxf[objMapping.Name] = objData;

					// Loads column metadata for this mapping. Only primary key columns add to the
					// row key: for keys A=1 and B=x, PK_DATA becomes Base64("A=1") + "|" +
					// Base64("B=x"), with no leading separator.
					oZZCOLUMN.getDefault(objMapping.TableName, objMapping.ColumnName);
                    //Operator PK.
					if (oZZCOLUMN.PK_COLUMN_BIT) {
						if (objDBCompareString != "") {
							objDBCompareString += "|";
						}
						objDBCompareString += ZZGeneral.Base64Encoder(objMapping.ColumnName + "=" + objData);
					}
					i++;
				}
				objWxf.PK_DATA = objDBCompareString;
				
				objWxf.Update();
				objRows.MoveNext();
			}
			// The reader is closed only after every row is copied; the grid travels back on the
			// entity.
			objRows.Close();

			_Entity.Wxf = objWxf;
			return _Entity;
		}
		
		/// <summary>
		/// Finds one ZNAGENTM record by navigation mode (UDEF_CODE) and copies it onto the entity.
		/// Top limits the query, but only the first row returned is used.
		/// </summary>
		public UID02154AE Retrieves(XEventArgs objEventArgs, UID02154AE _Entity) {
			if (!_DocsPermission.AccessRight("UID02154A", ZZLOGON_ID, "ACCESS")) {
				_Entity.Exceptions.Add(new LogisticException("UID02154A", "NotAccessRight"));
				return _Entity;
			}
			
			List<UID02154AE> _ReturnData = new List<UID02154AE>();
			CriteriaRetrieve objCriteriaRetrieve = new CriteriaRetrieve(typeof(ZNAGENTMEntity));
			objCriteriaRetrieve.Top = objEventArgs.Top;
			objCondition = objCriteriaRetrieve.NewCondition();

			// Sort direction comes from the ZZOrderByAsc setting, with "YES" used when it is
			// absent; each mode below follows or reverses it.
			bool bolOrderByAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");

			switch (objEventArgs.UDEF_CODE) {
                case "FIRST":
                    objCriteriaRetrieve.OrderBy("AUTHORIZED_AGENT", bolOrderByAsc);
                    break;
					
				// LAST reverses the sort so the first row returned is the last record in normal
				// order.
				case "LAST":
					objCriteriaRetrieve.OrderBy("AUTHORIZED_AGENT", !bolOrderByAsc);
                    break;
					
                case "NEXT":
				    // NEXT uses P_DATA as the cursor when it is set, otherwise the current
				    // AUTHORIZED_AGENT. With agents A, B, C in ascending order and cursor B, the
				    // strict greater-than filter returns C.
				    if (_Entity.P_DATA == "") {
					    if (bolOrderByAsc) {
						    objCondition.GreaterThan("AUTHORIZED_AGENT", _Entity.AUTHORIZED_AGENT);
					    } else {
						    objCondition.LessThan("AUTHORIZED_AGENT", _Entity.AUTHORIZED_AGENT);
					    }
				    }
				    else {
					    if (bolOrderByAsc) {
						    objCondition.GreaterThan("AUTHORIZED_AGENT", _Entity.P_DATA);
					    }
					    else {
						    objCondition.LessThan("AUTHORIZED_AGENT", _Entity.P_DATA);
					    }
				    }
					
                    objCriteriaRetrieve.OrderBy("AUTHORIZED_AGENT", bolOrderByAsc);
                    break;
					
                // PREV filters strictly below the current agent and reverses the sort; from B in
                // A, B, C ascending, the first row is A.
                case "PREV":
					if (bolOrderByAsc) {
						objCondition.LessThan("AUTHORIZED_AGENT", _Entity.AUTHORIZED_AGENT);
					}
					else {
                    	objCondition.GreaterThan("AUTHORIZED_AGENT", _Entity.AUTHORIZED_AGENT);
					}
					
                    objCriteriaRetrieve.OrderBy("AUTHORIZED_AGENT", !bolOrderByAsc);
                    break;
					
				case "CANCEL":
                    objCriteriaRetrieve.OrderBy("AUTHORIZED_AGENT", bolOrderByAsc);
                    break;

                case "LOOKUP":
					ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
					ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);
					
					string sColumnName = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
					string sKeyData = objEventArgs.Data["LOOKUP_DATA"];

					// The added ";" makes Split produce a trailing empty element: "A;B" becomes
					// ["A","B",""]. The loop therefore runs once more with an empty column name.
					sColumnName += ";";
					string[] sColumnNames = sColumnName.Split(';');
					for (int i=0; i<sColumnNames.Length; i++) {
						string sKeyName = sColumnNames[i];
						// When the event data has more than one entry, each column name gets its
						// own sub-condition from NewCondition. Otherwise the expressions go
						// straight onto the main condition. Every name is matched against the same
						// LOOKUP_DATA.
						if (objEventArgs.Data.Count > 1) {
							Condition objSubCondition = objCondition.NewCondition();
							objSubCondition.Expression(sKeyName, sKeyData);
						}
						else {
							objCondition.Expression(sKeyName, sKeyData);
						}
					}

                    objCriteriaRetrieve.OrderBy("AUTHORIZED_AGENT", bolOrderByAsc);
                    break;
					
				case "ACTIVETAB":
					
					if (_Entity.AUTHORIZED_AGENT != "") {
						objCondition.Equals("AUTHORIZED_AGENT", _Entity.AUTHORIZED_AGENT);
					}

                    objCriteriaRetrieve.OrderBy("AUTHORIZED_AGENT", bolOrderByAsc);
                    break;
					
				// Unknown modes, including an empty one, do exact matches on whichever key fields
				// are filled; with neither filled, only the permission filter applies.
				default:
					if (_Entity.LOGON_ID != "") {
						objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);
					}
					
					if (_Entity.AUTHORIZED_AGENT != "") {
						objCondition.Equals("AUTHORIZED_AGENT", _Entity.AUTHORIZED_AGENT);
					}

                    objCriteriaRetrieve.OrderBy("AUTHORIZED_AGENT", bolOrderByAsc);
                    break;
			}

			// The permission filter uses the current TABLE_NAME, which is ZNUSERTM if Verify ran
			// earlier on this instance.
			_DataPermission.AccessCondition(objCondition);
            
			#region Retrieves...            
            // Applies to every mode, so FIRST, LAST, NEXT and PREV stay within the entity's
            // LOGON_ID when it is set. In the default branch this adds the same equality a second
            // time.
            if (!Util.IsNullOrEmpty(_Entity.LOGON_ID)) {
                objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);
            }

            List<ZNAGENTMEntity> objEntitys = Trans.RetrieveEntitys<ZNAGENTMEntity>(objCriteriaRetrieve);
			ZZTrace.Debug(ZFILE_NAME, "...123456...[" + objEntitys.Count);

            // With no rows: NEXT reports DataEOF, PREV DataBOF, FIRST and LAST DataBlank. LOOKUP
            // and ACTIVETAB leave the entity unchanged and add no exception. CANCEL marks the
            // entity Verified, and other modes add nothing.
            if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "NEXT") {
                _Entity.Exceptions.Add(new LogisticException(@"AUTHORIZED_AGENT", @"DataEOF", "DataEOF"));

                return _Entity;
            }
            else if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "PREV") {
                _Entity.Exceptions.Add(new LogisticException(@"AUTHORIZED_AGENT", @"DataBOF", "DataBOF"));

                return _Entity;
            }
            else if (objEntitys.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST")) {
                _Entity.Exceptions.Add(new LogisticException(@"AUTHORIZED_AGENT", @"DataBlank", "DataBlank"));

                return _Entity;
            }
            else if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP") {

            }

            else if ( objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB" ) {
            }

            else if (objEntitys.Count == 0) {
                if (objEventArgs.UDEF_CODE == "CANCEL") {
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
            }
            else {
                // Copies the first row's data fields, audit stamps formatted as strings, and six
                // security codes, then marks the entity Verified.
                ZNAGENTMEntity objEntity = objEntitys[0];
				ZZTrace.IXLELIN_DEBUG_LOG = true;

                _Entity.LOGON_ID = objEntity.LOGON_ID;
                _Entity.AUTHORIZED_AGENT = objEntity.AUTHORIZED_AGENT;
                _Entity.LOGON_MD5 = objEntity.LOGON_MD5;
                _Entity.USER_NAME01 = objEntity.USER_NAME01;
                _Entity.ACTIVE_FM = objEntity.ACTIVE_FM;
                _Entity.ACTIVE_TO = objEntity.ACTIVE_TO;
                _Entity.ACTIVE_BIT = objEntity.ACTIVE_BIT;


                _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
                _Entity.UZADD_USER = objEntity.ZADD_USER;
                _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
                _Entity.UZCHG_USER = objEntity.ZCHG_USER;

                _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
                _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
                _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;

                _Entity.DATA_STATUS_CODE = "Verified";
            }
            #endregion

			return _Entity;
		}
		
		/// <summary>
		/// Inserts a new ZNAGENTM record. It checks the ADDNEW right, runs Verify, rejects an
		/// existing key pair, stamps audit and security data, and generates AUTHORIZED_AGENT when
		/// it is blank. Then it rechecks the agent against both tables, hashes the password and
		/// saves.
		/// </summary>
		public UID02154AE AddNew(UID02154AE _Entity) {
			if (!_DocsPermission.AccessRight("UID02154A", ZZLOGON_ID, "ADDNEW")) {
				_Entity.Exceptions.Add(new LogisticException("UID02154A", "NotAddnewRight"));
				return _Entity;
			}

			// ATVT_CODE is set before Verify so the entity carries the activity code through
			// validation.
			_Entity.ATVT_CODE = "ADDNEW";
			_Entity = Verify(_Entity);

			if (_Entity.Exceptions.Count > 0) {
				return _Entity;
			}
			
			ZNAGENTMEntity objEntity = new ZNAGENTMEntity();
			ZZHDKeyLib hkLib = new ZZHDKeyLib();
			hkLib.Trans = Trans;

			objEntity.LOGON_ID = _Entity.LOGON_ID;
			objEntity.AUTHORIZED_AGENT = _Entity.AUTHORIZED_AGENT;

			// Looks up by both key fields; Verified means the pair already exists. With a blank
			// agent this checks the blank value, and a generated agent is checked further down.
			Trans.RetrieveEntity(objEntity);
			if (objEntity.Verified) {
				_Entity.Exceptions.Add(new LogisticException(@"AUTHORIZED_AGENT", @"DataExist", _Entity.AUTHORIZED_AGENT));
				return _Entity;
			}

			objEntity.ZADD_DATE = DateTime.Now;
			objEntity.ZADD_USER = ZZLOGON_ID;

            #region ...Data Permission...
			// Resets the table from ZNUSERTM, which Verify set, so the security codes come from
			// ZNAGENTM rights.
			_DataPermission.TABLE_NAME = "ZNAGENTM";
			_DataPermission.DataAccessRight();
			objEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
			objEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
			objEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
			objEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
			objEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			objEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			objEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
			#endregion


			// Copies the audit and security values back for display before saving.
			_Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
			_Entity.UZADD_USER = objEntity.ZADD_USER;
			_Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
			_Entity.UZCHG_USER = objEntity.ZCHG_USER;
			
			_Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;

			// A blank agent is replaced by random 8-character keys until one matches no LOGON_ID
			// in ZNUSERTM and no AUTHORIZED_AGENT in ZNAGENTM. The loop repeats until both reads
			// return no rows.
			if (_Entity.AUTHORIZED_AGENT == "") {

				bool bolContinue = true;
				while (bolContinue) {
					_Entity.AUTHORIZED_AGENT = ZZGeneral.GenerateKey(8);
					// Single quotes are doubled because the key is placed inside a quoted SQL
					// literal below.
					string sSafeAgent = _Entity.AUTHORIZED_AGENT.Replace("'", "''");
					
					QueryRows oqRows1 = new QueryRows(Trans);
					QueryRows oqRows2 = new QueryRows(Trans);

					oqRows1.CommandText = "SELECT * FROM ZNUSERTM WHERE LOGON_ID='" + sSafeAgent + "'";
						oqRows1.Open();
					oqRows2.CommandText = "SELECT * FROM ZNAGENTM WHERE AUTHORIZED_AGENT='" + sSafeAgent + "'";

						oqRows2.Open();
					if (oqRows1.EOF && oqRows2.EOF) {
						bolContinue = false;
					}
					oqRows1.Close();
					oqRows2.Close();
				}
				ZZTrace.Error(ZFILE_NAME, "123456 " + _Entity.AUTHORIZED_AGENT);
			}

			// This check runs for supplied and generated agents alike and throws instead of adding
			// to Exceptions. An agent equal to any existing agent, or to any LOGON_ID in ZNUSERTM,
			// stops the insert.
			CriteriaRetrieve objCriteria = new CriteriaRetrieve(typeof(ZNAGENTMEntity));
			objCondition = objCriteria.NewCondition();
			objCondition.Equals("AUTHORIZED_AGENT", _Entity.AUTHORIZED_AGENT);
			EntityObject objEntityAGENTM = Trans.RetrieveEntity (objCriteria);
			if(objEntityAGENTM != null)
			{throw new LogisticException("AUTHORIZED_AGENT", "DataExist", _Entity.AUTHORIZED_AGENT);}


			objCriteria = new CriteriaRetrieve(typeof(ZNUSERTMEntity));
			objCondition = objCriteria.NewCondition();
			objCondition.Equals("LOGON_ID", _Entity.AUTHORIZED_AGENT);
			objEntityAGENTM = Trans.RetrieveEntity (objCriteria);
			if(objEntityAGENTM != null)
			{throw new LogisticException("AUTHORIZED_AGENT", "DataExist", _Entity.AUTHORIZED_AGENT);}



			// The password is stored as ComputeHash(ComputeHash(input) + "-" + lowercased agent).
			// For agent "AB12" the salt is "-ab12". The agent must be final, including any
			// generated key, before this step, or the stored hash will not match later logins.
			if (objEntity.LOGON_MD5 != _Entity.LOGON_MD5) {
				_Entity.LOGON_MD5 = ZString.ComputeHash(ZString.ComputeHash(_Entity.LOGON_MD5) + "-" + _Entity.AUTHORIZED_AGENT.ToLower());
			}

			objEntity.LOGON_ID = _Entity.LOGON_ID;
			objEntity.AUTHORIZED_AGENT = _Entity.AUTHORIZED_AGENT;
			objEntity.LOGON_MD5 = _Entity.LOGON_MD5;
			objEntity.USER_NAME01 = _Entity.USER_NAME01;
			objEntity.ACTIVE_FM = _Entity.ACTIVE_FM;
			objEntity.ACTIVE_TO = _Entity.ACTIVE_TO;
			objEntity.ACTIVE_BIT = _Entity.ACTIVE_BIT;

			// The new record is written only after every check above has passed.
			Trans.SaveChanges(objEntity);

			_Entity.DATA_STATUS_CODE = "Verified";
			return _Entity;
		}
		
		/// <summary>
		/// Updates the non-key fields of an existing ZNAGENTM record found by both key fields.
		/// </summary>
		public UID02154AE Update(UID02154AE _Entity) {
			if (!_DocsPermission.AccessRight("UID02154A", ZZLOGON_ID, "UPDATE")) {
				_Entity.Exceptions.Add(new LogisticException("UID02154A", "NotUpdateRight"));
				return _Entity;
			}
			_Entity.ATVT_CODE = "UPDATE";

			// These checks run on untrimmed values, so "  " passes here and is then caught by
			// Verify. An empty LOGON_ID gets DataMiss from both places.
			if (_Entity.LOGON_ID == "") {
				_Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataMiss"));
			}

			if (_Entity.AUTHORIZED_AGENT == "") {
				_Entity.Exceptions.Add(new LogisticException("AUTHORIZED_AGENT", "DataMiss"));
			}

			_Entity = Verify(_Entity);

			if (_Entity.Exceptions.Count > 0) {
				return _Entity;
			}

			#region RetrieveEntity...
			objRetrieveEntity = new CriteriaRetrieve(typeof(ZNAGENTMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);
			objCondition.Equals("AUTHORIZED_AGENT", _Entity.AUTHORIZED_AGENT);
			// Resets the table from ZNUSERTM, which Verify set, before adding the update filter.
			_DataPermission.TABLE_NAME = "ZNAGENTM";
			_DataPermission.UpdateCondition(objCondition);
			EntityObject objEntity = Trans.RetrieveEntity(objRetrieveEntity);
			#endregion

			// Both keys are used for the lookup and then written back unchanged, so Update never
			// moves a record to a different key pair.
			if (objEntity != null) {
					ZNAGENTMEntity oEntity = (ZNAGENTMEntity)objEntity;
					if (oEntity.Verified) {
						oEntity.ZCHG_DATE = DateTime.Now;
						oEntity.ZCHG_USER = ZZLOGON_ID;

						// A value equal to the stored hash is kept as is. Any other value is
						// treated as a new plain password and hashed with the stored agent,
						// following the same scheme as AddNew.
						if (oEntity.LOGON_MD5 != _Entity.LOGON_MD5) {
							_Entity.LOGON_MD5 = ZString.ComputeHash(ZString.ComputeHash(_Entity.LOGON_MD5) + "-" + oEntity.AUTHORIZED_AGENT.ToLower());
						}

						oEntity.LOGON_ID = _Entity.LOGON_ID;
						oEntity.AUTHORIZED_AGENT = _Entity.AUTHORIZED_AGENT;
						oEntity.LOGON_MD5 = _Entity.LOGON_MD5;
						oEntity.USER_NAME01 = _Entity.USER_NAME01;
						oEntity.ACTIVE_FM = _Entity.ACTIVE_FM;
						oEntity.ACTIVE_TO = _Entity.ACTIVE_TO;
						oEntity.ACTIVE_BIT = _Entity.ACTIVE_BIT;

						Trans.SaveChanges(oEntity);

						// Audit fields are returned only after the save, so UZCHG_DATE shows the
						// new change stamp.
						_Entity.UZADD_DATE = _Convert.ToDateTimeString(oEntity.ZADD_DATE);
						_Entity.UZADD_USER = oEntity.ZADD_USER;
						_Entity.UZCHG_DATE = _Convert.ToDateTimeString(oEntity.ZCHG_DATE);
						_Entity.UZCHG_USER = oEntity.ZCHG_USER;
						
						_Entity.USECURITY_CODE1 = oEntity.ZSECURITY_CODE1;
						_Entity.USECURITY_CODE2 = oEntity.ZSECURITY_CODE2;
						_Entity.USECURITY_CODE3 = oEntity.ZSECURITY_CODE3;
						_Entity.USECURITY_CODE4 = oEntity.ZSECURITY_CODE4;
						_Entity.USECURITY_CODE5 = oEntity.ZSECURITY_CODE5;
						_Entity.USECURITY_CODE6 = oEntity.ZSECURITY_CODE6;
						
						_Entity.DATA_STATUS_CODE = "Verified";
					}
					else {
						// A missing row and an unverified row both report DataNotFd with no value
						// attached.
						_Entity.Exceptions.Add(new LogisticException(@"AUTHORIZED_AGENT", @"DataNotFd"));
					}
				}
				else {
					_Entity.Exceptions.Add(new LogisticException(@"AUTHORIZED_AGENT", @"DataNotFd"));
				}

				return _Entity;
			}
		
		/// <summary>
		/// Deletes the record matching both key fields exactly. Values are neither trimmed nor run
		/// through Verify, and the first missing key stops the call.
		/// </summary>
		public UID02154AE Delete(UID02154AE _Entity) {
			if (!_DocsPermission.AccessRight("UID02154A", ZZLOGON_ID, "DELETE")) {
				_Entity.Exceptions.Add(new LogisticException("UID02154A", "NotDeleteRight"));
				return _Entity;
			}

			_Entity.ATVT_CODE = "DELETE";

			if (_Entity.LOGON_ID == "") {
				_Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataMiss"));

				return _Entity;
			}
			if (_Entity.AUTHORIZED_AGENT == "") {
				_Entity.Exceptions.Add(new LogisticException("AUTHORIZED_AGENT", "DataMiss"));

				return _Entity;
			}

			#region RetrieveEntity...
			objRetrieveEntity = new CriteriaRetrieve(typeof(ZNAGENTMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);
			objCondition.Equals("AUTHORIZED_AGENT", _Entity.AUTHORIZED_AGENT);
			// TABLE_NAME is not set here; the filter uses whatever table an earlier call on this
			// instance left.
			_DataPermission.DeleteCondition(objCondition);
			EntityObject objEntity = Trans.RetrieveEntity(objRetrieveEntity);
			#endregion
			
			if (objEntity != null) {
				if (objEntity.Verified) {
					// A successful delete leaves DATA_STATUS_CODE unchanged and adds no exception.
					Trans.DeleteEntity(objEntity);
				}
				else {
					_Entity.Exceptions.Add(new LogisticException(@"AUTHORIZED_AGENT", @"DataNotFd"));
					return _Entity;
				}
			}
			else {
				_Entity.Exceptions.Add(new LogisticException(@"AUTHORIZED_AGENT", @"DataNotFd"));
			}

			return _Entity;
		}
		
		/// <summary>
		/// cMethod is ignored and the entity is returned unchanged.
		/// </summary>
		public UID02154AE UserDefine(XEventArgs cMethod, UID02154AE _Entity) {
			return _Entity;
		}
	}
}
