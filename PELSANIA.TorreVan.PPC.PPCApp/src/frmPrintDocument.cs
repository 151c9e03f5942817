/*
 * Shows a screen where the user picks one of three documents (contract amendment, damaged items,
 * lost items) and writes it from a text template to an output file through PELSANIAReports.
 * InitializeComponent builds the list, labels, menus and scroll bars, and the constructor adds a
 * bottom bar with Print and Back image buttons. On load, SetLabelValues replaces the designer text
 * with strings from Config.gvardrResource, and the form fits the layout to the soft input panel.
 * On Windows CE it resizes the form through CallSIP; elsewhere pResizeScrollBar shows or hides
 * scroll bars that move pnlMain. Keyboard, menu and button input all lead to the same
 * imgPrint_Click or imgBack_Click handlers.
 */
namespace PELSANIA.TorreVan.PPC.PPCApp {
    using PELSANIA.TorreVan.PPC;
    using PELSANIA.TorreVan.PPC.Components;
    using Microsoft.WindowsCE.Forms;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;

    public class frmPrintDocument : Form {
        private ImageButton imgPrint;
        private ImageButton imgBack;
        private MenuItem mnuAbout;
        private Label lblPrintCustomerName;
        private Label lblResPrintDocument;
        private MainMenu mnuStartScreen;
        private MenuItem mnuApp;
        private MenuItem mnuExit;
        private MenuItem mnuActions;
        private MenuItem mnuPrint;
        private MenuItem mnuback;
        private MenuItem mnuHelp;
        private VScrollBar vScrollBar;
        private HScrollBar hScrollBar;
        private Panel pnlPrintDocument;
        private Panel pnlMain;
        private ListBox lstPrintDocument;
        private Panel pnlBottom;
        private MenuItem mnuSep1;
        private InputPanel pnlInput;
        /// <summary>
        /// Last visible desktop area reported by the input panel, written by CallSIP.
        /// </summary>
        private Rectangle VisibleRect;
        /// <summary>
        /// Full screen height captured in the constructor, so CallSIP can restore the form height
        /// once the input panel is hidden.
        /// </summary>
        private int PanelOriginalHeight;

        /// <summary>
        /// InitializeComponent must run first because the bottom bar is parented to pnlMain.
        /// SetTabIndex runs last because it assigns tab indexes to the image buttons created here.
        /// </summary>
        public frmPrintDocument() {
            this.InitializeComponent();
            this.pnlBottom = new Panel();
            // The bar starts at y=224 inside pnlMain and is 48 pixels high, enough for the 40- and
            // 42-pixel buttons at y=2.
            this.pnlBottom.Bounds = new Rectangle(0, 0xe0, 240, 0x30);
            this.pnlBottom.BackColor = Color.FromArgb(0xcc, 0xcc, 0xcc);
            this.pnlBottom.SendToBack();
            this.pnlBottom.Parent = this.pnlMain;
            // Called again after Parent is set, so the bar sits behind its siblings inside
            // pnlMain.
            this.pnlBottom.SendToBack();
            this.imgPrint = new ImageButton();
            this.imgPrint.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.print.gif"));
            this.imgPrint.Bounds = new Rectangle(2, 2, 40, 40);
            this.imgPrint.Click += new EventHandler(this.imgPrint_Click);
            this.imgPrint.GotFocus += new EventHandler(this.imgPrint_GotFocus);
            this.imgPrint.LostFocus += new EventHandler(this.imgPrint_LostFocus);
            this.imgPrint.Parent = this.pnlBottom;
            this.imgBack = new ImageButton();
            this.imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
            this.imgBack.Bounds = new Rectangle(0x2f, 2, 0x2a, 0x2a);
            this.imgBack.Click += new EventHandler(this.imgBack_Click);
            this.imgBack.GotFocus += new EventHandler(this.imgBack_GotFocus);
            this.imgBack.LostFocus += new EventHandler(this.imgBack_LostFocus);
            this.imgBack.Parent = this.pnlBottom;
            this.PanelOriginalHeight = Screen.PrimaryScreen.Bounds.Height;
            this.SetTabIndex();
        }

        protected override void Dispose(bool disposing) {
            this.pnlInput.Dispose();
            base.Dispose(disposing);
        }

        private void frmPrintDocument_Closing(object sender, CancelEventArgs e) {
            this.pnlInput.Dispose();
        }

