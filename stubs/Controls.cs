// Stand-in for the host framework (Welririx.UI.Web.Controls), which can't be had: the page and the
// controls that the module's markup uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
    /// <summary>
    /// A page joined to an applet. A page whose class has an applet named after it (class name +
    /// "Applet") starts that applet once a session; a popup works on the applet that opened it.
    /// Posted box values go into the components that the boxes name before the handler that a
    /// button or grid names runs; the commands queued and a failed result show on the page.
    /// </summary>
    public class Page : System.Web.UI.Page
    {
        private Result m_result = Result.Success;

        public ChildVisualApplet Applet { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Type appletType = Type.GetType(GetType().BaseType.FullName + "Applet");
            Applet = Session[Request.Path] as ChildVisualApplet;
            if (Applet == null && appletType != null)
            {
                Session[Request.Path] = Applet = (ChildVisualApplet)Activator.CreateInstance(appletType);
                m_result += Applet.Start(User.Identity.Name, Request.ApplicationPath.TrimEnd('/'));
            }
            if (Applet == null)
            {
                throw new HttpException(404, "No applet has opened this page.");
            }
            Applet.Page = new PageCommands();
            if (!IsPostBack)
            {
                m_result += appletType != null && m_result.IsSuccess ? Applet.Reload(Request.QueryString["close"]) : Result.Success;
                return;
            }
            string handler = null, key = null;
            foreach (Control control in AllControls(this))
            {
                IBoundBox box = control as IBoundBox;
                Grid grid = control as Grid;
                if (box != null)
                {
                    object component = Applet.CompList.GetByID(box.Component);
                    PropertyInfo property = component.GetType().GetProperty(box.Property);
                    property.SetValue(component, Convert.ChangeType(box.Text, property.PropertyType, CultureInfo.InvariantCulture));
                }
                else if (control is Button && Request.Form[control.UniqueID] != null)
                {
                    handler = ((Button)control).Handler;
                }
                else if (grid != null)
                {
                    GridState state = new GridState();
                    Applet.SetControlValue(grid.UniqueID, state);
                    string changed = Request.Form[grid.UniqueID + "$change"], deleted = Request.Form[grid.UniqueID + "$delete"];
                    if (changed != null)
                    {
                        key = changed;
                        handler = grid.ChangeHandler;
                    }
                    if (deleted != null)
                    {
                        state.DeletedKeys.Add(deleted);
                        handler = grid.DeleteHandler;
                    }
                }
            }
            m_result += string.IsNullOrEmpty(handler) ? Result.Success : Applet.RunHandler(handler, key);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            foreach (IBoundBox box in AllControls(this).OfType<IBoundBox>())
            {
                box.Text = Convert.ToString(DataBinder.Eval(Applet.CompList.GetByID(box.Component), box.Property), CultureInfo.InvariantCulture);
            }
            string html = string.Concat(m_result.Messages.Select(message => "<p class=\"error\">" + Encode(message) + "</p>"));
            foreach (object command in Applet.Page.Commands)
            {
                CmdSetValidationMsg validation = command as CmdSetValidationMsg;
                CmdShowMessageBox messageBox = command as CmdShowMessageBox;
                CmdOpenModalWindow open = command as CmdOpenModalWindow;
                CmdCloseModalView close = command as CmdCloseModalView;
                if (validation != null)
                {
                    Control target = FindControl(validation.ControlName);
                    target.Parent.Controls.AddAt(target.Parent.Controls.IndexOf(target) + 1
                                               , new LiteralControl("<span class=\"validation\">" + Encode(validation.Message) + "</span>"));
                }
                else if (messageBox != null)
                {
                    html += "<p class=\"message\"><b>" + Encode(messageBox.Caption) + "</b> " + Encode(messageBox.Message) + "</p>";
                }
                else if (open != null)
                {
                    Session[open.Url] = Applet;
                    html += string.Format("<div style=\"position:fixed;top:2em;left:2em;background:#fff;border:1px solid\"><b>{0}</b><br />"
                                        + "<iframe src=\"{1}\" style=\"width:{2}px;height:{3}px;border:0\"></iframe></div>"
                                        , Encode(open.Title), Encode(open.Url), open.Width, open.Height);
                }
                else if (close != null)
                {
                    html += close.Handler == null ? "<script>frameElement.parentNode.remove();</script>"
                          : "<script>parent.location.replace(parent.location.pathname + '?close=" + Uri.EscapeDataString(close.Handler) + "');</script>";
                }
            }
            Form.Controls.Add(new LiteralControl(html));
        }

        private static string Encode(object p_value)
        {
            return HttpUtility.HtmlEncode(p_value);
        }

        private static IEnumerable<Control> AllControls(Control p_parent)
        {
            return p_parent.Controls.Cast<Control>().SelectMany(control => new[] { control }.Concat(AllControls(control)));
        }
    }

    /// <summary>
    /// A box whose text is the named property of the named component in the applet's CompList.
    /// </summary>
    public interface IBoundBox
    {
        string Component { get; }
        string Property { get; }
        string Text { get; set; }
    }

    public class NavigationBar : Panel
    {
    }

    /// <summary>
    /// A frame around a group of controls, titled by GroupingText.
    /// </summary>
    public class GroupArea : Panel
    {
    }

    /// <summary>
    /// A submit button that runs the applet's handler named in Handler, if any.
    /// </summary>
    public class Button : System.Web.UI.WebControls.Button
    {
        public string Handler { get; set; }
    }

    public class EditBox : TextBox, IBoundBox
    {
        public string Component { get; set; }
        public string Property { get; set; }
    }

    public class DropDownBox : DropDownList, IBoundBox
    {
        public string Component { get; set; }
        public string Property { get; set; }

        string IBoundBox.Text
        {
            get { return SelectedValue; }
            set
            {
                ClearSelection();
                ListItem item = Items.FindByValue(value);
                if (item != null)
                {
                    item.Selected = true;
                }
            }
        }
    }

    /// <summary>
    /// A table of the components in the applet's collection named by Collection, a column for
    /// each GridColumn inside it, drawn anew on every request. A row's Change runs ChangeHandler
    /// with the row's key; its Delete puts the key into the grid's GridState.DeletedKeys and runs
    /// DeleteHandler.
    /// </summary>
    public class Grid : Control
    {
        public string Collection { get; set; }
        public string KeyProperty { get; set; }
        public string ChangeHandler { get; set; }
        public string DeleteHandler { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            GridColumn[] columns = Controls.OfType<GridColumn>().ToArray();
            writer.Write("<table border=\"1\"><tr>{0}<th></th></tr>", string.Concat(columns.Select(column => "<th>" + column.HeaderText + "</th>")));
            foreach (object row in (IEnumerable)((Page)Page).Applet.CompList.GetByID(Collection))
            {
                writer.Write("<tr>{0}<td><button name=\"{1}$change\" value=\"{2}\">Change</button><button name=\"{1}$delete\" value=\"{2}\">Delete</button></td></tr>"
                           , string.Concat(columns.Select(column => "<td>" + HttpUtility.HtmlEncode(DataBinder.Eval(row, column.Property)) + "</td>"))
                           , UniqueID, DataBinder.Eval(row, KeyProperty));
            }
            writer.Write("</table>");
        }
    }

    /// <summary>
    /// A column of a Grid: the named property of each row.
    /// </summary>
    public class GridColumn : Control
    {
        public string HeaderText { get; set; }
        public string Property { get; set; }
    }
}
