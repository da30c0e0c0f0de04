<%@ Page Language="C#" Inherits="Welririx.Billing.OperationHours" %>
<!DOCTYPE html>
<html>
<head><title>Opening Hours</title></head>
<body>
<form id="form1" runat="server">
<wx:NavigationBar ID="navBarOperationHours" runat="server">
  <wx:Button ID="btnSave" runat="server" Text="Save" Handler="OnClickSave" />
  <wx:Button ID="btnSpace" runat="server" Enabled="false" />
  <wx:Button ID="Button3" runat="server" Text="Cancel" Handler="OnClickCancel" />
</wx:NavigationBar>
<wx:GroupArea ID="gaOperationHours" runat="server" GroupingText="Opening hours">
  <p>Display order <wx:EditBox ID="ebDayDiaplayOrder" runat="server" Component="TWOperationHours" Property="OrderID" /></p>
  <p>Weekday <wx:DropDownBox ID="ddNameOfDay" runat="server" Component="TWOperationHours" Property="DayName">
    <asp:ListItem>Monday</asp:ListItem><asp:ListItem>Tuesday</asp:ListItem><asp:ListItem>Wednesday</asp:ListItem>
    <asp:ListItem>Thursday</asp:ListItem><asp:ListItem>Friday</asp:ListItem><asp:ListItem>Saturday</asp:ListItem>
    <asp:ListItem>Sunday</asp:ListItem>
  </wx:DropDownBox></p>
  <p>Opens <wx:EditBox ID="ebOpen" runat="server" Component="TWOperationHours" Property="OpenHour" /></p>
  <p>Closes <wx:EditBox ID="ebClose" runat="server" Component="TWOperationHours" Property="CloseHour" /></p>
</wx:GroupArea>
</form>
</body>
</html>
