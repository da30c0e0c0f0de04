namespace Welririx.Billing
{
    public partial class OperationHours
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Welririx.UI.Web.Controls.NavigationBar navBarOperationHours;
        protected global::Welririx.UI.Web.Controls.Button btnSave;
        protected global::Welririx.UI.Web.Controls.Button btnSpace;
        protected global::Welririx.UI.Web.Controls.Button Button3;
        protected global::Welririx.UI.Web.Controls.GroupArea gaOperationHours;
        protected global::Welririx.UI.Web.Controls.EditBox ebDayDiaplayOrder;
        protected global::Welririx.UI.Web.Controls.DropDownBox ddNameOfDay;
        protected global::Welririx.UI.Web.Controls.EditBox ebOpen;
        protected global::Welririx.UI.Web.Controls.EditBox ebClose;
    }
}
