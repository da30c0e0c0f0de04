// Stand-in for the host framework (Welririx.UI.Web), which can't be had: only what the module calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.ServerApplication;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Events
{
    public delegate Result EventDelegate();
}

namespace Welririx.UI.Web
{
    /// <summary>
    /// An applet behind one page and its popups. It keeps its components, state values and the
    /// posted values of its controls for the session, and queues commands for the current page.
    /// </summary>
    public abstract class ChildVisualApplet
    {
        private readonly Dictionary<string, object> m_stateValues = new Dictionary<string, object>();
        private readonly Dictionary<string, object> m_controlValues = new Dictionary<string, object>();

        /// <summary>
        /// The web application's root, without a closing slash.
        /// </summary>
        public string PagePath { get; private set; }
        public string CurrentUser { get; private set; }
        public string ViewPage { get; private set; }
        public PageCommands Page { get; set; }
        public readonly ComponentList CompList = new ComponentList();
        protected abstract string PageUrl { get; }

        protected Strings Strings
        {
            get { return new Strings(this); }
        }

        /// <summary>
        /// Starts the applet for a user: SetDefaultValues, then InitView.
        /// </summary>
        public Result Start(string p_sUser, string p_sPagePath)
        {
            CurrentUser = p_sUser;
            PagePath = p_sPagePath;
            Result result = SetDefaultValues();
            return result.IsSuccess ? result + InitView() : result;
        }

        /// <summary>
        /// Runs when the page is opened: anew (no handler) after cleaning up the state; after a
        /// popup closed, with InitialLoad and then the handler that the popup named.
        /// </summary>
        public Result Reload(string p_sHandler)
        {
            if (p_sHandler == null)
            {
                CleanUpStateSettings();
            }
            Result result = InitialLoad();
            return result.IsSuccess && p_sHandler != null ? result + RunHandler(p_sHandler) : result;
        }

        /// <summary>
        /// Calls the public handler of that name; one that takes arguments gets p_args.
        /// </summary>
        public Result RunHandler(string p_sHandler, params object[] p_args)
        {
            MethodInfo handler = GetType().GetMethod(p_sHandler);
            return (Result)handler.Invoke(this, handler.GetParameters().Length == 0 ? null : new object[] { p_args });
        }

        public void SetControlValue(string p_sControlName, object p_value)
        {
            m_controlValues[p_sControlName] = p_value;
        }

        protected virtual Result SetDefaultValues()
        {
            return Result.Success;
        }

        public virtual Result InitView()
        {
            return Result.Success;
        }

        protected virtual Result InitialLoad()
        {
            return Result.Success;
        }

        /// <summary>
        /// Forgets the posted values of the controls.
        /// </summary>
        protected virtual void CleanUpStateSettings()
        {
            m_controlValues.Clear();
        }

        protected Result SetViewPage(string p_sUrl)
        {
            ViewPage = p_sUrl;
            return Result.Success;
        }

        /// <summary>
        /// Creates the class whose full name is the moniker; null when there is none.
        /// </summary>
        protected object NewComponent(string p_sMoniker, string p_sUser)
        {
            Type type = Type.GetType(p_sMoniker);
            return type == null ? null : Activator.CreateInstance(type);
        }

        protected Result OpenModalWindow(string p_sUrl, int p_iWidth, int p_iHeight, string p_sTitle)
        {
            return Page.AddCommand(new CmdOpenModalWindow { Url = p_sUrl, Width = p_iWidth, Height = p_iHeight, Title = p_sTitle });
        }

        /// <summary>
        /// Closes the popup; the page that opened it then runs InitialLoad and the named handler.
        /// </summary>
        protected Result CloseModalView(string p_sHandler)
        {
            return CloseModalView(true, p_sHandler);
        }

        /// <summary>
        /// Closes the popup; unless p_bRefresh, the page that opened it runs nothing.
        /// </summary>
        protected Result CloseModalView(bool p_bRefresh, string p_sHandler)
        {
            return Page.AddCommand(new CmdCloseModalView { Handler = p_bRefresh ? p_sHandler : null });
        }

        protected Result OpenMessageBox(string p_sMessage, CmdShowMessageBox.MessageBoxType p_type, string p_sCaption
                                      , string p_sDefault, EventDelegate p_eDelegate, CmdShowMessageBox.MessageBoxButton p_button)
        {
            return OpenMessageBox(p_sCaption, p_sMessage, Page);
        }

        protected Result OpenMessageBox(string p_sCaption, string p_sMessage, PageCommands p_page)
        {
            return p_page.AddCommand(new CmdShowMessageBox { Caption = p_sCaption, Message = p_sMessage });
        }

        protected void SaveStateValue(string p_sName, object p_value)
        {
            m_stateValues[p_sName] = p_value;
        }

        protected object GetStateValue(string p_sName)
        {
            object value;
            m_stateValues.TryGetValue(p_sName, out value);
            return value;
        }

        protected void ClearStateValue(string p_sName)
        {
            m_stateValues.Remove(p_sName);
        }

        /// <summary>
        /// The posted value of the first control whose name contains p_sPart.
        /// </summary>
        protected object GetControlValueContaining(string p_sPart)
        {
            return m_controlValues.Where(value => value.Key.Contains(p_sPart)).Select(value => value.Value).FirstOrDefault();
        }

        /// <summary>
        /// The control's name in the page: its id, as the pages hold no naming containers.
        /// </summary>
        protected string GetDecoratedName(string p_sControlId)
        {
            return p_sControlId;
        }
    }

    public class ComponentList : Dictionary<string, object>
    {
        public void Add(object p_component, string p_sID)
        {
            this[p_sID] = p_component;
        }

        public object GetByID(string p_sID)
        {
            object component;
            TryGetValue(p_sID, out component);
            return component;
        }
    }

    /// <summary>
    /// What the page of one request is to show, in order.
    /// </summary>
    public class PageCommands
    {
        public readonly List<object> Commands = new List<object>();

        public Result AddCommand(object p_command)
        {
            Commands.Add(p_command);
            return Result.Success;
        }
    }

    /// <summary>
    /// The posted state of a grid. The stand-in's grid is drawn from its collection on every
    /// request, so Refresh only records that it was asked for.
    /// </summary>
    public class GridState
    {
        public readonly List<object> DeletedKeys = new List<object>();
        public bool IsRefreshed;

        public void Refresh(bool p_bRefresh)
        {
            IsRefreshed = p_bRefresh;
        }
    }

    public class CmdSetValidationMsg
    {
        public readonly string ControlName, Message;

        public CmdSetValidationMsg(string p_sControlName, string p_sMessage)
        {
            ControlName = p_sControlName;
            Message = p_sMessage;
        }
    }

    public class CmdShowMessageBox
    {
        public enum MessageBoxType { YesNoAbortCancel }
        public enum MessageBoxButton { Second }
        public string Caption, Message;
    }

    public class CmdOpenModalWindow
    {
        public string Url, Title;
        public int Width, Height;
    }

    /// <summary>
    /// Closes the popup; with a handler, the page that opened it reloads and runs that handler.
    /// </summary>
    public class CmdCloseModalView
    {
        public string Handler;
    }
}
