-- Database of screen UID02154A: the tables it reads and writes and the rows it needs.
SET client_min_messages = warning;
-- Loading it again resets the database.
DROP TABLE IF EXISTS ZNUSERTM, ZNAGENTM, ZZLIVEBLOCK, ZZCAPTION, ZZSETTING, ZZDEFAULT, ZZDOCSRIGHT,
    ZZDATARIGHT, ZZUSQL, ZZBTNS, ZZCDF, ZZDEPEND;

CREATE TABLE ZNUSERTM (
    LOGON_ID varchar(20) PRIMARY KEY,
    USER_NAME01 varchar(60) NOT NULL DEFAULT '',
    ZSECURITY_CODE1 varchar(20) NOT NULL DEFAULT '', ZSECURITY_CODE2 varchar(20) NOT NULL DEFAULT '',
    ZSECURITY_CODE3 varchar(20) NOT NULL DEFAULT '', ZSECURITY_CODE4 varchar(20) NOT NULL DEFAULT '',
    ZSECURITY_CODE5 varchar(20) NOT NULL DEFAULT '', ZSECURITY_CODE6 varchar(20) NOT NULL DEFAULT '',
    ZSECURITY_RIGHT int NOT NULL DEFAULT 0
);

CREATE TABLE ZNAGENTM (
    LOGON_ID varchar(20) NOT NULL,
    AUTHORIZED_AGENT varchar(20) NOT NULL,
    LOGON_MD5 varchar(40) NOT NULL DEFAULT '',
    USER_NAME01 varchar(60) NOT NULL DEFAULT '',
    ACTIVE_FM timestamp, ACTIVE_TO timestamp,
    ACTIVE_BIT boolean NOT NULL DEFAULT false,
    ZADD_DATE timestamp, ZADD_USER varchar(20) NOT NULL DEFAULT '',
    ZCHG_DATE timestamp, ZCHG_USER varchar(20) NOT NULL DEFAULT '',
    ZSECURITY_CODE1 varchar(20) NOT NULL DEFAULT '', ZSECURITY_CODE2 varchar(20) NOT NULL DEFAULT '',
    ZSECURITY_CODE3 varchar(20) NOT NULL DEFAULT '', ZSECURITY_CODE4 varchar(20) NOT NULL DEFAULT '',
    ZSECURITY_CODE5 varchar(20) NOT NULL DEFAULT '', ZSECURITY_CODE6 varchar(20) NOT NULL DEFAULT '',
    ZSECURITY_RIGHT int NOT NULL DEFAULT 0,
    PRIMARY KEY (LOGON_ID, AUTHORIZED_AGENT)
);

-- Signed-in sessions; the sign-in is another program's, so block DEMO stands in for it.
CREATE TABLE ZZLIVEBLOCK (LIVE_BLOCK varchar(40) PRIMARY KEY, LOGON_ID varchar(20) NOT NULL, LOGON_LANG varchar(10) NOT NULL DEFAULT '');
CREATE TABLE ZZCAPTION (UID_CODE varchar(20) NOT NULL, LABEL_ID varchar(60) NOT NULL, CAPTION varchar(200) NOT NULL, PRIMARY KEY (UID_CODE, LABEL_ID));
CREATE TABLE ZZSETTING (LOGON_ID varchar(20) NOT NULL, SETTING_CODE varchar(60) NOT NULL, SETTING_VALUE varchar(200) NOT NULL, PRIMARY KEY (LOGON_ID, SETTING_CODE));
CREATE TABLE ZZDEFAULT (UID_CODE varchar(20) NOT NULL, COLUMN_NAME varchar(60) NOT NULL, DEFAULT_VALUE varchar(200) NOT NULL, PRIMARY KEY (UID_CODE, COLUMN_NAME));
CREATE TABLE ZZDOCSRIGHT (UID_CODE varchar(20) NOT NULL, LOGON_ID varchar(20) NOT NULL, RIGHT_CODE varchar(20) NOT NULL, PRIMARY KEY (UID_CODE, LOGON_ID, RIGHT_CODE));
CREATE TABLE ZZDATARIGHT (
    LOGON_ID varchar(20) NOT NULL, TABLE_NAME varchar(60) NOT NULL,
    SECURITY_CODE1 varchar(20) NOT NULL DEFAULT '', SECURITY_CODE2 varchar(20) NOT NULL DEFAULT '',
    SECURITY_CODE3 varchar(20) NOT NULL DEFAULT '', SECURITY_CODE4 varchar(20) NOT NULL DEFAULT '',
    SECURITY_CODE5 varchar(20) NOT NULL DEFAULT '', SECURITY_CODE6 varchar(20) NOT NULL DEFAULT '',
    SECURITY_RIGHT int NOT NULL DEFAULT 0,
    PRIMARY KEY (LOGON_ID, TABLE_NAME)
);
CREATE TABLE ZZUSQL (USQL_CODE varchar(20) PRIMARY KEY, SQL_TEXT text NOT NULL, ORDER_TEXT text NOT NULL DEFAULT '');
CREATE TABLE ZZBTNS (
    BTNS_CODE varchar(40) NOT NULL, BTN_CODE varchar(40) NOT NULL, BTN_CLASS_CODE varchar(20) NOT NULL DEFAULT '',
    LABEL_ID varchar(60) NOT NULL, EVENT_ARGS varchar(60) NOT NULL, EVENT_STATUS varchar(20) NOT NULL DEFAULT '',
    DATA_STATUS_CODE varchar(20) NOT NULL DEFAULT '', VIEW_STATUS_CODE varchar(60) NOT NULL DEFAULT '',
    ORDINAL int NOT NULL DEFAULT 0,
    PRIMARY KEY (BTNS_CODE, BTN_CODE)
);
CREATE TABLE ZZCDF (
    UID_CODE varchar(20) NOT NULL, CDF_CODE varchar(40) NOT NULL, CDF_NAME01 varchar(60) NOT NULL DEFAULT '',
    CDF_TP_CODE varchar(4) NOT NULL DEFAULT '', CDF_LENGTH int NOT NULL DEFAULT 0, DECIMAL_POINT int NOT NULL DEFAULT 0,
    STATUS_CODE varchar(60) NOT NULL DEFAULT '', COLUMN_NULLABLE boolean NOT NULL DEFAULT true,
    LABEL_ID varchar(60) NOT NULL DEFAULT '', ORDINAL int NOT NULL DEFAULT 0,
    PRIMARY KEY (UID_CODE, CDF_CODE)
);
CREATE TABLE ZZDEPEND (UID_CODE varchar(20) NOT NULL, CONTROL_NAME varchar(60) NOT NULL, DEPEND_NAME varchar(60) NOT NULL, PRIMARY KEY (UID_CODE, CONTROL_NAME, DEPEND_NAME));

