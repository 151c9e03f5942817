/*
 * Shows a modal list of speed words and hands the chosen one back through Config.gvarSpeedWords.
 * The constructor builds the grey bottom strip and its OK and Cancel image buttons in code, after
 * the designer part. Load fills the single column from the speed-word XML file and selects the
 * first row. Every way to accept (OK button, OK menu, activating a row, Enter) ends in
 * imgOK_Click, and every way to leave without a pick ends in imgCancel_Click; both set
 * DialogResult before closing so the ShowDialog caller can tell them apart.
 */
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PELSANIA.TorreVan.PPC.Components;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
    /// <summary>
    /// Modal list of the speed words of Templates\SpeedWords.xml. The pick comes back in
    /// Config.gvarSpeedWords; any other way out leaves it string.Empty, never null.
    /// </summary>
    public class frmListOfSpeedwords : System.Windows.Forms.Form
    {
        #region Variable declerations
        private ImageButton imgOK;
        private ImageButton imgCancel;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel pnlHeadingSpeedWords;
        private System.Windows.Forms.Label lblSpeedWords;
        private System.Windows.Forms.ListView lvwSpeedWords;
        private System.Windows.Forms.ColumnHeader colSpeedWord;
        private System.Windows.Forms.MainMenu mnuSpeedWords;
        private System.Windows.Forms.MenuItem mnuActions;
        private System.Windows.Forms.MenuItem mnuOK;
        private System.Windows.Forms.MenuItem mnuCancel;
        private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
        #endregion

        public frmListOfSpeedwords()
        {
            InitializeComponent();
            // The result is cleared as the form is built, so a form that closes without OK or
            // Cancel leaves no pick from an earlier use.
            Config.gvarSpeedWords = string.Empty;

            // The strip sits at y 224 in pnlMain, straight under the list, which covers y 24 to
            // 224.
            pnlBottom = new Panel();
            pnlBottom.Bounds = new System.Drawing.Rectangle(0, 224, 240, 48);
            pnlBottom.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            pnlBottom.SendToBack();
            // Only the SendToBack after the parent is set orders the strip behind pnlMain's other
            // controls.
            pnlBottom.Parent = pnlMain;
            pnlBottom.SendToBack();

            imgOK = new ImageButton();
            // The manifest name is the default namespace plus folder and file;
            // GetManifestResourceStream returns null when the name does not match.
            imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok.gif"));
            // Both buttons are 42 pixels square with a 3-pixel gap: x 2 and x 47.
            imgOK.Bounds = new System.Drawing.Rectangle(2, 2, 42, 42);
            imgOK.Click += new System.EventHandler(imgOK_Click);
            imgOK.Parent = pnlBottom;

            imgCancel = new ImageButton();
            imgCancel.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Cancel.gif"));
            imgCancel.Bounds = new System.Drawing.Rectangle(47, 2, 42, 42);
            imgCancel.Click += new System.EventHandler(imgCancel_Click);
            imgCancel.Parent = pnlBottom;

            // Tab order is list, OK, Cancel.
            lvwSpeedWords.TabIndex = 1;
            imgOK.TabIndex = 2;
            imgCancel.TabIndex = 3;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlHeadingSpeedWords = new System.Windows.Forms.Panel();
            this.lblSpeedWords = new System.Windows.Forms.Label();
            this.lvwSpeedWords = new System.Windows.Forms.ListView();
            this.colSpeedWord = new System.Windows.Forms.ColumnHeader();
            this.mnuSpeedWords = new System.Windows.Forms.MainMenu();
            this.mnuActions = new System.Windows.Forms.MenuItem();
            this.mnuOK = new System.Windows.Forms.MenuItem();
            this.mnuCancel = new System.Windows.Forms.MenuItem();
            this.pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
            this.pnlMain.SuspendLayout();
            this.pnlHeadingSpeedWords.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlMain.Controls.Add(this.lvwSpeedWords);
            this.pnlMain.Controls.Add(this.pnlHeadingSpeedWords);
            if (Constants.isWINCE)
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 24, 240, 272);
            else
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 272);
            this.pnlMain.Name = "pnlMain";
            // 
            // pnlHeadingSpeedWords
            // 
            this.pnlHeadingSpeedWords.BackColor = System.Drawing.Color.Gray;
            this.pnlHeadingSpeedWords.Controls.Add(this.lblSpeedWords);
            this.pnlHeadingSpeedWords.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
            this.pnlHeadingSpeedWords.Name = "pnlHeadingSpeedWords";
            // 
            // lblSpeedWords
            // 
            this.lblSpeedWords.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblSpeedWords.ForeColor = System.Drawing.Color.White;
            this.lblSpeedWords.Bounds = new System.Drawing.Rectangle(2, 3, 232, 17);
            this.lblSpeedWords.Name = "lblSpeedWords";
            this.lblSpeedWords.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lvwSpeedWords
            // 
            this.lvwSpeedWords.Columns.Add(this.colSpeedWord);
            this.lvwSpeedWords.FullRowSelect = true;
            this.lvwSpeedWords.MultiSelect = false;
            this.lvwSpeedWords.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvwSpeedWords.Bounds = new System.Drawing.Rectangle(0, 24, 240, 200);
            this.lvwSpeedWords.Name = "lvwSpeedWords";
            this.lvwSpeedWords.View = System.Windows.Forms.View.Details;
            this.lvwSpeedWords.ItemActivate += new System.EventHandler(this.imgOK_Click);
            this.colSpeedWord.Width = 236;
            // 
            // mnuSpeedWords
            // 
            this.mnuSpeedWords.MenuItems.Add(this.mnuActions);
            this.mnuActions.MenuItems.Add(this.mnuOK);
            this.mnuActions.MenuItems.Add(this.mnuCancel);
            this.mnuOK.Click += new System.EventHandler(this.imgOK_Click);
            this.mnuCancel.Click += new System.EventHandler(this.imgCancel_Click);
            // 
            // frmListOfSpeedwords
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            if (Constants.isWINCE)
            {
                this.ClientSize = new System.Drawing.Size(240, 298);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                this.AutoScroll = true;
            }
            else
            {
                this.ClientSize = new System.Drawing.Size(240, 272);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                this.AutoScroll = false;
            }
            this.ControlBox = false;
            this.Controls.Add(this.pnlMain);
            this.KeyPreview = true;
            this.Menu = this.mnuSpeedWords;
            this.MinimizeBox = false;
            this.Name = "frmListOfSpeedwords";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmListOfSpeedwords_KeyPress);
            this.Load += new System.EventHandler(this.frmListOfSpeedwords_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlHeadingSpeedWords.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // pnlInput is never added to the form's Controls, so it is disposed here before the
            // base form.
            pnlInput.Dispose();
            base.Dispose(disposing);
        }

        private void frmListOfSpeedwords_Load(object sender, System.EventArgs e)
        {
            try
            {
                this.Text = Config.APP_NAME;
                lblSpeedWords.Text = Config.gvardrResource["SpeedWordsmnu"].ToString();
                mnuActions.Text = Config.gvardrResource["Actionsmnu"].ToString();
                mnuOK.Text = Config.gvardrResource["Okmnu"].ToString();
                mnuCancel.Text = Config.gvardrResource["Cancelmnu"].ToString();

                // Each row of the first table gives one item, from its SPEEDWORDS_DESCRIPTION
                // column; a null result or a set without tables leaves the list empty.
                DataSet dsSpeedWords = new XMLParser().LoadXML(UIUtil.ApplicationFileName(Constants.SPEEDWORDS_XMLFILE));
                if (dsSpeedWords != null && dsSpeedWords.Tables.Count > 0)
                {
                    foreach (DataRow drSpeedWord in dsSpeedWords.Tables[0].Rows)
                    {
                        lvwSpeedWords.Items.Add(new ListViewItem(drSpeedWord[Constants.SPEEDWORDS_DESCRIPTION].ToString()));
                    }
                }
                // With the first word preselected, Enter right away picks it; on an empty list OK
                // only shows the select-from-list message.
                if (lvwSpeedWords.Items.Count > 0)
                {
                    lvwSpeedWords.Focus();
                    lvwSpeedWords.Items[0].Selected = true;
                    lvwSpeedWords.Items[0].Focused = true;
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and the form stays open with whatever items were added
                // before it.
                new CustomException("PPCApp.frmListOfSpeedwords.frmListOfSpeedwords_Load", ex.Message, ex.StackTrace, string.Empty);
            }
        }

        private void frmListOfSpeedwords_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // KeyPreview lets the form see keys first: Escape cancels, Enter accepts unless the
            // Cancel button has focus, and Enter or Space on a focused Cancel button cancels.
            if (e.KeyChar == (char)27)
                imgCancel_Click(sender, e);
            else if (e.KeyChar == (char)13 && !imgCancel.Focused)
                imgOK_Click(sender, e);
            else if ((e.KeyChar == (char)13 || e.KeyChar == ' ') && imgCancel.Focused)
                imgCancel_Click(sender, e);
        }

        private void imgOK_Click(object sender, System.EventArgs e)
        {
            // Nothing selected means no result: the driver gets a message and the form stays open.
            if (lvwSpeedWords.SelectedIndices.Count <= 0)
            {
                MessageBox.Show(Config.gvardrResource["vldSelectFromList"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }
            // MultiSelect is off, so index 0 is the only selection.
            Config.gvarSpeedWords = lvwSpeedWords.Items[lvwSpeedWords.SelectedIndices[0]].Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void imgCancel_Click(object sender, System.EventArgs e)
        {
            Config.gvarSpeedWords = string.Empty;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
