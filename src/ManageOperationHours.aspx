<%@ Page Language="C#" Inherits="Welririx.Billing.ManageOperationHours" %>
<!DOCTYPE html>
<html>
<head><title>Opening Hours</title></head>
<body>
<form id="form1" runat="server">
<wx:NavigationBar ID="navBarOperationHours" runat="server">
  <wx:Button ID="btnSpace" runat="server" Enabled="false" />
  <wx:Button ID="Button3" runat="server" Text="Add" Handler="OnAddOperationHours" />
</wx:NavigationBar>
<wx:GroupArea ID="gaOperationHours" runat="server" GroupingText="Opening hours">
  <wx:Grid ID="gdOperationHours" runat="server" Collection="TWOperationHoursCollection" KeyProperty="TWOperationHoursKey"
           ChangeHandler="OnChangeOperationHours" DeleteHandler="OnDeleteOperationHours">
    <wx:GridColumn ID="gcOperationHoursKey" runat="server" HeaderText="Key" Property="TWOperationHoursKey" />
    <wx:GridColumn ID="gcDayDisplayOrder" runat="server" HeaderText="Order" Property="OrderID" />
    <wx:GridColumn ID="gcNameOfDay" runat="server" HeaderText="Weekday" Property="DayName" />
    <wx:GridColumn ID="gcOpen" runat="server" HeaderText="Opens" Property="OpenHour" />
    <wx:GridColumn ID="gcClose" runat="server" HeaderText="Closes" Property="CloseHour" />
  </wx:Grid>
</wx:GroupArea>
</form>
</body>
</html>