INSERT INTO ZNUSERTM (LOGON_ID, USER_NAME01) VALUES
    ('DEMO', 'Demo user'), ('ALICE', 'Alice Archer'), ('BOB', 'Bob Baker'), ('CAROL', 'Carol Cooper');

-- Agents of the demo logon, with password 'secret': ComputeHash(ComputeHash(password) + "-" + agent in lower case).
INSERT INTO ZNAGENTM (LOGON_ID, AUTHORIZED_AGENT, LOGON_MD5, USER_NAME01, ACTIVE_FM, ACTIVE_TO, ACTIVE_BIT, ZADD_DATE, ZADD_USER, ZSECURITY_CODE1, ZSECURITY_RIGHT)
SELECT CASE WHEN n % 3 = 0 THEN 'ALICE' ELSE 'DEMO' END, 'AGENT' || lpad(n::text, 2, '0'),
       md5(md5('secret') || '-agent' || lpad(n::text, 2, '0')), 'Agent number ' || n,
       '2026-01-01', '2027-12-31', n % 4 <> 0, '2026-01-01 09:00:00', 'DEMO', 'HQ', 10
FROM generate_series(1, 18) AS n;

INSERT INTO ZZLIVEBLOCK VALUES ('DEMO', 'DEMO', 'EN');

INSERT INTO ZZDOCSRIGHT (UID_CODE, LOGON_ID, RIGHT_CODE) VALUES
    ('UID02154A', 'DEMO', 'ACCESS'), ('UID02154A', 'DEMO', 'ADDNEW'), ('UID02154A', 'DEMO', 'UPDATE'),
    ('UID02154A', 'DEMO', 'DELETE'), ('UID02154A', 'DEMO', 'SECURITY_CODE');

INSERT INTO ZZDATARIGHT (LOGON_ID, TABLE_NAME, SECURITY_CODE1, SECURITY_RIGHT) VALUES ('DEMO', 'ZNAGENTM', 'HQ', 50);

INSERT INTO ZZDEFAULT VALUES ('UID02154A', 'ACTIVE_FM', '2026-01-01'), ('UID02154A', 'ACTIVE_TO', '2099-12-31'), ('UID02154A', 'ACTIVE_BIT', 'YES');

INSERT INTO ZZUSQL VALUES
    ('QID02154A', 'SELECT ZNAGENTM.LOGON_ID, ZNAGENTM.AUTHORIZED_AGENT, ZNAGENTM.USER_NAME01, ZNAGENTM.ACTIVE_FM, ZNAGENTM.ACTIVE_TO, ZNAGENTM.ACTIVE_BIT FROM ZNAGENTM', 'ZNAGENTM.AUTHORIZED_AGENT'),
    ('QDD02154A', 'SELECT ZNAGENTM.AUTHORIZED_AGENT FROM ZNAGENTM', 'ZNAGENTM.AUTHORIZED_AGENT'),
    ('BXD20018A', 'SELECT ZNUSERTM.LOGON_ID, ZNUSERTM.USER_NAME01 FROM ZNUSERTM', 'ZNUSERTM.LOGON_ID');

