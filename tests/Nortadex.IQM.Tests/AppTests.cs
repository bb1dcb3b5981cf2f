/*
 * Drives the main window end to end against a temporary DB.xml. It checks that saved settings
 * reach the card parameters at start, that the setup and sensor dialogs check, save and send their
 * values, and that readings, log lines and event messages appear. xUnit builds a fresh instance
 * for each test, so each test gets its own folder and DB copy, and Dispose closes any window still
 * open and stops the cards. Dialog tests queue an Application.Idle handler before the click that
 * opens a modal form, because that click returns only once the handler has closed the dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Nortadex.IQM.App;
using Xunit;
using Sqm = Nortadex.IQM.DllInterface.DllInterface;

namespace Nortadex.IQM.Tests
{
    /// <summary>
    /// Runs the main window on a temporary copy of the shipped DB.xml (one IQM-233 card simulated,
    /// three sensors on output 1, control enabled).
    /// </summary>
    public class AppTests : IDisposable
    {
        /// <summary>
        /// A random folder name for each instance keeps one test's saved settings and log apart
        /// from every other test's.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string dbFile;
        private Main main;

        public AppTests()
        {
            Directory.CreateDirectory(dir);
            dbFile = Path.Combine(dir, "DB.xml");
            // The DB.xml beside the test assembly is the source; tests save into the copy, so the
            // shipped file stays as it was.
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(AppTests).Assembly.Location), "DB.xml"), dbFile);
        }

        public void Dispose()
        {
            if (main != null)
            {
                // A test that closes the window itself leaves it disposed, and calling Close on a
                // disposed form would throw.
                if (!main.IsDisposed)
                    main.Close();
                // StopCards runs whether or not the window was still open, so a measurement
                // started by the test does not outlive it.
                DeviceTest.StopCards(main.sqm);
            }
            // The recursive delete also removes files a test wrote there, such as log.csv.
            Directory.Delete(dir, true);
        }

        private void Start()
        {
            // Main gets the path of the copy as its argument array, so it loads and saves that
            // file.
            main = new Main(new[] { dbFile });
            main.Show();
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // The search goes into nested containers; a missing name throws
            // IndexOutOfRangeException rather than returning null.
            return (T)parent.Controls.Find(name, true)[0];
        }

        private static void PumpUntil(Func<bool> done)
        {
            // Each pass pumps pending window messages so timer and control events can run; the
            // test fails with "timed out" once five seconds pass without done() returning true.
            DateTime until = DateTime.Now.AddSeconds(5);
            while (!done())
            {
                Assert.True(DateTime.Now < until, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Clicks the button that opens a dialog, and works the dialog once it shows.
        /// </summary>
        private void OpenDialog(string button, Action<Form> work)
        {
            // The handler is declared first so the lambda can refer to itself and unsubscribe.
            EventHandler idle = null;
            idle = (s, e) =>
            {
                // The first visible modal form is taken as the dialog; the main window is shown
                // modelessly, so it never matches.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (dialog != null)
                {
                    // Unsubscribing before work runs keeps it from running again on later idle
                    // events, including those raised while work clicks buttons.
                    Application.Idle -= idle;
                    work(dialog);
                }
            };
            Application.Idle += idle;
            // PerformClick returns only after the dialog closes, so work must end with OK or
            // Cancel, and assertions after OpenDialog see its results.
            Find<Button>(main, button).PerformClick();
        }

        [Fact]
        public void StartSendsTheStoredSettingsToTheCards()
        {
            // Settings are saved before Start because Main reads the file while starting.
            DB db = new DB(dbFile, 0);
            db.SetDensity(1, 2.5f);
            db.Period = 0.5f;
            db.Save();
            Start();
            // These values are read from the card parameters, so they show Main sent the stored
            // density, tooling, period, loop and rate to the cards.
            Assert.Equal(2.5, main.sqm.Prms.Density[1]);
            Assert.Equal(100, main.sqm.Prms.Tooling[1]);
            Assert.Equal(0.5, main.sqm.Prms.Period);
            Assert.Equal(1, main.sqm.Rd.GetSensorLoop(3));
            Assert.Equal(10, main.sqm.Prms.Rate[1]);
            // One grid row for each sensor of the simulated card, three in all.
            Assert.Equal(3, Find<DataGridView>(main, "dgSensors").Rows.Count);
        }

        [Fact]
        public void SetupOkSavesItsSpinnersAndSendsThemToTheCards()
        {
            Start();
            OpenDialog("btnSetup", setup =>
            {
                // The spinners are in MHz and the card parameters in Hz, so 5.9 becomes 5.9e6; max
                // is raised first so the init and min values that follow lie below it.
                Find<NumericUpDown>(setup, "numMaxFreq").Value = 5.9m;
                Find<NumericUpDown>(setup, "numInitFreq").Value = 5.5m;
                Find<NumericUpDown>(setup, "numMinFreq").Value = 4.5m;
                Find<ComboBox>(setup, "cbPeriod").SelectedItem = "0.50";
                Find<ComboBox>(setup, "cbSimType").SelectedItem = "SQM-242";
                Find<Button>(setup, "btnOK").PerformClick();
            });
            Assert.Equal(5.9e6, main.sqm.Prms.XFreqMax, 0);
            // Switching simulation to SQM-242 gives four sensors, and the grid is rebuilt to
            // match.
            Assert.Equal(4, Find<DataGridView>(main, "dgSensors").Rows.Count);
            Assert.Equal(5.5e6, main.sqm.Prms.XFreqInit, 0);
            Assert.Equal(0.5, main.sqm.Prms.Period);
            // Reopening the file from disk shows that OK saved the values, not only sent them.
            DB saved = new DB(dbFile, 0);
            Assert.Equal(4.5e6f, saved.MinFreq);
            Assert.Equal(0.5f, saved.Period);
            Assert.Equal("SQM-242", saved.SimType);
        }

        [Fact]
        public void SetupSpinnersKeepMinBelowInitBelowMax()
        {
            decimal max = 0, init = 0, min = 0;
            string card = null;
            Start();
            OpenDialog("btnSetup", setup =>
            {
                NumericUpDown maxFreq = Find<NumericUpDown>(setup, "numMaxFreq");
                NumericUpDown initFreq = Find<NumericUpDown>(setup, "numInitFreq");
                NumericUpDown minFreq = Find<NumericUpDown>(setup, "numMinFreq");
                // Max 5.3 falls below the init of 5.5, and init 4.95 then falls below the min of
                // 5.2, so each step crosses a neighbour; the asserts expect the spinner being set
                // to keep its value and min to end below init.
                initFreq.Value = 5.5m;
                minFreq.Value = 5.2m;
                maxFreq.Value = 5.3m;
                initFreq.Value = 4.95m;
                max = maxFreq.Value;
                init = initFreq.Value;
                min = minFreq.Value;
                card = Find<TextBox>(setup, "txtCard1").Text;
                // Cancel leaves the saved settings untouched.
                Find<Button>(setup, "btnCancel").PerformClick();
            });
            Assert.Equal(5.3m, max);
            Assert.Equal(4.95m, init);
            Assert.True(min < init, min + " < " + init);
            // The first card box shows the bus, device and function of card one, with two spaces
            // after each comma.
            Assert.Equal("Bus 1,  Device 9,  Function 0", card);
        }

        [Fact]
        public void SensorSetupRejectsAnOutOfRangeDensityAndOkSendsTheMaterials()
        {
            string error = null;
            Start();
            OpenDialog("btnSensors", sensors =>
            {
                // Row 0 is sensor 1.
                DataGridView grid = Find<DataGridView>(sensors, "dgSensor");
                grid.CurrentCell = grid.Rows[0].Cells["Density"];
                grid.BeginEdit(true);
                // Ending the edit runs the grid's check; 200 is rejected, which sets the row's
                // error text and keeps the cell in edit mode, so the same editing control can take
                // 3.5 next.
                grid.EditingControl.Text = "200";
                grid.EndEdit();
                error = grid.Rows[0].ErrorText;
                grid.EditingControl.Text = "3.5";
                grid.EndEdit();
                Find<Button>(sensors, "btnOK").PerformClick();
            });
            // The dialog's message gives its own density range of 0.4 to 99.99.
            Assert.Equal("Error! Density must be between 0.4 and 99.99", error);
            // After OK the density reaches both the card parameters and the saved file.
            Assert.Equal(3.5, main.sqm.Prms.Density[1], 6);
            Assert.Equal(3.5f, new DB(dbFile, 0).GetDensity(1));
        }

        [Fact]
        public void StartShowsReadingsInTheGridsWithMassWhenAsked()
        {
            DB db = new DB(dbFile, 0);
            db.Units = "Mass";
            // Sensor 3 with density 2 is the row whose mass is checked at the end.
            db.SetDensity(3, 2f);
            db.Save();
            Start();
            CheckBox start = Find<CheckBox>(main, "chkStartStop");
            // Checking the box starts measuring, and its caption changes to Stop at once.
            start.Checked = true;
            Assert.Equal("Stop", start.Text);
            DataGridView sensors = Find<DataGridView>(main, "dgSensors");
            // Waits until the first reading fills sensor 3's row, at index 2.
            PumpUntil(() => sensors.Rows[2].Cells["Thickness"].Value != null);
            // Output 1 runs at its set-point of 10 Å/s: power 10 %, and 10 Å/s at tooling 100 %.
            Assert.Equal(10, (double)sensors.Rows[2].Cells["Rate"].Value, 6);
            DataGridViewRow output = Find<DataGridView>(main, "dgOutputs").Rows[0];
            Assert.Equal(10, (double)output.Cells["Power"].Value, 6);
            // Mass in µg/cm² is the thickness in kÅ (output 1 averages equal sensors) × density × 10.
            Assert.Equal("Mass (µg/cm²)", sensors.Columns["Thickness"].HeaderText);
            // Density 2 makes the factor 2 × 10 = 20; an output thickness of 0.5 kÅ, for example,
            // gives a mass of 10 µg/cm².
            Assert.Equal((double)output.Cells["OutputThickness"].Value * 20, (double)sensors.Rows[2].Cells["Thickness"].Value, 9);
        }

        [Fact]
        public void LogRestoredAtStartAppendsEachReadingToTheCsvFile()
        {
            // The log lies inside the test folder, so Dispose removes it.
            string log = Path.Combine(dir, "log.csv");
            DB db = new DB(dbFile, 0);
            db.LogFile = log;
            db.LogEnabled = true;
            db.Save();
            Start();
            // The saved enabled flag turns logging back on at start, which the button caption
            // shows.
            Assert.Equal("Stop Log", Find<CheckBox>(main, "chkStartLog").Text);
            Find<CheckBox>(main, "chkStartStop").Checked = true;
            // Three lines mean a header and two readings, so lines[2] is the second reading.
            PumpUntil(() => File.ReadAllLines(log).Length >= 3);
            string[] lines = File.ReadAllLines(log);
            Assert.StartsWith("Time,Sensor 1 Rate,Sensor 1 Thickness,Sensor 2 Rate", lines[0]);
            // Each data row has as many fields as the header.
            Assert.Equal(lines[0].Split(',').Length, lines[2].Split(',').Length);
            // Field 1 is Sensor 1 Rate, at output 1's set-point of 10 Å/s.
            Assert.Equal(10, double.Parse(lines[2].Split(',')[1]), 6);
        }

        [Fact]
        public void StartLogWithoutAFileIsLeftOffWhenTheFileDialogIsCancelled()
        {
            Start();
            CheckBox log = Find<CheckBox>(main, "chkStartLog");
            // The handler is queued before the box is checked, because checking it opens a modal
            // file dialog and blocks until that dialog closes.
            Application.Idle += CancelDialog;
            log.Checked = true;
            // Cancelling without a file turns the box back off and leaves logging disabled in the
            // settings.
            Assert.False(log.Checked);
            Assert.False(main.db.LogEnabled);
        }

        private static void CancelDialog(object sender, EventArgs e)
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
            if (dialog != null)
            {
                Application.Idle -= CancelDialog;
                // Setting DialogResult on a modal form closes it and returns control to the code
                // that showed it.
                dialog.DialogResult = DialogResult.Cancel;
            }
        }

        [Fact]
        public void EventsAreListedNewestFirstAndColourTheSensorRow()
        {
            Start();
            ListBox messages = Find<ListBox>(main, "lstMessages");
            DataGridViewRow row = Find<DataGridView>(main, "dgSensors").Rows[1];
            // Row index 1 is sensor 2; each event puts its message at the top of the list and
            // recolours that row.
            main.sqm.Rd.SetSensorEnabled(2, false);
            Assert.EndsWith("Sensor 2 Sensor Disabled.", (string)messages.Items[0]);
            Assert.Equal(Constants.ColorDisable, row.DefaultCellStyle.BackColor);
            main.sqm.Rd.SetSensorEnabled(2, true);
            Assert.EndsWith("Sensor 2 Sensor OK.", (string)messages.Items[0]);
            Assert.Equal(Constants.ColorEnable, row.DefaultCellStyle.BackColor);
            // A power of 200 is over the range, so the error event's message is listed as well.
            main.sqm.Cl.SendPower(1, 200);
            Assert.EndsWith("Output Power must be: 0 <= Power <= 100", (string)messages.Items[0]);
        }

        [Fact]
        public void CloseSavesTheSettingsAndStopsTheCards()
        {
            Start();
            Find<CheckBox>(main, "chkStartStop").Checked = true;
            // The status is read straight from the card; bit 0 reads 1 while measuring and 0 after
            // Close.
            Assert.Equal(1u, Sqm.SqmReadStatus(1) & 1);
            // Units changes only in memory, so the file shows Mass only if Close saves it.
            main.db.Units = "Mass";
            main.Close();
            Assert.Equal("Mass", new DB(dbFile, 0).Units);
            Assert.Equal(0u, Sqm.SqmReadStatus(1) & 1);
        }

        [Fact]
        public void DbGivesDefaultsLoopNumbersAndTheCoDepInputMask()
        {
            DB db = new DB(dbFile, 0);
            // The shipped file gives a P term of 50 and puts sensor 2 on loop 1; "None" then maps
            // to -1.
            Assert.Equal(50f, db.GetP(1));
            Assert.Equal(1, db.GetLoopNum(2));
            db.SetLoop(2, "None");
            Assert.Equal(-1, db.GetLoopNum(2));
            // The inputs form a bit mask, with input n at bit n - 1: inputs 1 and 3 give 1 + 4 =
            // 5, and clearing input 1 leaves input 3 set.
            db.SetCoDepSensorInputState(2, 1, true);
            db.SetCoDepSensorInputState(2, 3, true);
            Assert.Equal(5, db.GetAttributeByName("IqmApp", "CoDep", "Output", "2", "Inputs", 0));
            db.SetCoDepSensorInputState(2, 1, false);
            Assert.False(db.GetCoDepSensorInputState(2, 1));
            Assert.True(db.GetCoDepSensorInputState(2, 3));
        }

        [Fact]
        public void DbForBoardOneDropsSensorsFiveToEightAndOutputsFourToSix()
        {
            // The second argument picks the board; board 1 keeps four sensors and three outputs,
            // and board 2 keeps eight sensors.
            DB db = new DB(dbFile, 1);
            Assert.Equal(4, db.GetElements("IqmApp", "Sensor").Count());
            Assert.Equal(3, db.GetElements("IqmApp", "Output").Count());
            Assert.Equal(8, new DB(dbFile, 2).GetElements("IqmApp", "Sensor").Count());
        }
    }
}
