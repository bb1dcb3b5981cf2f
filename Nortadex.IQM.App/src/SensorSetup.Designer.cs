namespace Nortadex.IQM.App {
    partial class SensorSetup {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.Windows.Forms.DataGridViewCellStyle densityStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle toolingStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle zFactorStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SensorSetup));
            this.dgSensor = new System.Windows.Forms.DataGridView();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.Density = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tooling = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ZFactor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgSensor)).BeginInit();
            this.SuspendLayout();
            //
            // dgSensor
            //
            this.dgSensor.AllowUserToAddRows = false;
            this.dgSensor.AllowUserToDeleteRows = false;
            this.dgSensor.AllowUserToResizeRows = false;
            this.dgSensor.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgSensor.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                this.Density,
                this.Tooling,
                this.ZFactor});
            this.dgSensor.Location = new System.Drawing.Point(12, 12);
            this.dgSensor.MultiSelect = false;
            this.dgSensor.Name = "dgSensor";
            this.dgSensor.RowHeadersWidth = 90;
            this.dgSensor.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dgSensor.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgSensor.Size = new System.Drawing.Size(317, 150);
            this.dgSensor.TabIndex = 0;
            this.dgSensor.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgMaterial_CellEndEdit);
            this.dgSensor.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgMaterial_CellValidating);
            //
            // btnOK
            //
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(78, 178);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(202, 178);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // Density
            //
            densityStyle.Format = "N2";
            densityStyle.NullValue = null;
            this.Density.DefaultCellStyle = densityStyle;
            this.Density.HeaderText = "Density (g/cm³)";
            this.Density.Name = "Density";
            this.Density.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Density.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Density.Width = 75;
            //
            // Tooling
            //
            toolingStyle.Format = "N2";
            toolingStyle.NullValue = null;
            this.Tooling.DefaultCellStyle = toolingStyle;
            this.Tooling.HeaderText = "Tooling (%)";
            this.Tooling.Name = "Tooling";
            this.Tooling.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Tooling.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Tooling.Width = 75;
            //
            // ZFactor
            //
            zFactorStyle.Format = "N3";
            zFactorStyle.NullValue = null;
            this.ZFactor.DefaultCellStyle = zFactorStyle;
            this.ZFactor.HeaderText = "Z-Ratio";
            this.ZFactor.Name = "ZFactor";
            this.ZFactor.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ZFactor.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ZFactor.Width = 75;
            //
            // SensorSetup
            //
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(340, 210);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.dgSensor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "SensorSetup";
            this.Text = "Sensor Setup";
            this.Load += new System.EventHandler(this.Material_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgSensor)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dgSensor;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.DataGridViewTextBoxColumn Density;
        private System.Windows.Forms.DataGridViewTextBoxColumn Tooling;
        private System.Windows.Forms.DataGridViewTextBoxColumn ZFactor;
    }
}
