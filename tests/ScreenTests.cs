/*
 * Exercises the screen end to end through the running site, reading each answer as HTML through
 * SitePage. Each test starts with a GET as a logon, then posts the events the screen's buttons
 * post. Each post carries forward every field of the last page and changes only the ones named, so
 * a chain of Post calls behaves like one user working on one page. Assertions read fields,
 * buttons, messages and the list's agent column. Some tests first change settings, rights or
 * constraints with Exec, which the base class's reload undoes before the next test.
 */
using System;
using System.Linq;
using Ixlelin.Framework.Util;
using Xunit;

namespace UserPanel.Tests
{
    /// <summary>The screen's jobs, done through the running site as a browser does them.</summary>
    public class ScreenTests : DbTest
    {
        /// <summary>
        /// AGENT01 to AGENT15: the list shows fifteen rows per page, and the paging test finds the
        /// remaining three on page 1.
        /// </summary>
        private static readonly string[] FirstPage = Enumerable.Range(1, 15).Select(n => "AGENT" + n.ToString("00")).ToArray();

        [Fact]
        public void OpeningShowsTitleViewButtonsLookupFormSecurityAreaAndFirstPage()
        {
            SitePage page = SitePage.Get();
            Assert.Contains("<h1", page.Html);
            Assert.Contains("Authorised agents</h1>", page.Html);
            // In view mode with no agent chosen, the page offers only adding, moving and lookup.
            Assert.Equal(new[] { "ADD", "FIRST", "PREV", "NEXT", "LAST", "LOOKUP" }, page.Buttons);
            Assert.Equal("", page["LOGON_ID"]);
            Assert.Contains("Security code 1", page.Html);
            Assert.Equal(FirstPage, page.ListAgents);
        }

        [Fact]
        public void TheButtonsMoveThroughTheAgentsAndSayWhenThereAreNoMore()
        {
            SitePage page = SitePage.Get().Post("RETRIEVE:LAST");
            Assert.Equal("AGENT18", page["AUTHORIZED_AGENT"]);
            Assert.Contains("EDIT", page.Buttons);
            page = page.Post("RETRIEVE:NEXT");
            // Moving past the last agent gives a single DataEOF message about the agent field.
            Assert.Equal(new[] { "Agent: no record after the last (DataEOF)" }, page.Messages);
            page = page.Post("RETRIEVE:FIRST").Post("RETRIEVE:NEXT");
            // After FIRST then NEXT, the list marks the second row as current.
            Assert.Equal("AGENT02*", page.ListAgents[1]);
            // From AGENT02 the first PREV reaches AGENT01, and the second finds no earlier row and
            // gives DataBOF.
            Assert.Equal(new[] { "Agent: no record before the first (DataBOF)" }, page.Post("RETRIEVE:PREV").Post("RETRIEVE:PREV").Messages);

            // DEFAULT posted with status ADDNEW opens the form for a new agent, with save and
            // cancel in place of the moving buttons.
            page = page.Post("DEFAULT", "ADDNEW");
            Assert.Equal(new[] { "SAVE", "CANCEL", "LOOKUP" }, page.Buttons);
            // CANCEL leaves add mode and shows the first agent in view mode again.
            page = page.Post("RETRIEVE:CANCEL");
            Assert.Equal("VIEW", page.Fields["ZZVIEW_STATUS_CODE"]);
            Assert.Equal("AGENT01", page["AUTHORIZED_AGENT"]);
        }

