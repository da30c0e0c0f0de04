/*
 * Code-behind for OperationHours.aspx, the editor page that ManageOperationHoursApplet opens as a
 * modal window; it derives from the Welririx Page control and its Page_Load is empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core.Business;
using Welririx.Core.Framework;
using Welririx.Core.Security;
using Welririx.Core.ServerApplication;
using Welririx.Core;

namespace Welririx.Billing
{
    public partial class OperationHours : Welririx.UI.Web.Controls.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
