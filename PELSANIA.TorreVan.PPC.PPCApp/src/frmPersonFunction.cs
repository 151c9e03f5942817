/*
 * Shows the contact persons and their functions for the current customer stop in a two-column
 * list. On load the form first sizes itself, then sets localized texts, then reads the route's
 * stops XML and lists each contact person's name and function. On Windows CE it fits its height
 * around the input panel; otherwise it moves the main panel with its own scroll bars. Input panel
 * enable changes rerun the same sizing path. The back button, the Back menu, Escape, or
 * Enter/Space on the focused back button all close the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using PELSANIA.TorreVan.PPC.Components;
using PELSANIA.TorreVan.PPC.DBModule;
using Microsoft.WindowsCE.Forms;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
	public class frmPersonFunction : System.Windows.Forms.Form
	{
		private ImageButton imgBack;
		private System.Windows.Forms.Panel pnlPersonFunction;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.Label lblStopAccount;
		private System.Windows.Forms.ListView lvwPersonFunction;
		private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
		private System.Windows.Forms.VScrollBar vScrollBar;
		private System.Windows.Forms.HScrollBar hScrollBar;
		private System.Windows.Forms.MenuItem mnuSep1;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.MainMenu mnuPersonFunction;
		private System.Windows.Forms.MenuItem mnuApp;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.MenuItem mnuSep2;
		private System.Windows.Forms.ColumnHeader colContactPerson;
		private System.Windows.Forms.ColumnHeader colFunction;
		private System.Windows.Forms.MenuItem mnuBack;
		/// <summary>
		/// Last visible desktop area read from the input panel by CallSIP.
		/// </summary>
		private Rectangle VisibleRect;
		/// <summary>
		/// Screen height captured in the constructor; CallSIP restores the form to it when the
		/// input panel is off.
		/// </summary>
		private int PanelOriginalHeight;

		#region Designer generated code
		private void InitializeComponent()
		{
			lblStopAccount = new System.Windows.Forms.Label();
			pnlPersonFunction = new System.Windows.Forms.Panel();
			pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
			pnlMain = new System.Windows.Forms.Panel();
			lvwPersonFunction = new System.Windows.Forms.ListView();
			colContactPerson = new System.Windows.Forms.ColumnHeader();
			colFunction = new System.Windows.Forms.ColumnHeader();
			vScrollBar = new System.Windows.Forms.VScrollBar();
			hScrollBar = new System.Windows.Forms.HScrollBar();
			mnuSep1 = new System.Windows.Forms.MenuItem();
			mnuPersonFunction = new System.Windows.Forms.MainMenu();
			mnuApp = new System.Windows.Forms.MenuItem();
			mnuBack = new System.Windows.Forms.MenuItem();
			mnuSep2 = new System.Windows.Forms.MenuItem();
			mnuExit = new System.Windows.Forms.MenuItem();
			mnuHelp = new System.Windows.Forms.MenuItem();
			mnuAbout = new System.Windows.Forms.MenuItem();
			pnlPersonFunction.SuspendLayout();
			pnlMain.SuspendLayout();
			SuspendLayout();
			// 
			// pnlMain
			// 
			pnlMain.Parent = this;
			vScrollBar.Parent = this;
			hScrollBar.Parent = this;

			// 
			// lblStopAccount
			// 
			lblStopAccount.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			lblStopAccount.ForeColor = System.Drawing.Color.White;
			lblStopAccount.Bounds = new System.Drawing.Rectangle(2, 3, 232, 17);
			lblStopAccount.Name = "lblStopAccount";
			lblStopAccount.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// pnlPersonFunction
			// 
			pnlPersonFunction.BackColor = System.Drawing.Color.Gray;
			lblStopAccount.Parent = pnlPersonFunction;
			pnlPersonFunction.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
			pnlPersonFunction.Name = "pnlPersonFunction";
			//
			//pnlInput
			//
			pnlInput.EnabledChanged += new System.EventHandler(this.inputPanel_EnabledChanged);
			// 
			// pnlMain
			// 
			pnlMain.BackColor = System.Drawing.Color.White;
			lvwPersonFunction.Parent = pnlMain;
			pnlPersonFunction.Parent = pnlMain;
			if(PELSANIA.TorreVan.PPC.Components.Constants.isWINCE)
				pnlMain.Bounds = new System.Drawing.Rectangle(0, 24, 240, 272);
			else
				pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 272);
			pnlMain.Name = "pnlMain";
			// 
			// lvwPersonFunction
			// 
			lvwPersonFunction.Columns.Add(colContactPerson);
			lvwPersonFunction.Columns.Add(colFunction);
			lvwPersonFunction.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			lvwPersonFunction.FullRowSelect = true;
			lvwPersonFunction.Bounds = new System.Drawing.Rectangle(0, 21, 240, 203);
			lvwPersonFunction.Name = "lvwPersonFunction";
			lvwPersonFunction.TabIndex = 0;
			lvwPersonFunction.TabStop = false;
			lvwPersonFunction.View = System.Windows.Forms.View.Details;
			// 
			// colContactPerson
			// 
			colContactPerson.Text = "ContactPerson";
			colContactPerson.Width = 110;
			// 
			// colFunction
			// 
			colFunction.Text = "Function";
			colFunction.Width = 125;

			// 
			// vScrollBar
			// 
			vScrollBar.Bounds = new Rectangle(224, 0, 16, 176);
			vScrollBar.Maximum = 91;
			vScrollBar.Name = "vScrollBar";
			vScrollBar.SmallChange = 5;
			vScrollBar.TabIndex = 1;
			vScrollBar.ValueChanged += new System.EventHandler(vScrollBar_ValueChanged);
			// 
			// hScrollBar
			// 
			hScrollBar.Bounds = new Rectangle(0, 248, 236, 17);
			hScrollBar.Maximum = 91;
			hScrollBar.Name = "hScrollBar";
			hScrollBar.SmallChange = 5;
			hScrollBar.TabIndex = 2;
			hScrollBar.Visible = false;
			hScrollBar.ValueChanged += new System.EventHandler(hScrollBar_ValueChanged);
			// 
			// mnuSep1
			// 
			mnuSep1.Text = "";
			// 
			// mnuPersonFunction
			// 
			mnuPersonFunction.MenuItems.Add(mnuApp);
			mnuPersonFunction.MenuItems.Add(mnuHelp);

			// 
			// mnuApp
			// 
			mnuApp.MenuItems.Add(mnuBack);
			mnuApp.MenuItems.Add(mnuSep2);
			mnuApp.MenuItems.Add(mnuExit);
			mnuApp.Text = "";
			// 
			// mnuBack
			// 
			mnuBack.Text = "";
			mnuBack.Click += new EventHandler(mnuBack_Click);
			// 
			// mnuSep2
			// 
			mnuSep2.Text = "-";
			// 
			// mnuExit
			// 
			mnuExit.Text = "";
			mnuExit.Click += new System.EventHandler(mnuExit_Click);
			// 
			// mnuHelp
			// 
			mnuHelp.MenuItems.Add(mnuAbout);
			mnuHelp.Text = "";
			// 
			// mnuAbout
			// 
			mnuAbout.Text = "";
			mnuAbout.Click += new System.EventHandler(mnuAbout_Click);
			// 
			// frmPersonFunction
			// 
			
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;

			if(PELSANIA.TorreVan.PPC.Components.Constants.isWINCE)
			{
				this.ClientSize = new System.Drawing.Size(240, 298);
				FormBorderStyle = FormBorderStyle.None;
				this.AutoScroll = true;
			}
			else
			{
				this.ClientSize = new System.Drawing.Size(240, 272);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
				this.AutoScroll = false;
			}


			ControlBox = false;
			KeyPreview = true;
			Menu = this.mnuPersonFunction;
			MinimizeBox = false;
			Name = "frmPersonFunction";
			Closing += new CancelEventHandler(frmPersonFunction_Closing);
			KeyPress += new KeyPressEventHandler(frmPersonFunction_KeyPress);
			Load += new EventHandler(frmPersonFunction_Load);
			pnlPersonFunction.ResumeLayout(false);
			pnlMain.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion


		private String[] fileNameWithPath = new String[1];
		private String[] fileName = new String[1];
		public frmPersonFunction()
		{
			InitializeComponent();

			pnlBottom = new Panel();
			// Starts at y 224, where the list view ends (21 + 203), and its 48 pixels reach the
			// main panel's 272-pixel height.
			pnlBottom.Bounds = new Rectangle(0,224,240,48);
			pnlBottom.BackColor = Color.FromArgb(204,204,204);
			pnlBottom.SendToBack();
			// The second SendToBack after parenting puts the strip behind the main panel's other
			// children.
			pnlBottom.Parent = pnlMain;
			pnlBottom.SendToBack();

			imgBack = new ImageButton();
			// The embedded resource name must match the assembly namespace and the images folder,
			// or the stream is null and the Bitmap constructor throws.
			imgBack.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
			imgBack.Bounds = new Rectangle(2,2,42,42);
			imgBack.Click += new EventHandler(imgBack_Click);
			imgBack.GotFocus += new EventHandler(imgBack_GotFocus);
			imgBack.LostFocus += new EventHandler(imgBack_LostFocus);
			imgBack.Parent = pnlBottom;

			PanelOriginalHeight = Screen.PrimaryScreen.Bounds.Height;

			SetTabIndex();
		}

		/// <summary>
		/// Restores the normal back image on focus loss, loading a fresh bitmap each time; a
		/// disabled button keeps its image.
		/// </summary>
		private void imgBack_LostFocus(object sender, EventArgs e)
		{
			if(imgBack.Enabled)
			{
				imgBack.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
				imgBack.Refresh();
			}
		}


		private void imgBack_GotFocus(object sender, EventArgs e)
		{
			if(imgBack.Enabled)
			{
				imgBack.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back_focus.gif"));
				imgBack.Refresh();
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			((System.ComponentModel.Component) this.pnlInput).Dispose();
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Sizing runs before filling; if FillPersonFunction fails it has already shown its error,
		/// and the column width adjustment is skipped.
		/// </summary>
		private void frmPersonFunction_Load(object sender, EventArgs e)
		{
			try
			{
				if(!Constants.isWINCE)
					pResizeScrollBar();
				else
					CallSIP();

				SetLabelValues();
				if(!FillPersonFunction())
					return;

				// With more than 12 rows the ContactPerson column narrows by 13 pixels, from 110
				// to 97.
				SetGridWidth(12,0);
			}
			catch(Exception ex)
			{
				new CustomException(string.Format("PPCApp.frmPersonFunction.frmPersonFunction_Load"),ex.Message,ex.StackTrace,string.Empty);
			}
		}
		

		private void frmPersonFunction_Closing(object sender, CancelEventArgs e)
		{
			((System.ComponentModel.Component) this.pnlInput).Dispose();
		}

		private void frmPersonFunction_KeyPress(object sender, KeyPressEventArgs e)
		{
			// KeyPreview lets the form see keys first: 27 is Escape, 13 Enter and 32 Space.
			if(e.KeyChar == (char) 27)
			{
				imgBack_Click(sender,e);
			}
			else
			{
				bool blnImgBackFocus= imgBack.Focused;
				if(e.KeyChar == (char) 13 || e.KeyChar == (char) 32)
				{
					if(blnImgBackFocus)
						imgBack_Click(sender,e);
				}

			}
		}

		private void imgBack_Click(object sender, EventArgs e)
		{
			//Close the form
			Close();
			((System.ComponentModel.Component) this.pnlInput).Dispose();
		}

		private void mnuExit_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}

		private void mnuBack_Click(object sender, EventArgs e)
		{
			imgBack_Click(sender, e);
		}

		private void mnuAbout_Click(object sender, EventArgs e)
		{
			
			// Disabling the input panel raises EnabledChanged when it was enabled, which resizes
			// the form before the modal About dialog opens.
			pnlInput.Enabled = false;

			frmAbout mybox = new frmAbout();
			mybox.ShowDialog();
		}
		
		private bool FillPersonFunction()
		{
			try
			{
				ListViewItem lvwItems;
				DataSet dsCustomers;
				XMLParser objXMLParser = new XMLParser();

				// Only the prefix goes through UIUtil.FileName; the route id and ".xml" are
				// appended after, e.g. route 7 gives a name ending in Stops_7.xml.
				String strFileName = UIUtil.FileName(@"ABSXML_EU\"+ "Stops_")+ Config.gvarROUTE_ID + ".xml";
      
				dsCustomers = objXMLParser.LoadXML(strFileName);

				// Picks the stop rows whose ID equals the current customer id, then walks the
				// Stop_ContactPersons and ContactPersons_ContactPerson relations down to each
				// contact person row.
				DataRow[] drCustomers = dsCustomers.Tables[0].Select("ID=" + Config.gvarCustID,"ID");

				foreach(DataRow customerdr in drCustomers)
				{
		
					DataRow[] contactPersonsdr = customerdr.GetChildRows("Stop_ContactPersons");

					foreach(DataRow contactPersondr in contactPersonsdr )
					{
						DataRow[]contactPersondrs = contactPersondr.GetChildRows("ContactPersons_ContactPerson");
						foreach(DataRow cpdr in contactPersondrs)
						{
							
							// Each contact person row becomes one list row, with Name in the first
							// column and Function as its subitem.
							lvwItems= new ListViewItem(cpdr["Name"].ToString());
							lvwItems.SubItems.Add(cpdr["Function"].ToString());
							lvwPersonFunction.Items.Add(lvwItems);
						}
					}
				}
				return true;

			}
			catch(Exception ex)
			{
				// Any failure while loading or reading the XML is logged and shown with the
				// localized error text, and false tells Load to stop.
				String apErr = Config.gvardrResource["vldErr"].ToString();
				new CustomException(string.Format("PPCApp.frmPersonFunction.FillPersonFunction"),ex.Message,ex.StackTrace,apErr);
				MessageBox.Show(apErr, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

				return false;
			}
		}

		private void SetLabelValues()
		{
			lblStopAccount.Text = Config.gvarCustName.ToString();
			mnuApp.Text = Config.gvardrResource["Appmnu"].ToString();
			mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString();
			// Unlike the other texts, the About caption is fixed rather than read from the
			// resource row.
			mnuAbout.Text = "About Route Assistant";
			mnuBack.Text = Config.gvardrResource["Backmnu"].ToString();
			mnuExit.Text = Config.gvardrResource["exitmnu"].ToString();
			colContactPerson.Text = Config.gvardrResource["colContactPerson"].ToString();
			colFunction.Text = Config.gvardrResource["colFunction"].ToString();
		}


		private void SetTabIndex()
		{
			// Overrides the designer's TabIndex of 0 so the list comes before the back button.
			lvwPersonFunction.TabIndex  = 1;
			imgBack.TabIndex = 2;			
		}


		private void SetGridWidth(int intDisplayCnt,int intColNo)
		{
			int intRecCnt = lvwPersonFunction.Items.Count;
			if(intRecCnt > intDisplayCnt)
			{
				lvwPersonFunction.Columns[intColNo].Width = lvwPersonFunction.Columns[intColNo].Width - 13;
				lvwPersonFunction.Refresh();
			}
		}


		/// <summary>
		/// Reruns the platform's sizing path whenever the input panel is shown or hidden; failures
		/// are logged with the InputSip resource text.
		/// </summary>
		private void inputPanel_EnabledChanged(object sender, EventArgs e)
		{
			try
			{
				if(Constants.isWINCE)
					CallSIP();
				else
					pResizeScrollBar();
			}
			catch(Exception ex)
			{
				new CustomException(string.Format("PPCApp.frmPersonFunction.inputPanel_EnabledChanged"),ex.Message,ex.StackTrace,Config.gvardrResource["InputSip"].ToString());
			}
		}


		private void pResizeScrollBar()
		{
			pnlMain.Width = 256;
			pnlMain.Height = 272;

			if(pnlInput.Enabled)
			{
				vScrollBar.Height = 188;				
				hScrollBar.Width = 223;
				// With the panel shown: Maximum 272 - 188 + 17 = 101, LargeChange becomes 102 and
				// Maximum 202, so the reachable value tops out at 202 - 102 + 1 = 101; the panel
				// width drops to 256 - 16 = 240.
				vScrollBar.Maximum = pnlMain.Height - 188 + 17;
				vScrollBar.Visible=true;
				hScrollBar.Visible=true;

				vScrollBar.BringToFront();
				hScrollBar.BringToFront();

				pnlMain.Width = pnlMain.Width - vScrollBar.Width;
			}
			else
			{
				vScrollBar.Visible=false;
				hScrollBar.Visible=false;
				vScrollBar.Height = 268;				
				// With the panel hidden: Maximum 4, then LargeChange 5 and Maximum 8, so the
				// reachable value tops out at 4; the width grows to 272.
				vScrollBar.Maximum = pnlMain.Height - 268;
				vScrollBar.SendToBack(); hScrollBar.SendToBack();
				pnlMain.Width = pnlMain.Width + vScrollBar.Width;
			}
		
			/////////////
			//vScrollBar
			/////////////

			vScrollBar.LargeChange = ((int)vScrollBar.Maximum / 1) + 1;
			vScrollBar.Maximum = (vScrollBar.LargeChange * 2) - 2;

			hScrollBar.Maximum = 65;
			// Gives a LargeChange of 240 - 191 = 49 with the input panel shown, or 272 - 191 = 81
			// with it hidden.
			hScrollBar.LargeChange = pnlMain.Width - 191;

			////////////
			//hScrollBar
			////////////
			hScrollBar.Left = 0;
			hScrollBar.Top = 171;

			// Reapplies the current scroll positions as negative offsets so the panel stays in
			// step with the bars after resizing.
			pnlMain.Top = -vScrollBar.Value;
			pnlMain.Left = -hScrollBar.Value;
		}


		/// <summary>
		/// Moving the bar down shifts the main panel up by the same number of pixels.
		/// </summary>
		private void vScrollBar_ValueChanged(object sender, EventArgs e)
		{
			pnlMain.Top = -vScrollBar.Value;
		}


		private void hScrollBar_ValueChanged(object sender, EventArgs e)
		{
			pnlMain.Left = -hScrollBar.Value;
		}
		private void CallSIP()
		{
			// The visible desktop already excludes the input panel, so its height is the room left
			// for the form.
			VisibleRect = pnlInput.VisibleDesktop;

			if( ! pnlInput.Enabled )
			{
				this.Height = PanelOriginalHeight;
				return;
			}

			// The visible desktop already leaves out the input panel.
			this.Height = VisibleRect.Height;

		}
	}
}
