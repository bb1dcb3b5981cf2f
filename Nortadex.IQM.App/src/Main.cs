/*
 * The main window. It starts the cards through sqm, opens the DB file (args[0], else DB.xml beside
 * the exe) and sends the stored settings to the cards. Start shows the readings per sensor and,
 * when control is enabled, per output; Start Log appends each reading to the CSV file db.LogFile.
 * Error, output and sensor events are listed newest first. Setup and Sensors open the dialogs,
 * and closing saves db and stops the cards.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Nortadex.IQM.DllInterface;
using Nortadex.Utilities.File;
using Sqm = Nortadex.IQM.DllInterface.DllInterface;

namespace Nortadex.IQM.App
{
	public partial class Main : Form
	{
		internal DB db;
		internal Sqm sqm;
		private FileUtilities file = new FileUtilities();
		private bool timerStarted;

		/// <summary>
		/// 0 stopped, 1 measuring.
		/// </summary>
		public int OpMode { get; set; }

		public Main(string[] args)
		{
			InitializeComponent();
			chkStartStop.BackColor = chkStartLog.BackColor = Constants.ColorDisable;
			sqm = new Sqm();
			sqm.Om.SqmCardInfo();
			db = new DB(args.Length > 0 ? args[0] : Path.Combine(Application.StartupPath, "DB.xml"), sqm.Prms.ActiveCardType);
			sqm.Err.SQMErrorEvent += Err_SQMErrorEvent;
			sqm.Err.SQMOutputEvent += Err_SQMOutputEvent;
			sqm.Err.SQMSensorEvent += Err_SQMSensorEvent;
			sqm.Rd.SqmRdEvent += Rd_SqmRdEvent;

			sqm.Om.SendInit(db.MaxFreq, db.MinFreq, db.InitFreq, db.Period);
			sqm.Rd.SetFilterSize(db.FilterReadings);
			if (db.SimEnabled)
				sqm.Om.SendSimulateType(Array.IndexOf(sqm.Prms.BoardNames, db.SimType));
			else
				sqm.Om.SendOpMode(0);
			for (int i = 1; i <= sqm.Prms.NumSensorsTotal; i++)
			{
				sqm.Mtrl.SendMaterial(i, db.GetDensity(i), db.GetZFactor(i), db.GetTooling(i));
				sqm.Rd.SetSensorLoop(i, db.GetLoopNum(i));
			}
			for (int o = 1; o <= sqm.Prms.NumOutputsTotal; o++)
			{
				sqm.Prms.SetOutputName(o, db.GetOutputName(o));
			}
			SendLoops();
			InitGrids();
			chkStartLog.Checked = db.LogEnabled;
		}

		/// <summary>
		/// Sends each output's loop and full scale from db, only when control is enabled.
		/// </summary>
		private void SendLoops()
		{
			if (db.ControlEnabled)
			{
				for (int o = 1; o <= sqm.Prms.NumOutputsTotal; o++)
				{
					sqm.Cl.SendLoop(db.GetRate(o), db.GetP(o), db.GetI(o), db.GetD(o), o);
					sqm.Cl.SendFullScale(o, db.GetVolts(o), db.GetMaxPower(o), db.GetSlew(o));
				}
			}
		}

		/// <summary>
		/// One row per sensor and per output; the output grid shows only when control is enabled.
		/// </summary>
		private void InitGrids()
		{
			Thickness.HeaderText = (db.Units == "Mass") ? "Mass (µg/cm²)" : "Thickness (kÅ)";
			dgSensors.Rows.Clear();
			for (int i = 1; i <= sqm.Prms.NumSensorsTotal; i++)
			{
				dgSensors.Rows[dgSensors.Rows.Add()].HeaderCell.Value = "Sensor " + i;
			}
			dgOutputs.Rows.Clear();
			for (int o = 1; o <= sqm.Prms.NumOutputsTotal; o++)
			{
				dgOutputs.Rows[dgOutputs.Rows.Add()].HeaderCell.Value = sqm.Prms.GetOutputName(o);
			}
			dgOutputs.Visible = db.ControlEnabled;
		}

		/// <summary>
		/// Raised on the timer thread with arrays that the next reading overwrites, so the values
		/// are copied before they go to the UI thread.
		/// </summary>
		private void Rd_SqmRdEvent(object sender, ReadEventArgs e)
		{
			sensorReading[] sensors = (sensorReading[])e.SensorReadings.Clone();
			outputReading[] outputs = (outputReading[])e.OutputReadings.Clone();
			BeginInvoke(new Action(() => ShowReading(e.ReadTime, sensors, outputs)));
		}

		private void ShowReading(DateTime readTime, sensorReading[] sensors, outputReading[] outputs)
		{
			if (OpMode == 0)
				return;

			bool mass = (db.Units == "Mass");
			string line = readTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
			for (int i = 0; i < dgSensors.Rows.Count; i++)
			{
				// Mass in µg/cm² is the thickness in kÅ times the density in g/cm³ times 10.
				dgSensors.Rows[i].Cells["Rate"].Value = sensors[i].rate;
				dgSensors.Rows[i].Cells["Thickness"].Value = mass ? sensors[i].thickness * sqm.Prms.Density[i + 1] * 10 : sensors[i].thickness;
				dgSensors.Rows[i].Cells["Frequency"].Value = sensors[i].frequency;
				line += "," + sensors[i].rate + "," + sensors[i].thickness;
			}
			if (db.ControlEnabled)
			{
				for (int o = 0; o < dgOutputs.Rows.Count; o++)
				{
					dgOutputs.Rows[o].Cells["OutputRate"].Value = outputs[o].rate;
					dgOutputs.Rows[o].Cells["OutputThickness"].Value = outputs[o].thickness;
					dgOutputs.Rows[o].Cells["Power"].Value = outputs[o].power;
					dgOutputs.Rows[o].Cells["Deviation"].Value = outputs[o].deviation;
					line += "," + outputs[o].rate + "," + outputs[o].thickness + "," + outputs[o].power;
				}
			}
			if (chkStartLog.Checked)
				file.AppendToFileCR(db.LogFile, line);
		}

		private void chkStartStop_CheckedChanged(object sender, EventArgs e)
		{
			OpMode = chkStartStop.Checked ? 1 : 0;
			if (chkStartStop.Checked)
			{
				sqm.Om.SendStartMeas();
				// The readings timer is started once and then keeps running.
				if (!timerStarted)
				{
					sqm.Rd.InitTimer();
					timerStarted = true;
				}
			}
			chkStartStop.Text = chkStartStop.Checked ? "Stop" : "Start";
			chkStartStop.BackColor = chkStartStop.Checked ? Constants.ColorEnable : Constants.ColorDisable;
		}

		/// <summary>
		/// Asks for the log file when db has none; cancelling leaves logging off. Starting writes
		/// one header line.
		/// </summary>
		private void chkStartLog_CheckedChanged(object sender, EventArgs e)
		{
			if (chkStartLog.Checked && db.LogFile == "")
			{
				if (saveFileDialog.ShowDialog() != DialogResult.OK)
				{
					chkStartLog.Checked = false;
					return;
				}
				db.LogFile = saveFileDialog.FileName;
			}
			if (chkStartLog.Checked)
			{
				string header = "Time";
				for (int i = 1; i <= dgSensors.Rows.Count; i++)
				{
					header += ",Sensor " + i + " Rate,Sensor " + i + " Thickness";
				}
				for (int o = 1; o <= dgOutputs.Rows.Count && db.ControlEnabled; o++)
				{
					string name = sqm.Prms.GetOutputName(o);
					header += "," + name + " Rate," + name + " Thickness," + name + " Power";
				}
				file.AppendToFileCR(db.LogFile, header);
			}
			db.LogEnabled = chkStartLog.Checked;
			chkStartLog.Text = chkStartLog.Checked ? "Stop Log" : "Start Log";
			chkStartLog.BackColor = chkStartLog.Checked ? Constants.ColorEnable : Constants.ColorDisable;
		}

		/// <summary>
		/// Events may come from the timer thread, so the list is changed on the UI thread.
		/// </summary>
		private void AddMessage(string text)
		{
			if (InvokeRequired)
				BeginInvoke(new Action<string>(AddMessage), text);
			else
				lstMessages.Items.Insert(0, DateTime.Now.ToString("HH:mm:ss") + "  " + text);
		}

		private void Err_SQMErrorEvent(object sender, SQMErrorEventArgs e)
		{
			AddMessage(e.ErrorStr);
		}

		private void Err_SQMOutputEvent(object sender, SQMOutputEventArgs e)
		{
			AddMessage(e.Text);
		}

		/// <summary>
		/// Colours the sensor's row: ColorEnable when the sensor is OK, else ColorDisable.
		/// </summary>
		private void Err_SQMSensorEvent(object sender, SQMSensorEventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new EventHandler<SQMSensorEventArgs>(Err_SQMSensorEvent), sender, e);
				return;
			}
			AddMessage(e.Text);
			if (e.Sensor >= 1 && e.Sensor <= dgSensors.Rows.Count)
				dgSensors.Rows[e.Sensor - 1].DefaultCellStyle.BackColor = (e.Event == SensorError.OK) ? Constants.ColorEnable : Constants.ColorDisable;
		}

		private void btnSetup_Click(object sender, EventArgs e)
		{
			if (new Setup(this, sqm.Prms.NumCardsInstalled, db, sqm).ShowDialog() == DialogResult.OK)
			{
				sqm.Rd.SetFilterSize(db.FilterReadings);
				db.SimEnabled = sqm.Prms.SimEnabled;
				SendLoops();
				InitGrids();
				db.Save();
			}
		}

		private void btnSensors_Click(object sender, EventArgs e)
		{
			if (new SensorSetup(sqm.Prms.NumSensorsTotal, db, sqm).ShowDialog() == DialogResult.OK)
				db.Save();
		}

		private void Main_FormClosing(object sender, FormClosingEventArgs e)
		{
			db.Save();
			sqm.Om.SendStartup(1);
		}
	}
}