        [Fact]
        public void AddingChangingAndDeletingThroughTheButtonsShowsRefusalsAndTheNextAgent()
        {
            SitePage page = SitePage.Get().Post("DEFAULT", "ADDNEW");
            Assert.Equal("2099-12-31", page["ACTIVE_TO"]);
            // Only logon, agent and password are typed, so the missing user name is the sole
            // refusal. Later posts keep these values because Post carries the page's fields
            // forward.
            page = page.Post("SAVE", "VIEW", "", "Txt_ZNAGENTM_LOGON_ID", "BOB", "Txt_ZNAGENTM_AUTHORIZED_AGENT", "AGENT01", "Txt_ZNAGENTM_LOGON_MD5", "pw");
            Assert.Equal(new[] { "User name: must be filled in" }, page.Messages);
            page = page.Post("SAVE", "VIEW", "", "Txt_ZNAGENTM_USER_NAME01", "Bob's agent");
            // Once the name is filled, AGENT01 is refused as already used, and the page stays in
            // ADDNEW so the typed values survive for the next try.
            Assert.Equal(new[] { "Agent: is already used (AGENT01)" }, page.Messages);
            Assert.Equal("ADDNEW", page.Fields["ZZVIEW_STATUS_CODE"]);
            page = page.Post("SAVE", "VIEW", "", "Txt_ZNAGENTM_AUTHORIZED_AGENT", "AGENT05A");
            Assert.Equal("VIEW", page.Fields["ZZVIEW_STATUS_CODE"]);
            // The expected stored password: the MD5 of the MD5 of pw, a hyphen and the agent in
            // lower case, here agent05a.
            string hash = ZString.ComputeHash(ZString.ComputeHash("pw") + "-agent05a");
            // The row also records DEMO as the adder, security code HQ and right 50, none of which
            // were typed.
            Assert.Equal(hash + "|Bob's agent|DEMO|HQ|50", Scalar("SELECT LOGON_MD5 || '|' || USER_NAME01 || '|' || ZADD_USER || '|' || ZSECURITY_CODE1 || '|' || ZSECURITY_RIGHT FROM ZNAGENTM WHERE AUTHORIZED_AGENT = 'AGENT05A'"));

            page = page.Post("RETRIEVE", "UPDATE");
            // The new check constraint makes the next save fail in PostgreSQL itself. Its SQLSTATE
            // 23514, a check violation, reaches the message list after the screen's title.
            Exec("ALTER TABLE ZNAGENTM ADD CHECK (ACTIVE_TO >= ACTIVE_FM)");
            Assert.StartsWith("Authorised agents: 23514", page.Post("SAVE", "VIEW", "", "Txt_ZNAGENTM_ACTIVE_TO", "2025-12-31").Messages.Single());
            // The failed post's page is discarded, so this save starts again from the update page.
            // The hash is unchanged because the password was not retyped.
            page = page.Post("SAVE", "VIEW", "", "Txt_ZNAGENTM_USER_NAME01", "Renamed");
            Assert.Equal(hash + "|Renamed|DEMO", Scalar("SELECT LOGON_MD5 || '|' || USER_NAME01 || '|' || ZCHG_USER FROM ZNAGENTM WHERE AUTHORIZED_AGENT = 'AGENT05A'"));

            page = page.Post("DELETE");
            // After the delete the page shows the next agent, AGENT06 after AGENT05A, with no
            // message.
            Assert.Equal("AGENT06", page["AUTHORIZED_AGENT"]);
            Assert.Empty(page.Messages);
            Assert.Equal(0L, Scalar("SELECT count(*) FROM ZNAGENTM WHERE AUTHORIZED_AGENT = 'AGENT05A'"));
        }

        [Fact]
        public void TheQuickLookupSearchesAnyColumnOrTheChosenOneAndFiltersTheList()
        {
            // By default any column is searched, so alice finds ALICE's six agents, and the first
            // match is shown and marked.
            SitePage page = SitePage.Get().Post("RETRIEVE:LOOKUP", "VIEW", "", "Txt_Quick_Lookup", "alice");
            Assert.Equal("AGENT03", page["AUTHORIZED_AGENT"]);
            Assert.Equal(new[] { "AGENT03*", "AGENT06", "AGENT09", "AGENT12", "AGENT15", "AGENT18" }, page.ListAgents);

            // With ZZLOOKUP_ANY_COLUMN set to NO, the chosen field limits the lookup. "number 1"
            // finds ten user names but nothing in the logon column.
            Exec("INSERT INTO ZZSETTING VALUES ('', 'ZZLOOKUP_ANY_COLUMN', 'NO')");
            page = SitePage.Get().Post("RETRIEVE:LOOKUP", "VIEW", "", "Txt_Quick_Field", "ZNAGENTM.USER_NAME01", "Txt_Quick_Lookup", "number 1");
            Assert.Equal("AGENT01", page["AUTHORIZED_AGENT"]);
            Assert.Equal(10, page.ListAgents.Length);
            page = page.Post("RETRIEVE:LOOKUP", "VIEW", "", "Txt_Quick_Field", "ZNAGENTM.LOGON_ID");
            Assert.Empty(page.ListAgents);
        }

