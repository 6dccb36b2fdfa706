/*
 * Drives the model's jobs directly against the reloaded database, checking the exceptions each
 * entity carries and the rows left behind. Helpers build a fully filled agent entity, run a
 * retrieve with a UDEF_CODE such as FIRST or CANCEL, and flatten an entity's exceptions into
 * Name:Logistic pairs, so a whole set of refusals is compared as one string. Tests that change
 * rows commit the model's context themselves before reading the table back through Scalar's
 * separate connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

namespace UserPanel.Tests
{
    /// <summary>The model's jobs, called as the screen calls them.</summary>
    public class ModelTests : DbTest
    {
        /// <summary>
        /// Builds the expected stored form: the MD5 of the password's MD5, a hyphen and the agent
        /// in lower case. For pw1 and AB12CD34 that is MD5(MD5("pw1") + "-ab12cd34").
        /// </summary>
        private static string Hash(string password, string agent)
        {
            return ZString.ComputeHash(ZString.ComputeHash(password) + "-" + agent.ToLower());
        }

        /// <summary>
        /// Only UDEF_CODE and the agent are set. With an empty code, the password test fetches
        /// AGENT02 by its agent this way.
        /// </summary>
        private static UID02154AE Retrieve(UID02154AM model, string code, string agent = "")
        {
            XEventArgs args = new XEventArgs();
            args.UDEF_CODE = code;
            return model.Retrieves(args, new UID02154AE { AUTHORIZED_AGENT = agent });
        }

        /// <summary>
        /// Every required field is filled, so a refusal comes from the logon or agent being
        /// checked, not from a missing value.
        /// </summary>
        private static UID02154AE NewAgent(string logon, string agent, string password = "pw1")
        {
            return new UID02154AE { LOGON_ID = logon, AUTHORIZED_AGENT = agent, LOGON_MD5 = password, USER_NAME01 = "New agent",
                ACTIVE_FM = new DateTime(2026, 2, 1), ACTIVE_TO = new DateTime(2026, 12, 31), ACTIVE_BIT = true };
        }

        /// <summary>
        /// Joins the exceptions in order, so the expected string also fixes the order of the
        /// refusals. An entity with no exceptions gives "".
        /// </summary>
        private static string Messages(UID02154AE entity)
        {
            return string.Join(",", entity.Exceptions.Select(e => e.Name + ":" + e.Logistic));
        }

        [Fact]
        public void WithNoAgentsFirstSaysDataBlankAndCancelStillVerifies()
        {
            // Emptying the table shows how the model answers when there is no agent to move to.
            Exec("DELETE FROM ZNAGENTM");
            UID02154AM model = Model();
            Assert.Equal("AUTHORIZED_AGENT:DataBlank", Messages(Retrieve(model, "FIRST")));
            UID02154AE cancel = Retrieve(model, "CANCEL");
            Assert.Empty(cancel.Exceptions);
            Assert.Equal("Verified", cancel.DATA_STATUS_CODE);
        }

        [Fact]
        public void ABlankAgentGetsAKeyAndThePasswordIsSaltedWithIt()
        {
            UID02154AM model = Model();
            UID02154AE entity = model.AddNew(NewAgent("BOB", ""));
            Assert.Empty(entity.Exceptions);
            // Scalar uses its own connection, so the new row is read only after this commit.
            model.Trans.Commit();

            // Eight characters from the upper-case letters and digits, the alphabet
            // ZZGeneral.GenerateKey draws from. The stored hash is salted with this generated key,
            // not with the blank agent that was passed in.
            Assert.Matches("^[A-Z0-9]{8}$", entity.AUTHORIZED_AGENT);
            Assert.Equal(Hash("pw1", entity.AUTHORIZED_AGENT), Scalar("SELECT LOGON_MD5 FROM ZNAGENTM WHERE AUTHORIZED_AGENT = '" + entity.AUTHORIZED_AGENT + "'"));
        }

        [Fact]
        public void AddingRefusesMissingFieldsUnknownLogonsAndUsedAgents()
        {
            // Only the logon and agent are given, so each other required field is reported as
            // DataMiss, in the order the expected string lists them.
            UID02154AE missing = Model().AddNew(new UID02154AE { LOGON_ID = "BOB", AUTHORIZED_AGENT = "X1" });
            Assert.Equal("LOGON_MD5:DataMiss,USER_NAME01:DataMiss,ACTIVE_FM:DataMiss,ACTIVE_TO:DataMiss", Messages(missing));
            Assert.Equal("LOGON_ID:DataNotFd", Messages(Model().AddNew(NewAgent("NOBODY", "X1"))));
            Assert.Equal("AUTHORIZED_AGENT:DataExist", Messages(Model().AddNew(NewAgent("DEMO", "AGENT01"))));
            // These two duplicates surface as a thrown LogisticException with DataExist, not as an
            // exception on the entity.
            Assert.Equal("DataExist", Assert.Throws<LogisticException>(() => Model().AddNew(NewAgent("BOB", "AGENT01"))).Logistic);
            Assert.Equal("DataExist", Assert.Throws<LogisticException>(() => Model().AddNew(NewAgent("DEMO", "ALICE"))).Logistic);
            // 18 is the row count the reloaded script gives, as the screen tests also expect, so
            // no refused add left a row.
            Assert.Equal(18L, Scalar("SELECT count(*) FROM ZNAGENTM"));
        }

        [Fact]
        public void AChangedPasswordIsHashedAgainWithTheAgent()
        {
            UID02154AM model = Model();
            UID02154AE entity = Retrieve(model, "", "AGENT02");
            // Only the password changes. The expected stored value is salted with AGENT02, the
            // agent fetched above.
            entity.LOGON_MD5 = "newpw";
            Assert.Empty(model.Update(entity).Exceptions);
            model.Trans.Commit();
            Assert.Equal(Hash("newpw", "AGENT02"), Scalar("SELECT LOGON_MD5 FROM ZNAGENTM WHERE AUTHORIZED_AGENT = 'AGENT02'"));
        }

        [Fact]
        public void DeletingAMissingOrKeylessAgentIsRefused()
        {
            // Each case uses a fresh model, so one refusal cannot carry into the next.
            Assert.Equal("AUTHORIZED_AGENT:DataNotFd", Messages(Model().Delete(new UID02154AE { LOGON_ID = "DEMO", AUTHORIZED_AGENT = "AGENT99" })));
            Assert.Equal("LOGON_ID:DataMiss", Messages(Model().Delete(new UID02154AE { AUTHORIZED_AGENT = "AGENT05" })));
            Assert.Equal("AUTHORIZED_AGENT:DataMiss", Messages(Model().Delete(new UID02154AE { LOGON_ID = "DEMO" })));
        }

        [Fact]
        public void DataRightsLimitTheRowsALogonReadsChangesAndDeletes()
        {
            // Gives BOB the screen rights DEMO has, plus a data right of 5 on code BRANCH. AGENT07
            // and AGENT08 get that code, and AGENT08 then gets a right of 9.
            Exec("INSERT INTO ZZDOCSRIGHT SELECT 'UID02154A', 'BOB', RIGHT_CODE FROM ZZDOCSRIGHT WHERE LOGON_ID = 'DEMO';"
                + "INSERT INTO ZZDATARIGHT (LOGON_ID, TABLE_NAME, SECURITY_CODE1, SECURITY_RIGHT) VALUES ('BOB', 'ZNAGENTM', 'BRANCH', 5);"
                + "UPDATE ZNAGENTM SET ZSECURITY_CODE1 = 'BRANCH', ZSECURITY_RIGHT = 5 WHERE AUTHORIZED_AGENT IN ('AGENT07', 'AGENT08');"
                + "UPDATE ZNAGENTM SET ZSECURITY_RIGHT = 9 WHERE AUTHORIZED_AGENT = 'AGENT08'");
            UID02154AM model = Model("BOB");
            // Under these rights BOB's first and last agents are AGENT07 and AGENT08, so AGENT01
            // is out of his reach.
            Assert.Equal("AGENT07", Retrieve(model, "FIRST").AUTHORIZED_AGENT);
            Assert.Equal("AGENT08", Retrieve(model, "LAST").AUTHORIZED_AGENT);
            Assert.Equal("AUTHORIZED_AGENT:DataNotFd", Messages(model.Update(NewAgent("DEMO", "AGENT01"))));
            // AGENT08 can be read, yet changing it is refused as DataNotFd. Only AGENT07 can be
            // deleted.
            Assert.Equal("AUTHORIZED_AGENT:DataNotFd", Messages(model.Update(NewAgent("DEMO", "AGENT08"))));
            Assert.Equal("AUTHORIZED_AGENT:DataNotFd", Messages(model.Delete(NewAgent("DEMO", "AGENT01"))));
            Assert.Empty(model.Delete(NewAgent("DEMO", "AGENT07")).Exceptions);
            model.Trans.Commit();
            // Rows renamed to the NewAgent name are excluded, so this result shows AGENT07 was
            // deleted and neither refused update wrote.
            Assert.Equal("AGENT01,AGENT08", Scalar("SELECT string_agg(AUTHORIZED_AGENT, ',' ORDER BY 1) FROM ZNAGENTM WHERE AUTHORIZED_AGENT IN ('AGENT01', 'AGENT07', 'AGENT08') AND USER_NAME01 <> 'New agent'"));
        }

        [Fact]
        public void SearchVerifyDefaultAndUserDefineServeOtherScreens()
        {
            UID02154AM model = Model();
            // Lookup criteria go in Data as T1, the column, and V1, the value. Lower-case alice
            // still matches ALICE's rows.
            XEventArgs args = new XEventArgs { Top = 20 };
            args.Data["T1"] = "ZNAGENTM.LOGON_ID";
            args.Data["V1"] = "alice";
            Wxf rows = model.Search(args, new UID02154AE()).Wxf;
            Assert.Equal(new[] { "AGENT03", "AGENT06", "AGENT09", "AGENT12", "AGENT15", "AGENT18" }, rows.Rows.Select(r => r["AUTHORIZED_AGENT"]).Cast<string>());
            // A row's PK_DATA equals the key that an entity with the same logon and agent builds.
            Assert.Equal(new UID02154AE { LOGON_ID = "ALICE", AUTHORIZED_AGENT = "AGENT03" }.PK_DATA, rows.Rows[0]["PK_DATA"]);
            // With Top set to 12, the test expects one row more than Top.
            Assert.Equal(13, model.Search(new XEventArgs { Top = 12 }, new UID02154AE()).Wxf.Rows.Count);

            // Verify trims the spaces around logon and agent. An unknown logon is reported as
            // DataNotFd on that item alone.
            List<UID02154AE> verified = model.Verify(new List<UID02154AE> { NewAgent(" BOB ", " A1 "), NewAgent("NOBODY", "A2") });
            Assert.Equal("BOB|A1|", verified[0].LOGON_ID + "|" + verified[0].AUTHORIZED_AGENT + "|" + Messages(verified[0]));
            Assert.Equal("LOGON_ID:DataNotFd", Messages(verified[1]));
            Assert.Equal(new DateTime(2099, 12, 31), model.Default(new List<UID02154AE> { new UID02154AE() })[0].ACTIVE_TO);

            UID02154AE entity = NewAgent("DEMO", "AGENT01");
            // UserDefine returns the same instance and adds no exceptions.
            Assert.Same(entity, model.UserDefine(new XEventArgs(), entity));
            Assert.Empty(entity.Exceptions);
        }
    }
}
