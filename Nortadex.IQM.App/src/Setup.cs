/*
 * Fills the controls from db when the form loads, and on OK writes them back to db and sends them
 * to the cards through sqm.Om. On load the frequency limits come from sqm.Prms, and the
 * ValueChanged handlers keep the minimum below the initial value and the initial value below the
 * maximum. sqm.Om.SqmCardInfo is called on load, before the card count, simulation and revision
 * fields of sqm.Prms are read, and again when the form closes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Sqm = Nortadex.IQM.DllInterface.DllInterface;

namespace Nortadex.IQM.App
{
	public partial class Setup : Form
	{
		private DB db;
		private Sqm sqm;
		private Main parent;
		private int cards;
		
		public Setup(Main parent, int cards, DB db, Sqm sqm)
		{
			InitializeComponent();
			this.db = db;
			this.sqm = sqm;
			this.parent = parent;
			this.cards = cards;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The spinners show MHz and db stores Hz, so 6.1 is stored as 6,100,000.
			db.MaxFreq = Convert.ToSingle(numMaxFreq.Value) * 1e6f;
			db.InitFreq = Convert.ToSingle(numInitFreq.Value) * 1e6f;
			db.MinFreq = Convert.ToSingle(numMinFreq.Value) * 1e6f;
			db.Period = Convert.ToSingle(cbPeriod.SelectedItem);
			db.FilterReadings = (int)numFilterReadings.Value;
			db.Units = (string)cbUnits.SelectedItem;
			db.SimType = (string)cbSimType.SelectedItem;
			db.ControlEnabled = chkControlEnabled.Checked;
			// The same values are worked out again in double for SendInit, which takes them in the
			// order max, min, init.
			double max = (double)numMaxFreq.Value * 1e6;
			double init = (double)numInitFreq.Value * 1e6;
			double min = (double)numMinFreq.Value * 1e6;
			double period = Convert.ToDouble(cbPeriod.SelectedItem);
			sqm.Om.SendInit(max, min, init, period);
			// When checked, the simulate type sent is SelectedIndex plus one, so the first item
			// sends 1, and mode 0 changes to 1. When unchecked, mode 1 changes back to 0. Any
			// other mode is left as it is.
			if (chkSimEnabled.Checked)
			{
				// set the sim type
				sqm.Om.SendSimulateType(cbSimType.SelectedIndex + 1);

				// go to operate mode if we are not already there
				if (sqm.Prms.OpMode == 0)
					sqm.Om.SendOpMode(1);

			}
			else  // real data mode
			{
				if (sqm.Prms.OpMode == 1)
					sqm.Om.SendOpMode(0);
			}


			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}
	
		private void Setup_Load(object sender, EventArgs e)
		{
			// Hz are turned into MHz, so 6,000,000 shows as 6.
			numMaxFreq.Value = (decimal)db.MaxFreq / 1000000;
			numInitFreq.Value = (decimal)db.InitFreq / 1000000;
			numMinFreq.Value = (decimal)db.MinFreq / 1000000;
			// Formatting with "0.#0" turns 0.25 into "0.25" and 1 into "1.00", matching the list
			// items. A period not in the list falls back to "0.10".
			cbPeriod.SelectedItem = cbPeriod.Items.Contains(db.Period.ToString("0.#0")) ? db.Period.ToString("0.#0") : "0.10";
			numFilterReadings.Value = db.FilterReadings;
			cbUnits.SelectedItem = db.Units;
			cbSimType.SelectedItem = db.SimType;
			chkControlEnabled.Checked = db.ControlEnabled;
			// The limits are set after the values, so NumericUpDown moves any value that a new
			// limit leaves out of range.
			numMaxFreq.Maximum = (decimal)sqm.Prms.FrequencyMax / 1000000;
			numMaxFreq.Minimum = 5.0m;
			numMinFreq.Maximum = (decimal)(db.InitFreq / 1e6 - .001);
			numMinFreq.Minimum = (decimal)sqm.Prms.FrequencyMin / 1000000;
			numInitFreq.Maximum = (decimal)(db.MaxFreq / 1e6 - .001);
			numInitFreq.Minimum = 4.9m;

			string logFile = db.LogFile;
			if (logFile == "")
				logFile = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + "\\Nortadex\\IQM App\\Log\\";
		
			sqm.Om.SqmCardInfo();
			
			// With no cards installed, simulation is forced on and cannot be changed.
			if (sqm.Prms.NumCardsInstalled == 0)
			{
				chkSimEnabled.Checked = true;
				chkSimEnabled.Enabled = false;
			}
			else
			{
				chkSimEnabled.Checked = sqm.Prms.SimEnabled;
				chkSimEnabled.Enabled = sqm.Prms.SimEnabled;
				cbSimType.Visible = sqm.Prms.SimEnabled;
				lblSimType.Visible = sqm.Prms.SimEnabled;
			}

			//disable sim selection in run mode
			grpSimulate.Enabled = parent.OpMode == 0;
			// Control enabling is locked while the parent's start/stop or log box is checked.
			chkControlEnabled.Enabled = !(parent.chkStartStop.Checked || parent.chkStartLog.Checked);

            // A first revision entry above 900 overrides the earlier choice: simulation is forced
            // on and locked, whatever the card count. With no cards installed it stays locked.
            chkSimEnabled.Enabled = !(sqm.Prms.Revision[0] > 900 || sqm.Prms.NumCardsInstalled == 0);
            if (sqm.Prms.Revision[0] > 900)
                chkSimEnabled.Checked = true;

            if (sqm.Prms.NumCardsInstalled != 0)
            {
                // Cards are numbered from 1 for SqmBoardInfo, which fills bus, device and function
                // through its ref arguments.
                Label[] lbls = { lblCard1, lblCard2 };
                TextBox[] tbls = { txtCard1, txtCard2 };
                //display assigned addresses for the sqm cards
                for (int i = 0; i < cards; i++)
                {
                    lbls[i].Visible = true;
                    tbls[i].Visible = true;
                    int bus = 0;
                    int device = 0;
                    int function = 0;
                    Nortadex.IQM.DllInterface.DllInterface.SqmBoardInfo(i + 1, ref bus, ref device, ref function);
                    tbls[i].Text = "Bus " + bus + ",  Device " + device + ",  Function " + function;
                }
            }

			
        }

		/// <summary>
		/// Runs for OK, Cancel and closing the window alike.
		/// </summary>
		private void Setup_FormClosing(object sender, FormClosingEventArgs e)
		{
			sqm.Om.SqmCardInfo();	
		}

		/// <summary>
		/// Each limit sits 0.001 MHz, one step of the three-decimal display, below the control
		/// above it. A maximum of 6.000 allows an initial value of at most 5.999.
		/// </summary>
		private void numMaxFreq_ValueChanged(object sender, EventArgs e)
		{
			numInitFreq.Maximum = numMaxFreq.Value - .001m;
		}

		private void numInitFreq_ValueChanged(object sender, EventArgs e)
		{
			numInitFreq.Maximum = numMaxFreq.Value - .001m;
			numMinFreq.Maximum = numInitFreq.Value - .001m;
		}

		private void numMinFreq_ValueChanged(object sender, EventArgs e)
		{
			numMinFreq.Maximum = numInitFreq.Value - .001m;
		}

        /// <summary>
        /// Also runs when Setup_Load sets Checked, so the simulate type stays shown only while
        /// simulation is checked.
        /// </summary>
        private void chkSimEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSimEnabled.Checked)
            {
                cbSimType.Visible = true;
                lblSimType.Visible = true;
            } else
            {
                cbSimType.Visible = false;
                lblSimType.Visible = false;
            } 
        }

        private void cbSimType_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

	}
}
