/*
 * Composite control that lays out a right-aligned name label, a checkbox and an editable title box
 * in one row at fixed pixel positions. Its properties pass straight through to the child controls.
 * Marking the field mandatory forces the checkbox checked and disables it.
 */
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;


namespace CYROLIO.PPCCustomControls
{
    public class ConfigField : System.Windows.Forms.Control
    {

        //Visual Components
        protected CheckBox chkInvoice;
        protected Label lblName;
        protected TextBox txtTitle;

        //private Fields
        private string fieldSection = string.Empty;
        private bool isMandatory = false;


        public ConfigField()
        {
            // Font is set before Initialize, which copies it onto each child control as they are
            // created.
            Font = new Font("Tahoma", 8F, FontStyle.Regular);
            Initialize();
        }


        public bool ShowField
        {

            // Reads and writes the checkbox directly, with no separate stored value.
            get { return chkInvoice.Checked; }
            set { chkInvoice.Checked = value; }
        }


        public string FieldName
        {

            get { return lblName.Text; }
            set { lblName.Text = value; }

        }

        public string FieldTitle
        {

            get { return txtTitle.Text; }
            set { txtTitle.Text = value; }
        }

        public bool Mandatory
        {

            get { return isMandatory; ; }
            set
            {

                isMandatory = value;
                // Only the true case touches the checkbox. Setting false later leaves it disabled
                // and checked.
                if (isMandatory)
                {
                    chkInvoice.Enabled = false;
                    chkInvoice.Checked = true;
                }
            }
        }



        /// <summary>
        /// Positions are fixed pixels: label from x 0 to 85, checkbox at x 90, text box from x 110
        /// to 205. The layout does not follow the control's own Size.
        /// </summary>
        private void Initialize()
        {

            lblName = new Label();
            lblName.Location = new System.Drawing.Point(0, 10);
            lblName.Size = new System.Drawing.Size(85, 15);
            lblName.Text = "Field";
            lblName.Font = Font;
            lblName.TextAlign = ContentAlignment.MiddleRight;
            Controls.Add(lblName);


            chkInvoice = new CheckBox();
            chkInvoice.Location = new System.Drawing.Point(90, 7);
            chkInvoice.Size = new System.Drawing.Size(15, 15);
            chkInvoice.Font = Font;
            Controls.Add(chkInvoice);


            txtTitle = new TextBox();
            txtTitle.Location = new System.Drawing.Point(110, 2);
            txtTitle.Width = 95;
            txtTitle.Text = "Field Name";
            txtTitle.Font = Font;
            Controls.Add(txtTitle);



        }


    }
}
