/*
 * Captures a delivery signature for the current customer stop: a stroke drawn on a Signature
 * control plus typed initials. On load, labels come from the resource table, and any initials and
 * image saved earlier for the stop are read back from the route's stop-transaction XML and a
 * per-stop PNG. The delivery-note label shows a single number, a none text or a multiple text. OK
 * requires trimmed initials of at least three characters, then writes or updates the ID 10
 * transaction row and saves the image before closing. Opening or closing the input panel either
 * resizes the form or recomputes the scroll bars, depending on the platform.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using OpenNETCF.Net;
using Microsoft.WindowsCE.Forms; //required for SIP  
using System.Data;
using PELSANIA.TorreVan.PPC.Components;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
    /// <summary>
    /// Summary description for frmSignInvoices.
    /// </summary>
    public class frmSignInvoices : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Panel pnlHeading;
        private System.Windows.Forms.Panel pnlMain;
        private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
        private System.Windows.Forms.TextBox txtSign;
        private System.Windows.Forms.Label lblResSignHere;
        private System.Windows.Forms.Label lblResDeliverySignature;
        private System.Windows.Forms.Label lblCustomerName;
        private System.Windows.Forms.Label lblDeliveryNote;
        private System.Windows.Forms.Label lblResDeliveryNote;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnClear;

        private System.Windows.Forms.MainMenu mnuSortStops;
        private System.Windows.Forms.MenuItem mnuApp;
        private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.MenuItem mnuHelp;
        private System.Windows.Forms.MenuItem mnuAbout;

        private VScrollBar vScrollBar;
        private HScrollBar hScrollBar;
        private System.Windows.Forms.Label lblResSignedBy;
        private Signature cSignature;
        private System.Windows.Forms.Label lblDeliveryDate;
        private System.Windows.Forms.Panel pnlContiner;
        private System.Windows.Forms.Panel pnlSignature;
        /// <summary>
        /// Set just before TextChanged rewrites the text itself, so the nested TextChanged only
        /// restores the caret; each KeyPress clears it again.
        /// </summary>
        bool blnInitialsflag = false;
        /// <summary>
        /// Caret position read before the uppercase rewrite and put back afterwards, because
        /// assigning Text moves the caret.
        /// </summary>
        int selIndexblnInitials = 0;

        /// <summary>
        /// Pointer position at mouse down on the signature, compared at mouse up to tell a stroke
        /// from a tap.
        /// </summary>
        int ex = 0, ey = 0;
        private string[] fileNameWithPath = new string[1];
        private string[] fileName = new string[1];
        public frmSignInvoices()
        {
            InitializeComponent();
            // The hidden pnlSignature only supplies a position and size; both controls sit in
            // pnlContiner, so copying Location and Size overlays the drawing control exactly on
            // it.
            cSignature = new Signature();
            cSignature.Location = pnlSignature.Location;
            pnlSignature.BackColor = System.Drawing.SystemColors.Control;
            cSignature.BackColor = pnlSignature.BackColor;
            cSignature.Size = pnlSignature.Size;
            cSignature.MouseDown += new MouseEventHandler(cSignature_MouseDown);
            cSignature.MouseUp += new MouseEventHandler(cSignature_MouseUp);
            cSignature.Parent = pnlContiner;
            // Full screen height, restored by CallSIP when the input panel closes.
            PanelOriginalHeight = Screen.PrimaryScreen.Bounds.Height;
            // Runs after InitializeComponent so these tab indexes replace the designer ones.
            SetTabIndex();
        }

        /// <summary>
        /// OK is enabled only when the pointer moved between down and up: down at (10,20) and up at
        /// (40,22) enables it, but up at (10,20) leaves it unchanged. This handler never disables
        /// OK.
        /// </summary>
        void cSignature_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.X != ex || e.Y != ey)
            {
                btnOK.Enabled = true;
            }
            
        }

        

        void cSignature_MouseDown(object sender, MouseEventArgs e)
        {
            ex = e.X;
            ey = e.Y;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            this.pnlInput.Dispose();
            base.Dispose(disposing);

        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlContiner = new System.Windows.Forms.Panel();
            this.pnlSignature = new System.Windows.Forms.Panel();
            this.lblResSignedBy = new System.Windows.Forms.Label();
            this.lblResSignHere = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.txtSign = new System.Windows.Forms.TextBox();
            this.lblDeliveryNote = new System.Windows.Forms.Label();
            this.lblDeliveryDate = new System.Windows.Forms.Label();
            this.lblCustomerName = new System.Windows.Forms.Label();
            this.lblResDeliveryNote = new System.Windows.Forms.Label();
            this.pnlHeading = new System.Windows.Forms.Panel();
            this.lblResDeliverySignature = new System.Windows.Forms.Label();
            this.pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
            this.mnuSortStops = new System.Windows.Forms.MainMenu();
            this.mnuApp = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.mnuAbout = new System.Windows.Forms.MenuItem();
           
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.pnlMain.SuspendLayout();
            this.pnlContiner.SuspendLayout();
            this.pnlHeading.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Parent = this;
            this.hScrollBar.Parent = this;
            this.vScrollBar.Parent = this;
            this.pnlContiner.Parent = this.pnlMain;
            this.lblResSignedBy.Parent = this.pnlMain;
            this.lblResSignHere.Parent = this.pnlMain;
            this.btnClear.Parent = this.pnlMain;
            this.btnCancel.Parent = this.pnlMain;
            this.btnOK.Parent = this.pnlMain;
            this.txtSign.Parent = this.pnlMain;
            this.lblDeliveryNote.Parent = this.pnlMain;
            this.lblDeliveryDate.Parent = this.pnlMain;
            this.lblCustomerName.Parent = this.pnlMain;
            this.lblResDeliveryNote.Parent = this.pnlMain;
            this.pnlHeading.Parent = this.pnlMain;
            if (Constants.isWINCE)
            {
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 24, 240, 272);
            }
            else
            {
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 272);
            }
            this.pnlMain.Name = "pnlMain";
            // 
            // pnlContiner
            // 
            this.pnlContiner.BackColor = System.Drawing.Color.Black;
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlSignature.Parent = this.pnlContiner;
            this.pnlContiner.Bounds = new System.Drawing.Rectangle(16, 103, 202, 74);
            this.pnlContiner.Name = "pnlContiner";
            // 
            // pnlSignature
            // 
            this.pnlSignature.BackColor = System.Drawing.SystemColors.Control;
            this.pnlSignature.Bounds = new System.Drawing.Rectangle(1, 1, 200, 72);
            this.pnlSignature.Name = "pnlSignature";
            this.pnlSignature.Visible = false;
            // 
            // lblResSignedBy
            // 
            this.lblResSignedBy.Bounds = new System.Drawing.Rectangle(109, 71, 64, 18);
            this.lblResSignedBy.Name = "lblResSignedBy";
            // 
            // lblResSignHere
            // 
            this.lblResSignHere.ForeColor = System.Drawing.Color.Black;
            this.lblResSignHere.Bounds = new System.Drawing.Rectangle(5, 71, 103, 25);
            this.lblResSignHere.Name = "lblResSignHere";
            // 
            // btnClear
            // 
            this.btnClear.Bounds = new System.Drawing.Rectangle(156, 184, 64, 20);
            this.btnClear.Name = "btnClear";
            this.btnClear.TabIndex = 3;
            this.btnClear.Text = "Clear";
            this.btnClear.Font = new System.Drawing.Font("Tahoma", (float)8, System.Drawing.FontStyle.Regular);
            this.btnClear.LostFocus += new System.EventHandler(this.btnClear_LostFocus);
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            this.btnClear.GotFocus += new System.EventHandler(this.btnClear_GotFocus);
            // 
            // btnCancel
            // 
            this.btnCancel.Bounds = new System.Drawing.Rectangle(84, 184, 64, 20);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", (float)8, System.Drawing.FontStyle.Regular);
            this.btnCancel.LostFocus += new System.EventHandler(this.btnCancel_LostFocus);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.GotFocus += new System.EventHandler(this.btnCancel_GotFocus);
            // 
            // btnOK
            // 
            this.btnOK.Bounds = new System.Drawing.Rectangle(12, 184, 64, 20);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "Ok";
            this.btnOK.Font = new System.Drawing.Font("Tahoma", (float)8, System.Drawing.FontStyle.Regular);
            this.btnOK.LostFocus += new System.EventHandler(this.btnOK_LostFocus);
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnOK.GotFocus += new System.EventHandler(this.btnOK_GotFocus);
            // 
            // txtSign
            // 
            this.txtSign.Bounds = new System.Drawing.Rectangle(174, 68, 64, 21);
            this.txtSign.MaxLength = 6;
            this.txtSign.Name = "txtSign";
            this.txtSign.TabIndex = 6;
            this.txtSign.LostFocus += new System.EventHandler(this.txtSign_LostFocus);
            this.txtSign.GotFocus += new System.EventHandler(this.txtSign_GotFocus);
            this.txtSign.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSign_KeyPress);
            this.txtSign.TextChanged += new System.EventHandler(this.txtSign_TextChanged);
            // 
            // lblDeliveryNote
            // 
            this.lblDeliveryNote.Font = new System.Drawing.Font("Tahoma", (float)9, System.Drawing.FontStyle.Bold);
            this.lblDeliveryNote.Bounds = new System.Drawing.Rectangle(103, 46, 64, 18);
            this.lblDeliveryNote.Name = "lblDeliveryNote";

            this.lblDeliveryDate.Bounds = new System.Drawing.Rectangle(168, 46, 70, 18);
            this.lblDeliveryDate.Name = "lblDeliveryDate";

            // 
            // lblCustomerName
            // 
            this.lblCustomerName.Font = new System.Drawing.Font("Tahoma", (float)9, System.Drawing.FontStyle.Bold);
            this.lblCustomerName.Bounds = new System.Drawing.Rectangle(5, 25, 232, 16);
            this.lblCustomerName.Name = "lblCustomerName";
            // 
            // lblResDeliveryNote
            // 
            this.lblResDeliveryNote.Bounds = new System.Drawing.Rectangle(5, 46, 99, 18);
            this.lblResDeliveryNote.Name = "lblResDeliveryNote";
            // 
            // pnlHeading
            // 
            this.pnlHeading.BackColor = System.Drawing.Color.Gray;
            this.lblResDeliverySignature.Parent = this.pnlHeading;
            this.pnlHeading.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
            this.pnlHeading.Name = "pnlHeading";
            // 
            // lblResDeliverySignature
            // 
            this.lblResDeliverySignature.Font = new System.Drawing.Font("Tahoma", (float)9, System.Drawing.FontStyle.Bold);
            this.lblResDeliverySignature.ForeColor = System.Drawing.Color.White;
            this.lblResDeliverySignature.Bounds = new System.Drawing.Rectangle(2, 3, 232, 17);
            this.lblResDeliverySignature.Name = "lblResDeliverySignature";
            this.lblResDeliverySignature.Text = "Signature for Delivery";
            this.lblResDeliverySignature.TextAlign = System.Drawing.ContentAlignment.TopCenter;
           
            // 
            // pnlInput
            // 
            this.pnlInput.EnabledChanged += new System.EventHandler(this.pnlInput_EnabledChanged);
            
            // 
            // mnuSortStops
            // 
            this.mnuSortStops.MenuItems.Add(this.mnuApp);
            this.mnuSortStops.MenuItems.Add(this.mnuHelp);
            this.mnuApp.MenuItems.Add(this.mnuExit);
            this.mnuApp.Text = "App";
            this.mnuExit.Text = "Exit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            this.mnuHelp.MenuItems.Add(this.mnuAbout);
            this.mnuHelp.Text = "Help";
            this.mnuAbout.Text = "About";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);

            // 
            // vScrollBar
            // 
            this.vScrollBar.Bounds = new System.Drawing.Rectangle(224, 0, 16, 176);
            this.vScrollBar.Maximum = 91;
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.SmallChange = 5;
            this.vScrollBar.TabIndex = 2;
            this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
            // 
            // hScrollBar
            // 
            this.hScrollBar.Bounds = new System.Drawing.Rectangle(0, 249, 240, 17);
            this.hScrollBar.Maximum = 91;
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.SmallChange = 5;
            this.hScrollBar.TabIndex = 1;
            this.hScrollBar.Visible = false;
            this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
            // 
            // frmSignInvoices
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
            this.KeyPreview = true;
            this.Menu = this.mnuSortStops;
            this.MinimizeBox = false;
            this.Name = "frmSignInvoices";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSignInvoices_Closing);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmSignInvoices_KeyPress);
            this.Load += new System.EventHandler(this.frmSignInvoices_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlContiner.ResumeLayout(false);
            this.pnlHeading.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Ends the whole application, not just this form.
        /// </summary>
        private void mnuExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Menu variant that reuses the button logic so both paths behave the same.
        /// </summary>
        private void mnuOK_Click(object sender, EventArgs e)
        {
            btnOK_Click(sender, e);
        }

        private void mnuCancel_Click(object sender, EventArgs e)
        {
            btnCancel_Click(sender, e);
        }

        /// <summary>
        /// The empty check comes before the length check so each case gets its own message. "AB"
        /// fails with the length message, while " ABC " trims to "ABC" and passes. MaxLength limits
        /// input to six characters. The form closes only when SaveData succeeds; otherwise it stays
        /// open for another try.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtSign.Text.Trim() == string.Empty)
            {
                MessageBox.Show(Config.gvardrResource["vldSignByDeliveryNote"].ToString(), Config.gvardrResource["messageBoxTitleWarning"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                txtSign.Focus();
                return;
            }
            else
            {
                if (txtSign.Text.Trim().Length < 3)
                {
                    MessageBox.Show(Config.gvardrResource["vldSignByDeliveryNotelength"].ToString(), Config.gvardrResource["messageBoxTitleWarning"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    txtSign.Focus();
                    return;
                }
            }
           
            if (SaveData())
            {
                this.Close();
                this.pnlInput.Dispose();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
            this.pnlInput.Dispose();
        }

        /// <summary>
        /// The input panel is switched off while the About dialog is shown. It is switched back on
        /// only when the initials box still has focus and the on-screen keyboard is configured.
        /// Each change of Enabled runs pnlInput_EnabledChanged, which redoes the layout.
        /// </summary>
        private void mnuAbout_Click(object sender, EventArgs e)
        {
            pnlInput.Enabled = false;
            frmAbout frmAbout = new frmAbout();
            frmAbout.ShowDialog();
            if (txtSign.Focused == true && Constants.OnScreenKeyBoard == true)
            {
                pnlInput.Enabled = true;
            }

        }

        /// <summary>
        /// Wiping the signature also disables OK; the next real stroke re-enables it through
        /// cSignature_MouseUp.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            btnOK.Enabled = false;
            this.cSignature.Clear(true);
        }

        /// <summary>
        /// Shows the software keyboard while the initials box has focus, only when the on-screen
        /// keyboard option is set.
        /// </summary>
        private void txtSign_GotFocus(object sender, EventArgs e)
        {
            if (Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(true);
            }
        }

        private void txtSign_LostFocus(object sender, EventArgs e)
        {
            if (Constants.OnScreenKeyBoard)
            {
                UIUtil.SIPShowHide(false);
            }
        }

        /// <summary>
        /// With KeyPreview on, the form's KeyPress runs first and ignores Enter here, because no
        /// button has focus. This handler then moves focus to OK, so a second Enter submits through
        /// the form handler. The result of FormValidator.isAlpha_UpperSign decides whether the key
        /// is swallowed.
        /// </summary>
        private void txtSign_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                btnOK.Focus();
            }
            // Clearing the flag lets the TextChanged raised by this key convert the new character.
            blnInitialsflag = false ;
            e.Handled = FormValidator.isAlpha_UpperSign(e.KeyChar);
        }

        /// <summary>
        /// Labels are set first, and OK is disabled there when no image is saved. Layout follows,
        /// by platform. checkStatusOfScreen then restores saved initials; setting that text also
        /// runs TextChanged. Focusing the initials box last shows the keyboard when configured.
        /// </summary>
        private void frmSignInvoices_Load(object sender, EventArgs e)
        {
            SetLabelValues();
            if (!Constants.isWINCE)
            {
                pResizeScrollBar();
            }
            else
            {
                CallSIP();
            }

            checkStatusOfScreen();
            txtSign.Focus();
        }

        private void frmSignInvoices_Closing(object sender, CancelEventArgs e)
        {
            this.pnlInput.Dispose();
        }

        /// <summary>
        /// Escape (27) cancels from any control. Enter runs the handler of whichever button has
        /// focus; with KeyPreview set, this runs before the focused control's own KeyPress.
        /// </summary>
        private void frmSignInvoices_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)27)
            {
                btnCancel_Click(sender, e);
                return;
            }

            bool blnbtnOK = btnOK.Focused;
            bool blnbtnCancel = btnCancel.Focused;
            bool blnbtnClear = btnClear.Focused;

            //Enter key pressed 
            if (e.KeyChar == '\r')
            {
                if (blnbtnOK)
                {
                    btnOK_Click(sender, e);
                    return;
                }
                if (blnbtnCancel)
                {
                    btnCancel_Click(sender, e);
                    return;
                }
                if (blnbtnClear)
                {
                    btnClear_Click(sender, e);
                    return;
                }
            }

        }

        /// <summary>
        /// Focused buttons get blue text, restored to black on LostFocus, to mark focus for keypad
        /// users.
        /// </summary>
        private void btnOK_GotFocus(object sender, EventArgs e)
        {
            this.btnOK.ForeColor= System.Drawing.Color.Blue;
        }

        private void btnOK_LostFocus(object sender, EventArgs e)
        {
            this.btnOK.ForeColor = System.Drawing.Color.Black;
        }

        private void btnCancel_GotFocus(object sender, EventArgs e)
        {
            this.btnCancel.ForeColor = System.Drawing.Color.Blue;
        }

        private void btnCancel_LostFocus(object sender, EventArgs e)
        {
            this.btnCancel.ForeColor = System.Drawing.Color.Black;
        }

        private void btnClear_GotFocus(object sender, EventArgs e)
        {
            this.btnClear.ForeColor = System.Drawing.Color.Blue;
        }

        private void btnClear_LostFocus(object sender, EventArgs e)
        {
            this.btnClear.ForeColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Uppercases only the ASCII letter just left of the caret. With text "abc" and the caret
        /// at 3, the left part is "ab", the right part is empty and the character is 'c' (99).
        /// Since 99 falls in 97..122, it becomes 67 'C', and the text turns into "abC". With the
        /// caret at 0, inhexval stays 0 and nothing changes. Text that trims to empty skips
        /// conversion.
        /// </summary>
        private void txtSign_TextChanged(object sender, EventArgs e)
        {
            if ((txtSign.Text.Trim().Length  > 0) && (!blnInitialsflag))
            {
                string strfrtpart;
                string strrtpart;

                selIndexblnInitials = txtSign.SelectionStart;
                strrtpart = string.Empty;
                strfrtpart = string.Empty;
                if (selIndexblnInitials > 1)
                {
                    strfrtpart = txtSign.Text.Substring(0, selIndexblnInitials - 1); //Everything to the left of the cursor
                }
                if (txtSign.Text.Length == selIndexblnInitials)
                {
                    strrtpart = string.Empty;
                }
                else
                {
                    strrtpart = txtSign.Text.Substring(selIndexblnInitials, txtSign.Text.Length - selIndexblnInitials); //Everything to the right of the cursor
                }

                string strTest = txtSign.Text;
                int inhexval = 0;

                if (selIndexblnInitials > 0)
                {
                    inhexval = Convert.ToChar(strTest.Substring(selIndexblnInitials - 1, 1));
                }

                if ((inhexval >= 97) && (inhexval <= 122))
                {
                    inhexval = inhexval - 32;
                    if (inhexval > 0)
                    {
                        blnInitialsflag = true;
                        // Assigning Text raises TextChanged again; because the flag is now true,
                        // that nested call takes the else branch and restores the caret.
                        txtSign.Text = strfrtpart + Convert.ToString(Convert.ToChar(inhexval)) + strrtpart;
                    }
                }

            }
            else
            {
                if (blnInitialsflag)
                {
                    txtSign.SelectionStart = selIndexblnInitials;
                }
            }
        }

        /// <summary>
        /// Tab order is initials, OK, Cancel, Clear; the drawing surface is kept out of tabbing.
        /// </summary>
        private void SetTabIndex()
        {
            txtSign.TabIndex = 1;
            btnOK.TabIndex = 2;
            btnCancel.TabIndex = 3;
            btnClear.TabIndex = 4;
            cSignature.TabStop = false;
        }

        /// <summary>
        /// Runs whenever the input panel opens or closes. Exceptions are passed to CustomException
        /// with the InputSip resource text and not rethrown, so a layout failure does not end the
        /// form.
        /// </summary>
        private void pnlInput_EnabledChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (Constants.isWINCE)
                {
                    CallSIP();
                }
                else
                {
                    pResizeScrollBar();
                }
            }
            catch (Exception e1)
            {
                CustomException CustomException = new CustomException("PPCApp.frmSignInvoices.inputPanel_EnabledChanged",
                    e1.Message, e1.StackTrace, Config.gvardrResource["InputSip"].ToString());
            }

        }

        /// <summary>
        /// Shows the scroll bars and narrows pnlMain by their width while the input panel is open,
        /// and hides them and widens it when it closes. The vertical maximum is the part of the
        /// 272-pixel panel that does not fit. With a DeviceWidth of 240, that is 272 - 188 + 17 =
        /// 101.
        /// </summary>
        private void pResizeScrollBar()
        {
            pnlMain.Width = 256;
            pnlMain.Height = 272;

            if (pnlInput.Enabled)
            {
                vScrollBar.Height = Constants.DeviceWidth - 52;
                hScrollBar.Width = 240 - 17;
                vScrollBar.Maximum = pnlMain.Height - (Constants.DeviceWidth - 52) + 17;
                vScrollBar.Visible = true;
                hScrollBar.Visible = true;
                vScrollBar.BringToFront();
                hScrollBar.BringToFront();

                pnlMain.Width = pnlMain.Width - vScrollBar.Width;// 256 - 16;
            }
            else
            {
                vScrollBar.Visible = false;
                hScrollBar.Visible = false;
                vScrollBar.Height = Constants.DeviceHeight - 4;
                vScrollBar.Maximum = pnlMain.Height - (Constants.DeviceHeight - 4);
                vScrollBar.SendToBack();
                hScrollBar.SendToBack();

                pnlMain.Width = pnlMain.Width + vScrollBar.Width; // 256;
            }

            // WinForms caps Value at Maximum - LargeChange + 1. Setting LargeChange to m + 1 and
            // Maximum to 2(m + 1) - 2 keeps the reachable range at m: for m = 101, LargeChange is
            // 102, Maximum is 202, and the largest Value is 101.
            this.vScrollBar.LargeChange = this.vScrollBar.Maximum / 1 + 1;
            this.vScrollBar.Maximum = this.vScrollBar.LargeChange * 2 - 2;
            this.hScrollBar.Maximum = 65;
            this.hScrollBar.LargeChange = pnlMain.Width - (Constants.DeviceWidth - 49);
            this.hScrollBar.Left = 0;
            this.hScrollBar.Top = 171;
            // Reapplies the current scroll offsets so the visible position survives the resize.
            pnlMain.Top = -vScrollBar.Value;
            pnlMain.Left = -hScrollBar.Value;

        }

        /// <summary>
        /// Moves the panel opposite to the scroll value to simulate scrolling.
        /// </summary>
        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            pnlMain.Top = -vScrollBar.Value;
        }

        private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            pnlMain.Left = -hScrollBar.Value;
        }

        /// <summary>
        /// First restores initials saved earlier from the row with ID '10' for this stop, and the
        /// stop's PNG if it exists. A bad filter leaves dv null, which counts as no saved row. Then
        /// it fills the delivery-note labels from the customer's Delnte table. Exceptions are
        /// logged and swallowed, leaving labels as they were.
        /// </summary>
        private void checkStatusOfScreen()
        {
            XMLParser csXMLFile = new XMLParser();
            DataView dv = null;

            try
            {
                DataSet dsDeliveryNote;

                //If the sign by delivery.txn is exists load the values into controls
                string strXMLFileName = UIUtil.FileName(@"ABSXML_EU\Work\StopTransactions_" + Config.gvarROUTE_ID + ".xml");
                if (File.Exists(strXMLFileName))
                {
                    DataTable dt = csXMLFile.LoadXML(strXMLFileName, "Transaction");
                    if ((dt != null) && (dt.Rows.Count > 0))
                    {
                        try
                        {
                            dv = dt.DefaultView;
                            dv.RowFilter = "ID='10' AND StopID='" + Config.gvarCustID + "'";
                        }
                        catch
                        {
                            dv = null;
                        }
                    }
                    if ((dv != null) && (dv.Count > 0))
                    {
                        txtSign.Text = dv[0]["Initials"].ToString();
                        string strImagefileName = UIUtil.FileName(@"ABSXML_EU\Work\Stop_" + Config.gvarCustID + ".png"); 
                        if (File.Exists(strImagefileName))
                        {
                            cSignature.LoadImage(strImagefileName);
                        }
                    }
                }


                //Load delivery note 
                strXMLFileName = UIUtil.FileName(@"ABSXML_EU\DeliveryNotes_") + Config.gvarCustID + ".xml";
                dsDeliveryNote = csXMLFile.LoadXML(strXMLFileName);
                bool blnMultiple = false;
                if (File.Exists(strXMLFileName))
                {
                    // Every branch breaks after the first row, so the loop judges the table as a
                    // whole. One row with Nr > 0 shows that number. Several rows with any Nr > 0
                    // (such as 0, 0, 5) show the multiple text. Rows like 0 and 0 show none. The
                    // date is always the route date.
                    foreach (DataRow dr1 in dsDeliveryNote.Tables["Delnte"].Rows)
                    {
                        if (dr1.Table.Rows.Count <= 0)
                        {
                            lblDeliveryNote.Text = Config.gvardrResource["cnstNone"].ToString();
                            lblDeliveryDate.Text = Config.gvarROUTE_DATE.ToShortDateString();
                            break;
                        }
                        else if (dr1.Table.Rows.Count <= 1)
                        {
                            if (Convert.ToInt64(dr1["Nr"]) > 0)
                            {
                                lblDeliveryNote.Text = dr1["Nr"].ToString();
                                lblDeliveryDate.Text = Config.gvarROUTE_DATE.ToShortDateString();
                            }
                            else
                            {
                                lblDeliveryNote.Text = Config.gvardrResource["cnstNone"].ToString();
                                lblDeliveryDate.Text = Config.gvarROUTE_DATE.ToShortDateString();
                            }
                            break;
                        }
                        else
                        {
                            foreach (DataRow dr2 in dsDeliveryNote.Tables["Delnte"].Rows)
                            {
                                if (Convert.ToInt64(dr2["Nr"]) > 0)
                                {
                                    blnMultiple = true;
                                    break;
                                }
                            }
                            if (blnMultiple)
                            {
                                lblDeliveryNote.Text = Config.gvardrResource["cnstMultiPle"].ToString();
                                lblDeliveryDate.Text = Config.gvarROUTE_DATE.ToShortDateString();
                                break;
                            }
                            else
                            {
                                lblDeliveryNote.Text = Config.gvardrResource["cnstNone"].ToString();
                                lblDeliveryDate.Text = Config.gvarROUTE_DATE.ToShortDateString();
                                break;
                            }
                        }
                    }
                }
                else
                {
                    lblDeliveryNote.Text = Config.gvardrResource["cnstNone"].ToString();
                    lblDeliveryDate.Text = Config.gvarROUTE_DATE.ToShortDateString();
                }
            }
            catch (Exception e)
            {
                CustomException CustomException = new CustomException("PPCApp.frmSignInvoice.checkStatusOfScreen",
                    e.Message, e.StackTrace, string.Empty);
            }
        }

        /// <summary>
        /// The window title and About text are fixed strings; all other captions come from the
        /// resource table. OK starts disabled when the stop has no saved image, so a new stroke
        /// must be drawn before submitting.
        /// </summary>
        private void SetLabelValues()
        {
            this.Text = "Route Assistant Europe"; 
            mnuAbout.Text= "About Route Assistant";
        mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString();;
        mnuExit.Text = Config.gvardrResource["exitmnu"].ToString();;
        mnuApp.Text = Config.gvardrResource["Appmnu"].ToString();;

            lblCustomerName.Text=Config.gvarCustName;
            lblResSignHere.Text=Config.gvardrResource["lblResSignHere"].ToString();
            lblResDeliveryNote.Text=Config.gvardrResource["lblResDeliveryNote"].ToString();
            lblResSignedBy.Text=Config.gvardrResource["lblResSignedBy"].ToString();
            lblResDeliverySignature.Text=Config.gvardrResource["lblResDeliverySignature"].ToString();
            btnOK.Text=Config.gvardrResource["btnOK"].ToString();
            btnCancel.Text=Config.gvardrResource["btnCancel"].ToString();
            btnClear.Text=Config.gvardrResource["btnClear"].ToString();

            string strImagefileName = UIUtil.FileName(@"ABSXML_EU\Work\Stop_" + Config.gvarCustID + ".png");
            if (!File.Exists(strImagefileName))
            {
                btnOK.Enabled = false;
            }
        }

        /// <summary>
        /// A new row is written from parallel tilde lists: keys "ID~StopID~Initials" pair by
        /// position with "10~&lt;CustID&gt;~&lt;initials&gt;". An existing row, found with the same
        /// filter as checkStatusOfScreen, has only its Initials updated. If that update fails,
        /// false is returned before the image is saved. The image goes to the
        /// Stop_&lt;CustID&gt;.png path that SetLabelValues and checkStatusOfScreen check. The
        /// finally block resets the cursor on every path, the early return included.
        /// </summary>
        private bool SaveData()
        {
            XMLParser xmlParser = new XMLParser();
            DataView dv = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                string strXMLFileName = UIUtil.FileName(@"ABSXML_EU\Work\StopTransactions_" + Config.gvarROUTE_ID + ".xml");
                string strvalue = string.Empty;
                string strKeyValue = "ID~StopID~Initials";
                strvalue = "10" + "~" +
                           Config.gvarCustID + "~" +
                           txtSign.Text.Trim();

                //Check for record is already exists
                DataTable dt = xmlParser.LoadXML(strXMLFileName, "Transaction");
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    try
                    {
                        dv = dt.DefaultView;
                        dv.RowFilter = "ID='10' AND StopID='" + Config.gvarCustID + "'";
                    }
                    catch
                    {
                        dv = null;
                    }
                }

                //New record
                if ((dv == null) || (dv.Count == 0))
                {
                    xmlParser.WriteTransaction(strXMLFileName, strKeyValue, strvalue);
                }
                else //Update the existing record
                {
                    if (!xmlParser.UpdateXML_2Params(strXMLFileName, "Transaction", "ID", "10", "StopID", Config.gvarCustID, "Initials", txtSign.Text.Trim()))
                    {
                        return false;
                    }
                }

                string strImagefileName = UIUtil.FileName(@"ABSXML_EU\Work\Stop_" + Config.gvarCustID + ".png");
                cSignature.Save(strImagefileName);
                
                xmlParser = null;
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception e)
            {
                // Errors are logged and turned into false, so btnOK_Click keeps the form open.
                CustomException CustomException = new CustomException("PPCApp.frmSignInvoice.SaveData",
                    e.Message, e.StackTrace, string.Empty);
                Cursor.Current = Cursors.Default;
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
          
        }

        /// <summary>
        /// Disables the clear and OK buttons.
        /// </summary>
        private void DisableControls()
        {
            btnClear.Enabled = false;
            btnOK.Enabled = false;
        }

        #region Dynamic SIP Show Hide

        /// <summary>
        /// VisibleRect is the desktop area left by the input panel when CallSIP last ran.
        /// </summary>
        Rectangle VisibleRect;
        int PanelOriginalHeight;

        /// <summary>
        /// On Windows CE the form height follows the input panel: it uses the visible desktop
        /// height while the panel is open and the full screen height otherwise.
        /// </summary>
        private void CallSIP()
        {
            VisibleRect = this.pnlInput.VisibleDesktop;
            if (!pnlInput.Enabled)
            {
                this.Height = PanelOriginalHeight;
            }
            else
            {
                // The visible desktop already leaves out the input panel.
                this.Height = VisibleRect.Height;
            }
        }
        #endregion
    }
}
