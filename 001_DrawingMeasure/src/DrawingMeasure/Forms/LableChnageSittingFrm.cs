/*
 * A fixed-size dialog for editing the text, font and colour of one label in the viewer's library.
 * The caller sets m_viewer and LableIndex and then calls Init, which copies the label's current
 * values into the text box and the font and color fields. The Font and Colour buttons change only
 * those working fields. OK writes all three back to the same label and re-renders. Cancel closes
 * without touching the label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CompLibViewer.Lib;

namespace CompLibViewer.DrawingMeasure.Forms
{
    public class LableChnageSittingFrm : Form
    {
        /// <summary>
        /// Must be set before Init or OK is used; both read m_viewer.Library.Labels[LableIndex].
        /// </summary>
        public Viewer m_viewer;
        public int LableIndex;
        TextBox txtText = new TextBox();
        /// <summary>
        /// Working copies that the dialogs edit; they reach the label only in btnOK_Click.
        /// </summary>
        Font font;
        Color color;

        public LableChnageSittingFrm()
        {
            Text = "Lable";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(250, 80);
            txtText.Name = "txtText";
            txtText.SetBounds(10, 10, 230, 20);
            Button btnFont = new Button();
            btnFont.Name = "btnFont";
            btnFont.Text = "Font";
            btnFont.SetBounds(10, 45, 50, 25);
            btnFont.Click += new EventHandler(btnFont_Click);
            Button btnColor = new Button();
            btnColor.Name = "btnColor";
            btnColor.Text = "Colour";
            btnColor.SetBounds(65, 45, 50, 25);
            btnColor.Click += new EventHandler(btnColor_Click);
            Button btnOK = new Button();
            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            // A button with a DialogResult closes a modal form after its Click handler has run, so
            // btnOK_Click writes the label before the form closes.
            btnOK.DialogResult = DialogResult.OK;
            btnOK.SetBounds(130, 45, 50, 25);
            btnOK.Click += new EventHandler(btnOK_Click);
            Button btnCancel = new Button();
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(190, 45, 50, 25);
            Controls.AddRange(new Control[] { txtText, btnFont, btnColor, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public void Init()
        {
            Lable l = m_viewer.Library.Labels[LableIndex];
            txtText.Text = l.Text;
            // Only the stored font name and size are read, so the working font starts with the
            // default style.
            font = new Font(l.FontName, l.FontSize);
            color = l.TextColor;
        }

        void btnFont_Click(object sender, EventArgs e)
        {
            FontDialog fd = new FontDialog();
            // The picker opens on the current working font; if the dialog is cancelled, font keeps
            // its value.
            fd.Font = font;
            if (fd.ShowDialog() == DialogResult.OK)
                font = fd.Font;
            fd.Dispose();
        }

        void btnColor_Click(object sender, EventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            cd.Color = color;
            if (cd.ShowDialog() == DialogResult.OK)
                color = cd.Color;
            cd.Dispose();
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            Lable l = m_viewer.Library.Labels[LableIndex];
            l.Text = txtText.Text;
            l.ChangeFont(font);
            l.TextColor = color;
            // Redraws at once so the edited label becomes visible without further input.
            m_viewer.Render();
        }
    }
}
