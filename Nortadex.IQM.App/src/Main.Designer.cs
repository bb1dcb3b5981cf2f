namespace Nortadex.IQM.App
{
	partial class Main
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle rateStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle thicknessStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle frequencyStyle = new System.Windows.Forms.DataGridViewCellStyle();
			this.chkStartStop = new System.Windows.Forms.CheckBox();
			this.chkStartLog = new System.Windows.Forms.CheckBox();
			this.btnSetup = new System.Windows.Forms.Button();
			this.btnSensors = new System.Windows.Forms.Button();
			this.dgSensors = new System.Windows.Forms.DataGridView();
			this.Rate = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Thickness = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Frequency = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgOutputs = new System.Windows.Forms.DataGridView();
			this.OutputRate = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.OutputThickness = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Power = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Deviation = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.lstMessages = new System.Windows.Forms.ListBox();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.dgSensors)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgOutputs)).BeginInit();
			this.SuspendLayout();
			// 
			// chkStartStop
			// 
			this.chkStartStop.Appearance = System.Windows.Forms.Appearance.Button;
			this.chkStartStop.Location = new System.Drawing.Point(12, 12);
			this.chkStartStop.Name = "chkStartStop";
			this.chkStartStop.Size = new System.Drawing.Size(90, 28);
			this.chkStartStop.TabIndex = 0;
			this.chkStartStop.Text = "Start";
			this.chkStartStop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.chkStartStop.CheckedChanged += new System.EventHandler(this.chkStartStop_CheckedChanged);
			// 
			// chkStartLog
			// 
			this.chkStartLog.Appearance = System.Windows.Forms.Appearance.Button;
			this.chkStartLog.Location = new System.Drawing.Point(108, 12);
			this.chkStartLog.Name = "chkStartLog";
			this.chkStartLog.Size = new System.Drawing.Size(90, 28);
			this.chkStartLog.TabIndex = 1;
			this.chkStartLog.Text = "Start Log";
			this.chkStartLog.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.chkStartLog.CheckedChanged += new System.EventHandler(this.chkStartLog_CheckedChanged);
			// 
			// btnSetup
			// 
			this.btnSetup.Location = new System.Drawing.Point(204, 12);
			this.btnSetup.Name = "btnSetup";
			this.btnSetup.Size = new System.Drawing.Size(90, 28);
			this.btnSetup.TabIndex = 2;
			this.btnSetup.Text = "Setup...";
			this.btnSetup.UseVisualStyleBackColor = true;
			this.btnSetup.Click += new System.EventHandler(this.btnSetup_Click);
			// 
			// btnSensors
			// 
			this.btnSensors.Location = new System.Drawing.Point(300, 12);
			this.btnSensors.Name = "btnSensors";
			this.btnSensors.Size = new System.Drawing.Size(90, 28);
			this.btnSensors.TabIndex = 3;
			this.btnSensors.Text = "Sensors...";
			this.btnSensors.UseVisualStyleBackColor = true;
			this.btnSensors.Click += new System.EventHandler(this.btnSensors_Click);
			// 
			// dgSensors
			// 
			this.dgSensors.AllowUserToAddRows = false;
			this.dgSensors.AllowUserToDeleteRows = false;
			this.dgSensors.AllowUserToResizeRows = false;
			this.dgSensors.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgSensors.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.Rate,
			this.Thickness,
			this.Frequency});
			this.dgSensors.Location = new System.Drawing.Point(12, 50);
			this.dgSensors.Name = "dgSensors";
			this.dgSensors.ReadOnly = true;
			this.dgSensors.RowHeadersWidth = 90;
			this.dgSensors.Size = new System.Drawing.Size(420, 160);
			this.dgSensors.TabIndex = 4;
			// 
			// Rate
			// 
			rateStyle.Format = "N2";
			this.Rate.DefaultCellStyle = rateStyle;
			this.Rate.HeaderText = "Rate (Å/s)";
			this.Rate.Name = "Rate";
			this.Rate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.Rate.Width = 100;
			// 
			// Thickness
			// 
			thicknessStyle.Format = "N3";
			this.Thickness.DefaultCellStyle = thicknessStyle;
			this.Thickness.HeaderText = "Thickness (kÅ)";
			this.Thickness.Name = "Thickness";
			this.Thickness.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.Thickness.Width = 100;
			// 
			// Frequency
			// 
			frequencyStyle.Format = "N1";
			this.Frequency.DefaultCellStyle = frequencyStyle;
			this.Frequency.HeaderText = "Frequency (Hz)";
			this.Frequency.Name = "Frequency";
			this.Frequency.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.Frequency.Width = 110;
			// 
			// dgOutputs
			// 
			this.dgOutputs.AllowUserToAddRows = false;
			this.dgOutputs.AllowUserToDeleteRows = false;
			this.dgOutputs.AllowUserToResizeRows = false;
			this.dgOutputs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgOutputs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.OutputRate,
			this.OutputThickness,
			this.Power,
			this.Deviation});
			this.dgOutputs.Location = new System.Drawing.Point(12, 218);
			this.dgOutputs.Name = "dgOutputs";
			this.dgOutputs.ReadOnly = true;
			this.dgOutputs.RowHeadersWidth = 90;
			this.dgOutputs.Size = new System.Drawing.Size(420, 120);
			this.dgOutputs.TabIndex = 5;
			// 
			// OutputRate
			// 
			this.OutputRate.DefaultCellStyle = rateStyle;
			this.OutputRate.HeaderText = "Rate (Å/s)";
			this.OutputRate.Name = "OutputRate";
			this.OutputRate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.OutputRate.Width = 80;
			// 
			// OutputThickness
			// 
			this.OutputThickness.DefaultCellStyle = thicknessStyle;
			this.OutputThickness.HeaderText = "Thickness (kÅ)";
			this.OutputThickness.Name = "OutputThickness";
			this.OutputThickness.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.OutputThickness.Width = 90;
			// 
			// Power
			// 
			this.Power.DefaultCellStyle = rateStyle;
			this.Power.HeaderText = "Power (%)";
			this.Power.Name = "Power";
			this.Power.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.Power.Width = 70;
			// 
			// Deviation
			// 
			this.Deviation.DefaultCellStyle = rateStyle;
			this.Deviation.HeaderText = "Deviation (%)";
			this.Deviation.Name = "Deviation";
			this.Deviation.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.Deviation.Width = 80;
			// 
			// lstMessages
			// 
			this.lstMessages.FormattingEnabled = true;
			this.lstMessages.HorizontalScrollbar = true;
			this.lstMessages.Location = new System.Drawing.Point(12, 346);
			this.lstMessages.Name = "lstMessages";
			this.lstMessages.Size = new System.Drawing.Size(420, 108);
			this.lstMessages.TabIndex = 6;
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "csv";
			this.saveFileDialog.Filter = "Csv files (*.csv)|*.csv";
			// 
			// Main
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(444, 466);
			this.Controls.Add(this.lstMessages);
			this.Controls.Add(this.dgOutputs);
			this.Controls.Add(this.dgSensors);
			this.Controls.Add(this.btnSensors);
			this.Controls.Add(this.btnSetup);
			this.Controls.Add(this.chkStartLog);
			this.Controls.Add(this.chkStartStop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "Main";
			this.Text = "IQM App";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.dgSensors)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgOutputs)).EndInit();
			this.ResumeLayout(false);

		}

		internal System.Windows.Forms.CheckBox chkStartStop;
		internal System.Windows.Forms.CheckBox chkStartLog;
		private System.Windows.Forms.Button btnSetup;
		private System.Windows.Forms.Button btnSensors;
		private System.Windows.Forms.DataGridView dgSensors;
		private System.Windows.Forms.DataGridViewTextBoxColumn Rate;
		private System.Windows.Forms.DataGridViewTextBoxColumn Thickness;
		private System.Windows.Forms.DataGridViewTextBoxColumn Frequency;
		private System.Windows.Forms.DataGridView dgOutputs;
		private System.Windows.Forms.DataGridViewTextBoxColumn OutputRate;
		private System.Windows.Forms.DataGridViewTextBoxColumn OutputThickness;
		private System.Windows.Forms.DataGridViewTextBoxColumn Power;
		private System.Windows.Forms.DataGridViewTextBoxColumn Deviation;
		private System.Windows.Forms.ListBox lstMessages;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
	}
}