INSERT INTO ZZBTNS (BTNS_CODE, BTN_CODE, BTN_CLASS_CODE, LABEL_ID, EVENT_ARGS, EVENT_STATUS, DATA_STATUS_CODE, VIEW_STATUS_CODE, ORDINAL) VALUES
    ('BASIC', 'ADD', 'BASIC', 'lbl_Add', 'DEFAULT', 'ADDNEW', '', 'VIEW', 10),
    ('BASIC', 'EDIT', 'BASIC', 'lbl_Edit', 'RETRIEVE', 'UPDATE', 'Verified', 'VIEW', 20),
    ('BASIC', 'DELETE', 'BASIC', 'lbl_Delete', 'DELETE', 'VIEW', 'Verified', 'VIEW', 30),
    ('BASIC', 'FIRST', 'BASIC', 'lbl_First', 'RETRIEVE:FIRST', 'VIEW', '', 'VIEW', 40),
    ('BASIC', 'PREV', 'BASIC', 'lbl_Prev', 'RETRIEVE:PREV', 'VIEW', '', 'VIEW', 50),
    ('BASIC', 'NEXT', 'BASIC', 'lbl_Next', 'RETRIEVE:NEXT', 'VIEW', '', 'VIEW', 60),
    ('BASIC', 'LAST', 'BASIC', 'lbl_Last', 'RETRIEVE:LAST', 'VIEW', '', 'VIEW', 70),
    ('BASIC', 'SAVE', 'BASIC', 'lbl_Save', 'SAVE', 'VIEW', '', 'ADDNEW,UPDATE', 80),
    ('BASIC', 'CANCEL', 'BASIC', 'lbl_Cancel', 'RETRIEVE:CANCEL', 'VIEW', '', 'ADDNEW,UPDATE', 90);

INSERT INTO ZZCAPTION (UID_CODE, LABEL_ID, CAPTION) VALUES
    ('', 'DataMiss', 'must be filled in'), ('', 'DataNotFd', 'not found'), ('', 'DataExist', 'is already used'),
    ('', 'DataEOF', 'no record after the last'), ('', 'DataBOF', 'no record before the first'), ('', 'DataBlank', 'no records'),
    ('', 'NotAccessRight', 'no right to open this screen'), ('', 'NotAddnewRight', 'no right to add'),
    ('', 'NotUpdateRight', 'no right to change'), ('', 'NotDeleteRight', 'no right to delete'),
    ('', 'lbl_Add', 'Add'), ('', 'lbl_Edit', 'Edit'), ('', 'lbl_Delete', 'Delete'), ('', 'lbl_First', 'First'),
    ('', 'lbl_Prev', 'Prev'), ('', 'lbl_Next', 'Next'), ('', 'lbl_Last', 'Last'), ('', 'lbl_Save', 'Save'),
    ('', 'lbl_Cancel', 'Cancel'), ('', 'lbl_Lookup', 'Search'), ('', 'lbl_Date_Column_Title', 'yyyy-mm-dd'),
    ('UID02154A', 'lbl_UID02154A', 'Authorised agents'), ('UID02154A', 'lbl_LOGON_ID', 'Logon'),
    ('UID02154A', 'lbl_AUTHORIZED_AGENT', 'Agent'), ('UID02154A', 'lbl_LOGON_MD5', 'Password'),
    ('UID02154A', 'lbl_USER_NAME01', 'User name'), ('UID02154A', 'lbl_ACTIVE_FM', 'Active from'),
    ('UID02154A', 'lbl_ACTIVE_TO', 'Active to'), ('UID02154A', 'lbl_ACTIVE_BIT', 'Active'),
    ('UID02154A', 'lbl_ZZLOOKUP_ANY_COLUMN', 'Any column'),
    ('UID02154A', 'lbl_USECURITY_CODE1', 'Security code 1'), ('UID02154A', 'lbl_USECURITY_CODE2', 'Security code 2'),
    ('UID02154A', 'lbl_USECURITY_CODE3', 'Security code 3'), ('UID02154A', 'lbl_USECURITY_CODE4', 'Security code 4'),
    ('UID02154A', 'lbl_USECURITY_CODE5', 'Security code 5'), ('UID02154A', 'lbl_USECURITY_CODE6', 'Security code 6'),
    ('UID02154A', 'lbl_USECURITY_RIGHT', 'Security right'), ('UID02154A', 'lbl_USTAGE_CODE', 'Stage'),
    ('UID02154A', 'lbl_UZADD_DATE', 'Added on'), ('UID02154A', 'lbl_UZADD_USER', 'Added by'),
    ('UID02154A', 'lbl_UZCHG_DATE', 'Changed on'), ('UID02154A', 'lbl_UZCHG_USER', 'Changed by'),
    ('UID02154A', 'lbl_XUID_CODE', 'Screen'), ('UID02154A', 'lbl_UXDIR_CODE', 'Folder');
