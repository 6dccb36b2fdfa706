/*
 * Plays the browser for the screen tests over HTTP, using WebClient in UTF-8 against the address
 * in appSettings SiteUrl. Get downloads the page for a query string. Post rebuilds the form from
 * the current HTML through Fields, sets the three ZZEvent values, applies the changes and posts
 * back to the same query, returning a new page. The other members read the HTML with regular
 * expressions, so they match only markup written exactly as the patterns expect, such as
 * self-closing inputs and double-quoted attributes.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace UserPanel.Tests
{
    /// <summary>A page of the running site, posted back as its buttons post it.</summary>
    public class SitePage
    {
        private static readonly string Url = ConfigurationManager.AppSettings["SiteUrl"];
        public readonly string Html;
        /// <summary>
        /// Kept so every post goes to the same query string as the GET, with its ZZLiveBlock and
        /// any lnk_ values.
        /// </summary>
        public readonly string Query;

        private SitePage(string query, string html)
        {
            Query = query;
            Html = html;
        }

        public static SitePage Get(string query = "ZZLiveBlock=DEMO")
        {
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return new SitePage(query, client.DownloadString(Url + "?" + query));
            }
        }

        /// <summary>What ZZEvent(args, status, opts) posts, with some fields changed as a user changes them.</summary>
        public SitePage Post(string args, string status = "VIEW", string opts = "", params string[] changes)
        {
            NameValueCollection form = new NameValueCollection();
            // Starts from every current value, so untouched fields post back as a browser would
            // post them.
            foreach (KeyValuePair<string, string> field in Fields) form[field.Key] = field.Value;
            form["ZZEventArgs"] = args;
            form["ZZEventStatus"] = status;
            form["ZZEventOpts"] = opts;
            // Changes come as name, value pairs: changes[0] names a field and changes[1] is its
            // value, and so on. They override the page's own values.
            for (int i = 0; i < changes.Length; i += 2) form[changes[i]] = changes[i + 1];
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return new SitePage(Query, Encoding.UTF8.GetString(client.UploadValues(Url + "?" + Query, form)));
            }
        }

        /// <summary>The values the form posts: inputs, checked boxes and chosen options.</summary>
        public Dictionary<string, string> Fields
        {
            get
            {
                Dictionary<string, string> fields = new Dictionary<string, string>();
                // Inputs without a name are skipped, and a checkbox counts only when checked, as a
                // browser posts them.
                foreach (Match input in Regex.Matches(Html, "<input ([^>]*)/>"))
                {
                    Dictionary<string, string> a = Regex.Matches(input.Groups[1].Value, "(\\w+)=\"([^\"]*)\"").Cast<Match>()
                        .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
                    if (a.ContainsKey("name") && (a["type"] != "checkbox" || a.ContainsKey("checked"))) fields[a["name"]] = a["value"];
                }
                foreach (Match select in Regex.Matches(Html, "<select name=\"([^\"]*)\">(.*?)</select>"))
                {
                    Match chosen = Regex.Match(select.Groups[2].Value, "<option value=\"([^\"]*)\" selected");
                    // A select posts its selected option, or else its first one. A select with no
                    // options gives "".
                    fields[select.Groups[1].Value] = (chosen.Success ? chosen : Regex.Match(select.Groups[2].Value, "<option value=\"([^\"]*)\"")).Groups[1].Value;
                }
                return fields;
            }
        }

        /// <summary>
        /// Maps a bare column to the agent table's input, so page["LOGON_ID"] reads
        /// Txt_ZNAGENTM_LOGON_ID. Returns null when there is no such input.
        /// </summary>
        public string this[string field] { get { string v; return Fields.TryGetValue("Txt_ZNAGENTM_" + field, out v) ? v : null; } }

        /// <summary>
        /// Every li element on the page is taken as a message, HTML-decoded.
        /// </summary>
        public string[] Messages { get { return Regex.Matches(Html, "<li>(.*?)</li>").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToArray(); } }

        public string[] Buttons { get { return Regex.Matches(Html, "name=\"btn_(\\w+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray(); } }

        /// <summary>The agent column of the list's rows; the current row is marked with '*'.</summary>
        public string[] ListAgents
        {
            get
            {
                // Takes the second cell of each clickable row. The optional class group marks the
                // current row, so a current AGENT03 reads "AGENT03*".
                return Regex.Matches(Html, "<tr( class=\"current\")? onclick=[^>]*><td>[^<]*</td><td>([^<]*)</td>").Cast<Match>()
                    .Select(m => m.Groups[2].Value + (m.Groups[1].Success ? "*" : "")).ToArray();
            }
        }

        /// <summary>The key that a list row's pick posts.</summary>
        public string PickKey(string agent)
        {
            // The key is the third quoted argument of the row's onclick, found by the agent in the
            // row's second cell. An agent not on the page gives "".
            return Regex.Match(Html, "RETRIEVE:PICKUP&#39;,&#39;VIEW&#39;,&#39;([^&]*)&#39;\\);return false;\"><td>[^<]*</td><td>" + agent + "<").Groups[1].Value;
        }
    }
}