        /// <summary>
        /// KeyPreview is set, so the form sees keys before the focused control. Escape always goes
        /// back. Enter or space activates whichever image button has focus. On the list, only Enter
        /// prints, so space stays with the list.
        /// </summary>
        private void frmPrintDocument_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == '\x001b') {
                this.imgBack_Click(sender, e);
            } else if ((e.KeyChar == '\r') || (e.KeyChar == ' ')) {
                if (this.imgPrint.Focused) {
                    this.imgPrint_Click(sender, e);
                } else if (this.imgBack.Focused) {
                    this.imgBack_Click(sender, e);
                } else if (this.lstPrintDocument.Focused && (e.KeyChar == '\r')) {
                    this.imgPrint_Click(sender, e);
                }
            }
        }

        private void frmPrintDocument_Load(object sender, EventArgs e) {
            // Windows CE fits the form height to the input panel, while other platforms rely on
            // the scroll bars.
            if (!Constants.isWINCE) {
                this.pResizeScrollBar();
            } else {
                this.CallSIP();
            }
            try {
                // SetLabelValues rebuilds the list. Selecting index 0 afterwards gives Print a
                // valid default instead of falling to the "select from list" message.
                this.SetLabelValues();
                if (this.lstPrintDocument.Items.Count > 0) {
                    this.lstPrintDocument.SelectedIndex = 0;
                }
            } catch (Exception exception) {
                // Any failure in loading labels or selecting an item is wrapped in a
                // CustomException with this method's location, and the user sees the resource
                // error text.
                string resource = Config.gvardrResource["vldErr"].ToString();
                CustomException exception2 = new CustomException("PPCApp.frmPrintDocument.frmPrintDocument_Load", exception.Message, exception.StackTrace, resource);
                MessageBox.Show(resource, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        private void hScrollBar_ValueChanged(object sender, EventArgs e) {
            // Scrolling works by shifting pnlMain left by the bar value, e.g. value 20 puts the
            // panel at x=-20.
            this.pnlMain.Left = -this.hScrollBar.Value;
        }

        private void imgBack_Click(object sender, EventArgs e) {
            this.Close();
            this.pnlInput.Dispose();
        }

        /// <summary>
        /// Image swaps only happen while the button is enabled, so a disabled button keeps its
        /// current image.
        /// </summary>
        private void imgBack_GotFocus(object sender, EventArgs e) {
            if (this.imgBack.Enabled) {
                this.imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back_focus.gif"));
                this.imgBack.Refresh();
            }
        }

        private void imgBack_LostFocus(object sender, EventArgs e) {
            if (this.imgBack.Enabled) {
                this.imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
                this.imgBack.Refresh();
            }
        }

        /// <summary>
        /// The selected list index picks a template and an output path, so the case order must
        /// match the item order in SetLabelValues. Index -1 (nothing selected) and any other index
        /// fall to the default message. The wait cursor is reset before every message box and after
        /// each report.
        /// </summary>
        private void imgPrint_Click(object sender, EventArgs e) {
            string str = string.Empty;
            string str3 = string.Empty;
            Cursor.Current = Cursors.WaitCursor;
            PELSANIAReports reports = new PELSANIAReports();
            switch (this.lstPrintDocument.SelectedIndex) {
                case 0:
                    // The template path comes from UIUtil.ApplicationFileName, while the output
                    // under ABSXML_EU\Output comes from UIUtil.FileName.
                    str = UIUtil.ApplicationFileName(@"Templates\ContractAmmendment.txt");
                    str3 = UIUtil.FileName(@"ABSXML_EU\Output\ContractAmmendment.txt");
                    // With no template, no report is produced and the break ends the handler.
                    if (!System.IO.File.Exists(str)) {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(Config.gvardrResource["vldNoTemplateFileExists"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        break;
                    }
                    reports.ContractAmmendment_Report(str, str3);
                    Cursor.Current = Cursors.Default;
                    // The success message appears only when Config.blnIsDebug is set, so normal
                    // runs complete silently.
                    if (Config.blnIsDebug) {
                        MessageBox.Show(Config.gvardrResource["ContractAmmendmentSucess"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                    break;

                case 1:
                    str = UIUtil.ApplicationFileName(@"Templates\DamagedItems.txt");
                    str3 = UIUtil.FileName(@"ABSXML_EU\Output\DamagedItems.txt");
                    if (!System.IO.File.Exists(str)) {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(Config.gvardrResource["vldNoTemplateFileExists"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        break;
                    }
                    reports.DamagedItems_Report(str, str3);
                    Cursor.Current = Cursors.Default;
                    if (Config.blnIsDebug) {
                        MessageBox.Show(Config.gvardrResource["DamagedItemsSucess"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                    break;

                case 2:
                    str = UIUtil.ApplicationFileName(@"Templates\LostItems.txt");
                    str3 = UIUtil.FileName(@"ABSXML_EU\Output\LostItems.txt");
                    if (!System.IO.File.Exists(str)) {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(Config.gvardrResource["vldNoTemplateFileExists"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        break;
                    }
                    reports.LostItems_Report(str, str3);
                    Cursor.Current = Cursors.Default;
                    if (Config.blnIsDebug) {
                        MessageBox.Show(Config.gvardrResource["LostItemsSucess"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                    break;

                default:
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(Config.gvardrResource["vldSelectFromList"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    break;
            }
        }

        private void imgPrint_GotFocus(object sender, EventArgs e) {
            if (this.imgPrint.Enabled) {
                this.imgPrint.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.print_focus.gif"));
                this.imgPrint.Refresh();
            }
        }

        private void imgPrint_LostFocus(object sender, EventArgs e) {
            if (this.imgPrint.Enabled) {
                this.imgPrint.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.print.gif"));
                this.imgPrint.Refresh();
            }
        }

        /// <summary>
        /// The three list items added here are only initial text that SetLabelValues clears. On
        /// Windows CE, pnlMain is placed 24 pixels lower and the form is borderless with AutoScroll
        /// on. Elsewhere it has a fixed single border and relies on the manual scroll bars.
        /// </summary>
        private void InitializeComponent() {
            this.pnlMain = new Panel();
            this.lstPrintDocument = new ListBox();
            this.pnlPrintDocument = new Panel();
            this.lblPrintCustomerName = new Label();
            this.lblResPrintDocument = new Label();
            this.mnuAbout = new MenuItem();
            this.mnuStartScreen = new MainMenu();
            this.mnuApp = new MenuItem();
            this.mnuback = new MenuItem();
            this.mnuSep1 = new MenuItem();
            this.mnuExit = new MenuItem();
            this.mnuActions = new MenuItem();
            this.mnuPrint = new MenuItem();
            this.mnuHelp = new MenuItem();
            this.vScrollBar = new VScrollBar();
            this.hScrollBar = new HScrollBar();
            this.pnlInput = new InputPanel();
            this.pnlMain.SuspendLayout();
            this.pnlPrintDocument.SuspendLayout();
            base.SuspendLayout();
            this.pnlMain.Parent = this;
            this.vScrollBar.Parent = this;
            this.hScrollBar.Parent = this;
            this.lstPrintDocument.Parent = this.pnlMain;
            this.pnlPrintDocument.Parent = this.pnlMain;
            this.lblResPrintDocument.Parent = this.pnlMain;
            this.pnlMain.BackColor = Color.White;
            if (Constants.isWINCE) {
                this.pnlMain.Bounds = new Rectangle(0, 0x18, 240, 0x110);
            } else {
                this.pnlMain.Bounds = new Rectangle(0, 0, 240, 0x110);
            }
            this.pnlMain.Name = "pnlMain";
            this.lstPrintDocument.Items.Add("   Contract Amendment");
            this.lstPrintDocument.Items.Add("   Damaged Items");
            this.lstPrintDocument.Items.Add("   Lost Items");
            if (Constants.isWINCE) {
                this.lstPrintDocument.Bounds = new Rectangle(0, 50, 240, 70);
            } else {
                this.lstPrintDocument.Bounds = new Rectangle(0, 0x32, 240, 0x2c);
            }
            this.lstPrintDocument.Name = "lstPrintDocument";
            this.lstPrintDocument.TabIndex = 0;
            this.pnlPrintDocument.BackColor = Color.Gray;
            this.pnlPrintDocument.Controls.Add(this.lblPrintCustomerName);
            this.pnlPrintDocument.Bounds = new Rectangle(0, 0, 240, 0x18);
            this.pnlPrintDocument.Name = "pnlPrintDocument";
            this.lblPrintCustomerName.Font = new Font("Tahoma", 9f, FontStyle.Bold);
            this.lblPrintCustomerName.ForeColor = Color.White;
            this.lblPrintCustomerName.Bounds = new Rectangle(2, 3, 0xe8, 0x11);
            this.lblPrintCustomerName.Name = "lblPrintCustomerName";
            this.lblPrintCustomerName.Text = "<Customer Name>";
            this.lblPrintCustomerName.TextAlign = ContentAlignment.TopCenter;
            this.lblResPrintDocument.Font = new Font("Tahoma", 9f, FontStyle.Bold);
            this.lblResPrintDocument.Bounds = new Rectangle(1, 0x1d, 240, 0x15);
            this.lblResPrintDocument.Name = "lblResPrintDocument";
            this.lblResPrintDocument.Text = "Print Document";
            this.mnuAbout.Text = "";
            this.mnuAbout.Click += new EventHandler(this.mnuAbout_Click);
            this.mnuStartScreen.MenuItems.Add(this.mnuApp);
            this.mnuStartScreen.MenuItems.Add(this.mnuActions);
            this.mnuStartScreen.MenuItems.Add(this.mnuHelp);
            this.mnuApp.MenuItems.Add(this.mnuback);
            this.mnuApp.MenuItems.Add(this.mnuSep1);
            this.mnuApp.MenuItems.Add(this.mnuExit);
            this.mnuApp.Text = "";
            this.mnuback.Text = "Back";
            this.mnuback.Click += new EventHandler(this.mnuback_Click);
            this.mnuSep1.Text = "-";
            this.mnuExit.Text = "Exit";
            this.mnuExit.Click += new EventHandler(this.mnuExit_Click);
            this.mnuActions.MenuItems.Add(this.mnuPrint);
            this.mnuActions.Text = "";
            this.mnuPrint.Text = "Print";
            this.mnuPrint.Click += new EventHandler(this.mnuPrint_Click);
            this.mnuHelp.MenuItems.Add(this.mnuAbout);
            this.mnuHelp.Text = "";
            this.vScrollBar.Bounds = new Rectangle(0xe0, 0, 0x10, 0xb0);
            this.vScrollBar.Maximum = 0x5b;
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.SmallChange = 5;
            this.vScrollBar.TabIndex = 3;
            this.vScrollBar.ValueChanged += new EventHandler(this.vScrollBar_ValueChanged);
            this.hScrollBar.Bounds = new Rectangle(0, 0xf9, 240, 0x11);
            this.hScrollBar.Maximum = 0x5b;
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.SmallChange = 5;
            this.hScrollBar.TabIndex = 4;
            this.hScrollBar.Visible = false;
            this.hScrollBar.ValueChanged += new EventHandler(this.hScrollBar_ValueChanged);
            this.pnlInput.EnabledChanged += new EventHandler(this.pnlInput_EnabledChanged);
            this.AutoScaleMode = AutoScaleMode.Inherit;
            if (Constants.isWINCE) {
                base.ClientSize = new Size(240, 0x12a);
                this.FormBorderStyle = FormBorderStyle.None;
                this.AutoScroll = true;
            } else {
                base.ClientSize = new Size(240, 0x110);
                this.FormBorderStyle = FormBorderStyle.FixedSingle;
                this.AutoScroll = false;
            }
            this.ControlBox = false;
            this.KeyPreview = true;
            this.Menu = this.mnuStartScreen;
            this.MinimizeBox = false;
            this.Name = "frmPrintDocument";
            this.Closing += new CancelEventHandler(this.frmPrintDocument_Closing);
            this.KeyPress += new KeyPressEventHandler(this.frmPrintDocument_KeyPress);
            this.Load += new EventHandler(this.frmPrintDocument_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlPrintDocument.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void mnuAbout_Click(object sender, EventArgs e) {
            // Disabling the input panel raises pnlInput_EnabledChanged, which relays out the form
            // before the About dialog opens.
            this.pnlInput.Enabled = false;
            new frmAbout().ShowDialog();
        }

        private void mnuback_Click(object sender, EventArgs e) {
            this.imgBack_Click(sender, e);
        }

        /// <summary>
        /// The input panel and the form are disposed before the whole application exits, not only
        /// this screen.
        /// </summary>
        private void mnuExit_Click(object sender, EventArgs e) {
            this.pnlInput.Dispose();
            this.Dispose();
            Application.Exit();
        }

        private void mnuPrint_Click(object sender, EventArgs e) {
            this.imgPrint_Click(sender, e);
        }

        /// <summary>
        /// Runs whenever the soft input panel is shown or hidden. Failures are wrapped in a
        /// CustomException carrying the InputSip resource text, and no message is shown here.
        /// </summary>
        private void pnlInput_EnabledChanged(object sender, EventArgs e) {
            try {
                if (Constants.isWINCE) {
                    this.CallSIP();
                } else {
                    this.pResizeScrollBar();
                }
            } catch (Exception exception) {
                new CustomException("PPCApp.frmPrintDocument.inputPanel_EnabledChanged", exception.Message, exception.StackTrace, Config.gvardrResource["InputSip"].ToString());
            }
        }

        /// <summary>
        /// pnlMain is reset to 256x272 first, and then narrowed or widened by the vertical bar
        /// width of 16. With the input panel enabled, the vertical Maximum is (272-188)+17=101, so
        /// LargeChange becomes 102 and Maximum becomes 202, with width 240 and horizontal
        /// LargeChange 49. With it disabled, Maximum is 272-268=4, so LargeChange is 5 and Maximum
        /// is 8, with width 272 and horizontal LargeChange 81.
        /// </summary>
        private void pResizeScrollBar() {
            this.pnlMain.Width = 0x100;
            this.pnlMain.Height = 0x110;
            if (this.pnlInput.Enabled) {
                this.vScrollBar.Height = 0xbc;
                this.hScrollBar.Width = 0xdf;
                this.vScrollBar.Maximum = (this.pnlMain.Height - 0xbc) + 0x11;
                this.vScrollBar.Visible = true;
                this.hScrollBar.Visible = true;
                this.vScrollBar.BringToFront();
                this.hScrollBar.BringToFront();
                this.pnlMain.Width = this.pnlMain.Width - this.vScrollBar.Width;
            } else {
                this.vScrollBar.Visible = false;
                this.hScrollBar.Visible = false;
                this.vScrollBar.Height = 0x10c;
                this.vScrollBar.Maximum = this.pnlMain.Height - 0x10c;
                this.vScrollBar.SendToBack();
                this.hScrollBar.SendToBack();
                this.pnlMain.Width = this.pnlMain.Width + this.vScrollBar.Width;
            }
            this.vScrollBar.LargeChange = (this.vScrollBar.Maximum / 1) + 1;
            this.vScrollBar.Maximum = (this.vScrollBar.LargeChange * 2) - 2;
            this.hScrollBar.Maximum = 0x41;
            this.hScrollBar.LargeChange = this.pnlMain.Width - 0xbf;
            this.hScrollBar.Left = 0;
            this.hScrollBar.Top = 0xab;
            // Reapplies the current scroll offsets, so the panel position stays in step with both
            // bars after the resize.
            this.pnlMain.Top = -this.vScrollBar.Value;
            this.pnlMain.Left = -this.hScrollBar.Value;
        }

        /// <summary>
        /// The list is cleared and refilled in the fixed order contract amendment, damaged items,
        /// lost items, which the switch in imgPrint_Click depends on. The header label shows
        /// Config.gvarCustName.
        /// </summary>
        private void SetLabelValues() {
            base.Text = "Route Assistant Europe";
            this.mnuActions.Text = Config.gvardrResource["Actionsmnu"].ToString();
            this.mnuPrint.Text = Config.gvardrResource["Printmnu"].ToString();
            this.mnuAbout.Text = "About Route Assistant";
            this.mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString();
            this.mnuback.Text = Config.gvardrResource["Backmnu"].ToString();
            this.mnuExit.Text = Config.gvardrResource["exitmnu"].ToString();
            this.mnuApp.Text = Config.gvardrResource["Appmnu"].ToString();
            this.lblResPrintDocument.Text = Config.gvardrResource["lblResPrintDocument"].ToString();
            this.lblPrintCustomerName.Text = Config.gvarCustName;
            this.lstPrintDocument.Items.Clear();
            this.lstPrintDocument.Items.Add(Config.gvardrResource["lblContractAmmendment"].ToString());
            this.lstPrintDocument.Items.Add(Config.gvardrResource["lblDamagedItems"].ToString());
            this.lstPrintDocument.Items.Add(Config.gvardrResource["lblLostItems"].ToString());
        }

        private void SetTabIndex() {
            // Replaces the designer tab index 0 on the list, so focus moves list, Print, Back.
            this.lstPrintDocument.TabIndex = 1;
            this.imgPrint.TabIndex = 2;
            this.imgBack.TabIndex = 3;
        }

        private void vScrollBar_ValueChanged(object sender, EventArgs e) {
            this.pnlMain.Top = -this.vScrollBar.Value;
        }

        /// <summary>
        /// When the input panel is hidden, the form returns to the screen height. When it is shown,
        /// the form shrinks to the visible desktop height.
        /// </summary>
        private void CallSIP() {
            this.VisibleRect = this.pnlInput.VisibleDesktop;
            if (!this.pnlInput.Enabled) {
                base.Height = this.PanelOriginalHeight;
            } else {
                // The visible desktop already leaves out the input panel.
                base.Height = this.VisibleRect.Height;
            }
        }
    }
}
