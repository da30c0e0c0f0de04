namespace Welririx.Billing
{
    public partial class ManageOperationHours
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Welririx.UI.Web.Controls.NavigationBar navBarOperationHours;
        protected global::Welririx.UI.Web.Controls.Button btnSpace;
        protected global::Welririx.UI.Web.Controls.Button Button3;
        protected global::Welririx.UI.Web.Controls.GroupArea gaOperationHours;
        protected global::Welririx.UI.Web.Controls.Grid gdOperationHours;
        protected global::Welririx.UI.Web.Controls.GridColumn gcOperationHoursKey;
        protected global::Welririx.UI.Web.Controls.GridColumn gcDayDisplayOrder;
        protected global::Welririx.UI.Web.Controls.GridColumn gcNameOfDay;
        protected global::Welririx.UI.Web.Controls.GridColumn gcOpen;
        protected global::Welririx.UI.Web.Controls.GridColumn gcClose;
    }
}
