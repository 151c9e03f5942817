/*
 * Collects one contact note for the current stop and saves it. A note has a status, a category, an
 * optional person, free-text remarks and, optionally, a voice recording. The constructor builds
 * the bottom button row from the VoiceRecord setting and from whether the speed-words template
 * exists. Load then fills the combos, and TextChanged and a finished recording keep the OK button
 * and the change flag in step. OK goes through SaveData, which validates the note and then writes
 * a call file, links the call to the stop and adds a transaction; Cancel and Back delete or keep
 * the .wav and then close or open another screen, driven by shared flags on Config. On devices the
 * form height follows the input panel; elsewhere two scroll bars move the main panel.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using PELSANIA.TorreVan.PPC.Components;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// Summary description for frmContactManager.
	/// </summary>
	public class frmContactManager : System.Windows.Forms.Form
	{
		private ImageButton	imgOk;
		private ImageButton	imgCancel;
		private ImageButton	imgVoiceRecording;
		private ImageButton	imgSpeedWords;
		private MenuItem mnuAbout;
		private MainMenu mnuStartScreen;
		private MenuItem mnuApp;
		private MenuItem mnuExit;
		private MenuItem mnuActions;
		private MenuItem mnuHelp;
		private Panel pnlMain;
		private Label lblResStatus;
		private Label lblresCategory;
		private ComboBox cmbStatus;
		private ComboBox cmbCategory;
		private TextBox txtRemarks;
		private Label lblResPerson;
		private MenuItem mnuOK;
		private MenuItem mnuCancel;
		private MenuItem mnuVoiceRecording;
		private MenuItem mnuSpeedWords;
		/// <summary>
		/// Full path of the current .wav; it is rebuilt from strRecordCallName before each
		/// existence check or delete.
		/// </summary>
		private string strRecordFileName = string.Empty;
		/// <summary>
		/// Call name fixed when a recording starts; it stays empty until then, and WriteCallFile
		/// reuses it after a recording so the saved call and the .wav share one name.
		/// </summary>
		private string strRecordCallName = string.Empty;
		/// <summary>
		/// VoiceRecord value from Config.xml; only "Y" creates the voice button and its menu item,
		/// and every later use of imgVoiceRecording is gated on the same "Y" test.
		/// </summary>
		private string strVoiceEnable = string.Empty;
		/// <summary>
		/// Placeholder shown in the remarks box; it is stripped out before the text is measured,
		/// validated or written, so it never reaches a saved note.
		/// </summary>
		private string strRemarks = "<Enter Text Here>";
		/// <summary>
		/// True once the remarks hold non-blank text or a recording exists; Back asks whether to
		/// save only when this is set.
		/// </summary>
		private bool blnChangeMade;
		/// <summary>
		/// Set only when a recording left its .wav on disk; it keeps OK enabled on blank remarks
		/// and makes SaveData fill in the notes.
		/// </summary>
		private bool blnVoiceRecorded;
		/// <summary>
		/// After the constructor this means the speed-words button was actually created, so each
		/// guard on this flag also protects against a null imgSpeedWords.
		/// </summary>
		private bool blnSpeedWordFileExists;
		private string[] fileNameWithPath = new String[4];
		private string[] fileName = new String[4];
		private HScrollBar hScrollBar;
		private VScrollBar vScrollBar;
		#region 320 Resolution Changes

		private InputPanel pnlInput;
		private Rectangle VisibleRect; //Rectangle for visible desktop area
		/// <summary>
		/// Taken from the primary screen height in the constructor; CallSIP restores the form to it
		/// when the input panel is disabled.
		/// </summary>
		private int PanelOriginalHeight;  //panel original height 
		private ComboBox cmbPersons;
		private Panel pnlContact;
		private Label lblStopAccount;
		private Panel pnlBottom;
		private MenuItem mnuSep1;
		private MenuItem mnuBack;
		#endregion		
		
		public frmContactManager()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			#region 320 Resolution Changes
			
			//panel for bottom buttons 
			pnlBottom= new Panel();
			// The bottom strip lives inside pnlMain at y 224, 48 pixels tall, so on desktop builds
			// it scrolls together with the fields.
			pnlBottom.Bounds =new Rectangle(0,224,240,48);
			pnlBottom.BackColor =Color.FromArgb(204,204,204);
			pnlBottom.SendToBack();
			pnlBottom.Parent= pnlMain;
			// The second SendToBack runs after the parent is set, so the strip ends up behind
			// pnlMain's other children rather than only in its old z-order.
			pnlBottom.SendToBack();
			
			// Buttons are 42 by 42 with left edges every 45 pixels (1, 46, 91, 136); OK starts
			// with the disabled image and Load disables it as well.
			imgOk = new ImageButton();  
			imgOk.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_disable.gif"));
			imgOk.Bounds =new Rectangle(1,2,42,42);
			imgOk.Click += new System.EventHandler(this.imgOk_Click);
			imgOk.GotFocus +=new EventHandler(this.imgOk_GotFocus);
			imgOk.LostFocus +=new EventHandler(this.imgOk_LostFocus);
			imgOk.Parent =pnlBottom;
			
			imgCancel = new ImageButton();  
			imgCancel.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Cancel.gif"));
			imgCancel.Bounds =new Rectangle(46,2,42,42);
			imgCancel.Click += new System.EventHandler(this.imgCancel_Click);
			imgCancel.GotFocus +=new EventHandler(this.imgCancel_GotFocus);
			imgCancel.LostFocus +=new EventHandler(this.imgCancel_LostFocus);
			imgCancel.Parent =pnlBottom;
			
			//Check if the SpeedWords file	exists
			string strSpeedWordsFileName=UIUtil.ApplicationFileName("Templates\\SpeedWords.xml"); 
			if(!File.Exists(strSpeedWordsFileName))
				blnSpeedWordFileExists = false;
			else
				blnSpeedWordFileExists = true;
			// Any failure while reading the config or creating the optional buttons is handed to
			// CustomException, and the form is still built, just without those buttons.
			try
			{
				//Check if Voice Record is set to Yes
				XMLParser objXMLParser = new XMLParser();
				string configXMLFile=UIUtil.FileName("ABSXML_EU\\Config.xml");
			
				strVoiceEnable = objXMLParser.ReadXML(configXMLFile,  "Config" , "VoiceRecord");
			
				// An empty VoiceRecord value creates neither optional button, even when
				// SpeedWords.xml exists.
				if(!strVoiceEnable.Equals(string.Empty))
				{
					if (strVoiceEnable.Equals("Y"))
					{
						
						imgVoiceRecording = new ImageButton();  
						imgVoiceRecording.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.voicerecording.gif"));
						// With voice recording on, the voice button takes the third slot (x 91),
						// which pushes speed words to the fourth slot (x 136).
						imgVoiceRecording.Bounds =new Rectangle(91,2,42,42);
						imgVoiceRecording.Click += new System.EventHandler(this.imgVoiceRecording_Click);
						imgVoiceRecording.GotFocus +=new EventHandler(this.imgVoiceRecording_GotFocus);
						imgVoiceRecording.LostFocus +=new EventHandler(this.imgVoiceRecording_LostFocus);
						imgVoiceRecording.Parent =pnlBottom;
						// InitializeComponent creates this menu item but never attaches it; it
						// joins the Actions menu only here, next to its button.
						this.mnuActions.MenuItems.Add(this.mnuVoiceRecording);
						this.mnuVoiceRecording.Text="";
						this.mnuVoiceRecording.Click += new System.EventHandler(this.mnuVoiceRecording_Click);
						this.mnuVoiceRecording.Text = Config.gvardrResource["VoiceRecordingmnu"].ToString();
						//This will add the Speed words image onto the Bottom Panel only if the SpeedWords.xml file exists
						//Voice Recording was set to Yes
						if(blnSpeedWordFileExists)
						{
							imgSpeedWords = new ImageButton();  
							imgSpeedWords.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords.gif"));
							imgSpeedWords.Bounds =new Rectangle(136,2,42,42);
							imgSpeedWords.Click += new System.EventHandler(this.imgSpeedWords_Click);
							imgSpeedWords.GotFocus +=new EventHandler(this.imgSpeedWords_GotFocus);
							imgSpeedWords.LostFocus +=new EventHandler(this.imgSpeedWords_LostFocus);
							imgSpeedWords.Parent =pnlBottom;
							this.mnuActions.MenuItems.Add(this.mnuSpeedWords);
							this.mnuSpeedWords.Text="";
							this.mnuSpeedWords.Click += new System.EventHandler(this.mnuSpeedWords_Click);
							this.mnuSpeedWords.Text = Config.gvardrResource["SpeedWordsmnu"].ToString();
						}
					}
					//This will add the Speed words image onto the Botton Panel only if the SpeedWords.xml file exists
					//And Voice Recording was set to "No"
					else
					{
						//This will add the Speed words image onto the Botton Panel only if the SpeedWords.xml file exists
						if(blnSpeedWordFileExists)
						{
							imgSpeedWords = new ImageButton();  
							imgSpeedWords.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords.gif"));
							// Without voice recording, speed words moves up into the third slot at
							// x 91.
							imgSpeedWords.Bounds =new Rectangle(91,2,42,42);
							imgSpeedWords.Click += new System.EventHandler(this.imgSpeedWords_Click);
							imgSpeedWords.GotFocus +=new EventHandler(this.imgSpeedWords_GotFocus);
							imgSpeedWords.LostFocus +=new EventHandler(this.imgSpeedWords_LostFocus);
							imgSpeedWords.Parent =pnlBottom;
							this.mnuActions.MenuItems.Add(this.mnuSpeedWords);
							this.mnuSpeedWords.Text="";
							this.mnuSpeedWords.Click += new System.EventHandler(this.mnuSpeedWords_Click);
							this.mnuSpeedWords.Text = Config.gvardrResource["SpeedWordsmnu"].ToString();
						}
					}
				}
			}
			catch (Exception exp)
			{
				CustomException custException = new CustomException("PPCApp.frmContactManager.frmContactManager()",exp.Message,exp.StackTrace);
			}
			// If the speed-words button was never created (empty setting or an exception above),
			// the flag is cleared so no later guard dereferences a null button.
			if(imgSpeedWords == null)
				blnSpeedWordFileExists = false;
			this.PanelOriginalHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
			// SetTabIndex reads the optional buttons, so it has to run after they are created.
			SetTabIndex();
			#endregion	
		}
		protected override void Dispose( bool disposing )
		{
			// The input panel is disposed before the base form; the Closing handler disposes it as
			// well.
			this.pnlInput.Dispose();
			base.Dispose( disposing );
		}
		/// <summary>
		/// Builds the fixed layout. Rows sit at y 30, 54 and 78 with the remarks box at 102, which
		/// is capped at 500 characters to match the speed-words limit. On Windows CE, pnlMain is
		/// shifted down 24 pixels, the client area is 298 tall, there is no border and AutoScroll
		/// is on. KeyPreview lets the form's KeyPress see Escape, Enter and Space before the
		/// focused control does. Menu texts stay empty until SetLabelValues, and the tab indices
		/// set here are replaced later by SetTabIndex.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlMain = new System.Windows.Forms.Panel();
			this.txtRemarks = new System.Windows.Forms.TextBox();
			this.cmbPersons = new System.Windows.Forms.ComboBox();
			this.cmbCategory = new System.Windows.Forms.ComboBox();
			this.cmbStatus = new System.Windows.Forms.ComboBox();
			this.lblResStatus = new System.Windows.Forms.Label();
			this.lblResPerson = new System.Windows.Forms.Label();
			this.pnlContact = new System.Windows.Forms.Panel();
			this.lblStopAccount = new System.Windows.Forms.Label();
			this.lblresCategory = new System.Windows.Forms.Label();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.mnuStartScreen = new System.Windows.Forms.MainMenu();
			this.mnuApp = new System.Windows.Forms.MenuItem();
			this.mnuBack = new System.Windows.Forms.MenuItem();
			this.mnuSep1 = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuActions = new System.Windows.Forms.MenuItem();
			this.mnuOK = new System.Windows.Forms.MenuItem();
			this.mnuCancel = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuVoiceRecording = new System.Windows.Forms.MenuItem();
			this.mnuSpeedWords = new System.Windows.Forms.MenuItem();
			this.hScrollBar = new System.Windows.Forms.HScrollBar();
			this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
            this.pnlMain.SuspendLayout();
            this.pnlContact.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Parent = this;
            // 
            // vScrollBar
            // 
            this.vScrollBar.Parent = this;
            // 
            // hScrollBar
            // 
            this.hScrollBar.Parent = this;
            // 
            // txtRemarks
            // 
            this.txtRemarks.Parent = this.pnlMain;
            // 
            // cmbPersons
            // 
            this.cmbPersons.Parent = this.pnlMain;
			// 
			// cmbCategory
			// 
			this.cmbCategory.Parent = this.pnlMain;
			// 
			// cmbStatus
			// 
			this.cmbStatus.Parent = this.pnlMain;
			// 
			// lblResStatus
			// 
			this.lblResStatus.Parent = this.pnlMain;
			// 
			// lblResPerson
			// 
			this.lblResPerson.Parent = this.pnlMain;
			// 
			// pnlContact
			// 
			this.pnlContact.Parent = this.pnlMain;
			// 
			// lblresCategory
			// 
			this.lblresCategory.Parent = this.pnlMain;
			// 
			// pnlMain
			// 
			this.pnlMain.BackColor = System.Drawing.Color.White;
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
			// txtRemarks
			// 
			this.txtRemarks.Bounds = new System.Drawing.Rectangle(3, 102, 233, 117);
			this.txtRemarks.MaxLength = 500;
			this.txtRemarks.Multiline = true;
			this.txtRemarks.Name = "txtRemarks";
			this.txtRemarks.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtRemarks.TabIndex = 0;
			this.txtRemarks.Text = "<Enter Text Here>";
			this.txtRemarks.BackColor=System.Drawing.Color.White;
			this.txtRemarks.LostFocus += new System.EventHandler(this.txtRemarks_LostFocus);
			this.txtRemarks.GotFocus += new System.EventHandler(this.txtRemarks_GotFocus);
			this.txtRemarks.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRemarks_KeyPress);
			this.txtRemarks.TextChanged += new System.EventHandler(this.txtRemarks_TextChanged);
			// 			
			// cmbPersons
			// 
			this.cmbPersons.Bounds = new System.Drawing.Rectangle(64, 78, 172, 22);
			this.cmbPersons.Name = "cmbPersons";
			this.cmbPersons.TabIndex = 1;
			// 
			// cmbCategory
			// 
			this.cmbCategory.Bounds = new System.Drawing.Rectangle(64, 54, 172, 22);
			this.cmbCategory.Name = "cmbCategory";
			this.cmbCategory.TabIndex = 2;
			// 
			// cmbStatus
			// 
			this.cmbStatus.Bounds = new System.Drawing.Rectangle(64, 30, 172, 22);
			this.cmbStatus.Name = "cmbStatus";
			this.cmbStatus.TabIndex = 3;
			// 
			// lblResStatus
			// 
			this.lblResStatus.Bounds = new System.Drawing.Rectangle(3, 31, 58, 20);
			this.lblResStatus.Name = "lblResStatus";
			this.lblResStatus.Text = "Status";
			// 
			// lblResPerson
			// 
			this.lblResPerson.Bounds = new System.Drawing.Rectangle(3, 79, 59, 20);
			this.lblResPerson.Name = "lblResPerson";
			this.lblResPerson.Text = "Person";
			// 
			// pnlContact
			// 
			this.pnlContact.BackColor = System.Drawing.Color.Gray;
			this.lblStopAccount.Parent = this.pnlContact;
			this.pnlContact.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
			this.pnlContact.Name = "pnlContact";
			// 
			// lblStopAccount
			// 
			this.lblStopAccount.Bounds = new System.Drawing.Rectangle(2, 3, 232, 17);
			this.lblStopAccount.BackColor = System.Drawing.Color.Gray;
			this.lblStopAccount.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblStopAccount.ForeColor = System.Drawing.Color.White;
			this.lblStopAccount.Name = "lblStopAccount";
			this.lblStopAccount.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblresCategory
			// 
			this.lblresCategory.Bounds = new System.Drawing.Rectangle(3, 55, 61, 20);
			this.lblresCategory.Name = "lblresCategory";
			this.lblresCategory.Text = "Category";
			
			// 
			// mnuAbout
			// 
			this.mnuAbout.Text = "";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// mnuStartScreen
			// 
			this.mnuStartScreen.MenuItems.Add(this.mnuApp);
			this.mnuStartScreen.MenuItems.Add(this.mnuActions);
			this.mnuStartScreen.MenuItems.Add(this.mnuHelp);
			// 
			// mnuApp
			// 
			this.mnuApp.MenuItems.Add(this.mnuBack);
			this.mnuApp.MenuItems.Add(this.mnuSep1);
			this.mnuApp.MenuItems.Add(this.mnuExit);
			this.mnuApp.Text = "";
			// 
			// mnuBack
			// 
			this.mnuBack.Text = "Back";
			this.mnuBack.Click += new System.EventHandler(this.mnuback_Click);
			// 
			// mnuSep1
			// 
			this.mnuSep1.Text = "-";
			// 
			// mnuExit
			// 
			this.mnuExit.Text = "Exit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuActions
			// 
			this.mnuActions.MenuItems.Add(this.mnuOK);
			this.mnuActions.MenuItems.Add(this.mnuCancel);
			this.mnuActions.Text = "";
			// 
			// mnuOK
			// 
			this.mnuOK.Text = "";
			this.mnuOK.Click += new System.EventHandler(this.mnuOk_Click);
			// 
			// mnuCancel
			// 
			this.mnuCancel.Text = "";
			this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.MenuItems.Add(this.mnuAbout);
			this.mnuHelp.Text = "";
			// 
			// mnuVoiceRecording
			// 
			this.mnuVoiceRecording.Text = "";
			// 
			// mnuSpeedWords
			// 
			this.mnuSpeedWords.Text = "";
			// 
			// hScrollBar
			// 
			this.hScrollBar.Bounds = new System.Drawing.Rectangle(0, 249, 236, 17);
			this.hScrollBar.Maximum = 91;
			this.hScrollBar.Name = "hScrollBar";
			this.hScrollBar.SmallChange = 5;
			this.hScrollBar.TabIndex = 2;
			this.hScrollBar.Visible = false;
			this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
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
			// pnlInput
			// 
			this.pnlInput.EnabledChanged += new System.EventHandler(this.pnlInput_EnabledChanged);
			// 
			// frmContactManager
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
			this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.KeyPreview = true;
			this.Menu = this.mnuStartScreen;
			this.MinimizeBox = false;
			this.Name = "frmContactManager";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmContactManager_Closing);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmContactManager_KeyPress);
			this.Load += new System.EventHandler(this.frmContactManager_Load);
			this.pnlMain.ResumeLayout(false);
			this.pnlContact.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	
		#region Event Functions
		/// <summary>
		/// Saves the note and then leaves the form; the Save menu item and Enter or Space on the
		/// focused OK button also come here.
		/// </summary>
		private void imgOk_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// On a failed validation or write, the form stays open with the user's input
				// intact; the finally block still resets the cursor.
				bool blnRetVal = SaveData();
				if (!blnRetVal)
				{
					return;
				}
				// Tells the next screen that it was reached from this form.
				Config.blnOpenFromContactManager = true;
				//if called from Stop Screen
				if(!Config.blnOpenContactManagerOrNot)
				{
					Config.blnOpenContactManagerOrNot = false;
					Config.blnOpenasDialogContactManager = false;
					// The edit screen is opened modeless, and this form is then disposed and
					// closed, so control passes to the new screen.
					Form frmContactManagerEdit =  UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.ContactInformationEdit);
					frmContactManagerEdit.Show();
					Cursor.Current = Cursors.Default;
					//Dispose the current Form
					this.Dispose(); 
					this.Close();
				}
				else
				{
					Cursor.Current = Cursors.Default;
					// Set so the screen that opened this form knows a note was saved before it
					// closes.
					Config.blnOpenContactManagerOrNot = true;
					this.Close();
				}
			}
			catch (Exception exp)
			{
				Cursor.Current = Cursors.Default;
				CustomException custException = new CustomException("PPCApp.frmContactManager.imgOk_Click",exp.Message,exp.StackTrace);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
		private void imgCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// Cleared on every cancel, whichever path is taken below.
				Config.blnOpenContactManagerOrNot = false;
				//Delete the recorded file if user cancels the manager
				//if voice recording has been assigned and if the value is 'Y'
				if(!strVoiceEnable.Equals(string.Empty) && strVoiceEnable.Equals("Y"))
				{
					// The .wav named when the voice recording was started is deleted.
					strRecordFileName = UIUtil.FileName("ABSXML_EU\\Work\\Call_" + strRecordCallName +".wav");
					// strRecordCallName is empty until a recording starts, and in that case the
					// path ends in Call_.wav.
					if(File.Exists(strRecordFileName))
						File.Delete(strRecordFileName);
				}

				//If In ContactInformationEdit frm we select new Call New Contact,
				//The Form will be opened in another form using Dialogform
				//in that case we have to close the current form and the ContactInformation edit opened with Dialog......
				//But we have to close the form thru Dispose() so here we ae closing the form/....
				if(Config.blnOpenasDialogContactManager)
				{
					// Same hand-off as a successful OK on the dialog path, but without saving
					// anything.
					Config.blnOpenFromContactManager=true;
					Config.blnOpenasDialogContactManager=false;
					Form frmContactTmpEdit =  UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.ContactInformationEdit);
					frmContactTmpEdit.Show();
					Cursor.Current = Cursors.Default;
					//Dispose the current Form
					this.Dispose();
					this.Close();
				}
				else
				{
					Cursor.Current = Cursors.Default;
					this.Close();
				}
			}
			catch (Exception exp)
			{
				Cursor.Current = Cursors.Default;
				CustomException custException = new CustomException("PPCApp.frmContactManager.imgCancel_Click",exp.Message,exp.StackTrace);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
		private void imgSpeedWords_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Remembers whether the on-screen keyboard was up so it can be hidden while the
				// list dialog shows and restored afterwards.
				bool blnInputPanelStatus = pnlInput.Enabled;
				//Close the input panel if it is opened
				if (blnInputPanelStatus)
				{
					pnlInput.Enabled = false;
				}

				//Get the selected string and replace '<Enter text here>'
				string strSelectedText = this.txtRemarks.SelectedText.Replace(strRemarks,"");
				Form frmSpeedWordsList =  UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.SpeedWordsList);
				// After the dialog closes, Config.gvarSpeedWords is read as the chosen text; Load
				// clears it when the form opens.
				frmSpeedWordsList.ShowDialog();
				//Open the input panel if it is opened
				if (blnInputPanelStatus)
				{
					pnlInput.Enabled = true;
				}

				//Write to the Remarks only if the selection of String is made
				//If no selection is made,the gvarSpeedWords = String.Empty
				if(!Config.gvarSpeedWords.Equals(string.Empty))
				{
					int cursorPosition =0;
					// Caret position is taken after the dialog, while the text still holds
					// whatever was there before the placeholder is removed.
					cursorPosition =this.txtRemarks.SelectionStart;;
				
					//Get the length of the selected string
					int strLength = strSelectedText.Length;
					//Remove the '<Enter text here>' because it will not be counted in the cursorPosition
					txtRemarks.Text = txtRemarks.Text.Replace(strRemarks,"");
				
				
					//Append only up to the maximum Length (500)
					string temp = txtRemarks.Text.Substring(0,cursorPosition)+ txtRemarks.Text.Substring(cursorPosition+strLength);
					// Example: with 495 characters left after the selection is cut and a
					// 10-character choice, the total is 505, so the choice is cut to its first 5
					// characters to stay within 500.
					int totalLength = temp.Length + Config.gvarSpeedWords.Length;
					if(totalLength > 500)
					{
						Config.gvarSpeedWords = Config.gvarSpeedWords.Substring(0,500-temp.Length);
					}

					//Remove the selected text if one to one replacement occurs
					if(strSelectedText.Length > 0 && txtRemarks.Text.Length > 0)
					{
						// Example: in "Hello world" with "world" selected, cursorPosition is 6 and
						// strLength is 5, so the text becomes "Hello " before the insert.
						txtRemarks.Text = txtRemarks.Text.Substring(0,cursorPosition) + txtRemarks.Text.Substring(cursorPosition+strLength);
					}
				
					//Insert the selected text at the cursor position
					txtRemarks.Text = txtRemarks.Text.Insert(cursorPosition,Config.gvarSpeedWords);
					txtRemarks.Text = txtRemarks.Text.Trim();
					// Continuing the example with "call back", the text becomes "Hello call back"
					// and the caret goes to 6 + 9 = 15, just after the inserted words.
					this.txtRemarks.SelectionStart = cursorPosition + Config.gvarSpeedWords.Length;
				}
				//Set the focus to the Textbox
				txtRemarks.Focus();
			}
			catch (Exception exp)
			{
				CustomException custException = new CustomException("PPCApp.frmContactManager.imgSpeedWords_Click",exp.Message,exp.StackTrace);
			}
		}
		private void imgVoiceRecording_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Each click asks GetCallFileName for a fresh name and keeps it, so Cancel, Back
				// and Save all refer to this latest recording.
				strRecordCallName = GetCallFileName();
				strRecordFileName = UIUtil.FileName("ABSXML_EU\\Work\\Call_" + strRecordCallName + ".wav");
				if(!strRecordFileName.Equals(string.Empty))
				{		
					VoiceRecorder voiceRecordFrm = new VoiceRecorder(strRecordFileName);
					//Use the Show()function, instead of ShowDialog() to indicate that the dll is COM compatible.
					voiceRecordFrm.Show();
					// Show returns when the recorder closes; a short pause follows before the
					// input panel and OK state are touched, as in the calls screen.
					System.Threading.Thread.Sleep(500);
					//Disable and Enable the Input panel if it is opened before opening the dll
					if (this.txtRemarks.Focused  && Constants.OnScreenKeyBoard)
					{
						// The keyboard comes back only if the remarks box still has focus and the
						// on-screen keyboard setting is on.
						pnlInput.Enabled = true;
						System.Threading.Thread.Sleep(500);
						UIUtil.SIPShowHide(true);
						
					}
									
					// A recording counts only if the recorder left the .wav on disk; only then do
					// OK, the recorded flag and the change flag get set.
					if(File.Exists(this.strRecordFileName))
					{
						this.imgOk.Enabled = true;
						this.imgOk.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok.gif"));
						this.mnuOK.Enabled = true;
						this.blnVoiceRecorded = true;
						this.blnChangeMade = true;
					}

					// Focus goes to OK if it is enabled, otherwise to Cancel; the matching
					// GotFocus handler is also called directly so the focused image is drawn.
					if(imgOk.Enabled && imgOk.Focus())
					{
						imgOk_GotFocus(sender,e);
					}
					else if(imgCancel.Enabled && imgCancel.Focus())
					{
						imgCancel_GotFocus(sender,e);
					}
				}
				this.imgOk.Refresh();
			}
			catch (Exception exp)
			{
				CustomException custException = new CustomException("PPCApp.frmContactManager.imgVoiceRecording_Click",exp.Message,exp.StackTrace);
			}
		}
		/// <summary>
		/// Shared by the Back menu item and the Escape key; it may save or discard before leaving.
		/// </summary>
		private void imgBack_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// With no pending change, the form closes with no prompt and no file cleanup.
				if(this.blnChangeMade)
				{
					//Display a message that changes have been made, whether to save or not
					string strMessage = Config.gvardrResource["vldContactSave"].ToString();
					DialogResult result = MessageBox.Show(strMessage,Config.gvardrResource["messageBoxTitleConfirm"].ToString(),MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
					if(result == DialogResult.Yes)
					{
						// Yes with a failed save keeps the form open; note that a successful save
						// here does not open the edit screen the way OK does.
						if(!SaveData())
						{
							Cursor.Current = Cursors.Default;
							return;
						}
					}
					else
					{
						//If NO re-set the Count Value to zero
						//Check for voice recording
						if(!strVoiceEnable.Equals(string.Empty) && strVoiceEnable.Equals("Y"))
						{
							// No discards the recording only if one was made in this session,
							// using the name fixed when recording started.
							if(blnVoiceRecorded)
							{
								strRecordFileName = UIUtil.FileName("ABSXML_EU\\Work\\Call_" + strRecordCallName +".wav");
								if(File.Exists(strRecordFileName))
									File.Delete(strRecordFileName);
							}
						}
					}
				}
				// On the dialog path the stop screen is reopened modeless before this form is
				// disposed and closed.
				if(Config.blnOpenasDialogContactManager)
				{
					Form StopScreen =  UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopScreen);
					StopScreen.Show();
					Cursor.Current = Cursors.Default;
					//Dispose the current Form
					this.Dispose(); 
					this.Close();
				}
				else
				{
					Cursor.Current = Cursors.Default;
					//close the form
					this.Close();
				}
			}
			catch (Exception exp)
			{
				Cursor.Current = Cursors.Default;
				CustomException custException = new CustomException("PPCApp.frmContactManager.imgBack_Click",exp.Message,exp.StackTrace);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			// Ends the whole application, not just this form, with no save prompt.
			Application.Exit();
		}
		/// <summary>
		/// The menu handlers here forward to the button handlers, so both routes share one
		/// implementation.
		/// </summary>
		private void mnuOk_Click(object sender, System.EventArgs e)
		{
			this.imgOk_Click(sender,e);
		}
		private void mnuback_Click(object sender, System.EventArgs e)
		{
			this.imgBack_Click(sender,e);
		}
		private void mnuCancel_Click(object sender, System.EventArgs e)
		{
			this.imgCancel_Click(sender,e);
		}
		private void mnuVoiceRecording_Click(object sender, System.EventArgs e)
		{
			this.imgVoiceRecording_Click(sender,e);
		}
		private void mnuSpeedWords_Click(object sender, System.EventArgs e)
		{
			this.imgSpeedWords_Click(sender,e);
		}
		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			try
			{
#region 320 Resolution Changes
				//Disable the Input panel if it is opened since InputPanel will appear on top of the about image
				pnlInput.Enabled = false; ;

#endregion
				// The input panel is turned off first because it would cover the About dialog;
				// after the dialog closes it is turned back on only if the remarks box has focus
				// and the on-screen keyboard setting is on.
				frmAbout about=new frmAbout();
				about.ShowDialog();
#region 320 Resolution Changes
				//Disable and Enable the Input panel if it is opened since InputPanel will appear on top of the about image
				if (this.txtRemarks.Focused  && Constants.OnScreenKeyBoard)
				{
					pnlInput.Enabled = true;

				}
#endregion
			}
			catch (Exception exp)
			{
				CustomException custException = new CustomException("PPCApp.frmContactManager.mnuAbout_Click",exp.Message,exp.StackTrace);
			}
		}

		/// <summary>
		/// The focus handlers swap between the normal and focused images only while a button is
		/// enabled, so a disabled button keeps its disabled image.
		/// </summary>
		private void imgOk_LostFocus(object sender, System.EventArgs e)
		{
			if(this.imgOk.Enabled)
			{
				this.imgOk.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok.gif"));
				imgOk.Refresh();
			}		
		}
		private void imgOk_GotFocus(object sender, System.EventArgs e)
		{
			if(this.imgOk.Enabled)
			{
				this.imgOk.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_Focus.gif"));
				imgOk.Refresh();
			}
		}
		private void imgCancel_LostFocus(object sender, System.EventArgs e)
		{
			if(this.imgCancel.Enabled)
			{
				this.imgCancel.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Cancel.gif"));
				imgCancel.Refresh();
			}	
		}
		private void imgCancel_GotFocus(object sender, System.EventArgs e)
		{
			if(this.imgCancel.Enabled)
			{
				this.imgCancel.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Cancel_focus.gif"));
				imgCancel.Refresh();
			}	
		}
		private void imgVoiceRecording_GotFocus(object sender, System.EventArgs e)
		{
			if(this.imgVoiceRecording.Enabled)
			{
				this.imgVoiceRecording.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.voicerecording_focus.gif"));
				imgVoiceRecording.Refresh();
			}
		}
		private void imgVoiceRecording_LostFocus(object sender, System.EventArgs e)
		{
			if(this.imgVoiceRecording.Enabled)
			{
				this.imgVoiceRecording.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.voicerecording.gif"));
				imgVoiceRecording.Refresh();
			}
		}
		private void imgSpeedWords_LostFocus(object sender, System.EventArgs e)
		{
			if(this.imgSpeedWords.Enabled)
			{
				this.imgSpeedWords.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords.gif"));
				imgSpeedWords.Refresh();
			}
		}
		private void imgSpeedWords_GotFocus(object sender, System.EventArgs e)
		{
			if(this.imgSpeedWords.Enabled)
			{
				this.imgSpeedWords.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_focus.gif"));
				imgSpeedWords.Refresh();
			}
		}
		private void frmContactManager_Load(object sender, System.EventArgs e)
		{
			try
			{
#region [320 Resolution changes]
				// Desktop builds lay out the scroll bars, while devices size the form to the area
				// the input panel leaves visible.
				if (!Constants.isWINCE)
				{
					pResizeScrollBar();
				}
				else
				{
					CallSIP();	
				}
#endregion
				//Set Labels
				SetLabelValues();
				XMLParser objXMLParser = new XMLParser();
				//Check if Voice Record is set to Yes
				string configXMLFile=UIUtil.FileName("ABSXML_EU\\Config.xml");
				// VoiceRecord is read again here, and the constructor's button setup depends on
				// the same value.
				strVoiceEnable = objXMLParser.ReadXML(configXMLFile,  "Config" , "VoiceRecord");
				if(!strVoiceEnable.Equals(string.Empty) && strVoiceEnable.Equals("Y"))
				{
					// The voice button exists whenever the setting is "Y", but it is enabled only
					// when the recorder library file is present.
					string strTemp1 = Constants.VoiceRecording_DLLFILE;
					if(File.Exists(strTemp1)) 
					{  
						this.imgVoiceRecording.Image= new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.voicerecording.gif"));
						this.imgVoiceRecording.Enabled = true;
						this.mnuVoiceRecording.Enabled = true;
					}
					else
					{
						this.imgVoiceRecording.Image= new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.voicerecording_disable.gif"));
						this.imgVoiceRecording.Enabled = false;
						this.mnuVoiceRecording.Enabled = false;
					}

				}
				// Clears any speed-word choice left over from an earlier use of the list dialog.
				Config.gvarSpeedWords = string.Empty;
				//Set Combos
				if(!FillCategoryCombo())
				{
					// An early return skips FillStatus and the OK reset below; the exception paths
					// in the fill methods have already disabled the controls.
					return;
				}
				if(!FillPersonCombo())
				{
					return;
				}

				FillStatus();
				//Set Ok to disable
				this.imgOk.Enabled = false;
				this.imgOk.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_disable.gif"));
				this.mnuOK.Enabled = false;
				imgOk.Refresh();
				//Send the Focus to the Txt Control
				txtRemarks.Focus();
			}
			catch (Exception exp)
			{
				CustomException custException = new CustomException("PPCApp.frmContactManager.frmContactManager_Load",exp.Message,exp.StackTrace);
			}
		}
		private void frmContactManager_Closing(object sender, CancelEventArgs e)
		{
			// Releases the input panel when the form closes.
			this.pnlInput.Dispose();
		}
		private void txtRemarks_GotFocus(object sender, System.EventArgs e)
		{	
			// For an editable box, focus enables speed words, selects the placeholder if it is
			// still shown so typing replaces it, and raises the on-screen keyboard when that
			// setting is on; a read-only box disables speed words instead.
			if(!this.txtRemarks.ReadOnly)
			{			
				if(blnSpeedWordFileExists)
				{
					imgSpeedWords.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords.gif"));
					imgSpeedWords.Enabled =true;
					mnuSpeedWords.Enabled = true;
					imgSpeedWords.Refresh();
				}
				//Remove the default text
				if(this.txtRemarks.Text ==strRemarks)
					txtRemarks.SelectAll();

				if(Constants.OnScreenKeyBoard)
				{
					UIUtil.SIPShowHide(true);
				}
			}
			else
			{
				if(blnSpeedWordFileExists)
				{
					imgSpeedWords.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_disable.gif"));
					imgSpeedWords.Enabled =false;
					mnuSpeedWords.Enabled = false;
					imgSpeedWords.Refresh();
				}
			}
		}
		private void txtRemarks_LostFocus(object sender, System.EventArgs e)
		{	
			// Speed words work only while the remarks box has focus, so losing focus disables them
			// and hides the on-screen keyboard.
			if(!this.txtRemarks.ReadOnly)
			{			
				if(blnSpeedWordFileExists)
				{
					imgSpeedWords.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_disable.gif"));
					imgSpeedWords.Enabled =false;
					mnuSpeedWords.Enabled = false;
					imgSpeedWords.Refresh();
				}
				if(Constants.OnScreenKeyBoard)
				{
					UIUtil.SIPShowHide(false);
				}
			}
		}
		/// <summary>
		/// Enter and paste are swallowed, so the remarks can't gain line breaks from Enter.
		/// </summary>
		private void txtRemarks_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r' || e.KeyChar == (char)22)// (char)22 = PASTE
			{
				e.Handled = true; 
			}
		}
		private void txtRemarks_TextChanged(object sender, System.EventArgs e)
		{
			//Enable/Disable the OK Image according as the changes is made on the remarks
			if(((this.txtRemarks.Text).Trim()).Equals(string.Empty) && !blnVoiceRecorded)
			{	
				// Blank remarks (after trimming) with no recording disable OK and clear the change
				// flag. The placeholder itself counts as non-blank, and ChkValid later rejects it.
				this.imgOk.Enabled = false;
				this.imgOk.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_disable.gif"));
				this.mnuOK.Enabled = false;
				this.blnChangeMade = false;	
			}
			else
			{
				this.imgOk.Enabled = true;
				this.imgOk.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok.gif"));
				this.mnuOK.Enabled = true;
				this.blnChangeMade = true;	
			}
			imgOk.Refresh();
		}
		private void frmContactManager_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			//If ESC then go back
			if (e.KeyChar == (int)Keys.Escape)
			{
				// Escape behaves like Back, including the save prompt when changes exist.
				imgBack_Click(sender, e);
				return;
			}
			bool bImgOk = imgOk.Focused;
			bool bImgVoiceRecord = false;
			bool bImgSpeedWord = false;
			// The voice button is read only when the setting is "Y", because only then was it
			// created.
			if(!strVoiceEnable.Equals(string.Empty) && strVoiceEnable.Equals("Y"))
			{
			    bImgVoiceRecord = imgVoiceRecording.Focused;
			}
			// Speed words are read only when their button exists, which this flag guarantees after
			// the constructor.
			if(blnSpeedWordFileExists)
			{
				bImgSpeedWord = imgSpeedWords.Focused;
			}
			bool bImgCancel =imgCancel.Focused;
			// Enter or Space clicks whichever image button has focus; when the focus is on another
			// control, the key is left alone here.
			if ((e.KeyChar =='\r' || e.KeyChar == (int)Keys.Space))
			{
				if (bImgOk)
				{
					imgOk_Click(sender, e); 
					return;
				}
				if (bImgVoiceRecord)
				{
					imgVoiceRecording_Click(sender, e);
					return;
				}
				if (bImgSpeedWord)
				{
					imgSpeedWords_Click(sender, e);
					return;
				}
				if(bImgCancel)
				{
					imgCancel_Click(sender, e);
					return;
				}
			}
		}
		#endregion

		#region General Support Functions
		/// <summary>
		/// Fills label and menu texts from the resource table; a missing key throws, and the rest
		/// of the texts then stay as they were.
		/// </summary>
		private void SetLabelValues()
		{
			try
			{
				this.lblResPerson.Text = Config.gvardrResource["lblResPerson"].ToString ();
				this.lblResStatus.Text= Config.gvardrResource["lblResStatus"].ToString ();
				this.lblresCategory.Text= Config.gvardrResource["lblresCategory"].ToString ();
				// The form title is fixed text and does not come from the resource table.
				this.Text = "Route Assistant Europe";
				//Help
				mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString ();
				//Back
				mnuBack.Text = Config.gvardrResource["Backmnu"].ToString ();
				//Actions
				mnuActions.Text = Config.gvardrResource["Actionsmnu"].ToString ();
				//Exit
				mnuExit.Text = Config.gvardrResource["exitmnu"].ToString ();
				//Apps
				mnuApp.Text = Config.gvardrResource["Appmnu"].ToString ();
				//About
				mnuAbout.Text = "About Route Assistant";
				//Save
				mnuOK.Text = Config.gvardrResource["Savemnu"].ToString ();
				//Cancel
				mnuCancel.Text = Config.gvardrResource["Cancelmnu"].ToString ();
				//record
				lblStopAccount.Text=Config.gvarCustName.ToString();
			}
			catch (Exception exp)
			{
				CustomException custException = new CustomException("PPCApp.frmContactManager.SetLabelValues",exp.Message,exp.StackTrace);
			}
		}
		/// <summary>
		/// Resets the form to a fresh note: first status, first category, first person (the blank
		/// row) and the placeholder text.
		/// </summary>
		private void FillStatus()
		{
			try
			{
				//Default is New
				this.cmbStatus.Items.Clear();
				// The order added here defines the saved status code, because the writers store
				// SelectedIndex + 1: New 1, Needs follow-up 2, In progress 3, Closed 4.
				this.cmbStatus.Items.Add(Config.gvardrResource["ContactNew"].ToString ());
				this.cmbStatus.Items.Add(Config.gvardrResource["ContactNeedsFollowUp"].ToString ());
				this.cmbStatus.Items.Add(Config.gvardrResource["ContactInProgress"].ToString ());
				this.cmbStatus.Items.Add(Config.gvardrResource["ContactClosed"].ToString ());
				this.cmbStatus.SelectedIndex =0;
				// Category and person selections are set only when their lists are non-empty,
				// since SelectedIndex 0 is out of range on an empty combo.
				if(this.cmbCategory.Items.Count > 0)
				{
					this.cmbCategory.SelectedIndex = 0;
				}
				if(this.cmbPersons.Items.Count > 0)
				{
					this.cmbPersons.SelectedIndex = 0;
				}
				this.txtRemarks.Text = strRemarks;
			}
			catch (Exception exp)
			{
				CustomException custException = new CustomException("PPCApp.frmContactManager.FillStatus",exp.Message,exp.StackTrace);
			}
		}
		private bool FillCategoryCombo()
		{
			string strErrMessage = string.Empty;
#region [320 Resolution changes]
			// Scroll bars are laid out again before the data loads on desktop builds.
			if (!Constants.isWINCE)
			{
				pResizeScrollBar();
			}
#endregion
			
			XMLParser objXMLParser = new XMLParser();
			DataTable dtbl;

			try
			{
				string strCategoryFile=UIUtil.FileName("ABSXML_EU\\ContactCategory.xml");
				// A null table means the category file could not be loaded; that path shows a
				// message but does not disable the controls.
				dtbl = objXMLParser.LoadXML(strCategoryFile, "ContactCategory");
				if (dtbl != null)
				{
					this.cmbCategory.DataSource = dtbl;
					// A missing Description or Code column makes Columns[...] return null, and the
					// NullReferenceException handler below catches it.
					this.cmbCategory.DisplayMember = dtbl.Columns["Description"].ColumnName;
					this.cmbCategory.ValueMember = dtbl.Columns["Code"].ColumnName;
				}
				else
				{
					strErrMessage = Config.gvardrResource["vldFileNotExists"].ToString();
					MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitle"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);
					return false;
				}
				return true;
			}
			catch (IndexOutOfRangeException ex)
			{
				// Each typed failure names ContactCategory.xml in the message, disables the inputs
				// and buttons, and returns false so Load stops.
				strErrMessage = Config.gvardrResource["ArgumentException"].ToString() + "ContactCategory.xml";
				CustomException custException = new CustomException("PPCApp.frmContactManager.FillCategoryCombo",ex.Message,ex.StackTrace,strErrMessage);
				DisableControls();
				MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				return false;
			}
			catch (FormatException ex)
			{
				strErrMessage = Config.gvardrResource["ArgumentException"].ToString() + "ContactCategory.xml";
				CustomException custException = new CustomException("PPCApp.frmContactManager.FillCategoryCombo",ex.Message,ex.StackTrace,strErrMessage);
				DisableControls();
				MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				return false;
			}
			catch (XmlException ex)
			{
				strErrMessage = Config.gvardrResource["ArgumentException"].ToString() + "ContactCategory.xml";
				CustomException custException = new CustomException("PPCApp.frmContactManager.FillCategoryCombo",ex.Message,ex.StackTrace,strErrMessage);
				DisableControls();
				MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				return false;
			}
			catch (ArgumentException ex)
			{
				strErrMessage = Config.gvardrResource["ArgumentException"].ToString() + "ContactCategory.xml";
				CustomException custException = new CustomException("PPCApp.frmContactManager.FillCategoryCombo",ex.Message,ex.StackTrace,strErrMessage);
				DisableControls();
				MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				return false;
			}
			catch (NullReferenceException ex)
			{
				strErrMessage = Config.gvardrResource["ArgumentException"].ToString() + "ContactCategory.xml";
				CustomException custException = new CustomException("PPCApp.frmContactManager.FillCategoryCombo",ex.Message,ex.StackTrace,strErrMessage);
				DisableControls();
				MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				return false;
			}
			catch (Exception exp)
			{
				// Any other failure shows the generic error text instead of naming the file.
				strErrMessage=Config.gvardrResource["vldErr"].ToString();
				DisableControls();
				CustomException custException = new CustomException("PPCApp.frmContactManager.FillCategoryCombo",exp.Message,exp.StackTrace,strErrMessage);
				MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				return false;
			}
		}
		/// <summary>
		/// Binds the person combo to the contact persons of the current stop, with a blank first
		/// entry so no person is also a valid choice.
		/// </summary>
		private bool FillPersonCombo()
		{
			string strErrMessage = string.Empty;
			XMLParser objXMLParser = new XMLParser();

			DataView dvwPerson;
			// Stays -1 when the stop has no linked contact persons, so the filter then keeps only
			// rows whose ContactPersons_Id is -1.
			int intContactPersonsID=-1;

			try
			{
				string strStopsFile=UIUtil.FileName("ABSXML_EU\\Stops_") + Config.gvarROUTE_ID+ ".xml" ;
				DataSet ds = objXMLParser.LoadXML(strStopsFile);

				// Select finds the stop whose ID equals Config.gvarCustID; a missing Stop table
				// makes this throw, and the handlers below catch it.
				DataRow[] drStop = ds.Tables["Stop"].Select("ID=" + Config.gvarCustID,"ID");
				foreach(DataRow dr in drStop)
				{
					if(dr.Table.Rows.Count > 0)
					{
						// Walks Stop → ContactPersons → ContactPerson through the data set's
						// relations to find the group id for this stop.
						DataRow[] drContactPersons = dr.GetChildRows("Stop_ContactPersons");  
						//Only one Child Relation is available for Stop_ContactPersons
						foreach(DataRow drContactNr in drContactPersons)
						{
							if(drContactNr.Table.Rows.Count > 0)
							{
								DataRow[] drContactPerson = drContactNr.GetChildRows("ContactPersons_ContactPerson");  
								foreach(DataRow drContactNumber in drContactPerson)
								{
									if(drContactNumber.Table.Rows.Count > 0)
									{
										// When several rows are visited, the last one's
										// ContactPersons_Id is the one kept.
										intContactPersonsID = Convert.ToInt32(drContactNumber["ContactPersons_Id"]);
									}
								}
							}
						}
					}
				}

				// Without a ContactPerson table or rows the combo is left unbound, and the method
				// still returns true.
				if (ds.Tables.Contains("ContactPerson") && ds.Tables["ContactPerson"] != null && ds.Tables["ContactPerson"].Rows.Count > 0)
				{
					dvwPerson= ds.Tables["ContactPerson"].DefaultView;
					dvwPerson.RowFilter = "ContactPersons_Id=" + intContactPersonsID;
					// A null result from CreateDataTable makes the next line throw, and the
					// NullReferenceException handler below catches it.
					DataTable dtblPersons = CreateDataTable(dvwPerson);
					this.cmbPersons.DataSource = dtblPersons;
					this.cmbPersons.DisplayMember = dtblPersons.Columns["Name"].ColumnName;
					this.cmbPersons.ValueMember = dtblPersons.Columns["Number"].ColumnName;
				}
				this.cmbPersons.Refresh();
				return true;
			}
			catch (NullReferenceException ex)
			{
				// Each failure names the route's Stops file in the message, disables the inputs
				// and buttons, and returns false.
				strErrMessage = Config.gvardrResource["ArgumentException"].ToString() + "Stops_" + Config.gvarROUTE_ID + ".xml";
				CustomException custException = new CustomException("PPCApp.frmContactManager.FillPersonCombo",ex.Message,ex.StackTrace,strErrMessage);
				DisableControls();
				MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				return false;
			}
			catch (IndexOutOfRangeException ex)
			{
				strErrMessage = Config.gvardrResource["ArgumentException"].ToString() + "Stops_" + Config.gvarROUTE_ID + ".xml";
				CustomException custException = new CustomException("PPCApp.frmContactManager.FillPersonCombo",ex.Message,ex.StackTrace,strErrMessage);
				DisableControls();
				MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				return false;
			}
			catch (FormatException ex)
			{
				strErrMessage = Config.gvardrResource["ArgumentException"].ToString() + "Stops_" + Config.gvarROUTE_ID + ".xml";
				CustomException custException = new CustomException("PPCApp.frmContactManager.FillPersonCombo",ex.Message,ex.StackTrace,strErrMessage);
				DisableControls();
				MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				return false;
			}
			catch (XmlException ex)
			{
				strErrMessage = Config.gvardrResource["ArgumentException"].ToString() + "Stops_" + Config.gvarROUTE_ID + ".xml";
				CustomException custException = new CustomException("PPCApp.frmContactManager.FillPersonCombo",ex.Message,ex.StackTrace,strErrMessage);
				DisableControls();
				MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				return false;
			}
			catch (ArgumentException ex)
			{
				strErrMessage = Config.gvardrResource["ArgumentException"].ToString() + "Stops_" + Config.gvarROUTE_ID + ".xml";
				CustomException custException = new CustomException("PPCApp.frmContactManager.FillPersonCombo",ex.Message,ex.StackTrace,strErrMessage);
				DisableControls();
				MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				return false;
			}
			catch (Exception exp)
			{
				strErrMessage=Config.gvardrResource["vldErr"].ToString();
				DisableControls();
				CustomException custException = new CustomException("PPCApp.frmContactManager.FillPersonCombo",exp.Message,exp.StackTrace,strErrMessage);
				MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				return false;
			}
		}

		/// <summary>
		/// Create DataTable from DataView
		/// </summary>
		/// <param name="dvw"></param>
		/// <returns></returns>
		private DataTable CreateDataTable(DataView dvw)
		{
			DataRow newRow;
			try
			{
				// Clone copies only the schema, so the new table starts empty.
				DataTable dtbl = dvw.Table.Clone ();
				newRow = dtbl.NewRow ();
				// The blank first row lets index 0 mean no person, and ChkValid accepts that.
				newRow[0] = string.Empty;
				newRow[1] = string.Empty;
				newRow[2] = string.Empty;
				dtbl.Rows.Add (newRow);
				for (int i = 0; i < dvw.Count; i ++)
				{
					newRow = dtbl.NewRow ();
					// Only the first three columns are copied, so the view's table needs at least
					// three columns; fewer makes this throw and the method returns null.
					newRow[0] = dvw[i][0];
					newRow[1] = dvw[i][1];
					newRow[2] = dvw[i][2];
					dtbl.Rows.Add (newRow);
				}
				return dtbl;
			}
			catch (Exception exp)
			{
				CustomException custException = new CustomException("PPCApp.frmContactManager.CreateDataTable",exp.Message,exp.StackTrace);
				return null;
			}
		}		

	/// <summary>
	/// Disable Save Button
	/// </summary>
		private void DisableControls()
		{
			// Locks the form after a load failure. Cancel is disabled as well, which leaves the
			// Back menu, Escape or Exit as the ways out.
			this.cmbCategory.Enabled=false;
			this.cmbPersons.Enabled=false;
			this.txtRemarks.Enabled=false;
			this.cmbStatus.Enabled=false;
			this.imgOk.Enabled = false;
			this.imgOk.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_disable.gif"));
			this.mnuOK.Enabled=false;
			this.imgOk.Refresh();
			this.imgCancel.Enabled = false;
			this.imgCancel.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.cancel_disable.gif"));
			this.mnuCancel.Enabled=false;
			this.imgCancel.Refresh();
			// The optional buttons are touched only under the same conditions that created them.
			if(!strVoiceEnable.Equals(string.Empty) && strVoiceEnable.Equals("Y"))
			{
				this.imgVoiceRecording.Enabled=false;
				this.imgVoiceRecording.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.voicerecording_disable.gif"));
				this.mnuVoiceRecording.Enabled=false;
				this.imgVoiceRecording.Refresh();
			}
			if(this.blnSpeedWordFileExists)
			{
				this.imgSpeedWords.Enabled= false;
				this.imgSpeedWords.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_disable.gif"));
				this.mnuSpeedWords.Enabled=false;
				this.imgSpeedWords.Refresh();
			}
		}
		/// <summary>
		/// function to  save the data. Called in the Ok click event
		/// </summary>
		/// <returns></returns>
		private bool SaveData()
		{
			//If Remarks is empty and voiceMessage is there,enter Voice Message as the Remarks.....
			//Notes will not contain <Enter text here>
			//Remove the default text
			if((this.txtRemarks.Text).Trim().Replace(strRemarks,"").Length==0)
			{
				// Remarks that are blank or only the placeholder become "Voice Message" when a
				// recording exists, so ChkValid accepts a voice-only note.
				if(blnVoiceRecorded)
					this.txtRemarks.Text ="Voice Message";
			}
			string strErrMessage = string.Empty;
			//Validate the data
			//if valid true
			if(!ChkValid())
			{
				// Validation failures have already shown a message and moved focus, so the caller
				// only needs the false result.
				return false;
			}
			//Write the Task information to the Call
			if(!WriteCallFile())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Check whether neccesary data are entered 
		/// </summary>
		/// <returns></returns>
		private bool ChkValid()
		{
			// Checks status, then category, then notes, stopping at the first failure with a
			// message and focus on that control.
			try
			{
				string strErrMessage = string.Empty;
				//Check Status(combo)
				if(this.cmbStatus.SelectedIndex < 0)
				{
					// The index is -1 only when nothing is selected, since FillStatus normally
					// selects the first entry.
					strErrMessage=Config.gvardrResource["vdrBlankCombo"].ToString()+Config.gvardrResource["lblResStatus"].ToString();
					MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitle"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);
					this.cmbStatus.Focus();
					return false;
				}
				//Check Category(Combo)
				if(this.cmbCategory.SelectedIndex < 0)
				{
					strErrMessage=Config.gvardrResource["vdrBlankCombo"].ToString()+Config.gvardrResource["lblresCategory"].ToString();
					MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitle"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);
					this.cmbCategory.Focus();
					return false;
				}
				//Person Combo can be empty

				//Check Notes
				if((this.txtRemarks.Text.Replace(strRemarks,"").Trim ()) == string.Empty)
				{
					// Notes count as blank when only the placeholder and whitespace remain.
					strErrMessage=Config.gvardrResource["vdrBlank"].ToString()+"Notes";
					MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitle"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);
					this.txtRemarks.Focus();
					return false;
				}

				//All fine
				return true;
			}
			catch (Exception exp)
			{
				CustomException custException = new CustomException("PPCApp.frmContactManager.ChkValid",exp.Message,exp.StackTrace);
				return false;
			}
		}

		/// <summary>
		/// Writes the Call information to a temp file
		/// This is appended to the StopTransactions when Route is uploaded
		/// </summary>
		/// <returns></returns>
		private bool WriteCallFile()
		{
			string strErrMessage = string.Empty;
			// One timestamp is used for both the call file and the transaction record.
			string strCurrDateTimeStamp = Utilities.DateTimeString(false);
			string gvarROUTE_ID_XML = UIUtil.FileName("ABSXML_EU\\Stops_") + Config.gvarROUTE_ID+ ".xml" ;
			string strSchemaNode = string.Empty;
			string strSchemaValue = string.Empty;
			// After a recording, the name chosen at record time is reused so the call and its .wav
			// match; otherwise a new unique name is generated.
			string strCallFileName = (blnVoiceRecorded && !strRecordCallName.Equals(string.Empty)) ? strRecordCallName : GetCallFileName();

			// An empty name means GetCallFileName already showed its message, so this returns
			// without another one.
			if(strCallFileName.Equals(string.Empty))
			{
				return false;
			}
			XMLParser objXMLParser = new XMLParser();

			try
			{
				//Create file , if does not exist , with header
				string strCallIDValue ="ABSXML_EU\\Call_" + strCallFileName + ".xml";
				//Entered Date+Person+Status+Category+Notes+OldFollowUpNotes
				//blank value for OldFollowUp
				strSchemaNode ="NewDate~Person~Category~Status~Notes~FollowupNotes";
				// Values are joined with "~" in the same order as the node names above, and
				// FollowupNotes is always empty.
				strSchemaValue = strCurrDateTimeStamp + "~" 
							   + Convert.ToString(cmbPersons.SelectedValue) + "~" 
							   + this.cmbCategory.SelectedValue  + "~" 
							   + (cmbStatus.SelectedIndex + 1) + "~"
							   + this.txtRemarks.Text.Replace(strRemarks,"")  + "~" 
							   + string.Empty;

				objXMLParser.WriteCallXML(UIUtil.FileName(strCallIDValue), strSchemaNode , strSchemaValue);

				//Read StopFile.xml for StopID -->ID tag
				//Read the file StopCalls and update information
				//Read ID value from Stops_Routenr.xml
				strSchemaNode = "ID" ;
				strSchemaValue = strCallFileName;
				// Links the call ID to the current stop, and then the transaction is written. The
				// call file, the stop link and the transaction are written in that order, and
				// nothing already written is undone if a later step throws.
				objXMLParser.AppendCallInfo(gvarROUTE_ID_XML, Config.gvarCustID , strSchemaNode , strSchemaValue);
				//Create transaction
				CreateCallTransaction(strCallFileName, strCurrDateTimeStamp);
				return true;
			}
			catch (Exception exp)
			{
				strErrMessage=Config.gvardrResource["vldSaveErr"].ToString();
				MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitleError"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				CustomException custException = new CustomException("PPCApp.frmContactManager.WriteCallFile",exp.Message,exp.StackTrace,strErrMessage);
				return false;
			}
		}
		/// <summary>
		/// Get unique name for the Call - yesr_month_date_time
		/// </summary>
		/// <returns></returns>
		private string GetCallFileName()
		{
			// Builds a call name that is unique within the current stop by adding a two-digit
			// counter.
			XMLParser objXMLParser = new XMLParser();
			string strErrMessage = string.Empty;
			// The timestamp is read again on every call. Voice recording builds its .wav name
			// from a fresh call and keeps that name for cancel and save.
			string strCurrDateTimeStamp = Utilities.DateTimeString(false);
			string strRouteNr = string.Empty;
			string strCustNr = string.Empty;
			string strCustomerID = string.Empty;
			int intCounter = 0 ;
			string strcounter = string.Empty;
			string strCallFileName = string.Empty;
			bool blnTRtrans = true;
			string gvarROUTE_ID_XML = UIUtil.FileName("ABSXML_EU\\Route_") + Config.gvarROUTE_ID+ ".xml" ;
			// The route number comes from the Route file and the customer fields from Config;
			// PadLeft only adds zeros and never shortens a longer value.
			strRouteNr = objXMLParser.ReadXML(gvarROUTE_ID_XML, "Route", "Number");
			strRouteNr = strRouteNr.PadLeft(6, '0');
			strCustNr = Config.gvarCustNr.PadLeft(6, '0');
			//Config.gvarCustomerID would be equal to 0000000000XX (12 digit value)
			strCustomerID = Config.gvarStopCustomerID.PadLeft(12, '0');
			string gvarROUTE_ID_XML_Stops = UIUtil.FileName("ABSXML_EU\\Stops_") + Config.gvarROUTE_ID+ ".xml" ;
			//Loop till 99 or till new string is generated....
			//While fileNamePath exists ,keep on loop
			while (blnTRtrans && intCounter < 99)
			{
				// The counter runs from 01 up to 99, trying each value in turn.
				intCounter ++;
				strcounter = intCounter.ToString().PadLeft(2, '0');
				// Example: route "123" becomes "000123", customer number "45" becomes "000045",
				// and the first try ends in "01", all appended after the timestamp and the
				// 12-digit customer ID.
				strCallFileName = strCurrDateTimeStamp + strRouteNr + strCustNr + strCustomerID + strcounter;
				//if the file name is there in the Stops file..then there is a chance that it will be same as the newly created datetime
				if (!objXMLParser.ReadCallXML(gvarROUTE_ID_XML_Stops,
					"Call","ID",strCallFileName,
					"Stop","ID" ,Config.gvarCustID ))
				{
					// The first candidate that no call under this stop already uses is taken.
					blnTRtrans = false; // if file not found , get our of while
					break;
				}
			}
			// Still true only when all 99 candidates were taken.
			if (blnTRtrans)
			{
				//if file found
				strErrMessage = Config.gvardrResource["vdrBlankCombo"].ToString() + Config.gvardrResource["lblResPerson"].ToString ();
				MessageBox.Show(strErrMessage,Config.gvardrResource["messageBoxTitle"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);

				// An empty result makes WriteCallFile return false.
				return (string.Empty);
			}

			else
			{
				return strCallFileName;
			}
		}

		/// <summary>
		/// Convert Date
		/// </summary>
		/// <param name="strDate"></param>
		/// <param name="isFormat"></param>
		/// <returns></returns>
		private string GetDateFormat(string strDate, bool isFormat)
		{
			string strConvDate = string.Empty;
			// An empty input comes back empty, with no conversion.
			if (strDate !="")
			{
				// Slashes go after the fourth character and, counting the first slash, at index 7,
				// so an eight-digit YYYYMMDD string becomes YYYY/MM/DD.
				strConvDate = strDate.Insert (4, "/");
				strConvDate = strConvDate.Insert (7, "/");
				if (isFormat)
				{
					// Optionally reformats the date as day and short month name using
					// Config.commCulture; a string that doesn't parse makes this throw.
					strConvDate = Convert.ToDateTime(strConvDate).ToString("dd-MMM", Config.commCulture);
				}
			}
			return strConvDate;
		}
		
		/// <summary>
		/// Creates transaction for the Call entered. This will be sent back
		/// to the server to update the review info
		/// Moved the code from Save() Click to separate function
		/// </summary>
		//Modified to the ContactFileName based on the user selected value of Combos and DateTimeStamp
		private bool CreateCallTransaction(string strCallFileName, string strDate)
		{
			XMLParser objXMLParser = new XMLParser();
		
			// Transactions go to the route's file under Work, not to the call file.
			string gvarROUTE_ID_XML_Trans = UIUtil.FileName("ABSXML_EU\\Work\\StopTransactions_") + Config.gvarROUTE_ID+ ".xml" ;
			string strSchema = "ID~StopID~CallID~Person~Category~Status~Notes";
			// The first field is always 7, followed by the stop ID, the call name and the same
			// person, category, status and notes values as the call file.
			string strValue = "7~" + Config.gvarCustID +"~"+ strCallFileName + "~" 
							   + Convert.ToString(this.cmbPersons.SelectedValue) + "~"
							   + this.cmbCategory.SelectedValue  + "~" 
							   + (cmbStatus.SelectedIndex + 1) + "~"
							   + this.txtRemarks.Text.Replace(strRemarks,"") ;

			objXMLParser.WriteTransaction(gvarROUTE_ID_XML_Trans, strSchema, strValue);
			objXMLParser = null;
			// Always true; a write failure throws instead, and WriteCallFile catches it.
			return true;
		}

		private void SetTabIndex()
		{
			// Tab order is status, category, person, remarks, OK, Cancel, and then the optional
			// buttons.
			this.cmbStatus.TabIndex = 1;
			this.cmbCategory.TabIndex = 2;
			this.cmbPersons.TabIndex = 3;
			this.txtRemarks.TabIndex = 4;
			this.imgOk.TabIndex = 5;
			this.imgCancel.TabIndex = 6;
			// Speed words take index 8 when the voice button holds 7, and index 7 otherwise.
			if(!strVoiceEnable.Equals(string.Empty))
			{
				if (strVoiceEnable.Equals("Y"))
				{
					this.imgVoiceRecording.TabIndex = 7; 
					if(this.blnSpeedWordFileExists)
					{
						this.imgSpeedWords.TabIndex = 8;
					}
				}
				else
				{
					if(this.blnSpeedWordFileExists)
					{
						this.imgSpeedWords.TabIndex = 7;
					}
				}
			}
			else
			{
				if(this.blnSpeedWordFileExists)
				{
					this.imgSpeedWords.TabIndex = 7;
				}
			}
		}
		#endregion

		#region PELSANIA320Resolutionchanges
		/// <summary>
		/// Whenever the input panel opens or closes, the layout is recomputed: form height on
		/// devices, scroll bars on desktop builds.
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
			catch (Exception exp)
			{
				CustomException custException = new CustomException("PPCApp.frmContactManager.pnlInput_EnabledChanged", exp.Message, exp.StackTrace, Config.gvardrResource["InputSip"].ToString());
			}
		}

		private void pResizeScrollBar()
		{
			// The panel is reset to 256 by 272 before each layout, so the width changes below
			// start from the same value.
			pnlMain.Width = 256;
			pnlMain.Height = 272;
			if (pnlInput.Enabled)
			{
				vScrollBar.Height = 188;
				//Fill rest of the space next to vScrollBar
				//if scrollbar is to be shown,the total width becomes 240 according as the width is set.
				hScrollBar.Width = 223;
				// With the keyboard up: 272 - 188 + 17 = 101, which becomes the scrolling range
				// below.
				vScrollBar.Maximum = pnlMain.Height-188 + 17;				
				vScrollBar.Visible = true;
				hScrollBar.Visible = true;
				vScrollBar.BringToFront();
				hScrollBar.BringToFront();
				//to hide the right and bottom portion of image which is rightly outer to the form
				//when vScrollBar visible
				pnlMain.Width = pnlMain.Width - vScrollBar.Width;

			}
			else
			{
				vScrollBar.Visible = false;
				hScrollBar.Visible = false;
				vScrollBar.Height=268;
				// With the keyboard down the bars are hidden: 272 - 268 = 4.
				vScrollBar.Maximum = pnlMain.Height - 268;
				vScrollBar.SendToBack();
				hScrollBar.SendToBack();
				//to make up for the deduction made to the width when earlier vScrollBar is shown.
				pnlMain.Width = pnlMain.Width + vScrollBar.Width;
			}
			// A scroll bar's largest value is Maximum - LargeChange + 1. With 101, LargeChange is
			// 102 and Maximum becomes 202, so the reachable range is 202 - 102 + 1 = 101; with 4
			// it is 8 - 5 + 1 = 4.
			vScrollBar.LargeChange = (vScrollBar.Maximum/1)+1;
			vScrollBar.Maximum = vScrollBar.LargeChange*2-2;
			hScrollBar.Maximum = 65;
			// Keyboard up: a 240-wide panel gives LargeChange 49, so the horizontal bar reaches 65
			// - 49 + 1 = 17 pixels.
			hScrollBar.LargeChange = pnlMain.Width-191;
			hScrollBar.Left = 0;
			hScrollBar.Top = 171;			
			// The panel moves opposite to the bar values, so scrolling down or right shows its
			// lower or right part.
			pnlMain.Top = -(vScrollBar.Value);
			pnlMain.Left = -(hScrollBar.Value);
		}

		//When vScrollBar is scrolled
		private void vScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			// Scrolling by N pixels moves pnlMain up by N pixels.
			pnlMain.Top = -(vScrollBar.Value);
		}
		//When hScrollBar is scrolled
		private void hScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			// Scrolling by N pixels moves pnlMain left by N pixels.
			pnlMain.Left = -(hScrollBar.Value);
		}

		/// <summary>
		/// Calculate form height
		/// </summary>
		private void CallSIP()
		{
			//VisibleDesktop && IsExpandedFullScreen Properties are not supported 
			//on the Pocket PC emulator,hence this code will work only on PPC Device

			VisibleRect = pnlInput.VisibleDesktop; 
			// Runs on devices whenever the form loads or the input panel toggles.
			if (!pnlInput.Enabled)
			{ 
				// Closing the keyboard restores the full screen height recorded in the
				// constructor.
				Height = PanelOriginalHeight; 
			} 
			else 
			{ 
				// With the input panel up, the form takes the height of the visible desktop, which
				// already leaves out both the input panel and the taskbar.
				Height = VisibleRect.Height;
			}
		}
		#endregion
	}
}