        [Fact]
        public void PickingARowShowsThatAgentMarkedInTheList()
        {
            SitePage page = SitePage.Get();
            // PickKey reads the key the row's onclick would post, so this is the same request a
            // click makes.
            page = page.Post("RETRIEVE:PICKUP", "VIEW", page.PickKey("AGENT03"));
            Assert.Equal("ALICE", page["LOGON_ID"]);
            Assert.Equal("AGENT03", page["AUTHORIZED_AGENT"]);
            Assert.Equal("AGENT03*", page.ListAgents[2]);
        }

        [Fact]
        public void ComingBackToTheTabRepeatsTheLastLookup()
        {
            SitePage page = SitePage.Get().Post("RETRIEVE:LOOKUP", "VIEW", "", "Txt_Quick_Lookup", "agent1");
            // Txt_Quick_Lookup is posted empty, yet ACTIVETAB still returns the nine agent1
            // matches, so the earlier lookup is repeated.
            page = page.Post("RETRIEVE:ACTIVETAB", "VIEW", "", "Txt_Quick_Lookup", "");
            Assert.Equal(9, page.ListAgents.Length);

            // This time the field choice is posted empty as well, and the lookup text is expected
            // back in its box.
            page = SitePage.Get().Post("RETRIEVE:LOOKUP", "VIEW", "", "Txt_Quick_Field", "", "Txt_Quick_Lookup", "agent1");
            page = page.Post("RETRIEVE:ACTIVETAB", "VIEW", "", "Txt_Quick_Lookup", "");
            Assert.Equal("agent1", page.Fields["Txt_Quick_Lookup"]);
            Assert.Equal(9, page.ListAgents.Length);
        }

        [Fact]
        public void RefusalsOfMissingRightsAreShownAndChangeNothing()
        {
            // BOB gets live block BOBS and only the ACCESS right, so he can open the screen but
            // each change is refused.
            Exec("INSERT INTO ZZLIVEBLOCK VALUES ('BOBS', 'BOB', 'EN'); INSERT INTO ZZDOCSRIGHT VALUES ('UID02154A', 'BOB', 'ACCESS')");
            // An unknown live block is refused with no right to open the screen.
            Assert.Equal(new[] { "Authorised agents: no right to open this screen" }, SitePage.Get("ZZLiveBlock=NOSUCH").Post("RETRIEVE:FIRST").Messages);

            SitePage page = SitePage.Get("ZZLiveBlock=BOBS").Post("RETRIEVE:FIRST");
            Assert.Equal(new[] { "Authorised agents: no right to delete" }, page.Post("DELETE").Messages);
            Assert.Equal(new[] { "Authorised agents: no right to change" }, page.Post("SAVE", "VIEW", "", "ZZVIEW_STATUS_CODE", "UPDATE").Messages);
            Assert.Equal(new[] { "Authorised agents: no right to add" }, page.Post("SAVE", "VIEW", "", "ZZVIEW_STATUS_CODE", "ADDNEW", "Txt_ZNAGENTM_AUTHORIZED_AGENT", "NEW1").Messages);
            // Without the rights, the security area is left off the page.
            Assert.DoesNotContain("Security code 1", page.Html);
            // All 18 rows still have an empty change user, so none of the refused posts wrote.
            Assert.Equal(18L, Scalar("SELECT count(*) FROM ZNAGENTM WHERE ZCHG_USER = ''"));
        }

