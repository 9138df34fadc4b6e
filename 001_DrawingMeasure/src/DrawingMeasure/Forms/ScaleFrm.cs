/*
 * A dialog where the user enters a length and picks its unit; GetScaleInPixel converts that length
 * into pixels. Units are looked up by name with Array.IndexOf, so the combo box order does not
 * have to match the Units table. m_viewer must be set before GetScaleInPixel is read, unless the
 * chosen unit is pixel.
 */
using System.Windows.Forms;

namespace CompLibViewer.DrawingMeasure.Forms
{
    public class ScaleFrm : Form
    {
        public Viewer m_viewer;
        NumericUpDown numLenght = new NumericUpDown();
        ComboBox cmbScale = new ComboBox();

        public ScaleFrm()
        {
            Text = "Scale";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(230, 80);
            numLenght.Name = "numLenght";
            numLenght.DecimalPlaces = 2;
            numLenght.Maximum = 1000000;
            numLenght.Value = 100;
            numLenght.SetBounds(10, 10, 100, 20);
            cmbScale.Name = "cmbScale";
            cmbScale.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbScale.Items.AddRange(new object[] { "nanometer", "pixel", "micrometer", "millimeter", "centimeter", "inch", "foot", "meter" });
            // Index 1 is "pixel", so by default the value 100 is taken as 100 pixels.
            cmbScale.SelectedIndex = 1;
            cmbScale.SetBounds(120, 10, 100, 20);
            Button btnOK = new Button();
            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.SetBounds(40, 45, 75, 25);
            Button btnCancel = new Button();
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(125, 45, 75, 25);
            Controls.AddRange(new Control[] { numLenght, cmbScale, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public double GetScaleLenght
        {
            // NumericUpDown.Value is a decimal in 0..1000000 with two decimal places; it is cast
            // to double here.
            get { return (double)numLenght.Value; }
        }

        public string GetScale
        {
            get { return (string)cmbScale.SelectedItem; }
        }

        // micrometres per unit, in the order of MesurmentScale
        static readonly string[] Units = { "nanometer", "micrometer", "millimeter", "centimeter", "meter", "inch", "foot" };
        static readonly double[] MicroMeters = { 0.001, 1, 1000, 10000, 1000000, 25400, 25400 * 12 };

        public double GetScaleInPixel
        {
            get
            {
                // "pixel" has no entry in Units, so it must return here; otherwise IndexOf would
                // give -1 and index outside the array.
                if (GetScale == "pixel")
                    return GetScaleLenght;
                // This converts the entered length into the viewer's measurement unit through
                // micrometres. For example, 5 centimeter with the viewer on the millimetre entry
                // (1000) gives 5*10000/1000 = 50.
                double lenght = GetScaleLenght * MicroMeters[System.Array.IndexOf(Units, GetScale)] / MicroMeters[(int)m_viewer.MesurScale];
                // Dividing by Calibration times MesurFactor turns the viewer-unit length into
                // pixels; for example, 50 with Calibration 0.5 and MesurFactor 1 gives 100.
                return lenght / (m_viewer.Calibration * m_viewer.MesurFactor);
            }
        }
    }
}
