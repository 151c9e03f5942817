/*
 * Shows one customer's stop details: the satisfaction survey and signature flags and the delivery
 * instructions, read from the route's stops XML, with image buttons to open business hours or go
 * back. The constructor builds the bottom button strip and enables business hours only if a
 * per-customer business hours XML exists. Load then fills the texts from Config.gvardrResource and
 * from the stop row whose ID matches Config.gvarCustID. When the input panel changes, WinCE
 * resizes the form height through CallSIP, and other platforms move pnlMain under scroll bars
 * through pResizeScrollBar; blnDialogForm suppresses this while the business hours dialog is open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection ;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using PELSANIA.TorreVan.PPC.Components ;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// Summary description for frmInfoScreen.
	/// </summary>
	public class frmInfoScreen : System.Windows.Forms.Form
	{
	
		#region variable declaration
		private string[] fileNameWithPath = new string[1];
		private string[] fileName= new string[1];

		private const string strInputY = "Y" ;
		private const string strInputN = "N" ;
		
		private const string strOutputY = "YES";
		private const string strOutputN = "NO";

		private ImageButton imgBusiness;
		private ImageButton imgBack;

		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.MainMenu mnuStartScreen;
		private System.Windows.Forms.MenuItem mnuApp;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuActions;
		private System.Windows.Forms.MenuItem mnuback;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.TextBox txtRemarks;
		private System.Windows.Forms.Label lblSignatureYes;
		private System.Windows.Forms.Label lblCustomerYes;
		private System.Windows.Forms.Label lblResCustomerSatSutvey;
		private System.Windows.Forms.Label lblresSignatureRequired;
		private System.Windows.Forms.MenuItem mnuBusinessHours;
		private System.Windows.Forms.Label lblResinstruction;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.VScrollBar vScrollBar;
		private System.Windows.Forms.HScrollBar hScrollBar;
		private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
		/// <summary>
		/// True only while the business hours dialog is shown modally, so pnlInput_EnabledChanged
		/// ignores input panel changes made during that time.
		/// </summary>
		private bool blnDialogForm;
		private bool blnIsFileExsits;
		private System.Windows.Forms.Label lblColon2;
		private System.Windows.Forms.Label lblColon1;
		private System.Windows.Forms.Panel pnlInfoScreen;
		private System.Windows.Forms.Label lblCustomerName;
		private System.Windows.Forms.MenuItem mnuSep1;
		/// <summary>
		/// Last input panel visible desktop read by CallSIP.
		/// </summary>
		private Rectangle VisibleRect;
		/// <summary>
		/// Primary screen height captured in the constructor, before any input panel resize, so
		/// CallSIP can restore the full height when the panel is hidden.
		/// </summary>
		private int PanelOriginalHeight;
		#endregion variable declaration

		/// <summary>
		/// Lays out controls with fixed pixel bounds for a 240-pixel-wide screen. On WinCE pnlMain
		/// starts at y=24 and the form is 298 high, borderless and auto-scrolling; otherwise
		/// pnlMain starts at 0 in a fixed 240x272 window. Menu texts left empty here are filled by
		/// SetLabelValues during Load.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlMain = new System.Windows.Forms.Panel();
			this.lblSignatureYes = new System.Windows.Forms.Label();
			this.lblCustomerYes = new System.Windows.Forms.Label();
			this.lblColon2 = new System.Windows.Forms.Label();
			this.lblColon1 = new System.Windows.Forms.Label();
			this.txtRemarks = new System.Windows.Forms.TextBox();
			this.lblResCustomerSatSutvey = new System.Windows.Forms.Label();
			this.lblResinstruction = new System.Windows.Forms.Label();
			this.lblresSignatureRequired = new System.Windows.Forms.Label();
			this.pnlInfoScreen = new System.Windows.Forms.Panel();
			this.lblCustomerName = new System.Windows.Forms.Label();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.mnuStartScreen = new System.Windows.Forms.MainMenu();
			this.mnuApp = new System.Windows.Forms.MenuItem();
			this.mnuback = new System.Windows.Forms.MenuItem();
			this.mnuSep1 = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuActions = new System.Windows.Forms.MenuItem();
			this.mnuBusinessHours = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.vScrollBar = new System.Windows.Forms.VScrollBar();
			this.hScrollBar = new System.Windows.Forms.HScrollBar();
			this.pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
			this.pnlMain.SuspendLayout();
			this.pnlInfoScreen.SuspendLayout();
			this.SuspendLayout();
			this.pnlMain.Parent = this;
			this.vScrollBar.Parent = this;
			this.hScrollBar.Parent = this;
			// 
			// pnlMain
			// 
			this.pnlMain.BackColor = System.Drawing.Color.White;
			if (Constants.isWINCE)
			{
				pnlMain.Bounds = new System.Drawing.Rectangle(0,24,240,272);
			}
			else
			{
				pnlMain.Bounds = new System.Drawing.Rectangle(0,0,240,272);
			}
			this.pnlMain.Name = "pnlMain";
			this.lblSignatureYes.Parent = this.pnlMain;
			this.lblCustomerYes.Parent = this.pnlMain;
			this.lblColon2.Parent = this.pnlMain;
			this.lblColon1.Parent = this.pnlMain;
			this.txtRemarks.Parent = this.pnlMain;
			this.lblResCustomerSatSutvey.Parent = this.pnlMain;
			this.lblResinstruction.Parent = this.pnlMain;
			this.lblresSignatureRequired.Parent = this.pnlMain;
			this.pnlInfoScreen.Parent = this.pnlMain;
			// 
			// lblSignatureYes
			// 
			this.lblSignatureYes.Bounds = new System.Drawing.Rectangle(195, 56, 39, 20);
			this.lblSignatureYes.Name = "lblSignatureYes";
			// 
			// lblCustomerYes
			// 
			this.lblCustomerYes.Bounds = new System.Drawing.Rectangle(195, 32, 40, 20);
			this.lblCustomerYes.Name = "lblCustomerYes";
			// 
			// lblColon2
			// 
			this.lblColon2.Bounds = new System.Drawing.Rectangle(184, 56, 8, 20);
			this.lblColon2.Name = "lblColon2";
			this.lblColon2.Text = ":";
			// 
			// lblColon1
			// 
			this.lblColon1.Bounds = new System.Drawing.Rectangle(184, 32, 8, 20);
			this.lblColon1.Name = "lblColon1";
			this.lblColon1.Text = ":";
			// 
			// txtRemarks
			// 
			this.txtRemarks.Bounds = new System.Drawing.Rectangle(0, 96, 240, 80);
			this.txtRemarks.Multiline = true;
			this.txtRemarks.Name = "txtRemarks";
			this.txtRemarks.ReadOnly = true;
			this.txtRemarks.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.txtRemarks.TabIndex = 0;
			this.txtRemarks.TabStop = false;
			// 
			// lblResCustomerSatSutvey
			// 
			this.lblResCustomerSatSutvey.Bounds = new System.Drawing.Rectangle(3, 32, 181, 20);
			this.lblResCustomerSatSutvey.Name = "lblResCustomerSatSutvey";
			// 
			// lblResinstruction
			// 
			this.lblResinstruction.Bounds = new System.Drawing.Rectangle(3, 74, 109, 20);
			this.lblResinstruction.Name = "lblResinstruction";
			// 
			// lblresSignatureRequired
			// 
			this.lblresSignatureRequired.Bounds = new System.Drawing.Rectangle(3, 54, 181, 20);
			this.lblresSignatureRequired.Name = "lblresSignatureRequired";
			// 
			// pnlInfoScreen
			// 
			this.pnlInfoScreen.BackColor = System.Drawing.Color.Gray;
			this.lblCustomerName.Parent = this.pnlInfoScreen;
			this.pnlInfoScreen.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
			this.pnlInfoScreen.Name = "pnlInfoScreen";
			// 
			// lblCustomerName
			// 
			this.lblCustomerName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblCustomerName.ForeColor = System.Drawing.Color.White;
			this.lblCustomerName.Bounds = new System.Drawing.Rectangle(2, 3,232 ,17 );
			this.lblCustomerName.Name = "lblCustomerName";
			this.lblCustomerName.Text = "<Customer Name>";
			this.lblCustomerName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// mnuAbout
			// 
			this.mnuAbout.Text = "";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// mnuStartScreen
			// 
			this.mnuStartScreen.MenuItems.Add( this.mnuApp);
			this.mnuStartScreen.MenuItems.Add( this.mnuActions);
			this.mnuStartScreen.MenuItems.Add( this.mnuHelp);
			// 
			// mnuApp
			// 
			this.mnuApp.MenuItems.Add( this.mnuback);
			this.mnuApp.MenuItems.Add( this.mnuSep1);
			this.mnuApp.MenuItems.Add( this.mnuExit);
			this.mnuApp.Text = "";
			// 
			// mnuback
			// 
			this.mnuback.Text = "";
			this.mnuback.Click += new System.EventHandler(this.mnuback_Click);
			// 
			// mnuSep1
			// 
			this.mnuSep1.Text = "-";
			// 
			// mnuExit
			// 
			this.mnuExit.Text = "";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuActions
			// 
			this.mnuActions.MenuItems.Add( this.mnuBusinessHours);
			this.mnuActions.Text = "";
			// 
			// mnuBusinessHours
			// 
			this.mnuBusinessHours.Text = "Business Hours";
			this.mnuBusinessHours.Click += new System.EventHandler(this.mnuBusinessHours_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.MenuItems.Add( this.mnuAbout);
			this.mnuHelp.Text = "";
			// 
			// vScrollBar
			// 
			this.vScrollBar.Bounds = new System.Drawing.Rectangle(224, 0, 16, 176);
			this.vScrollBar.Maximum = 91;
			this.vScrollBar.Name = "vScrollBar";
			this.vScrollBar.SmallChange = 5;
			this.vScrollBar.TabIndex = 1;
			this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
			// 
			// hScrollBar
			// 
			this.hScrollBar.Bounds = new System.Drawing.Rectangle(0, 249, 236, 17);
			this.hScrollBar.Maximum = 91;
			this.hScrollBar.Name = "hScrollBar";
			this.hScrollBar.SmallChange = 5;
			this.hScrollBar.TabIndex = 2;
			this.hScrollBar.Visible=false;
			this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
			// 
			// pnlInput
			// 
			this.pnlInput.EnabledChanged +=new EventHandler(pnlInput_EnabledChanged);
			
			// 
			// frmInfoScreen
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			if(Constants.isWINCE)
			{
				this.ClientSize = new System.Drawing.Size(240, 298);
				this.FormBorderStyle = FormBorderStyle.None;
				this.AutoScroll = true;
			}
			else
			{
				this.ClientSize = new System.Drawing.Size(240, 272);
				this.FormBorderStyle = FormBorderStyle.FixedSingle;
				this.AutoScroll = false;
			}
			
			this.ControlBox = false;
			this.KeyPreview = true;
			this.Menu = this.mnuStartScreen;
			this.MinimizeBox = false;
			this.Name = "frmInfoScreen";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmInfoScreen_Closing);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmInfoScreen_KeyPress);
			this.Load += new System.EventHandler(this.frmInfoScreen_Load);
			this.pnlMain.ResumeLayout(false);
			this.pnlInfoScreen.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#region Constructor
		/// <summary>
		/// Runs InitializeComponent first, because pnlMain and mnuBusinessHours must exist before
		/// the bottom strip and its buttons are attached to them.
		/// </summary>
		public frmInfoScreen()
		{
			InitializeComponent();
			
			this.pnlBottom = new Panel();
            pnlBottom.Bounds = new Rectangle(0, 224, 240, 55);
            pnlBottom.BackColor = Color.FromArgb(204, 204, 204);
            pnlBottom.SendToBack();
            pnlBottom.Parent = pnlMain;
            // The second SendToBack runs after the panel has joined pnlMain, so it orders the
            // strip behind pnlMain's other children.
            pnlBottom.SendToBack();


			#region imgBusiness
			// Inserts "_" plus the customer id before the extension, so customer 42 gives
			// ABSXML_EU\BussHours_42.xml, which UIUtil.FileName then resolves.
			string strFileNameWithPath = UIUtil.FileName(@"ABSXML_EU\BussHours.xml".Replace (".xml","_"+Config.gvarCustID+".xml"));  
			if (File.Exists(strFileNameWithPath))
			{
				blnIsFileExsits = true;
			}
			else
			{
				blnIsFileExsits = false;
			}

			// Both branches create the same button at the same bounds with the same handlers. They
			// differ only in the image and in whether the button and the menu item are enabled.
			if (blnIsFileExsits == true)
			{
				imgBusiness = new ImageButton();
				imgBusiness.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.BusinessHours.gif"));
				imgBusiness.Bounds = new Rectangle(2, 2, 42, 42);
				imgBusiness.Click+= new System.EventHandler(this.imgBusiness_Click);
				imgBusiness.GotFocus +=new EventHandler(imgBusiness_GotFocus);
				imgBusiness.LostFocus +=new EventHandler(imgBusiness_LostFocus);
				imgBusiness.Parent = this.pnlBottom;
				imgBusiness.Enabled = true;
				mnuBusinessHours.Enabled =true;
			}
			else
			{
				imgBusiness = new ImageButton();
				imgBusiness.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.BusinessHours_Disable.gif"));
				imgBusiness.Bounds = new Rectangle(2, 2, 42, 42);
				imgBusiness.Click+= new System.EventHandler(this.imgBusiness_Click);
				imgBusiness.GotFocus +=new EventHandler(imgBusiness_GotFocus);
				imgBusiness.LostFocus +=new EventHandler(imgBusiness_LostFocus);
				imgBusiness.Parent = this.pnlBottom;
				imgBusiness.Enabled = false;
				mnuBusinessHours.Enabled =false;
			}
			#endregion imgBusiness

			#region imgBack
			imgBack = new ImageButton();
			imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
			imgBack.Bounds = new Rectangle(47, 2, 42, 42);
			imgBack.Click+= new System.EventHandler(this.imgBack_Click);
			imgBack.GotFocus +=new EventHandler(imgBack_GotFocus);
			imgBack.LostFocus +=new EventHandler(imgBack_LostFocus);
			imgBack.Parent = this.pnlBottom;
			#endregion imgBack
			
			PanelOriginalHeight =Screen.PrimaryScreen.Bounds.Height;

			// Runs last because it sets tab indexes on both image buttons created above.
			SetTabIndex();
		}
		#endregion Constructor

		#region imgBack_LostFocus
		/// <summary>
		/// Restores the normal image when focus leaves. The enabled check keeps the disabled
		/// business image from being swapped out.
		/// </summary>
		private void imgBack_LostFocus(object sender, EventArgs e)
		{
			if (imgBack.Enabled)
			{
				imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
				this.imgBack.Refresh();
			}
		}
		#endregion imgBack_LostFocus
		
		#region imgBack_GotFocus
		/// <summary>
		/// Shows the focus image while the back button has focus.
		/// </summary>
		private void imgBack_GotFocus(object sender, EventArgs e)
		{
			if (imgBack.Enabled)
			{
				imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back_focus.gif"));
				this.imgBack.Refresh();
			}
		}
		#endregion imgBack_GotFocus

		#region imgBusiness_LostFocus
		private void imgBusiness_LostFocus(object sender, EventArgs e)
		{
			if (imgBusiness.Enabled)
			{
				imgBusiness.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.BusinessHours.gif"));
				this.imgBusiness.Refresh();
			}
		}
		#endregion imgBusiness_LostFocus

		#region imgBusiness_GotFocus
		private void imgBusiness_GotFocus(object sender, EventArgs e)
		{
			if (imgBusiness.Enabled)
			{
				imgBusiness.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.BusinessHours_focus.gif"));
				this.imgBusiness.Refresh();
			}
		}
		#endregion imgBusiness_GotFocus

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			this.pnlInput.Dispose();
			base.Dispose(disposing);
		}
		#endregion Dispose

		#region imgBack_Click
		/// <summary>
		/// Closing the form also raises Closing, which disposes the input panel.
		/// </summary>
		private void imgBack_Click(object sender, System.EventArgs e)
		{
			this.Close();
			this.pnlInput.Dispose();
		}
		#endregion imgBack_Click
		
		#region imgBusiness_Click
		/// <summary>
		/// The flag is set around the modal ShowDialog so input panel changes made inside the
		/// dialog do not resize this form. After it returns, the layout is applied once for the
		/// panel's current state.
		/// </summary>
		private void imgBusiness_Click(object sender, System.EventArgs e)
		{
			blnDialogForm=true;
			Form fBusinessHour = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.BusinessHours);
			fBusinessHour.ShowDialog();
			blnDialogForm=false;
			if(!Constants.isWINCE)
			{
				pResizeScrollBar();
			}
			else
			{
				CallSIP();
			}
			
		}
		#endregion imgBusiness_Click
		#region MenuClick

		#region mnuExit_Click
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}
		#endregion mnuExit_Click

		#region mnuBusinessHours_Click
		private void mnuBusinessHours_Click(object sender, System.EventArgs e)
		{
			imgBusiness_Click(sender,e);
		}
		#endregion mnuBusinessHours_Click

		#region mnuback_Click
		private void mnuback_Click(object sender, System.EventArgs e)
		{
			imgBack_Click(sender,e);
		}
		#endregion mnuback_Click

		#region mnuAbout_Click
		/// <summary>
		/// Hiding the input panel before the modal about box raises EnabledChanged if the panel was
		/// shown. Because blnDialogForm is false here, that event relays out this form.
		/// </summary>
		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			pnlInput.Enabled =false;
			frmAbout fAbout = new frmAbout();
			fAbout.ShowDialog();
		}
		#endregion mnuAbout_Click
		#endregion
		
		#region frmInfoScreen_Load
		/// <summary>
		/// Applies the input panel layout before the data is read, so it runs even if reading
		/// fails.
		/// </summary>
		private void frmInfoScreen_Load(object sender, System.EventArgs e)
		{
			XMLParser XMLP = new XMLParser();
			System.Data.DataTable dtRoutes;
			if(!Constants.isWINCE)
			{
				pResizeScrollBar();  
			}
			else
			{
				CallSIP();
			}
			string strFileName=string.Empty;
			string strRemarks;
			int intRemarksLines;
			string strMenuErr;
			string strErrmsg;
			try
			{
				SetLabelValues();
				// Stops are stored per route: route 7 gives a file ending in Stops_7.xml.
				strFileName = UIUtil.FileName(@"ABSXML_EU\Stops_") + Config.gvarROUTE_ID + ".xml";
				dtRoutes = XMLP.LoadXML(UIUtil.FileName(strFileName), "Stop");
				if (dtRoutes != null)
				{
					// The customer id is quoted inside a DataTable.Select filter. Each matching
					// row overwrites the same controls, so with duplicate IDs the last row wins;
					// with no match the designer defaults stay.
					foreach(System.Data.DataRow dr in dtRoutes.Select("ID='" + Config.gvarCustID + "'"))
					{
					lblCustomerYes.Text =	Do_Format(dr["SatisfacSurvey"].ToString());
					lblSignatureYes.Text = Do_Format(dr["SignatureReq"].ToString());
					strRemarks = dr["DeliveryInstr"].ToString();
					strRemarks = UIUtil.ReplaceNewLineChars(strRemarks);
					intRemarksLines = FindOccurancesInfoRemarks(strRemarks,"\r\n");

					// A vertical scroll bar appears when the remarks exceed 190 characters or
					// contain 5 or more CRLF breaks. For example, 120 characters with 4 breaks
					// shows plain text, while 6 breaks adds the scroll bar.
					if (strRemarks.Length <= 190)
					{
						if (intRemarksLines < 5)
						{
							txtRemarks.Text = strRemarks;
						}
						else
						{
							txtRemarks.ScrollBars = ScrollBars.Vertical;
							txtRemarks.Text = strRemarks;
						}
					}
					else
					{
						txtRemarks.ScrollBars = ScrollBars.Vertical;
						txtRemarks.Text = strRemarks;
					}
				}
				}
				else
				{
					// Only the button's Enabled flag changes here; its image and the menu item
					// keep the state set by the constructor.
					this.imgBusiness.Enabled =false;
					strMenuErr=Config.gvardrResource["vldFileNotExists"].ToString();
					MessageBox.Show(strMenuErr, Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK, MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1); 
				}

				// Focus lands on the business button when it is usable, so Enter or space opens
				// business hours; otherwise it lands on back.
				if (imgBusiness.Enabled)
				{
					imgBusiness.Focus();
				}
				else
				{
					imgBack.Focus();
				}
			}
				
			catch (Exception ex)
			{
				// Any failure while filling labels or reading the stop data is wrapped in a
				// CustomException and shown with the generic resource message.
				strErrmsg = Config.gvardrResource["vldErr"].ToString();
				CustomException CustEx = new CustomException("PPCApp.frmInfoScreen.frmInfoScreen_Load",ex.Message,ex.StackTrace,strErrmsg);
				MessageBox.Show(strErrmsg, Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK, MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1); 
			}
			
		}

		/// <summary>
		/// Counts matches by searching again from one past each hit. For "a\r\nb\r\nc" the result
		/// is 2. An empty string or text with no match returns 1, so zero and one occurrence give
		/// the same result.
		/// </summary>
		private int FindOccurancesInfoRemarks(string strTxt,string strChr)
		{
			int intCount=0;
			int intPos=0;
			while (intPos <strTxt.Length)
			{
				intPos = strTxt.IndexOf(strChr,intPos);
				if (intPos>-1)
				{intCount=intCount+1;
				intPos=intPos+1;
				}
				else
				{
					break;
				}
			}
			if (intCount == 0)
			{
				intCount =intCount+1;
			}
			return intCount;			
		}
		#endregion frmInfoScreen_Load

		#region DisableControls
		/// <summary>
		/// Switches business hours to its disabled image and disables both the button and the
		/// matching menu item.
		/// </summary>
		private void DisableControls()
		{
            
			this.imgBusiness.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.BusinessHours_Disable.gif"));
			imgBusiness.Enabled =false;
            imgBusiness.Refresh();
			mnuBusinessHours.Enabled =false;

		}
		#endregion DisableControls

		#region frmInfoScreen_Closing
		/// <summary>
		/// Disposes the input panel whenever the form closes, whether from back, Esc or the menu.
		/// </summary>
		private void frmInfoScreen_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.pnlInput.Dispose();
		}
		#endregion frmInfoScreen_Closing

		#region frmInfoScreen_KeyPress
		private void frmInfoScreen_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Character 27 is Esc and 13 is Enter. Enter and space activate whichever image button
			// has focus; other keys do nothing.
			if (e.KeyChar == 27) //Esc
			{
				this.imgBack_Click(sender, e);
			}
			else if (e.KeyChar == 13 || e.KeyChar == ' ')
			{
				if (this.imgBusiness.Focused)
				{
					this.imgBusiness_Click(sender, e);
				}
				else if (this.imgBack.Focused)
				{
					this.imgBack_Click(sender, e);
				}
			}
		}
		#endregion frmInfoScreen_KeyPress

		#region Format values
		/// <summary>
		/// Only an exact, case-sensitive "Y" maps to the resource's yes text. Anything else,
		/// including "y", "YES" or empty, gives the no text. If the resource lookup throws, the
		/// error is wrapped and an empty string is returned.
		/// </summary>
		private string Do_Format(string strTxt)
		{
			
			try
			{
				if ( strTxt == strInputY )
					return Config.gvardrResource["strOutputY"].ToString();
				else
					return Config.gvardrResource["strOutputN"].ToString();
			}
			catch(Exception ex)
			{
				CustomException CustEx = new CustomException("PPCApp.Do_Format.frmInfoScreen",ex.Message,ex.StackTrace,string.Empty);
				return string.Empty;
			}
		}
		#endregion Format values

		#region SetLabelValues
		/// <summary>
		/// Called inside Load's try block, so a missing resource key falls through to Load's error
		/// message.
		/// </summary>
		private void SetLabelValues()
		{
			this.lblResCustomerSatSutvey.Text = Config.gvardrResource["lblResCustomerSatSutvey"].ToString();
			this.lblResinstruction.Text = Config.gvardrResource["lblResinstruction"].ToString() + " : ";
			this.lblresSignatureRequired.Text = Config.gvardrResource["lblresSignatureRequired"].ToString();
			this.Text = "Route Assistant Europe" ;
			this.mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString();
			this.mnuActions.Text = Config.gvardrResource["Actionsmnu"].ToString();
			this.mnuback.Text = Config.gvardrResource["Backmnu"].ToString();
			this.mnuApp.Text = Config.gvardrResource["Appmnu"].ToString();
			this.mnuExit.Text = Config.gvardrResource["exitmnu"].ToString();
			this.mnuAbout.Text = "About Route Assistant";
			this.mnuBusinessHours.Text = Config.gvardrResource["BusinessHoursmnu"].ToString();
			lblCustomerName.Text = Config.gvarCustName;
		}
		#endregion SetLabelValues
		#region  pnlInput_EnabledChanged
		/// <summary>
		/// Returns early while the business hours dialog is open; imgBusiness_Click reapplies the
		/// layout after it closes.
		/// </summary>
		private void pnlInput_EnabledChanged(object sender,EventArgs e)
		{
			if(blnDialogForm ==true)
			{
				return;
			}
			try
			{
				if(Constants.isWINCE)
				{
					CallSIP();
				}
				else
				{
					pResizeScrollBar();
				}
			}
			catch(Exception ex)
			{
				CustomException CustEx = new CustomException("PPCApp.frmInfoScreen.pnlInput_EnabledChanged",ex.Message,ex.StackTrace,Config.gvardrResource["InputSip"].ToString());
			}
		}
		#endregion pnlInput_EnabledChanged
		#region pResizeScrollBar
		/// <summary>
		/// With the input panel shown, pnlMain is 256x272 and the vertical bar is 188 high. Maximum
		/// becomes 272-188+17=101, LargeChange 102, then Maximum 202. pnlMain narrows by the bar's
		/// width (16) to 240, and the horizontal LargeChange becomes 240-191=49. With the panel
		/// hidden, Maximum becomes 4, LargeChange 5, then Maximum 8, pnlMain widens to 272, and the
		/// horizontal LargeChange becomes 81.
		/// </summary>
		private void pResizeScrollBar()
		{
			this.pnlMain.Width = 256;
			this.pnlMain.Height =272;
			if(this.pnlInput.Enabled ==true)
			{
				this.vScrollBar.Height = 188;
				this.hScrollBar.Width  = 223;
				this.vScrollBar.Maximum = this.pnlMain.Height  - 188 + 17;
				this.vScrollBar.Visible = true;
				this.hScrollBar.Visible = true;
				this.vScrollBar.BringToFront();
				this.hScrollBar.BringToFront();
				this.pnlMain.Width = this.pnlMain.Width - this.vScrollBar.Width ;
			}
			else
			{
				this.vScrollBar.Visible = false ;
				this.hScrollBar.Visible = false;
				this.vScrollBar.Height = 268;
				this.vScrollBar.Maximum = this.pnlMain.Height - 268 ;
				this.vScrollBar.SendToBack();
				this.hScrollBar.SendToBack();
				this.pnlMain.Width = this.pnlMain.Width + this.vScrollBar.Width ;
                
			}
			this.vScrollBar.LargeChange      = (this.vScrollBar.Maximum / 1 ) + 1;
			this.vScrollBar.Maximum          =   (this.vScrollBar.LargeChange * 2) - 2;
			this.hScrollBar.Maximum          = 65;
			this.hScrollBar.LargeChange      = ((this.pnlMain.Width - 191)) ;
			this.hScrollBar.Left = 0 ;
			this.hScrollBar.Top  = 171;
			// Realigns pnlMain with the current scroll values after the ranges change.
			this.pnlMain.Top = -this.vScrollBar.Value ;
			this.pnlMain.Left = -this.hScrollBar.Value ;
		}
		#endregion pResizeScrollBar
		#region vScrollBar_ValueChanged
		/// <summary>
		/// Moves the content opposite to the scroll value: a value of 30 puts pnlMain's top at -30.
		/// </summary>
		private void vScrollBar_ValueChanged(object sender, EventArgs e)
		{
			this.pnlMain.Top = -this.vScrollBar.Value ;
		}
		#endregion vScrollBar_ValueChanged
		#region hScrollBar_ValueChanged
		private void hScrollBar_ValueChanged(object sender, EventArgs e)
		{
            this.pnlMain.Left = -this.hScrollBar.Value;
		}
		#endregion hScrollBar_ValueChanged

		#region SetTabIndex
		/// <summary>
		/// Business hours comes before back in tab order.
		/// </summary>
		private void SetTabIndex()
		{
			this.imgBusiness.TabIndex = 1;
			this.imgBack.TabIndex = 2;

		}
		#endregion SetTabIndex

		#region CallSIP
		/// <summary>
		/// Shrinks the form to the height of the desktop area left visible by the input panel, and
		/// restores the saved screen height when the panel is hidden.
		/// </summary>
		private void CallSIP()
		{
			VisibleRect = this.pnlInput.VisibleDesktop;
			if (this.pnlInput.Enabled == false)
			{
				this.Height = PanelOriginalHeight;
			}
			else
			{
				// The visible desktop already leaves out the input panel.
				this.Height = VisibleRect.Height;
			}
		}
		#endregion CallSIP

	}
}