        [Fact]
        public void LinkedValuesFillTheFieldsOnTheFirstRequestOnly()
        {
            // lnk_ values in the query fill the key fields on the GET. The post below keeps the
            // same query string, yet the typed BOB wins.
            SitePage page = SitePage.Get("ZZLiveBlock=DEMO&lnk_ZNAGENTM_LOGON_ID=ALICE&lnk_ZNAGENTM_AUTHORIZED_AGENT=AGENT06");
            Assert.Equal("ALICE", page["LOGON_ID"]);
            Assert.Equal("AGENT06", page["AUTHORIZED_AGENT"]);
            Assert.Equal("BOB", page.Post("", "VIEW", "", "Txt_ZNAGENTM_LOGON_ID", "BOB")["LOGON_ID"]);
        }

        [Fact]
        public void TheListPagesForwardAndBack()
        {
            // Wxf_PAGE picks the list page, counted from 0. Page 1 holds the last three of
            // eighteen agents and links back to page 0, with quotes HTML-encoded.
            SitePage page = SitePage.Get().Post("", "VIEW", "", "Wxf_PAGE", "1");
            Assert.Equal(new[] { "AGENT16", "AGENT17", "AGENT18" }, page.ListAgents);
            Assert.Contains("ZZPage(&#39;Wxf&#39;,0)", page.Html);
            Assert.Equal(FirstPage, page.Post("", "VIEW", "", "Wxf_PAGE", "0").ListAgents);
        }

        [Fact]
        public void CustomFieldsAppearAsTheirTypesOfBox()
        {
            // Custom fields of types D, N, L and blank render as date, number, checkbox and text
            // boxes. The non-nullable Rate gets an asterisk, and its two decimals give a step of
            // 0.01.
            Exec("INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_NAME01, CDF_TP_CODE, CDF_LENGTH, DECIMAL_POINT, COLUMN_NULLABLE, ORDINAL) VALUES"
                + " ('UID02154A', 'BIRTH', 'Birthday', 'D', 0, 0, true, 106000), ('UID02154A', 'RATE', 'Rate', 'N', 8, 2, false, 107000),"
                + " ('UID02154A', 'VIP', 'VIP', 'L', 0, 0, true, 108000), ('UID02154A', 'NOTE', 'Note', '', 30, 0, true, 108500)");
            string html = SitePage.Get().Html;
            Assert.Contains("Birthday</label></th><td colspan=\"1\"><input type=\"date\" name=\"Txt_CDF_BIRTH\"", html);
            Assert.Contains("Rate *</label></th><td colspan=\"1\"><input type=\"number\" name=\"Txt_CDF_RATE\"", html);
            Assert.Contains("step=\"0.01\"", html);
            Assert.Contains("<input type=\"checkbox\" name=\"Txt_CDF_VIP\"", html);
            Assert.Contains("<input type=\"text\" name=\"Txt_CDF_NOTE\"", html);
        }

        [Fact]
        public void TheLogonBrowserOffersTheLogonsAndChecksTheFieldWhenLeft()
        {
            string html = SitePage.Get().Html;
            // Leaving the logon box calls RefreshData for that field, and a datalist offers the
            // four logons in alphabetical order.
            Assert.Contains("onblur=\"RefreshData(&#39;BXD20018A&#39;,&#39;XREF&#39;,&#39;Txt_ZNAGENTM_LOGON_ID&#39;);\"", html);
            Assert.Contains("list=\"Txt_ZNAGENTM_LOGON_ID_list\"", html);
            Assert.Contains("<datalist id=\"Txt_ZNAGENTM_LOGON_ID_list\"><option value=\"ALICE\"></option><option value=\"BOB\"></option>"
                + "<option value=\"CAROL\"></option><option value=\"DEMO\"></option></datalist>", html);
            Assert.Contains("function RefreshData(", html);
        }
    }
}
