/*
 * Manages a grid of operation-hours rows and a modal editor for one row. SetDefaultValues puts two
 * components into CompList: one editable entry and one collection. InitialLoad fills the
 * collection. The add and change handlers prepare the entry, open OperationHours.aspx as a modal
 * window and set the PageToOpen state value, which makes InitialLoad skip its reload until
 * CleanUpStateSettings clears it. OnClickSave checks the entry against the collection, then
 * updates or adds it and closes the modal, naming OnCloseOperationHours, which reloads the
 * collection and refreshes the grid. Deletes go through a separate fresh component, followed by a
 * reload.
 */
using System;
using Welririx.Core;
using Welririx.Core.Auditing;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Factories;
using Welririx.Core.Framework;
using Welririx.Core.Messages;
using Welririx.Core.Process;
using Welririx.Core.Queries;
using Welririx.Core.Security;
using Welririx.Core.ServerApplication;
using Welririx.Core.Upgrade;
using System.Web;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using res = Welririx.Billing.Resources;

namespace Welririx.Billing
{
    public class ManageOperationHoursApplet : ChildVisualApplet
    {

        #region Private Struct

        /// <summary>
        /// Codes attached to the error Results this applet raises; NULLComponent marks a component
        /// that NewComponent or CompList did not return as the expected interface.
        /// </summary>
        private struct AppletResultCodes
        {
            public const long NULLComponent = 0;
            public const long NOTFOUNDControl = 1;
            public const long FAILEDOperation = 2;
            public const long FAILEDLoad = 3;
        }

        #endregion

        #region Private Constants

        /// <summary>
        /// Page shown by this applet, joined to PagePath in PageUrl.
        /// </summary>
        const string m_PAGE = "ManageOperationHours.aspx";
        /// <summary>
        /// Editor page opened as a modal window, sized m_WIDTH by m_HEIGHT, by both the add and the
        /// change handler.
        /// </summary>
        const string m_CHILDPAGE = "OperationHours.aspx";
        const int m_WIDTH = 475;
        const int m_HEIGHT = 450;
        /// <summary>
        /// Resource key loaded as the modal window title.
        /// </summary>
        const string m_PAGETITLE = "PageTitle";
        /// <summary>
        /// CompList IDs under which SetDefaultValues stores the single entry and the collection;
        /// every later GetByID lookup uses these same two IDs.
        /// </summary>
        const string m_TWOPERATIONHOURS = "TWOperationHours";
        const string m_TWOPERATIONHOURSCollection = "TWOperationHoursCollection";
        /// <summary>
        /// Monikers passed to NewComponent; the entry moniker is also used by the delete handler
        /// for its separate component.
        /// </summary>
        const string m_TWOPERATIONHOURSMoniker = "Welririx.Billing.TWOperationHours";        
        const string m_TWOPERATIONHOURSCOLLECTIONMoniker = "Welririx.Billing.TWOperationHoursCollection";

        // StateVariables
        const string m_SVPAGEName = "PageToOpen";
        #endregion

        #region Override Methods and Properties

        /// <summary>
        /// PagePath joined with a slash to the page name, for example PagePath +
        /// "/ManageOperationHours.aspx".
        /// </summary>
        protected override string PageUrl
        {
            get { return this.PagePath + "/" + m_PAGE; }
        }

        #region SetDefaultValues()
        /// <summary>
        /// Both components are created only if the base defaults succeed. A null for the first
        /// still lets the second be created, so the result can carry two NULLComponent errors.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            result += base.SetDefaultValues();
            if (result.IsSuccess)
            {
                // The "as" cast yields null when the created object does not implement
                // ITWOperationHours, which leads to the error branch.
                ITWOperationHours twOperationHours = NewComponent(m_TWOPERATIONHOURSMoniker
                                                       , base.CurrentUser) as ITWOperationHours;
                if (twOperationHours != null)
                {
                    base.CompList.Add(twOperationHours, m_TWOPERATIONHOURS);
                }
                else
                {
                    result += new Result(this, AppletResultCodes.NULLComponent
                                       , ResultSeverity.Error
                                       , "NULL object in SetDefaultValues().");
                }

                ITWOperationHoursCollection twOperationHoursCollection = NewComponent(m_TWOPERATIONHOURSCOLLECTIONMoniker
                                                       , base.CurrentUser) as ITWOperationHoursCollection;
                if (twOperationHoursCollection != null)
                {
                    base.CompList.Add(twOperationHoursCollection, m_TWOPERATIONHOURSCollection);
                }
                else
                {
                    result += new Result(this, AppletResultCodes.NULLComponent
                                       , ResultSeverity.Error
                                       , "NULL object in SetDefaultValues().");
                }
            }


