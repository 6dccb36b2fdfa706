using System.Web;
using System.Web.UI;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// The start of the screen: web.config registers this handler at UID02154A.aspx. Each request
    /// runs the action as the host of the screen runs it: OnInit, Process, Render.
    /// </summary>
    public class UID02154A : IHttpHandler
    {
        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            UID02154AUI objAction = new UID02154AUI();
            objAction.OnInit(context);
            objAction.Process();
            context.Response.ContentType = "text/html";
            context.Response.Charset = "utf-8";
            objAction.Render(new HtmlTextWriter(context.Response.Output));
        }
    }
}
