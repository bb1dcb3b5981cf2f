/*
 * Shows one grid row per sensor with density, tooling and Z-ratio read from db, then shrinks the
 * grid, buttons and form to fit exactly that many rows. Each edited cell is checked against the
 * limits in sqm.Prms before it is accepted. On OK every row is written to db and sent through
 * sqm.Mtrl.SendMaterial. Sensors are numbered from 1, so sensor i lives in grid row i - 1.
 */
using System;
using System.Windows.Forms;
using Sqm = Nortadex.IQM.DllInterface.DllInterface;

namespace Nortadex.IQM.App {
    public partial class SensorSetup : Form {
        DB    db;
        Sqm   sqm;
        /// <summary>
        /// Row count for the grid; every loop below depends on it matching the rows added in
        /// InitSensorGrid.
        /// </summary>
        int   sensors;

        /// <summary>
        /// Only stores the collaborators; the grid is filled later, in the Load handler.
        /// </summary>
        public SensorSetup(int sensors,DB db,Sqm sqm) {
            this.InitializeComponent();
            this.db  = db;
            this.sqm = sqm;
            this.sensors = sensors;
        }

        void Material_Load(object sender,EventArgs e) {
            int init;

            // The designer height must be read before InitSensorGrid resizes the grid, because
            // InitForm moves the buttons and the form by the difference.
            init = dgSensor.Size.Height;
            InitSensorGrid();
            InitForm(init);
        }

        /// <summary>
        /// Runs only after validation accepted the text. It stores the value back as a double so
        /// the column's N2 or N3 format applies, and it clears any error left on the row.
        /// </summary>
        void dgMaterial_CellEndEdit(object sender,DataGridViewCellEventArgs e) {
            int col,row;

            col = e.ColumnIndex;
            row = e.RowIndex;
            switch(dgSensor.Columns[col].Name) {
                case "Density":
                    dgSensor.Rows[row].Cells["Density"].Value = Convert.ToDouble(dgSensor.Rows[row].Cells["Density"].Value);
                    dgSensor.Rows[row].ErrorText = "";
                    break;
                case "Tooling":
                    dgSensor.Rows[row].Cells["Tooling"].Value = Convert.ToDouble(dgSensor.Rows[row].Cells["Tooling"].Value);
                    dgSensor.Rows[row].ErrorText = "";
                    break;
                case "ZFactor":
                    dgSensor.Rows[row].Cells["ZFactor"].Value = Convert.ToDouble(dgSensor.Rows[row].Cells["ZFactor"].Value);
                    dgSensor.Rows[row].ErrorText = "";
                    break;
            }
        }

        /// <summary>
        /// Limits are inclusive: a value equal to a minimum or maximum passes, and only values
        /// strictly outside the range are rejected.
        /// </summary>
        void dgMaterial_CellValidating(object sender,DataGridViewCellValidatingEventArgs e) {
            double  d,t,z;
            int     col,row;

            col = e.ColumnIndex;
            row = e.RowIndex;
            try {
                switch(dgSensor.Columns[col].Name) {
                    case "Density":
                        d = Convert.ToDouble(e.FormattedValue);
                        if(d < sqm.Prms.DensityMin || d > sqm.Prms.DensityMax) {
                            // Cancelling keeps the cell in edit mode, so the user cannot leave it
                            // until the entry is in range.
                            e.Cancel = true;
                            dgSensor.Rows[row].ErrorText = "Error! Density must be between " + sqm.Prms.DensityMin + " and " + sqm.Prms.DensityMax;
                        }
                        break;
                    case "Tooling":
                        t = Convert.ToDouble(e.FormattedValue);
                        if(t <sqm.Prms.ToolingMin || t >sqm.Prms.ToolingMax) {
                            e.Cancel = true;
                            dgSensor.Rows[row].ErrorText = "Error! Tooling must be between " + sqm.Prms.ToolingMin + " and " + sqm.Prms.ToolingMax;
                        }
                        break;
                    case "ZFactor":
                        z = Convert.ToDouble(e.FormattedValue);
                        if(z < sqm.Prms.ZFactorMin || z > sqm.Prms.ZFactorMax) {
                            e.Cancel = true;
                            dgSensor.Rows[row].ErrorText = "Error! Z Factor must be between " + sqm.Prms.ZFactorMin + " and " + sqm.Prms.ZFactorMax;
                        }
                        break;
                }
            } catch(FormatException) {
                e.Cancel = true;
                dgSensor.Rows[row].ErrorText = "Entry Error";
            }
        }

        /// <summary>
        /// Saves and sends each sensor in turn, then closes the form; the button's DialogResult is
        /// OK.
        /// </summary>
        void btnOK_Click(object sender,EventArgs e) {
            int     i;
            float   d,t,z;

            for(i = 1;i <= sensors;i++) {
                // Grid values are doubles and are narrowed to float here, so they can lose
                // precision.
                d = Convert.ToSingle(dgSensor.Rows[i - 1].Cells["Density"].Value);
                t = Convert.ToSingle(dgSensor.Rows[i - 1].Cells["Tooling"].Value);
                z = Convert.ToSingle(dgSensor.Rows[i - 1].Cells["ZFactor"].Value);
                db.SetDensity(i,d);
                db.SetTooling(i,t);
                db.SetZFactor(i,z);
                // The arguments go in the order density, Z, tooling, which differs from the order
                // of the db calls above.
                sqm.Mtrl.SendMaterial(i,d,z,t);
            }
            Close();
        }

        /// <summary>
        /// Closes without touching db or the instrument, so any edits are discarded.
        /// </summary>
        void btnCancel_Click(object sender,EventArgs e) {
            Close();
        }

        void InitSensorGrid() {
            int i,sensor,rowHeight;

            dgSensor.Rows.Clear();
            dgSensor.Rows.Add(sensors);
            rowHeight = dgSensor.RowTemplate.Height;
            // Scroll bars are off, so the grid is sized to show every row. For example, a row
            // height of 22, a header of 23 and 4 sensors gives 22*4+23+2 = 113.
            dgSensor.Height = rowHeight*sensors + dgSensor.ColumnHeadersHeight + 2;
            for(i = 0;i < sensors;i++) {
                sensor = i + 1;
                dgSensor.Rows[i].HeaderCell.Value = "Sensor " + sensor;
                dgSensor.Rows[i].Cells["Density"].Value = db.GetDensity(sensor);
                dgSensor.Rows[i].Cells["Tooling"].Value = db.GetTooling(sensor);
                dgSensor.Rows[i].Cells["ZFactor"].Value = db.GetZFactor(sensor);
            }
        }

        void InitForm(int initHeight) {
            int height;

            // Using the example above, 150 - 113 = 37, so the buttons move up 37 and the form
            // shrinks by 37. A taller grid gives a negative value, and the form grows instead.
            height = initHeight - dgSensor.Size.Height;
            btnOK.Bounds = new System.Drawing.Rectangle(btnOK.Location.X,
                                                        btnOK.Location.Y - height,
                                                        btnOK.Size.Width,
                                                        btnOK.Size.Height);
            btnCancel.Bounds = new System.Drawing.Rectangle(btnCancel.Location.X,
                                                            btnCancel.Location.Y - height,
                                                            btnCancel.Size.Width,
                                                            btnCancel.Size.Height);
            this.Height -= height;
        }
    }
}