            return result;
        }
        #endregion
        #region CleanUpStateSettings()

        /// <summary>
        /// Clearing PageToOpen lets InitialLoad run its full load again.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            ClearStateValue(m_SVPAGEName);
        }

        #endregion
        #region InitView()
        /// <summary>
        /// Sets the applet's view to the page from PageUrl.
        /// </summary>
        public override Result InitView()
        {
            Result returnResult = Result.Success;
            returnResult += this.SetViewPage(this.PageUrl);

            return returnResult;
        }
        #endregion

        #region InitialLoad()

        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            // PageToOpen is set after the add or change handler opens the modal editor; while it
            // is set, neither the base load nor the collection reload runs and Success is
            // returned.
            if (GetStateValue( m_SVPAGEName ) == null)
            {
                result += base.InitialLoad();

                if (result.IsSuccess)
                {
                    // The collection is loaded only after a successful base load.
                    result += LoadTWOperationHours();
                }
            }

            return result;
        }

        #endregion
        #endregion

        #region Public Event Handlers

        #region Click Events

        #region OnClickSave()
        /// <summary>
        /// The entry is written only when validation both succeeds and finds no clash. If it finds
        /// a clash, its messages are shown, nothing is written and the modal stays open.
        /// </summary>
        public Result OnClickSave()
        {
            Result result = Result.Success;
            bool isValid = NullDefault.BoolDefault;
            // IsValidData sets isValid to true before checking, so the default assigned above
            // never decides the outcome.
            result += IsValidData(ref isValid);     
            if (result.IsSuccess)
            {   
                if ( isValid )
                {
                    ITWOperationHours twOperationHours = CompList.GetByID(m_TWOPERATIONHOURS) as ITWOperationHours;
                    
                    if (twOperationHours != null)
                    {                                            
                        // A key above 0 is treated as an existing row to update; 0 or a
                        // negative key goes to Add. The delete handler uses the same threshold.
                        if (twOperationHours.TWOperationHoursKey > 0)
                        {
                            result += twOperationHours.Update();
                        }
                        else
                        {
                            result += twOperationHours.Add() ;
                        }
                    
                        // The modal closes only after a successful write; on failure the editor
                        // stays open with the error in the result.
                        if (result.IsSuccess)
                        {                            
                            // Names OnCloseOperationHours, the method in this class that reloads
                            // the collection and refreshes the grid.
                            result += base.CloseModalView("OnCloseOperationHours");
                        }
                    }
                    else
                    {
                        result += new Result(this, AppletResultCodes.NULLComponent
                                        , ResultSeverity.Error
                                        , "NULL object in COMPLIST in OnClickSave().");
                    }      
                }    
                
            }
            return result;
        }
        #endregion

        #region OnCloseOperationHours
        /// <summary>
        /// The collection is reloaded first. The grid is refreshed only if that load succeeds, and
        /// a missing grid state is ignored without an error.
        /// </summary>
        public Result OnCloseOperationHours()
        {
            Result result = Result.Success;

            result += LoadTWOperationHours();

            if (result.IsSuccess)
            {
            // "gdOperationHours" is the grid declared on the manage page.
            GridState gs = GetControlValueContaining("gdOperationHours") as GridState;
            if (gs != null) {gs.Refresh(true);}
            }
            return result;
        }
        #endregion

        #region OnAddOperationHours()
        /// <summary>
        /// Reuses the shared entry from CompList rather than creating a new one, so OnClickSave
        /// later saves the same object; it picks Update or Add from its key.
        /// </summary>
        public Result OnAddOperationHours()
        {
            Result result = Result.Success;
            ITWOperationHours twOperationHours = CompList.GetByID(m_TWOPERATIONHOURS) as ITWOperationHours;

            if (twOperationHours != null)
            {
                // The modal opens only if Clear succeeds.
                result += twOperationHours.Clear();                

                if (result.IsSuccess)
                {                    
                    result += OpenModalWindow( this.PagePath + "/" + m_CHILDPAGE
                                                , m_WIDTH, m_HEIGHT
                                                , ServerApplication.Strings.LoadLocalString(m_PAGETITLE, this));

                    //store page name
                    SaveStateValue(m_SVPAGEName, "OperationHours");                    
                }
            }
            else
            {
                result += new Result(this, AppletResultCodes.NULLComponent
                                        , ResultSeverity.Error
                                        , "NULL object in COMPLIST in OnAddOperationHours().");
            }           

            return result;
        }
        #endregion

        #region OnChangeOperationHours()
        /// <summary>
        /// Only the first argument is read, so at least one key is expected; it becomes the key the
        /// shared entry is loaded by.
        /// </summary>
        public Result OnChangeOperationHours(params object[] p_objUpdatedOperationHoursKeys)
        {
            Result result = Result.Success;            
            ITWOperationHours twOperationHours = CompList.GetByID(m_TWOPERATIONHOURS) as ITWOperationHours;

            if (twOperationHours != null)
            {
                // The key has to be set before LoadByKey, which loads the row for this key into
                // the entry.
                twOperationHours.TWOperationHoursKey = Converter.CastToInt(p_objUpdatedOperationHoursKeys[0]);
                
                result += twOperationHours.LoadByKey();

                // The editor opens only when the row loads, so it always shows stored data for
                // that key.
                if (result.IsSuccess)
                {
                    result += OpenModalWindow( this.PagePath + "/" + m_CHILDPAGE
                                                , m_WIDTH, m_HEIGHT
                                                , ServerApplication.Strings.LoadLocalString(m_PAGETITLE, this));

                    //store page name
                    SaveStateValue(m_SVPAGEName, "OperationHours");                    
                }
            }
            else
            {
                result += new Result(this, AppletResultCodes.NULLComponent
                                        , ResultSeverity.Error
                                        , "NULL object in OnChangeOperationHours().");
            }           

            return result;
        }
        #endregion

        #region OnDeleteOperationHours()
        /// <summary>
        /// Deletes only the first key in DeletedKeys, through a fresh component, so the entry held
        /// for editing in CompList is left as it is. Keys of 0 or less are skipped without an
        /// error.
        /// </summary>
        public Result OnDeleteOperationHours()
        {
            Result result = Result.Success;

            // With no grid state, nothing is deleted and Success is returned.
            GridState gs = GetControlValueContaining("gdOperationHours") as GridState;
            if (gs != null)
            {
                // Only the first deleted key is used, converted with Converter.CastToInt.
                int operationHoursKey = Converter.CastToInt(gs.DeletedKeys[0]);

                if (operationHoursKey > 0)
                {
                    ITWOperationHours twOperationHours = NewComponent(m_TWOPERATIONHOURSMoniker
                                                                   , base.CurrentUser) as ITWOperationHours;
                    if (twOperationHours != null)
                    {
                        twOperationHours.TWOperationHoursKey = operationHoursKey;
                        result += twOperationHours.Delete();

                        if (result.IsSuccess)
                        {
                            // Reloads the collection after a successful delete; unlike
                            // OnCloseOperationHours, no grid refresh is asked for here.
                            result += LoadTWOperationHours();
                        }
                    }
                    else
                    {
                        result += new Result(this, AppletResultCodes.NULLComponent
                                                , ResultSeverity.Error
                                                , "NULL object in OnDeleteOperationHours().");
                    }
                }
            }

            return result;
        }
        #endregion

        #region OnClickCancel()
        /// <summary>
        /// Closes the modal without writing the entry and, unlike OnClickSave, names no handler.
        /// </summary>
        public Result OnClickCancel()
        {
            Result result = Result.Success;

            result += CloseModalView(false, null);

            return result;
        }
        #endregion
        #endregion
        #endregion

        #region Private Methods
        #region LoadTWOperationHours
        /// <summary>
        /// Refills the collection stored under m_TWOPERATIONHOURSCollection; Load runs only after
        /// Clear succeeds. A missing collection gives a NULLComponent error.
        /// </summary>
        private Result LoadTWOperationHours()
        {
            Result result = Result.Success;
            ITWOperationHoursCollection twOperationHoursCollection = 
                                            CompList.GetByID(m_TWOPERATIONHOURSCollection)
                                                as ITWOperationHoursCollection;

            if (twOperationHoursCollection != null)
            {
                result += twOperationHoursCollection.Clear();

                if (result.IsSuccess)
                {
                    result += twOperationHoursCollection.Load();
                }
            }
            else
            {
                result += new Result(this, AppletResultCodes.NULLComponent
                                         , ResultSeverity.Error
                                         , "NULL object in LoadTWOperationHours().");
            }

            return result;
        }
        #endregion
       
        #region IsValidData()
        /// <summary>
        /// Compares the shared entry with every stored row whose key differs, so an unchanged row
        /// that is saved again does not clash with itself. On a component lookup failure, p_isValid
        /// stays true but the result fails, and OnClickSave checks the result first.
        /// </summary>
        private Result IsValidData (ref bool p_isValid)
        {
            Result result = Result.Success;
            p_isValid = true;
            ITWOperationHours twOperationHours = CompList.GetByID(m_TWOPERATIONHOURS) as ITWOperationHours;

            if (twOperationHours != null)
            {
                if (p_isValid)
                {
                    ITWOperationHoursCollection twOperationHoursCollection = 
                                                    CompList.GetByID(m_TWOPERATIONHOURSCollection)
                                                        as ITWOperationHoursCollection;

                    if (twOperationHoursCollection != null)
                    {
                        foreach (ITWOperationHours storedOperationHours in twOperationHoursCollection)
                        {
                                // Rows with the same key are the row being edited and are skipped.
                                if (storedOperationHours.TWOperationHoursKey != twOperationHours.TWOperationHoursKey)
                                {
                                    // Day names are compared after ToUpper, so "monday" and
                                    // "MONDAY" clash. Example: an entry with key 0 and "monday"
                                    // against a stored row with key 3 and "MONDAY" gives
                                    // RepeatedDayName.
                                    if (storedOperationHours.DayName.ToUpper() == twOperationHours.DayName.ToUpper())
                                    {
                                        p_isValid = false;
                                        result += DisplayMessage("RepeatedDayName", GetDecoratedName("ddNameOfDay"), null);
                                        // The first clash stops the loop, so at most one message
                                        // is shown.
                                        break; 
                                    }
                                    else if (storedOperationHours.OrderID == twOperationHours.OrderID)
                                    {
                                        p_isValid = false;
                                        // The message is aimed at the display-order edit box,
                                        // named as the control is named on the editor page.
                                        result += DisplayMessage("RepeatedOrderID", GetDecoratedName("ebDayDiaplayOrder"), null);
                                        break; 
                                    }
                                }
                        }                        
                    }
                    else
                    {
                        result += new Result(this, AppletResultCodes.NULLComponent
                                        , ResultSeverity.Error
                                        , "NULL object in COMPLIST in IsValidData().");
                    }                
                }                
            }
            else
            {
                result += new Result(this, AppletResultCodes.NULLComponent
                                        , ResultSeverity.Error
                                        , "NULL object in COMPLIST in IsValidData().");
            }

            return result;
        }
        #endregion

        #region DisplayMessage()
        /// <summary>
        /// Description : Create a Message and append it to PopupMSGBox
        /// </summary>
        /// <param name="p_sMessageID"> string containing the message identifier</param>
        /// <param name="p_sControlId"> string containing the name of the control requiring the error message.
        ///                             If string.Empty then the error will be global</param>
        /// <returns>Result indicating Success or Failure</returns>       

        private Result DisplayMessage(string p_sMessageID, string p_sControlId
                                     , EventDelegate p_eDelegate)
        {
            Result result = Result.Success;
            string message = NullDefault.StringDefault;
            // Loads the localized text for the message ID; on failure, the error branch below adds
            // a resource error instead.
            result += ServerApplication.Strings.LoadLocalString(ref message,
                                                                            this,
                                                                            p_sMessageID);
            if (result.IsSuccess)
            {
                // A control ID equal to NullDefault.StringDefault means there is no target
                // control, and the message goes to a box with a localized caption.
                if (p_sControlId == NullDefault.StringDefault)
                {
                    string strCaption = Strings.LoadLocalString("Service Definition");
                    // With a delegate, a YesNoAbortCancel box is shown, with the second button as
                    // default and the delegate passed along; IsValidData always passes null and so
                    // gets the plain box.
                    if (p_eDelegate != null)
                    {
                        result = result + base.OpenMessageBox(message
                                                            , CmdShowMessageBox.MessageBoxType.YesNoAbortCancel
                                                            , strCaption
                                                            , NullDefault.StringDefault
                                                            , p_eDelegate
                                                            , CmdShowMessageBox.MessageBoxButton.Second);
                    }
                    else
                    {
                        result += OpenMessageBox(strCaption, message, Page);
                    }
                }
                else
                {
                    // Attaches the text as a validation message to the named control on the page.
                    result = result + Page.AddCommand(new CmdSetValidationMsg(p_sControlId,
                                                                                      message));
                }

                // Adds a FAILEDOperation error on top of any failure from showing the message, so
                // the result records where it failed.
                if (!result.IsSuccess)
                {
                    result = result + new Result(this, AppletResultCodes.FAILEDOperation, 
                                              ResultSeverity.Error, "Display Message failed in DisplayMessage().");
                }
            }
            else
            {
                result = result + new Result(this, AppletResultCodes.FAILEDOperation, 
                                             ResultSeverity.Error, "Unable to read resource file in DisplayMessage().");
            }

            return result;
        }
        #endregion
        #endregion
    }
}
