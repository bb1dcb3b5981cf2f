namespace Nortadex.IQM.App
{
	partial class Setup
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Setup));
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.numFilterReadings = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.numMinFreq = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.numInitFreq = new System.Windows.Forms.NumericUpDown();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbPeriod = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.numMaxFreq = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.lblSimType = new System.Windows.Forms.Label();
			this.cbSimType = new System.Windows.Forms.ComboBox();
			this.chkSimEnabled = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.chkControlEnabled = new System.Windows.Forms.CheckBox();
			this.cbUnits = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.lblCard2 = new System.Windows.Forms.Label();
			this.lblCard1 = new System.Windows.Forms.Label();
			this.txtCard2 = new System.Windows.Forms.TextBox();
			this.txtCard1 = new System.Windows.Forms.TextBox();
			this.grpSimulate = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.numFilterReadings)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMinFreq)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numInitFreq)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numMaxFreq)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.grpSimulate.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolTip
			// 
			this.toolTip.AutoPopDelay = 5000;
			this.toolTip.InitialDelay = 150;
			this.toolTip.ReshowDelay = 100;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(148, 417);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(35, 417);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "Log";
			this.saveFileDialog.Filter = "Csv files (*.csv)|*.csv";
			// 
			// numFilterReadings
			// 
			this.numFilterReadings.Location = new System.Drawing.Point(149, 116);
			this.numFilterReadings.Maximum = new decimal(new int[] {
			10,
			0,
			0,
			0});
			this.numFilterReadings.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numFilterReadings.Name = "numFilterReadings";
			this.numFilterReadings.Size = new System.Drawing.Size(58, 20);
			this.numFilterReadings.TabIndex = 6;
			this.numFilterReadings.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 120);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(77, 13);
			this.label5.TabIndex = 8;
			this.label5.Text = "Filter Readings";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 94);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(130, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "Measurement Period (sec)";
			// 
			// numMinFreq
			// 
			this.numMinFreq.DecimalPlaces = 3;
			this.numMinFreq.Increment = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.numMinFreq.Location = new System.Drawing.Point(149, 64);
			this.numMinFreq.Name = "numMinFreq";
			this.numMinFreq.Size = new System.Drawing.Size(58, 20);
			this.numMinFreq.TabIndex = 4;
			this.numMinFreq.Value = new decimal(new int[] {
			4,
			0,
			0,
			0});
			this.numMinFreq.ValueChanged += new System.EventHandler(this.numMinFreq_ValueChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 68);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(137, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Minimum Crystal Freq (MHz)";
			// 
			// numInitFreq
			// 
			this.numInitFreq.DecimalPlaces = 3;
			this.numInitFreq.Increment = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.numInitFreq.Location = new System.Drawing.Point(149, 38);
			this.numInitFreq.Name = "numInitFreq";
			this.numInitFreq.Size = new System.Drawing.Size(58, 20);
			this.numInitFreq.TabIndex = 3;
			this.numInitFreq.Value = new decimal(new int[] {
			4,
			0,
			0,
			0});
			this.numInitFreq.ValueChanged += new System.EventHandler(this.numInitFreq_ValueChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cbPeriod);
			this.groupBox1.Controls.Add(this.numFilterReadings);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.numMinFreq);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.numInitFreq);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.numMaxFreq);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(232, 147);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Card Setup";
			// 
			// cbPeriod
			// 
			this.cbPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPeriod.FormattingEnabled = true;
			this.cbPeriod.Items.AddRange(new object[] {
			"0.10",
			"0.25",
			"0.50",
			"1.00",
			"2.00"});
			this.cbPeriod.Location = new System.Drawing.Point(149, 90);
			this.cbPeriod.Name = "cbPeriod";
			this.cbPeriod.Size = new System.Drawing.Size(58, 21);
			this.cbPeriod.TabIndex = 15;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 42);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Initial Crystal Freq (MHz)";
			// 
			// numMaxFreq
			// 
			this.numMaxFreq.DecimalPlaces = 3;
			this.numMaxFreq.Increment = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.numMaxFreq.Location = new System.Drawing.Point(149, 12);
			this.numMaxFreq.Name = "numMaxFreq";
			this.numMaxFreq.Size = new System.Drawing.Size(58, 20);
			this.numMaxFreq.TabIndex = 2;
			this.numMaxFreq.Value = new decimal(new int[] {
			61,
			0,
			0,
			65536});
			this.numMaxFreq.ValueChanged += new System.EventHandler(this.numMaxFreq_ValueChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(140, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Maximum Crystal Freq (MHz)";
			// 
			// lblSimType
			// 
			this.lblSimType.AutoSize = true;
			this.lblSimType.Location = new System.Drawing.Point(6, 23);
			this.lblSimType.Name = "lblSimType";
			this.lblSimType.Size = new System.Drawing.Size(56, 13);
			this.lblSimType.TabIndex = 16;
			this.lblSimType.Text = "Card Type";
			// 
			// cbSimType
			// 
			this.cbSimType.FormattingEnabled = true;
			this.cbSimType.Items.AddRange(new object[] {
			"SQM-242",
			"IQM-233"});
			this.cbSimType.Location = new System.Drawing.Point(68, 20);
			this.cbSimType.Name = "cbSimType";
			this.cbSimType.Size = new System.Drawing.Size(89, 21);
			this.cbSimType.TabIndex = 8;
			this.cbSimType.Text = "SQM-242";
			this.cbSimType.SelectedIndexChanged += new System.EventHandler(this.cbSimType_SelectedIndexChanged);
			// 
			// chkSimEnabled
			// 
			this.chkSimEnabled.AutoSize = true;
			this.chkSimEnabled.Location = new System.Drawing.Point(68, 47);
			this.chkSimEnabled.Name = "chkSimEnabled";
			this.chkSimEnabled.Size = new System.Drawing.Size(102, 17);
			this.chkSimEnabled.TabIndex = 7;
			this.chkSimEnabled.Text = "Enable Simulate";
			this.chkSimEnabled.UseVisualStyleBackColor = true;
			this.chkSimEnabled.CheckedChanged += new System.EventHandler(this.chkSimEnabled_CheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.chkControlEnabled);
			this.groupBox2.Controls.Add(this.cbUnits);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Location = new System.Drawing.Point(12, 329);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(232, 70);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Display";
			// 
			// chkControlEnabled
			// 
			this.chkControlEnabled.AutoSize = true;
			this.chkControlEnabled.Location = new System.Drawing.Point(9, 44);
			this.chkControlEnabled.Name = "chkControlEnabled";
			this.chkControlEnabled.Size = new System.Drawing.Size(101, 17);
			this.chkControlEnabled.TabIndex = 12;
			this.chkControlEnabled.Text = "Control Enabled";
			this.chkControlEnabled.UseVisualStyleBackColor = true;
			// 
			// cbUnits
			// 
			this.cbUnits.FormattingEnabled = true;
			this.cbUnits.Items.AddRange(new object[] {
			"Thickness",
			"Mass"});
			this.cbUnits.Location = new System.Drawing.Point(43, 17);
			this.cbUnits.Name = "cbUnits";
			this.cbUnits.Size = new System.Drawing.Size(75, 21);
			this.cbUnits.TabIndex = 10;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(6, 21);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(31, 13);
			this.label7.TabIndex = 11;
			this.label7.Text = "Units";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.lblCard2);
			this.groupBox4.Controls.Add(this.lblCard1);
			this.groupBox4.Controls.Add(this.txtCard2);
			this.groupBox4.Controls.Add(this.txtCard1);
			this.groupBox4.Location = new System.Drawing.Point(12, 245);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(232, 74);
			this.groupBox4.TabIndex = 1;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Card Assignment";
			// 
			// lblCard2
			// 
			this.lblCard2.AutoSize = true;
			this.lblCard2.Location = new System.Drawing.Point(4, 49);
			this.lblCard2.Name = "lblCard2";
			this.lblCard2.Size = new System.Drawing.Size(13, 13);
			this.lblCard2.TabIndex = 52;
			this.lblCard2.Text = "2";
			this.lblCard2.Visible = false;
			// 
			// lblCard1
			// 
			this.lblCard1.AutoSize = true;
			this.lblCard1.Location = new System.Drawing.Point(4, 23);
			this.lblCard1.Name = "lblCard1";
			this.lblCard1.Size = new System.Drawing.Size(13, 13);
			this.lblCard1.TabIndex = 51;
			this.lblCard1.Text = "1";
			this.lblCard1.Visible = false;
			// 
			// txtCard2
			// 
			this.txtCard2.Location = new System.Drawing.Point(23, 45);
			this.txtCard2.Name = "txtCard2";
			this.txtCard2.ReadOnly = true;
			this.txtCard2.Size = new System.Drawing.Size(203, 20);
			this.txtCard2.TabIndex = 50;
			this.txtCard2.Visible = false;
			// 
			// txtCard1
			// 
			this.txtCard1.Location = new System.Drawing.Point(23, 19);
			this.txtCard1.Name = "txtCard1";
			this.txtCard1.ReadOnly = true;
			this.txtCard1.Size = new System.Drawing.Size(203, 20);
			this.txtCard1.TabIndex = 49;
			this.txtCard1.Visible = false;
			// 
			// grpSimulate
			// 
			this.grpSimulate.Controls.Add(this.lblSimType);
			this.grpSimulate.Controls.Add(this.cbSimType);
			this.grpSimulate.Controls.Add(this.chkSimEnabled);
			this.grpSimulate.Location = new System.Drawing.Point(12, 165);
			this.grpSimulate.Name = "grpSimulate";
			this.grpSimulate.Size = new System.Drawing.Size(232, 74);
			this.grpSimulate.TabIndex = 6;
			this.grpSimulate.TabStop = false;
			this.grpSimulate.Text = "Card Simulate";
			// 
			// Setup
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(258, 447);
			this.Controls.Add(this.grpSimulate);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "Setup";
			this.Text = "Setup";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Setup_FormClosing);
			this.Load += new System.EventHandler(this.Setup_Load);
			((System.ComponentModel.ISupportInitialize)(this.numFilterReadings)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMinFreq)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numInitFreq)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numMaxFreq)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.grpSimulate.ResumeLayout(false);
			this.grpSimulate.PerformLayout();
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.NumericUpDown numFilterReadings;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown numMinFreq;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numInitFreq;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown numMaxFreq;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ComboBox cbUnits;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox cbSimType;
		private System.Windows.Forms.CheckBox chkSimEnabled;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label lblCard2;
		private System.Windows.Forms.Label lblCard1;
		private System.Windows.Forms.TextBox txtCard2;
		private System.Windows.Forms.TextBox txtCard1;
		private System.Windows.Forms.ComboBox cbPeriod;
		private System.Windows.Forms.Label lblSimType;
		private System.Windows.Forms.CheckBox chkControlEnabled;
		private System.Windows.Forms.GroupBox grpSimulate;
	}
}
