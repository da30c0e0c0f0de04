/*
 * Runs the opening-hours applet the way the grid page and its popup would, without a web server.
 * Each request gets a fresh PageCommands, so assertions see only the commands one call queued, and
 * a popup close is followed by a Reload with the handler it named. The constructor builds a new
 * SQLite database in a random temp folder from OperationHours.sql, then starts the applet and
 * opens the grid once; Dispose deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using Welririx.Core;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.Billing.Tests
{
    /// <summary>
    /// Drives the applet as the grid page and its popup do, on a fresh database built from the
    /// shipped schema.
    /// </summary>
    public class ManageOperationHoursAppletTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly ManageOperationHoursApplet m_applet = new ManageOperationHoursApplet();
        private PageCommands m_page;

        public ManageOperationHoursAppletTests()
        {
            Directory.CreateDirectory(m_folder);
            // The database file is created in this folder, and DataDirectory is set to it before
            // any connection is opened.
            AppDomain.CurrentDomain.SetData("DataDirectory", m_folder);
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(m_folder, "OperationHours.db")))
            {
                connection.Open();
                string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OperationHours.sql"));
                new SqliteCommand(schema, connection).ExecuteNonQuery();
            }
            Assert.True(m_applet.Start("tester", "/app").IsSuccess);
            Request();
            // A null handler stands for a first open of the grid page: control state is cleared
            // and InitialLoad runs.
            Assert.True(m_applet.Reload(null).IsSuccess);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        private ITWOperationHours Entry
        {
            // The applet registers its components in CompList under these ids; Rows snapshots the
            // collection into an array.
            get { return (ITWOperationHours)m_applet.CompList.GetByID("TWOperationHours"); }
        }

        private ITWOperationHours[] Rows
        {
            get { return ((ITWOperationHoursCollection)m_applet.CompList.GetByID("TWOperationHoursCollection")).ToArray(); }
        }

        /// <summary>
        /// A new request: a new page for the applet's commands.
        /// </summary>
        private void Request()
        {
            m_page = new PageCommands();
            m_applet.Page = m_page;
        }

        private T Command<T>()
        {
            // SingleOrDefault gives null when the call queued none of that type, and throws when
            // it queued two.
            return m_page.Commands.OfType<T>().SingleOrDefault();
        }

        /// <summary>
        /// Opens the popup with Add, fills it in and saves it; when the popup closes, the grid
        /// page reloads.
        /// </summary>
        private Result Add(int p_iOrder, string p_sDay)
        {
            // The first request queues the popup's opening; the second stands for the popup's save
            // post, so the commands of the two calls stay apart.
            Request();
            Assert.True(m_applet.OnAddOperationHours().IsSuccess);
            Request();
            Entry.OrderID = p_iOrder;
            Entry.DayName = p_sDay;
            Entry.OpenHour = "09:00";
            Entry.CloseHour = "17:00";
            Result result = m_applet.OnClickSave();
            // A refused save queues no close, so no reload follows and its validation command
            // stays visible to Command.
            if (Command<CmdCloseModalView>() != null)
            {
                AfterClose();
            }
            return result;
        }

        /// <summary>
        /// The popup closed and the grid page ran the handler that it named.
        /// </summary>
        private void AfterClose()
        {
            string handler = Command<CmdCloseModalView>().Handler;
            Request();
            // This matches the grid page opened with ?close= and the handler name.
            Assert.True(m_applet.Reload(handler).IsSuccess);
        }

        [Fact]
        public void OpeningTheGridLoadsEveryStoredRow()
        {
            // Written straight to the database, so the grid loaded in the constructor lacks them
            // until the reload. Tuesday is inserted first and gets key 1; Monday gets key 2.
            new TWOperationHours { OrderID = 2, DayName = "Tuesday", OpenHour = "08:00", CloseHour = "16:00" }.Add();
            new TWOperationHours { OrderID = 1, DayName = "Monday", OpenHour = "09:00", CloseHour = "17:00" }.Add();

            Assert.True(m_applet.Reload(null).IsSuccess);

            Assert.Equal(new[] { "Monday", "Tuesday" }, Rows.Select(row => row.DayName));
            // Ordered by OrderID, Monday comes first even though its key is 2.
            Assert.Equal(new[] { 2, 1 }, Rows.Select(row => row.TWOperationHoursKey));
            Assert.Equal("08:00", Rows[1].OpenHour);
            Assert.Equal("16:00", Rows[1].CloseHour);
        }

        [Fact]
        public void AddOpensTheClearedPopupAndSaveAddsTheRow()
        {
            // A value left over from before shows whether OnAddOperationHours clears the entry.
            Entry.DayName = "Left over";
            Assert.True(m_applet.OnAddOperationHours().IsSuccess);

            CmdOpenModalWindow open = Command<CmdOpenModalWindow>();
            // PagePath "/app" given to Start, followed by the popup's page.
            Assert.Equal("/app/OperationHours.aspx", open.Url);
            Assert.Equal(475, open.Width);
            Assert.Equal(450, open.Height);
            Assert.Equal("Opening Hours", open.Title);
            Assert.Equal(string.Empty, Entry.DayName);

            Assert.True(Add(1, "Monday").IsSuccess);

            ITWOperationHours row = Rows.Single();
            // The first row in an empty table gets key 1.
            Assert.Equal(1, row.TWOperationHoursKey);
            Assert.Equal("Monday", row.DayName);
        }

        [Fact]
        public void ChangeOpensTheRowAndSaveUpdatesTheFirstRowInPlace()
        {
            Add(1, "Monday");
            Request();

            // Key 1 is the Monday row added above.
            Assert.True(m_applet.OnChangeOperationHours(1).IsSuccess);
            Assert.NotNull(Command<CmdOpenModalWindow>());
            Assert.Equal("Monday", Entry.DayName);

            Request();
            // Only the close hour changes, so the key must remain 1 after the save.
            Entry.CloseHour = "20:00";
            Assert.True(m_applet.OnClickSave().IsSuccess);
            AfterClose();

            ITWOperationHours row = Rows.Single();
            Assert.Equal(1, row.TWOperationHoursKey);
            Assert.Equal("20:00", row.CloseHour);
        }

        [Fact]
        public void ChangeOfAMissingRowFailsAndOpensNoPopup()
        {
            // The fresh database holds no row with key 7, so loading it fails.
            Assert.False(m_applet.OnChangeOperationHours(7).IsSuccess);
            Assert.Null(Command<CmdOpenModalWindow>());
        }

        [Fact]
        public void DeleteRemovesTheFirstRowFromTheDatabaseAndTheGrid()
        {
            Add(1, "Monday");
            Add(2, "Tuesday");
            Request();
            GridState state = new GridState();
            // The key is a string, as the grid's Delete button posts it; Monday holds key 1 and
            // Tuesday key 2.
            state.DeletedKeys.Add("1");
            m_applet.SetControlValue("gdOperationHours", state);

            Assert.True(m_applet.OnDeleteOperationHours().IsSuccess);

            Assert.Equal(new[] { "Tuesday" }, Rows.Select(row => row.DayName));
            // A separate collection reads the database directly, apart from the applet's grid.
            TWOperationHoursCollection stored = new TWOperationHoursCollection();
            stored.Load();
            Assert.Equal(new[] { 2 }, stored.Select(row => row.TWOperationHoursKey));
        }

        [Theory]
        [InlineData(2, "MONDAY", "ddNameOfDay", "This weekday already has opening hours.")]
        [InlineData(1, "Tuesday", "ebDayDiaplayOrder", "Another weekday already has this display order.")]
        public void SaveRefusesARepeatBesideTheField(int p_iOrder, string p_sDay, string p_sField, string p_sMessage)
        {
            // "MONDAY" differs from the stored "Monday" only in case and is still expected to be
            // refused; order 1 repeats Monday's.
            Add(1, "Monday");

            // The save still succeeds: the refusal shows as a message beside the field, not as a
            // failed result.
            Assert.True(Add(p_iOrder, p_sDay).IsSuccess);

            CmdSetValidationMsg validation = Command<CmdSetValidationMsg>();
            Assert.Equal(p_sField, validation.ControlName);
            Assert.Equal(p_sMessage, validation.Message);
            Assert.Null(Command<CmdCloseModalView>());
            TWOperationHoursCollection stored = new TWOperationHoursCollection();
            stored.Load();
            Assert.Single(stored);
        }

        [Fact]
        public void CancelClosesThePopupAndWritesNothing()
        {
            Add(1, "Monday");
            Request();
            m_applet.OnChangeOperationHours(1);
            // Sunday is set only in memory and never saved.
            Entry.DayName = "Sunday";

            Request();
            Assert.True(m_applet.OnClickCancel().IsSuccess);

            // Cancel's close names no handler, so the grid page reruns nothing; the fresh Reload
            // then shows the stored Monday.
            Assert.Null(Command<CmdCloseModalView>().Handler);
            Assert.True(m_applet.Reload(null).IsSuccess);
            Assert.Equal("Monday", Rows.Single().DayName);
        }
    }
}
