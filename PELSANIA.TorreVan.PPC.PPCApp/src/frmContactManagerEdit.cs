/*
 * Edits the calls logged against the current stop (Config.gvarCustID) on the current route. Load
 * fills the category, person and status combos, then PopulateCallList reads Stops_<route>.xml and
 * each Call_<id>.xml into dtCalls and lvwCalls, whose row order matches. Selecting a call copies
 * its fields into the editors. Any later edit calls ChangeDone, which sets blnChangeMade and
 * enables Save and Cancel. Saving writes the Call file and a StopTransactions entry, then rebuilds
 * the list. A voice recording lives in Work\Call_<id>.wav, with a _TEMP copy kept so Cancel and No
 * can put back the saved version.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using System.Runtime.InteropServices ;
using Microsoft.WindowsCE.Forms ;
using PELSANIA.TorreVan.PPC.Components;

using System.IO;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// Form state is shared through fields rather than parameters: selectedCallID, blnChangeMade
	/// and the recording flags are read and reset by the selection handler, the save path and the
	/// cancel path. Changing one of them means checking all three paths.
	/// </summary>
	public class frmContactManagerEdit : System.Windows.Forms.Form
	{
		/// <summary>
		/// Calls whose ID is longer than this many characters are shown read-only.
		/// DisableEdit(true) hides the follow-up notes and disables the combos, and the speed-words
		/// button is switched off. The list also shows only the last two characters of such an ID
		/// as the call number.
		/// </summary>
		private const int OLD_CALL_LENGTH = 20;
		private ImageButton imgOk;
		private ImageButton imgCancel;
		private ImageButton imgAdd;
		private ImageButton imgVoiceRecording;
		private ImageButton imgSpeedWords;
		private ImageButton imgBack;
		private MenuItem mnuAbout;
		private System.Windows.Forms.MainMenu mnuStartScreen;
		private System.Windows.Forms.MenuItem mnuApp;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuActions;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.Label lblResStatus;
		private System.Windows.Forms.Label lblresCategory;
		private System.Windows.Forms.ComboBox cmbStatus;
		private System.Windows.Forms.ComboBox cmbCategory;
		private System.Windows.Forms.TextBox txtRemarks;
		private System.Windows.Forms.Label lblResPerson;
		private System.Windows.Forms.MenuItem mnuOK;
		private System.Windows.Forms.MenuItem mnuCancel;
		private MenuItem mnuVoiceRecording;
		private System.Windows.Forms.MenuItem mnuSpeedWords;
		private HScrollBar hScrollBar;
		private VScrollBar vScrollBar;
		private InputPanel pnlInput;
		/// <summary>
		/// Rebuilt by every PopulateCallList call. Row i holds the data behind lvwCalls item i. The
		/// selection, save and cancel handlers rely on this to turn a selected index into a call ID
		/// and field values.
		/// </summary>
		private DataTable dtCalls = null;
		private System.Windows.Forms.ListView lvwCalls;
		private System.Windows.Forms.ComboBox cmbPersons;
		private System.Windows.Forms.ColumnHeader colCallNo;
		private System.Windows.Forms.ColumnHeader colDate;
		private System.Windows.Forms.ColumnHeader colPerson;
		/// <summary>
		/// Recomputed from selectedCallID as Work\Call_&lt;id&gt;.wav before each use, so its
		/// previous value never matters.
		/// </summary>
		private string strRecordFileName = string.Empty;
		private System.Windows.Forms.Panel pnlContact;
		private System.Windows.Forms.Label lblStopAccount;
		private System.Windows.Forms.Panel pnlBottom;
		/// <summary>
		/// Holds the VoiceRecord value from Config.xml. The voice button and its menu item are
		/// created only when it equals "Y". Every later method that touches imgVoiceRecording tests
		/// the same value first.
		/// </summary>
		string strVoiceEnable = string.Empty;
		/// <summary>
		/// Unsaved-edit flag, set by ChangeDone. Code that fills controls itself sets it to true
		/// first, so the controls' change events skip ChangeDone, and clears it afterwards. This
		/// keeps loading a call from counting as an edit.
		/// </summary>
		private bool blnChangeMade = false;
		/// <summary>
		/// Placeholder text put into an empty follow-up notes box. It is removed before speed words
		/// are inserted and before any value is written to file.
		/// </summary>
		private string strRemarks = "<Enter Text Here>";
		private System.Windows.Forms.MenuItem mnuSep1;
		private System.Windows.Forms.TextBox txtFollowUpNotes;
		private System.Windows.Forms.MenuItem mnuBack;
		private System.Windows.Forms.MenuItem mnuAdd;
		private System.Windows.Forms.Timer tmrCall;
		/// <summary>
		/// List index that tmrCall_Tick scrolls into view after Load or Activated has selected the
		/// last call.
		/// </summary>
		int intCallSelectedLoad = 0;

		/// <summary>
		/// True only when voice recording is enabled in Config.xml and the recorder DLL file
		/// exists. DisableEdit(false) re-enables the voice button only when it is true.
		/// </summary>
		private bool ISVoiceRecord = false;
		/// <summary>
		/// ID of the selected call, set in the finally block of lvwCalls_SelectedIndexChanged. It
		/// names the wav file, the Call_&lt;id&gt;.xml file and the CallID of the transaction row.
		/// </summary>
		string selectedCallID = string.Empty;
		/// <summary>
		/// Stays -1 until a call has been loaded. The save prompt on changing selection is shown
		/// only once it is 0 or more.
		/// </summary>
		int intCurrentCallIndex = -1;
		private string[] fileNameWithPath = new string[3];
		private string[] fileName = new string[3];
		/// <summary>
		/// Set once a new recording is detected and cleared on load or save. While it is set, a
		/// second recording does not overwrite the _TEMP backup, and saving with empty notes stores
		/// "Voice Message".
		/// </summary>
		private bool blnVoiceRecorded = false;
		/// <summary>
		/// imgSpeedWords exists only when Templates\SpeedWords.xml was found in the constructor.
		/// Every access to the button is guarded by this flag.
		/// </summary>
		private bool blnSpeedWordFileExists = false;
		/// <summary>
		/// Whether Call_&lt;id&gt;.wav existed when the call was selected. DeleteRecordingTemp uses
		/// it to choose between restoring the backup and deleting a recording that did not exist
		/// before.
		/// </summary>
		private bool blnISAvailbleReordFile = false;
		/// <summary>
		/// Last visible desktop rectangle read from the input panel by CallSIP.
		/// </summary>
		Rectangle VisibleRect;
		/// <summary>
		/// Full screen height captured in the constructor. CallSIP restores it when the input panel
		/// is hidden.
		/// </summary>
		int PanelOriginalHeight;
		
		#region Constructor
		/// <summary>
		/// Builds the bottom toolbar in code after the designer layout. Which optional buttons
		/// exist depends on the VoiceRecord setting and on the speed-words file.
		/// </summary>
		public frmContactManagerEdit()
		{
			InitializeComponent();
			//Added For bottom panel
			pnlBottom = new Panel();
			// The toolbar is a child of pnlMain at y 224, 240 wide and 48 tall, so it scrolls
			// together with the editors.
			pnlBottom.Bounds = new Rectangle(0, 224, 240, 48);
			pnlBottom.BackColor = Color.FromArgb(204,204,204);
			pnlBottom.SendToBack();
			pnlBottom.Parent = pnlMain;
			pnlBottom.SendToBack();
			
			Bitmap bmp = null;
			

			//****************************** Bottom panel for Save,Cancel,Add,Voice Reording, Speed Words, Back
			imgOk = new ImageButton();
			// Button images come from resources embedded in the executing assembly. The same
			// resource names are reloaded in the focus handlers to switch between normal, focused
			// and disabled images.
			bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_new.gif"));
			imgOk.Image = bmp;
			// Buttons are 39 pixels square. Ok, Cancel and Add sit at x 1, 42 and 82. The optional
			// buttons fill 122, 162 and 201: voice and speed words give voice 122, speed 162, back
			// 201; voice only gives back 162; speed words only gives speed 122, back 162; neither
			// gives back 122.
			imgOk.Bounds = new Rectangle(1, 2, 39, 39);
			imgOk.Click += new System.EventHandler(imgOk_Click);
			imgOk.GotFocus += new EventHandler(imgOk_GotFocus);
			imgOk.LostFocus += new EventHandler(imgOk_LostFocus);
			imgOk.Parent = pnlBottom;

			imgCancel = new ImageButton();
			bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Cancel_new.gif"));
			imgCancel.Image = bmp;
			imgCancel.Bounds = new Rectangle(42, 2, 39, 39);
			imgCancel.Click += new System.EventHandler(imgCancel_Click);
			imgCancel.GotFocus += new EventHandler(imgCancel_GotFocus);
			imgCancel.LostFocus += new EventHandler(imgCancel_LostFocus);
			imgCancel.Parent = pnlBottom;

			imgAdd = new ImageButton();
			bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.add.gif"));
			imgAdd.Image = bmp;
			imgAdd.Bounds = new Rectangle(82, 2, 39, 39);
			imgAdd.Click += new System.EventHandler(imgAdd_Click);
			imgAdd.GotFocus += new EventHandler(imgAdd_GotFocus);
			imgAdd.LostFocus += new EventHandler(imgAdd_LostFocus);
			imgAdd.Parent = pnlBottom;

			// Only the presence of the file is checked here. Its content is read by the
			// SpeedWordsList dialog.
			string strSpeedWordPath = UIUtil.ApplicationFileName("Templates\\SpeedWords.xml");
			if (!File.Exists(strSpeedWordPath))
				blnSpeedWordFileExists = false;
			else
				blnSpeedWordFileExists = true;

			// An error here is logged through CustomException and construction carries on with
			// whatever buttons were already created.
			try
			{
				XMLParser objXMLParser_Config = new XMLParser();
				string strConfigPath = UIUtil.FileName("ABSXML_EU\\Config.xml");
				strVoiceEnable = objXMLParser_Config.ReadXML(strConfigPath, "Config", "VoiceRecord");
				// Each of the four branches inside this test creates Back as the last button,
				// after any voice and speed-words buttons.
				if (strVoiceEnable != null)
				{
					if (strVoiceEnable.Equals("Y"))
					{
						imgVoiceRecording = new ImageButton();
						bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.voicerecording_new.gif"));
						imgVoiceRecording.Image = bmp;
						imgVoiceRecording.Bounds = new Rectangle(122, 2, 39, 39);
						imgVoiceRecording.Click += new System.EventHandler(imgVoiceRecording_Click);
						imgVoiceRecording.GotFocus += new EventHandler(imgVoiceRecording_GotFocus);
						imgVoiceRecording.LostFocus += new EventHandler(imgVoiceRecording_LostFocus);
						imgVoiceRecording.Parent = pnlBottom;
						// The voice menu item is added to Actions only here, so it appears only
						// when the setting is "Y". The designer leaves it out of every menu.
						mnuActions.MenuItems.Add(mnuVoiceRecording);
						// The text is cleared, the handler attached, then the localized caption
						// set from the resource table.
						mnuVoiceRecording.Text = "";
						mnuVoiceRecording.Click += new System.EventHandler(this.mnuVoiceRecording_Click);
						mnuVoiceRecording.Text = Config.gvardrResource["VoiceRecordingmnu"].ToString();
						// With voice enabled, the speed-words button moves to the fourth slot at x
						// 162 and Back to x 201.
						if(blnSpeedWordFileExists)
						{
							imgSpeedWords = new ImageButton();
							bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_new.gif"));
							imgSpeedWords.Image = bmp;
							imgSpeedWords.Bounds = new Rectangle(162, 2, 39, 39);
							imgSpeedWords.Click += new System.EventHandler(imgSpeedWords_Click);
							imgSpeedWords.GotFocus += new EventHandler(imgSpeedWords_GotFocus);
							imgSpeedWords.LostFocus += new EventHandler(imgSpeedWords_LostFocus);
							imgSpeedWords.Parent = pnlBottom;

							imgBack = new ImageButton();
							bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back_new.gif"));
							imgBack.Image = bmp;
							imgBack.Bounds = new Rectangle(201, 2, 39, 39);
							imgBack.Click += new System.EventHandler(imgBack_Click);
							imgBack.GotFocus += new EventHandler(imgBack_GotFocus);
							imgBack.LostFocus += new EventHandler(imgBack_LostFocus);
							imgBack.Parent = pnlBottom;
							mnuActions.MenuItems.Add(mnuSpeedWords);
							mnuSpeedWords.Text = "";
							mnuSpeedWords.Click += new System.EventHandler(this.mnuSpeedWords_Click);
							mnuSpeedWords.Text = Config.gvardrResource["SpeedWordsmnu"].ToString();
						}
						else
						{							
							imgBack = new ImageButton();
							bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back_new.gif"));
							imgBack.Image = bmp;
							imgBack.Bounds = new Rectangle(162, 2, 39, 39);
							imgBack.Click += new System.EventHandler(imgBack_Click);
							imgBack.GotFocus += new EventHandler(imgBack_GotFocus);
							imgBack.LostFocus += new EventHandler(imgBack_LostFocus);
							imgBack.Parent = pnlBottom;
						}
					}
					else
					{
						// Without voice, speed words take slot 122 and Back moves to 162. The
						// speed-words menu item is added to Actions in both branches.
						if(blnSpeedWordFileExists)
						{
							imgSpeedWords = new ImageButton();
							bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_new.gif"));
							imgSpeedWords.Image = bmp;
							imgSpeedWords.Bounds = new Rectangle(122, 2, 39, 39);
							imgSpeedWords.Click += new System.EventHandler(imgSpeedWords_Click);
							imgSpeedWords.GotFocus += new EventHandler(imgSpeedWords_GotFocus);
							imgSpeedWords.LostFocus += new EventHandler(imgSpeedWords_LostFocus);
							imgSpeedWords.Parent = pnlBottom;

							imgBack = new ImageButton();
							bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back_new.gif"));
							imgBack.Image = bmp;
							imgBack.Bounds = new Rectangle(162, 2, 39, 39);
							imgBack.Click += new System.EventHandler(imgBack_Click);
							imgBack.GotFocus += new EventHandler(imgBack_GotFocus);
							imgBack.LostFocus += new EventHandler(imgBack_LostFocus);
							imgBack.Parent = pnlBottom;
							mnuActions.MenuItems.Add(mnuSpeedWords);
							mnuSpeedWords.Text = "";
							mnuSpeedWords.Click += new System.EventHandler(this.mnuSpeedWords_Click);
							mnuSpeedWords.Text = Config.gvardrResource["SpeedWordsmnu"].ToString();
						}
						else
						{
							imgBack = new ImageButton();
							bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back_new.gif"));
							imgBack.Image = bmp;
							imgBack.Bounds = new Rectangle(122, 2, 39, 39);
							imgBack.Click += new System.EventHandler(imgBack_Click);
							imgBack.GotFocus += new EventHandler(imgBack_GotFocus);
							imgBack.LostFocus += new EventHandler(imgBack_LostFocus);
							imgBack.Parent = pnlBottom;
						}
					}
				}
			}
			catch(Exception Ex)
			{
				// The logged exception is not rethrown, so the form still opens.
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.frmContactManagerEdit()",Ex.Message,Ex.StackTrace,string.Empty);
			}

			// Captured before any input-panel change, so CallSIP can return the form to this
			// height.
			PanelOriginalHeight = Screen.PrimaryScreen.Bounds.Height;

			// Must run after the optional buttons exist, because it assigns their tab indexes
			// using the same conditions that created them.
			SetTabIndex();

		}
		#endregion

		#region Dispose

		/// <summary>
		/// The input panel is disposed with the form. frmContactManagerEdit_Closing also disposes
		/// it when the form closes.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				pnlInput.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer layout. On Windows CE, pnlMain starts at y 24 and the form is borderless,
		/// 240×298 and auto-scrolling. Elsewhere it is 240×272 with a fixed border and uses the
		/// manual scroll bars set up by ResizeScrollBar.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlMain = new System.Windows.Forms.Panel();
			this.lvwCalls = new System.Windows.Forms.ListView();
			this.colCallNo = new System.Windows.Forms.ColumnHeader();
			this.colDate = new System.Windows.Forms.ColumnHeader();
			this.colPerson = new System.Windows.Forms.ColumnHeader();
			this.txtRemarks = new System.Windows.Forms.TextBox();
			this.cmbPersons = new System.Windows.Forms.ComboBox();
			this.cmbCategory = new System.Windows.Forms.ComboBox();
			this.cmbStatus = new System.Windows.Forms.ComboBox();
			this.lblResStatus = new System.Windows.Forms.Label();
			this.lblResPerson = new System.Windows.Forms.Label();
			this.pnlContact = new System.Windows.Forms.Panel();
			this.lblStopAccount = new System.Windows.Forms.Label();
			this.txtFollowUpNotes = new System.Windows.Forms.TextBox();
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
			this.mnuAdd = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuVoiceRecording = new System.Windows.Forms.MenuItem();
			this.mnuSpeedWords = new System.Windows.Forms.MenuItem();
			this.hScrollBar = new System.Windows.Forms.HScrollBar();
			this.vScrollBar = new System.Windows.Forms.VScrollBar();
			this.pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
			this.tmrCall = new System.Windows.Forms.Timer();
			this.pnlMain.SuspendLayout();
			this.pnlContact.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlMain
			// 
			this.pnlMain.Parent = this;
			this.vScrollBar.Parent = this;
			this.hScrollBar.Parent = this;
			this.lvwCalls.Parent = this.pnlMain;
			this.txtRemarks.Parent = this.pnlMain;
			this.cmbPersons.Parent = this.pnlMain;
			this.cmbCategory.Parent = this.pnlMain;
			this.cmbStatus.Parent = this.pnlMain;
			this.lblResStatus.Parent = this.pnlMain;
			this.lblResPerson.Parent = this.pnlMain;
			this.pnlContact.Parent = this.pnlMain;
			this.txtFollowUpNotes.Parent = this.pnlMain;
			this.lblresCategory.Parent = this.pnlMain;
			this.pnlMain.BackColor = System.Drawing.Color.White;
			if (Constants.isWINCE)
				this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 24, 240, 272);
			else
				this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 272);
			this.pnlMain.Name = "pnlMain";
			// 
			// lvwCalls
			// 
			this.lvwCalls.Columns.Add(this.colCallNo);
			this.lvwCalls.Columns.Add(this.colDate);
			this.lvwCalls.Columns.Add(this.colPerson);
			this.lvwCalls.FullRowSelect = true;
			this.lvwCalls.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvwCalls.Bounds = new System.Drawing.Rectangle(0, 24, 240, 52);
			this.lvwCalls.Name = "lvwCalls";
			this.lvwCalls.TabIndex = 0;
			this.lvwCalls.View = System.Windows.Forms.View.Details;
			this.lvwCalls.SelectedIndexChanged += new System.EventHandler(this.lvwCalls_SelectedIndexChanged);
			// 
			// colCallNo
			// 
			this.colCallNo.Text = "Call#";
			this.colCallNo.Width = 55;
			// 
			// colDate
			// 
			this.colDate.Text = "Date";
			this.colDate.Width = 65;
			// 
			// colPerson
			// 
			this.colPerson.Text = "Contact Person";
			this.colPerson.Width = 116;
			// 
			// txtRemarks
			// 
			this.txtRemarks.Bounds = new System.Drawing.Rectangle(4, 182, 232, 38);
			this.txtRemarks.MaxLength = 500;
			this.txtRemarks.Multiline = true;
			this.txtRemarks.Name = "txtRemarks";
			this.txtRemarks.ReadOnly = true;
			this.txtRemarks.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtRemarks.BackColor = System.Drawing.Color.White;
			this.txtRemarks.TabIndex = 1;
			this.txtRemarks.TabStop = false;
			this.txtRemarks.LostFocus += new System.EventHandler(this.txtRemarks_LostFocus);
			this.txtRemarks.GotFocus += new System.EventHandler(this.txtRemarks_GotFocus);
			// 
			// cmbPersons
			// 
			this.cmbPersons.Bounds = new System.Drawing.Rectangle(64, 121, 172, 22);
			this.cmbPersons.Name = "cmbPersons";
			this.cmbPersons.TabIndex = 2;
			this.cmbPersons.SelectedIndexChanged += new System.EventHandler(this.cmbPersons_SelectedIndexChanged);
			// 
			// cmbCategory
			// 
			this.cmbCategory.Bounds = new System.Drawing.Rectangle(64, 99, 172, 22);
			this.cmbCategory.Name = "cmbCategory";
			this.cmbCategory.TabIndex = 3;
			this.cmbCategory.SelectedIndexChanged += new System.EventHandler(this.cmbCategory_SelectedIndexChanged);
			// 
			// cmbStatus
			// 
			this.cmbStatus.Bounds = new System.Drawing.Rectangle(64, 77, 172, 22);
			this.cmbStatus.Name = "cmbStatus";
			this.cmbStatus.TabIndex = 4;
			this.cmbStatus.SelectedIndexChanged += new System.EventHandler(this.cmbStatus_SelectedIndexChanged);
			// 
			// lblResStatus
			// 
			this.lblResStatus.Bounds = new System.Drawing.Rectangle(3, 78, 59, 20);
			this.lblResStatus.Name = "lblResStatus";
			this.lblResStatus.Text = "Status";
			// 
			// lblResPerson
			// 
			this.lblResPerson.Bounds = new System.Drawing.Rectangle(3, 122, 60, 20);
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
			this.lblStopAccount.BackColor = System.Drawing.Color.Gray;
			this.lblStopAccount.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblStopAccount.ForeColor = System.Drawing.Color.White;
			this.lblStopAccount.Bounds = new System.Drawing.Rectangle(2, 3, 232, 17);
			this.lblStopAccount.Name = "lblStopAccount";
			this.lblStopAccount.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// txtFollowUpNotes
			// 
			this.txtFollowUpNotes.Bounds = new System.Drawing.Rectangle(4, 143, 232, 38);
			this.txtFollowUpNotes.MaxLength = 500;
			this.txtFollowUpNotes.Multiline = true;
			this.txtFollowUpNotes.Name = "txtFollowUpNotes";
			this.txtFollowUpNotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtFollowUpNotes.TabIndex = 8;
			this.txtFollowUpNotes.BackColor = System.Drawing.Color.White;
			this.txtFollowUpNotes.LostFocus += new System.EventHandler(this.txtFollowUpNotes_LostFocus);
			this.txtFollowUpNotes.GotFocus += new System.EventHandler(this.txtFollowUpNotes_GotFocus);
			this.txtFollowUpNotes.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFollowUpNotes_KeyPress);
			this.txtFollowUpNotes.TextChanged += new System.EventHandler(this.txtFollowUpNotes_TextChanged);
			// 
			// lblresCategory
			// 
			this.lblresCategory.Bounds = new System.Drawing.Rectangle(3, 100, 61, 20);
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
			this.mnuActions.MenuItems.Add(this.mnuAdd);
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
			// mnuAdd
			// 
			this.mnuAdd.Text = "Add";
			this.mnuAdd.Click += new System.EventHandler(this.mnuAdd_Click);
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
			// tmrCall
			// 
			this.tmrCall.Tick += new System.EventHandler(this.tmrCall_Tick);
			// 
			// frmContactManagerEdit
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
			this.Menu = this.mnuStartScreen;
			this.MinimizeBox = false;
			this.Name = "frmContactManagerEdit";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmContactManagerEdit_Closing);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmContactManagerEdit_KeyPress);
			this.Load += new System.EventHandler(this.frmContactManagerEdit_Load);
			this.Activated += new System.EventHandler(this.frmContactManagerEdit_Activated);
			this.pnlMain.ResumeLayout(false);
			this.pnlContact.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region Private Methods

		#region Event Procedures
		/// <summary>
		/// Runs on every activation but reloads only when Config.blnOpenContactManagerOrNot is set.
		/// imgAdd_Click sets it before opening the contact-information dialog, so the list is
		/// refreshed once on return.
		/// </summary>
		private void frmContactManagerEdit_Activated(object sender, System.EventArgs e)
		{
			try
			{
				// The flag is cleared before reloading, so later activations, such as after a
				// message box, do not reload again.
				if (Config.blnOpenContactManagerOrNot)
				{
					Config.blnOpenContactManagerOrNot = false;
					// PopulateCallList has already shown its own error message. Returning here
					// leaves the controls as they were.
					if (! PopulateCallList())
						return;

					int intCallCnt = lvwCalls.Items.Count;
					if (intCallCnt > 0)
					{
						// Opened from the contact manager: select the newest, last, call and let
						// tmrCall scroll it into view later. Otherwise select the first call.
						if (Config.blnOpenFromContactManager)
						{
							lvwCalls.Items[intCallCnt - 1].Selected = true;
							lvwCalls.Items[intCallCnt - 1].Focused = true;
							lvwCalls_SelectedIndexChanged(sender, e);
							intCallSelectedLoad = intCallCnt - 1;
							// The scroll is deferred to tmrCall_Tick instead of calling
							// EnsureVisible here.
							tmrCall.Enabled = true;
						}
						else
						{
							lvwCalls.Items[0].Selected = true;
							lvwCalls.Items[0].Focused = true;
							// Setting the count to 1 makes the ID check below read row 0, the call
							// just selected. With five calls, the first branch reads row 4 and
							// this branch reads row 0.
							intCallCnt = 1;
							lvwCalls_SelectedIndexChanged(sender, e);
						}

						string strCallID = dtCalls.Rows[intCallCnt - 1]["ID"].ToString();
						// Read-only calls, those with an ID longer than OLD_CALL_LENGTH, also get
						// the speed-words button and menu disabled.
						if (strCallID.Length > OLD_CALL_LENGTH)
						{
							//switch to off image
							if (blnSpeedWordFileExists)
							{
								imgSpeedWords.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_new_disable.gif"));
								imgSpeedWords.Enabled = false;
								mnuSpeedWords.Enabled = false;
								imgSpeedWords.Refresh();
							}
						}
					}
					else
					{
						// An empty list leaves nothing to edit, so the read-only layout is applied
						// and only Add stays enabled.
						DisableEdit(true);
						if (blnSpeedWordFileExists)
						{
							//switch to off image
							imgSpeedWords.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_new_disable.gif"));
							imgSpeedWords.Enabled = false;
							mnuSpeedWords.Enabled = false;
							imgSpeedWords.Refresh();
						}
					}

					// Narrows the Contact Person column by 13 pixels when more than two calls are
					// listed.
					SetGridWidth(2, 2);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Opens the contact-information form modally. The flag is set before ShowDialog so that
		/// the Activated event, which fires when this form becomes active again, reloads the call
		/// list.
		/// </summary>
		private void imgAdd_Click(object sender, EventArgs e)
		{
			Form frm = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.ContactInformation);
			Config.blnOpenContactManagerOrNot = true;
			frm.ShowDialog();
		}

		/// <summary>
		/// SaveCallData shows its own messages and re-selects the saved call, so there is nothing
		/// else to do on either result.
		/// </summary>
		private void imgOk_Click(object sender, System.EventArgs e)
		{
			if (! SaveCallData(sender, e))
				return;
		}

		/// <summary>
		/// Discards unsaved edits. It puts the recording back, clears the edit flags, then re-runs
		/// the selection handler so the controls are refilled from dtCalls. The flags are cleared
		/// first so the handler does not offer to save.
		/// </summary>
		private void imgCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				int intSelectedIndex = 0;
				// With nothing selected but calls present, the first call (index 0) is selected
				// and reloaded instead.
				if (lvwCalls.SelectedIndices.Count > 0)
				{
					intSelectedIndex = lvwCalls.SelectedIndices[0];
					DeleteRecordingTemp();
					blnChangeMade = false;
					blnVoiceRecorded = false;
					lvwCalls.Items[intSelectedIndex].Selected = true;
					lvwCalls_SelectedIndexChanged(sender, e);
				}
				else if (lvwCalls.Items.Count > 0)
				{
					DeleteRecordingTemp();
					blnChangeMade = false;
					blnVoiceRecorded = false;
					lvwCalls.Items[intSelectedIndex].Selected = true;
					lvwCalls_SelectedIndexChanged(sender, e);
				}
			}
			catch(Exception Ex)
			{
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.imgCancel_Click", Ex.Message, Ex.StackTrace, string.Empty);
			}
		}


		/// <summary>
		/// Inserts text chosen in the SpeedWordsList dialog into the follow-up notes at the cursor,
		/// replacing any selection. The dialog hands back its choice through Config.gvarSpeedWords,
		/// where an empty string means nothing was chosen.
		/// </summary>
		private void imgSpeedWords_Click(object sender, EventArgs e)
		{
			try
			{
				bool blnOnEnabled = false;
				// The input panel is hidden while the dialog is shown and restored afterwards only
				// if it was showing before.
				if (pnlInput.Enabled)
				{
					blnOnEnabled = true;
					pnlInput.Enabled = false;
				}

				// The cursor and selection are captured before the dialog opens, because the
				// dialog takes focus from the text box.
				int intCursorPos = 0;
				intCursorPos = txtFollowUpNotes.SelectionStart;
				// Selected text is measured without the placeholder, so a selected placeholder
				// counts as zero characters.
				string strSelectedText = txtFollowUpNotes.SelectedText.Replace(strRemarks, "");
				int intSelLen = strSelectedText.Length;

				Form frm = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.SpeedWordsList);
				frm.ShowDialog();

				if (blnOnEnabled)
					pnlInput.Enabled = true;

				// Check for Speed Words  --------------------------------
				if (! Config.gvarSpeedWords.Equals(string.Empty))
				{
					// Marks the call as edited before the text changes. The TextChanged events
					// that follow then find the flag already set.
					if (! blnChangeMade)
						ChangeDone();

					// Before adding SpeedWords, we need to check the content of the textbox
					// and the SpeedWords concatenated length.
					// If the count of the combined string is above 500 characters,
					// we need to trim the SpeedWords.
					string strTemp = txtFollowUpNotes.Text.Substring(0, intCursorPos) + txtFollowUpNotes.Text.Substring(intCursorPos + intSelLen);
					// Keeps the result within the 500-character MaxLength of the box. With 480
					// characters left after removing the selection and 50 speed-word characters,
					// the total is 530, so only the first 20 speed-word characters are kept.
					int len = strTemp.Length + Config.gvarSpeedWords.Length;
					if (len > 500)
						Config.gvarSpeedWords = Config.gvarSpeedWords.Substring(0, 500 - strTemp.Length);
					
					// The selection is cut out first, so the insert position equals the old
					// selection start.
					if (strSelectedText.Length > 0)
						txtFollowUpNotes.Text = txtFollowUpNotes.Text.Substring(0, intCursorPos) + txtFollowUpNotes.Text.Substring(intCursorPos + intSelLen);

					// Removes the placeholder so it does not end up in front of or around the
					// inserted words.
					txtFollowUpNotes.Text = txtFollowUpNotes.Text.Replace(strRemarks, "");

					// A cursor at or past the last character appends the words. Otherwise they are
					// inserted at the cursor.
					if (intCursorPos > txtFollowUpNotes.Text.Length - 1)
						txtFollowUpNotes.Text = txtFollowUpNotes.Text + Config.gvarSpeedWords;
					else
						txtFollowUpNotes.Text = txtFollowUpNotes.Text.Insert(intCursorPos, Config.gvarSpeedWords);

					txtFollowUpNotes.Text = txtFollowUpNotes.Text.Trim();
					// Places the cursor just after the inserted words, measured from the old
					// cursor position.
					txtFollowUpNotes.SelectionStart = intCursorPos + Config.gvarSpeedWords.Length;
				}
			}
			catch(Exception Ex)
			{
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.imgSpeedWords_Click", Ex.Message, Ex.StackTrace, string.Empty);
			}
		}

		/// <summary>
		/// Records a voice note for the selected call into Work\Call_&lt;id&gt;.wav. A new
		/// recording is detected by comparing the file's last-write time with the times taken
		/// before and after the recorder.
		/// </summary>
		private void imgVoiceRecording_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Taken before the recorder opens. Only a write at or after this moment counts as
				// a new recording.
				DateTime dtCheck = DateTime.Now;
				
				strRecordFileName = selectedCallID;
				strRecordFileName = UIUtil.FileName("ABSXML_EU\\Work\\Call_" + strRecordFileName + ".wav");
				
				if (! strRecordFileName.Equals(string.Empty))
				{
					// Backs up the saved recording to _TEMP only when no recording has been made
					// since the last load or save. A second recording therefore keeps the original
					// backup, which Cancel or No can still restore.
					if(File.Exists(strRecordFileName) && !blnVoiceRecorded)
						File.Copy(strRecordFileName,strRecordFileName.Replace(".wav","_TEMP.wav"),true);

					// VoiceRecorder gets the target wav path. The file check below runs after Show
					// returns and the 500 ms pause.
					VoiceRecorder voicerecord = new VoiceRecorder(strRecordFileName);
					voicerecord.Show();
					System.Threading.Thread.Sleep(500);
					// If the follow-up notes had focus and an on-screen keyboard is configured,
					// the input panel is brought back after the recorder.
					if (txtFollowUpNotes.Focused && txtFollowUpNotes.Enabled)
					{
						if(Constants.OnScreenKeyBoard)
						{
							pnlInput.Enabled = true;
							System.Threading.Thread.Sleep(500);
							UIUtil.SIPShowHide(true);
						}
					}

					if(File.Exists(strRecordFileName))
					{
						DateTime dtNow = DateTime.Now;
						DateTime dtMod = File.GetLastWriteTime(strRecordFileName);

						// A write time between dtCheck and now means a new recording was made.
						// That counts as an edit and sets blnVoiceRecorded.
						if(dtMod >= dtCheck && dtMod <= dtNow)
						{
							ChangeDone();
							blnVoiceRecorded = true;
							// Focus moves to Ok, or to Cancel when Ok cannot take focus. The
							// focused image is drawn by calling its GotFocus handler directly.
							if(imgOk.Enabled && imgOk.Focus())
							{
								imgOk_GotFocus(sender, e);
							}
							else if(imgCancel.Enabled && imgCancel.Focus())
							{
								imgCancel_GotFocus(sender, e);
							}
						}
						else
						{
							// No new recording: if nothing was recorded earlier in this edit, the
							// backup made above is removed and the saved file stays as it was.
							string strTempFileName = strRecordFileName.Replace(".wav","_TEMP.wav");
							if(!blnVoiceRecorded && File.Exists(strTempFileName))
								File.Delete(strTempFileName);
						}
					}
				}
				imgOk.Refresh();
			}
			catch(Exception Ex)
			{
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.imgVoiceRecording_Click", Ex.Message, Ex.StackTrace, string.Empty);
			}
		}

		/// <summary>
		/// Leaves the form. Unsaved edits are offered for saving first: Yes saves, and a failed
		/// save keeps the form open; No restores the recording. As a dialog the form simply closes;
		/// otherwise the stop screen is opened before closing.
		/// </summary>
		private void imgBack_Click(object sender, System.EventArgs e)
		{
			try
			{
		
                // Without unsaved edits the recording state is still passed through
                // DeleteRecordingTemp before leaving.
                if (blnChangeMade)
                {
                    string strMessage = Config.gvardrResource["vldContactSave"].ToString();
                    DialogResult result = MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitleConfirm"].ToString(), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (result == DialogResult.Yes)
                    {
                        // A failed save returns before anything is closed, so the user's edits
                        // stay on screen.
                        if (!SaveCallData(sender, e))
                            return;

                    }
                    else
                    {
                        DeleteRecordingTemp();
                    }
                }
                else
                {
                    DeleteRecordingTemp();
                }
				// Config.blnOpenasDialog tells whether some other form waits on this one. If not,
				// the stop screen is shown in its place.
				if(!Config.blnOpenasDialog)
				{
					Config.blnOpenContactManagerOrNot = false;
                    Form frm = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopScreen);
					frm.Show();
					this.Dispose();
					this.Close();
				}
				else
				{
					// The reload flag is cleared on both paths, so reactivation does not reload a
					// closing form.
					Config.blnOpenContactManagerOrNot = false;
					this.Close();
				}	
			}
			catch
			{
			}
	
		}

		/// <summary>
		/// Ends the whole application without the save prompt that Back offers.
		/// </summary>
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// Menu items below forward to the matching toolbar handlers, so both entry points follow
		/// the same save and cancel rules.
		/// </summary>
		private void mnuOk_Click(object sender, System.EventArgs e)
		{
			imgOk_Click(sender, e);
		}

		private void mnuback_Click(object sender, System.EventArgs e)
		{
			imgBack_Click(sender, e);
		}

		/// <summary>
		/// Add is also refused from the menu while edits are pending, because ChangeDone disables
		/// imgAdd.
		/// </summary>
		private void mnuAdd_Click(object sender, System.EventArgs e)
		{
			if (imgAdd.Enabled)
				imgAdd_Click(sender, e);
		}

		private void mnuCancel_Click(object sender, System.EventArgs e)
		{
			imgCancel_Click(sender, e);
		}
		
		private void mnuVoiceRecording_Click(object sender, System.EventArgs e)
		{
			this.imgVoiceRecording_Click(sender, e);
		}

		private void mnuSpeedWords_Click(object sender, System.EventArgs e)
		{
			this.imgSpeedWords_Click(sender, e);
		}
		
		/// <summary>
		/// The input panel is hidden while About is open. It is re-enabled only when the follow-up
		/// notes still have focus and an on-screen keyboard is configured.
		/// </summary>
		private void mnuAbout_Click(object sender, EventArgs e)
		{
			pnlInput.Enabled = false;
			frmAbout objAbout = new frmAbout();
			objAbout.ShowDialog();
			if(txtFollowUpNotes.Focused && txtFollowUpNotes.Enabled && Constants.OnScreenKeyBoard)
			{
				pnlInput.Enabled = true;
			}
		}
		
		/// <summary>
		/// One-shot timer started by Load or Activated. It disables itself before scrolling, so it
		/// runs once per start, and any exception stops it as well.
		/// </summary>
		private void tmrCall_Tick(object sender, EventArgs e)
		{
			try
			{
				// Must stay first, so an exception from EnsureVisible cannot leave the timer
				// running.
				tmrCall.Enabled = false;
				lvwCalls.EnsureVisible(intCallSelectedLoad);
				lvwCalls.Refresh();
			}
			catch
			{
				tmrCall.Enabled = false;
			}
		}

		/// <summary>
		/// Each GotFocus/LostFocus pair below swaps a button between its focused and normal images.
		/// The Enabled test keeps a disabled button's greyed image from being overwritten.
		/// </summary>
		private void imgOk_LostFocus(object sender,EventArgs e)
		{
			if(imgOk.Enabled)
			{
				Bitmap bmp;
				bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_new.gif"));
				imgOk.Image = bmp;
				imgOk.Refresh();
			}
		}

		/// <summary>
		/// Ok's focused image. imgVoiceRecording_Click also calls this directly after moving focus
		/// to Ok.
		/// </summary>
		private void imgOk_GotFocus(object sender,EventArgs e)
		{
			if(imgOk.Enabled)
			{
				Bitmap bmp;
				bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_new_Focus.gif"));
				imgOk.Image = bmp;
				imgOk.Refresh();
			}
		}

		private void imgCancel_LostFocus(object sender,EventArgs e)
		{
			if(imgCancel.Enabled)
			{
				Bitmap bmp;
				bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Cancel_new.gif"));
				imgCancel.Image = bmp;
				imgCancel.Refresh();
			}
		}

		private void imgCancel_GotFocus(object sender,EventArgs e)
		{
			if(imgCancel.Enabled)
			{
				Bitmap bmp;
				bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Cancel_new_focus.gif"));
				imgCancel.Image = bmp;
				imgCancel.Refresh();
			}
		}

		private void imgAdd_LostFocus(object sender,EventArgs e)
		{
			if(imgAdd.Enabled)
			{
				Bitmap bmp;
				bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.add.gif"));
				imgAdd.Image = bmp;
				imgAdd.Refresh();
			}
		}

		private void imgAdd_GotFocus(object sender,EventArgs e)
		{
			if(imgAdd.Enabled)
			{
				Bitmap bmp;
				bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.add_focus.bmp"));
				imgAdd.Image = bmp;
				imgAdd.Refresh();
			}
		}
		/// <summary>
		/// Voice handlers are attached only when the button was created, so imgVoiceRecording is
		/// never null here.
		/// </summary>
		private void imgVoiceRecording_GotFocus(object sender, EventArgs e)
		{
			if(imgVoiceRecording.Enabled)
			{
				Bitmap bmp;
				bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.voicerecording_new_focus.gif"));
				imgVoiceRecording.Image = bmp;
				imgVoiceRecording.Refresh();
			}
		}
		private void imgVoiceRecording_LostFocus(object sender, EventArgs e)
		{
			if(imgVoiceRecording.Enabled)
			{
				Bitmap bmp;
				bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.voicerecording_new.gif"));
				imgVoiceRecording.Image = bmp;
				imgVoiceRecording.Refresh();
			}
		}
		private void imgSpeedWords_LostFocus(object sender, EventArgs e)
		{
			if(imgSpeedWords.Enabled)
			{
				Bitmap bmp;
				bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_new.gif"));
				imgSpeedWords.Image = bmp;
				imgSpeedWords.Refresh();
			}
		}
		private void imgSpeedWords_GotFocus(object sender, EventArgs e)
		{
			if(imgSpeedWords.Enabled)
			{
				Bitmap bmp;
				bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_new.gif"));
				imgSpeedWords.Image = bmp;
				imgSpeedWords.Refresh();
			}
		}
		private void imgBack_LostFocus(object sender, EventArgs e)
		{
			if(imgBack.Enabled)
			{
				Bitmap bmp;
				bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back_new.gif"));
				imgBack.Image = bmp;
				imgBack.Refresh();
			}
		}
		/// <summary>
		/// Back uses its own focused image resource.
		/// </summary>
		private void imgBack_GotFocus(object sender, EventArgs e)
		{
			if(imgBack.Enabled)
			{
				Bitmap bmp;
				bmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back_focus_Route.gif"));
				imgBack.Image = bmp;
				imgBack.Refresh();
			}
		}
		
		/// <summary>
		/// Order matters: scroll bars or SIP, labels, voice settings, category and person combos,
		/// then FillStatus, which selects the first entry in each combo and so needs them filled,
		/// then the call list and the initial selection.
		/// </summary>
		private void frmContactManagerEdit_Load(object sender, System.EventArgs e)
		{
			try
			{				
				// Off Windows CE the manual scroll bars are laid out. On CE the form height
				// follows the input panel instead.
				if (!Constants.isWINCE)
					ResizeScrollBar();
				else
					CallSIP();
				
				SetLabelValues();
				XMLParser objXMLParserConfig = new XMLParser();
				string strconfigPath = UIUtil.FileName("ABSXML_EU\\Config.xml");
				strVoiceEnable = objXMLParserConfig.ReadXML(strconfigPath, "Config", "VoiceRecord");
				string strDllPath;
				// Voice is offered only when the setting is "Y" and the recorder DLL exists.
				// Otherwise the button and its menu item are shown disabled.
				if (!strVoiceEnable.Equals(string.Empty))
				{
					if (strVoiceEnable.Equals("Y"))
					{
						strDllPath = Constants.VoiceRecording_DLLFILE;
						// Constants.VoiceRecording_DLLFILE is checked as a file path. Its presence
						// alone sets ISVoiceRecord.
						if(File.Exists(strDllPath))
						{
							ISVoiceRecord = true;
							imgVoiceRecording.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.voicerecording.gif"));
							imgVoiceRecording.Enabled = true;
							mnuVoiceRecording.Enabled = true;
		
						}
						else
						{
							ISVoiceRecord = false;
							imgVoiceRecording.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.voicerecording_disable.gif"));
							imgVoiceRecording.Enabled = false;
							mnuVoiceRecording.Enabled = false;
						}
					}
				}
				else
				{
					// An empty setting leaves ISVoiceRecord false, so DisableEdit(false) never
					// enables voice.
					ISVoiceRecord = false;
				}

				// Clear the global variable Speed words
				Config.gvarSpeedWords = string.Empty;

				// Both fill methods show their own message and disable the controls on failure, so
				// Load just stops.
				if (! FillCategoryCombo())
					return;

				if (! FillPersonCombo())
					return;

				// Run while the combos are bound, so its default selections do not count as edits.
				FillStatus();

				// Load calls
				if (! PopulateCallList())
					return;

				// Same initial selection as frmContactManagerEdit_Activated: the last call when
				// opened from the contact manager, otherwise the first.
				int intCallCnt = lvwCalls.Items.Count;
				if (intCallCnt > 0)
				{
					if (Config.blnOpenFromContactManager)
					{
						lvwCalls.Items[intCallCnt - 1].Selected = true;
						lvwCalls.Items[intCallCnt - 1].Focused = true;
						lvwCalls_SelectedIndexChanged(sender, e);
						intCallSelectedLoad = intCallCnt - 1;
						tmrCall.Enabled = true;
					}
					else
					{
						lvwCalls.Items[0].Selected = true;
						lvwCalls.Items[0].Focused = true;
						// Set to 1 so the ID check reads row 0, the call just selected.
						intCallCnt = 1;
						lvwCalls_SelectedIndexChanged(sender, e);
					}

					// A read-only call, with an ID longer than OLD_CALL_LENGTH, starts with the
					// speed-words button switched off.
					string strCallID = dtCalls.Rows[intCallCnt - 1]["ID"].ToString();
					if (strCallID.Length > OLD_CALL_LENGTH)
					{
						//switch to off image
						if (blnSpeedWordFileExists)
						{
							imgSpeedWords.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_new_disable.gif"));
							imgSpeedWords.Enabled = false;
							mnuSpeedWords.Enabled = false;
							imgSpeedWords.Refresh();
							
						}
					}
				}
				else
				{
					// No calls: read-only layout, with only Add and Back usable.
					DisableEdit(true);
					if (blnSpeedWordFileExists)
					{
						//switch to off image
						imgSpeedWords.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_new_disable.gif"));
						imgSpeedWords.Enabled = false;
						mnuSpeedWords.Enabled = false;
						imgSpeedWords.Refresh();
					}
				}

				SetGridWidth(2, 2);

			}
			catch(Exception Ex)
			{
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.frmContactManagerEdit_Load",Ex.Message,Ex.StackTrace,string.Empty);
			}
		}
		
		/// <summary>
		/// Releases the input panel on every close, including closes started from imgBack_Click.
		/// </summary>
		private void frmContactManagerEdit_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			pnlInput.Dispose();		
		}

		/// <summary>
		/// Loads the selected call into the editors. Unsaved edits to the previous call are offered
		/// for saving first. The finally block refreshes selectedCallID, the recording state and
		/// the edit mode, even when loading fails, unless saving the previous call failed.
		/// </summary>
		private void lvwCalls_SelectedIndexChanged(object sender, EventArgs e)
		{
      // Filled both in the try block and in the finally block, each time from the current
      // selection.
      int intSelectedIndex;
      // Lets the finally block tell a failed save apart from other exits, so the editors keep the
      // unsaved values.
      bool blnSaveFailed = false;
      try
			{
				// Does nothing unless an item is selected. The finally block checks the same
				// condition.
				if (lvwCalls.SelectedIndices.Count > 0)
				{
					//save current call (if required)
					if (blnChangeMade)
					{
						// No prompt before the first call has been loaded into the editors.
						if (intCurrentCallIndex >= 0)
						{
							string strMessage = Config.gvardrResource["vldContactSave"].ToString();
							DialogResult result = MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitleConfirm"].ToString(), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
							if (result == DialogResult.Yes)
							{
								// SaveCallData re-selects and re-enters this handler itself. After
								// a successful save blnChangeMade is false, so the nested run does
								// not prompt again.
								if (! SaveCallData(sender, e))
								{
									blnSaveFailed = true;
									return;
								}

							}
							else
							{
								// No: the recording goes back to its state when the call was
								// selected, before the other call's data replaces the editors.
								DeleteRecordingTemp();
							}


						}
					}

					// Still set only when the user declined to save. The toolbar is returned to
					// its unedited state and the flag cleared.
					if (blnChangeMade)
					{
						blnChangeMade = false;
						imgOk.Enabled = false;

						imgOk.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_new_disable.gif"));
						mnuOK.Enabled = false;

						imgCancel.Enabled = false;

						imgCancel.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.cancel_new_disable.gif"));
						mnuCancel.Enabled = false;

						imgAdd.Enabled = false;
						mnuAdd.Enabled = false;
						imgAdd.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.add.gif"));
						imgOk.Refresh();
						imgCancel.Refresh();
						imgAdd.Refresh();
						
						blnVoiceRecorded = false;
					}
					// dtCalls row order matches the list order, so this index reads the selected
					// call's data.
					intSelectedIndex = lvwCalls.SelectedIndices[0];
					// Raised while filling the editors so their change events skip ChangeDone. It
					// is cleared again once loading is done.
					blnChangeMade = true;
					// Status is stored 1-based and the combo is 0-based: a stored "2" selects
					// index 1. UpdateCallFile writes SelectedIndex + 1 back. A non-numeric value
					// throws and is logged by the catch below, but the finally block still runs.
					cmbStatus.SelectedIndex = Convert.ToInt32(dtCalls.Rows[intSelectedIndex]["Status"].ToString()) - 1;
					// Category matches on the Code column and the person on Number, the
					// ValueMembers set by the fill methods.
					cmbCategory.SelectedValue = dtCalls.Rows[intSelectedIndex]["Category"].ToString();
					cmbPersons.SelectedValue = dtCalls.Rows[intSelectedIndex]["Person"].ToString();
					string strNotes = dtCalls.Rows[intSelectedIndex]["Notes"].ToString();
					strNotes = UIUtil.ReplaceNewLineChars(strNotes);
					txtRemarks.Text = strNotes;
					txtFollowUpNotes.Text = dtCalls.Rows[intSelectedIndex]["FollowupNotes"].ToString();
					// An empty follow-up note shows the placeholder, which is stripped again
					// before saving.
					if (txtFollowUpNotes.Text.Length == 0)
						txtFollowUpNotes.Text = strRemarks;

					strNotes = UIUtil.ReplaceNewLineChars(txtFollowUpNotes.Text);
					txtFollowUpNotes.Text = strNotes;
					// Remembered so a later selection change can offer to save this call.
					intCurrentCallIndex = intSelectedIndex;
					blnChangeMade = false;
					blnVoiceRecorded = false;
				}
			}
			catch (Exception Ex)
			{
        CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.lvwCalls_SelectedIndexChanged", Ex.Message, Ex.StackTrace, string.Empty);

			}
			finally
			{
				// Runs after both success and caught errors. It skips only after a failed save, so
				// the editors and recording flags stay with the unsaved call.
				if (!blnSaveFailed && lvwCalls.SelectedIndices.Count > 0)
				{
					intSelectedIndex = lvwCalls.SelectedIndices[0];
					selectedCallID = dtCalls.Rows[intSelectedIndex]["ID"].ToString();

					try
					{
						strRecordFileName = selectedCallID;
						strRecordFileName = UIUtil.FileName("ABSXML_EU\\Work\\Call_" + strRecordFileName + ".wav");
						
						// Records whether the call already had a recording, so DeleteRecordingTemp
						// later restores the backup instead of deleting the file.
						if(File.Exists(strRecordFileName))
						{
							blnISAvailbleReordFile = true;
						}
						else
						{
							blnISAvailbleReordFile = false;
						}
					}
					catch(Exception Ex)
					{
						CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.lvwCalls_SelectedIndexChanged_VoiceFile",Ex.Message,Ex.StackTrace,string.Empty);
					}	

					// IDs longer than OLD_CALL_LENGTH get the read-only layout. Shorter ones get
					// the editable layout with Ok and Cancel disabled until an edit.
					if (selectedCallID.Length > OLD_CALL_LENGTH)
						DisableEdit(true);
					else
						DisableEdit(false);
					// Moving focus to the notes raises their GotFocus handler, which turns on
					// speed words and the keyboard when the box is enabled.
					txtFollowUpNotes.Focus();
					if(txtFollowUpNotes.Text.Trim().Replace(strRemarks, string.Empty).Equals(string.Empty))
						txtFollowUpNotes.SelectAll();
				}
			}			
		}

		/// <summary>
		/// txtRemarks is read-only from the designer and no code here changes that, so in practice
		/// the else branch runs and speed words are turned off while remarks have focus.
		/// </summary>
		private void txtRemarks_GotFocus(object sender, EventArgs e)
		{
			if (! txtRemarks.ReadOnly)
			{
				//speedwords button In Focus
				if (blnSpeedWordFileExists)
				{
					imgSpeedWords.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_new.gif"));
					imgSpeedWords.Enabled = true;
					mnuSpeedWords.Enabled = true;
					imgSpeedWords.Refresh();
				}
				if (txtRemarks.Text == strRemarks)
					txtRemarks.SelectAll();
				//show keyboard
				if (Constants.OnScreenKeyBoard)
					UIUtil.SIPShowHide(true);
			}
			else if (blnSpeedWordFileExists)
			{
				//speedwords button off
				imgSpeedWords.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_new_disable.gif"));
				imgSpeedWords.Enabled = false;
				mnuSpeedWords.Enabled = false;
				imgSpeedWords.Refresh();
			}
		}

		/// <summary>
		/// Only acts for an editable remarks box, mirroring the GotFocus test.
		/// </summary>
		private void txtRemarks_LostFocus(object sender, EventArgs e)
		{
			if (! txtRemarks.ReadOnly)
			{
				//speedwords button off
				if (blnSpeedWordFileExists)
				{
					imgSpeedWords.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_new_disable.gif"));
					imgSpeedWords.Enabled = false;
					mnuSpeedWords.Enabled = false;
					imgSpeedWords.Refresh();
				}
				//Remove keyboard
				if (Constants.OnScreenKeyBoard)
					UIUtil.SIPShowHide(false);
			}
		}

		/// <summary>
		/// For enabled notes: turns speed words on, shows the keyboard when configured and selects
		/// the text, so typing replaces the placeholder.
		/// </summary>
		private void txtFollowUpNotes_GotFocus(object sender, EventArgs e)
		{
			if (txtFollowUpNotes.Enabled)
			{
				//speedwords button In Focus
				if (blnSpeedWordFileExists)
				{
					imgSpeedWords.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_new.gif"));
					imgSpeedWords.Enabled = true;
					mnuSpeedWords.Enabled = true;
					imgSpeedWords.Refresh();
				}
				if (txtFollowUpNotes.Text == strRemarks)
					txtFollowUpNotes.SelectAll();
				//show keyboard
				if (Constants.OnScreenKeyBoard)
					UIUtil.SIPShowHide(true);
				// Selects all text whether or not it is the placeholder.
				txtFollowUpNotes.SelectAll();
			}
			else
			{
				//speedwords button off
				if (blnSpeedWordFileExists)
				{
					imgSpeedWords.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_new_disable.gif"));
					imgSpeedWords.Enabled = false;
					mnuSpeedWords.Enabled = false;
					imgSpeedWords.Refresh();
				}
			}
		}

		/// <summary>
		/// Speed words are disabled whenever the notes lose focus. imgSpeedWords_Click therefore
		/// records the cursor before its dialog takes focus.
		/// </summary>
		private void txtFollowUpNotes_LostFocus(object sender, EventArgs e)
		{
			if (blnSpeedWordFileExists)
			{
				imgSpeedWords.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_new_disable.gif"));
				imgSpeedWords.Enabled = false;
				mnuSpeedWords.Enabled = false;
				imgSpeedWords.Refresh();
			}
			//Remove keyboard
			if (Constants.OnScreenKeyBoard)
				UIUtil.SIPShowHide(false);
		}

		/// <summary>
		/// Swallows character code 22 and carriage returns, so this multiline box gets no line
		/// breaks from the Enter key.
		/// </summary>
		private void txtFollowUpNotes_KeyPress(object sender, KeyPressEventArgs e)
		{ 
			if ((int) e.KeyChar == 22 || e.KeyChar == '\r')
				e.Handled = true;
		}

		/// <summary>
		/// These change handlers call ChangeDone only once per edit session. blnChangeMade also
		/// lets filling code suppress them.
		/// </summary>
		private void txtFollowUpNotes_TextChanged(object sender, EventArgs e)
		{
			if (! blnChangeMade)
				ChangeDone();		
		}

		private void cmbStatus_SelectedIndexChanged(object sender,EventArgs e)
		{
			if (! blnChangeMade)
				ChangeDone();			
		}

		private void cmbCategory_SelectedIndexChanged(object sender,EventArgs e)
		{
			if (! blnChangeMade)
				ChangeDone();					
		}

		private void cmbPersons_SelectedIndexChanged(object sender,EventArgs e)
		{
			if (! blnChangeMade)
				ChangeDone();	
		}

		/// <summary>
		/// KeyPreview is set, so the form sees keys before the focused control. Escape acts as
		/// Back. Enter or space activates whichever toolbar button has focus.
		/// </summary>
		private void frmContactManagerEdit_KeyPress(object sender, KeyPressEventArgs e)
		{
			if ((int) e.KeyChar == 27)//escape, means back
			{
				imgBack_Click(sender , e);
				return;
			}
			
			bool imgOkFocus = false;	
			bool imgVoiceRecordingFocus = false;
			bool imgSpeedWordsFocus = false;
			bool imgBackFocus = false;
			bool imgCancelFocus = false;
			bool imgAddFocus = false;
			bool ifLvwCallsFocus = false;

			// Focus states are read before any handler runs, because handlers move focus.
			imgOkFocus = imgOk.Focused;
			if ((! strVoiceEnable.Equals(string.Empty)) && strVoiceEnable.Equals("Y"))
				imgVoiceRecordingFocus = imgVoiceRecording.Focused;
			if (blnSpeedWordFileExists)
				imgSpeedWordsFocus = imgSpeedWords.Focused;
			imgBackFocus = imgBack.Focused;
			imgCancelFocus = imgCancel.Focused;
			imgAddFocus = imgAdd.Focused;
			ifLvwCallsFocus = lvwCalls.Focused;

			// Character 13 and space are the activation keys. Other keys reach the focused control
			// unchanged.
			if((int) e.KeyChar == 13 || e.KeyChar == ' ')
			{
				// On the call list, Enter saves when Ok is enabled. Space does nothing there.
				if (ifLvwCallsFocus)
				{
					if (((int) e.KeyChar == 13) && (imgOk.Enabled == true))
						imgOk_Click(sender, e);
					return;
				}
				
				// The first focused button found wins. Optional buttons are read only when they
				// exist, using the constructor's conditions.
				if(imgOkFocus)
				{
					imgOk_Click(sender , e);
					return;
				}
				else if(imgVoiceRecordingFocus)
				{
					imgVoiceRecording_Click(sender,e);
					return;
				}
				else if(imgSpeedWordsFocus)
				{
					imgSpeedWords_Click(sender,e);
					return;
				}
				else if(imgCancelFocus)
				{
					imgCancel_Click(sender , e);
					return;
				}
				else if(imgAddFocus)
				{
					imgAdd_Click(sender , e);
					return;
				}
				else if(imgBackFocus)
				{
					imgBack_Click(sender,e);
				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Fills captions from Config.gvardrResource. A missing key throws, which is logged and
		/// also clears ISVoiceRecord.
		/// </summary>
		private void SetLabelValues()
		{
			try
			{
				lblResPerson.Text = Config.gvardrResource["lblResPerson"].ToString();
				lblResStatus.Text = Config.gvardrResource["lblResStatus"].ToString();
				lblresCategory.Text = Config.gvardrResource["lblresCategory"].ToString();
				colCallNo.Text = Config.gvardrResource["colCallNo"].ToString();
				colDate.Text = Config.gvardrResource["colDate"].ToString();
				colPerson.Text = Config.gvardrResource["colContactPerson"].ToString();
				// The window title and the About caption are fixed strings, not resource entries.
				this.Text = "Route Assistant Europe";
				mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString();
				mnuBack.Text = Config.gvardrResource["Backmnu"].ToString();
				mnuActions.Text = Config.gvardrResource["Actionsmnu"].ToString();
				mnuExit.Text = Config.gvardrResource["exitmnu"].ToString();
				mnuApp.Text = Config.gvardrResource["Appmnu"].ToString();
				mnuAbout.Text = "About Route Assistant";
				mnuOK.Text = Config.gvardrResource["Savemnu"].ToString();
				mnuAdd.Text = Config.gvardrResource["Addmnu"].ToString();
				mnuCancel.Text = Config.gvardrResource["Cancelmnu"].ToString();

				lblStopAccount.Text = Config.gvarCustName.ToString();
			}
			catch(Exception Ex)
			{
				// A label failure also turns off the voice-recording capability flag.
				ISVoiceRecord = false;
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.SetLabelValues",Ex.Message,Ex.StackTrace,string.Empty);
			}
		}

		/// <summary>
		/// Refills the four statuses in a fixed order. A status's position plus one is the value
		/// stored in the call files. It also resets category and person to their first entries.
		/// </summary>
		private void FillStatus()
		{
			// Raised around the selection changes so their events do not mark the call as edited.
			blnChangeMade = true;

			cmbStatus.Items.Clear();

			cmbStatus.Items.Add(Config.gvardrResource["ContactNew"].ToString());
			cmbStatus.Items.Add(Config.gvardrResource["ContactNeedsFollowUp"].ToString());
			cmbStatus.Items.Add(Config.gvardrResource["ContactInProgress"].ToString());
			cmbStatus.Items.Add(Config.gvardrResource["ContactClosed"].ToString());

			// Status index 0, the first entry, is the default after a reset.
			cmbStatus.SelectedIndex = 0;

			if (cmbCategory.Items.Count > 0)
				cmbCategory.SelectedIndex = 0;

			if (cmbPersons.Items.Count > 0)
				cmbPersons.SelectedIndex = 0;

			blnChangeMade = false;
		}

		/// <summary>
		/// Binds the category combo to ContactCategory.xml, showing Description and using Code as
		/// the value. Returns false after showing a message, and disables the editors on a parse
		/// error.
		/// </summary>
		private bool FillCategoryCombo()
		{
			DataTable dtSrcTmp;
			XMLParser objXMLParser = new XMLParser();
			string strErr = string.Empty;
			// Off Windows CE the scroll bars are laid out again here.
			if (!Constants.isWINCE)
			{
				ResizeScrollBar();
			}
			try
			{
				string strCategoryPath = UIUtil.FileName("ABSXML_EU\\ContactCategory.xml");
				dtSrcTmp = objXMLParser.LoadXML(strCategoryPath, "ContactCategory");

				// LoadXML returning null is treated as a missing file: a message is shown, the
				// controls are left enabled, and the method returns false.
				if (dtSrcTmp != null)
				{
					cmbCategory.DataSource = dtSrcTmp;
					cmbCategory.DisplayMember = dtSrcTmp.Columns["Description"].ColumnName;
					cmbCategory.ValueMember = dtSrcTmp.Columns["Code"].ColumnName;
				}
				else
				{
					strErr = Config.gvardrResource["vldFileNotExists"].ToString();
					MessageBox.Show(strErr, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					return false;
				}

				return true;
			}
			catch(IndexOutOfRangeException Ex)
			{
				// Known parse and lookup exceptions report the file name in the message. Any other
				// exception gets a general error message.
				strErr = Config.gvardrResource["ArgumentException"].ToString() + "ContactCategory.xml";
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.FillCategoryCombo",Ex.Message,Ex.StackTrace,strErr);
				DisableControls();
				MessageBox.Show(strErr, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);	
				return false;
			}
			catch(FormatException Ex)
			{
				strErr = Config.gvardrResource["ArgumentException"].ToString() + "ContactCategory.xml";
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.FillCategoryCombo",Ex.Message,Ex.StackTrace,strErr);
				DisableControls();
				MessageBox.Show(strErr, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);	
				return false;
			}
			catch(System.Xml.XmlException Ex)
			{
				strErr = Config.gvardrResource["ArgumentException"].ToString() + "ContactCategory.xml";
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.FillCategoryCombo",Ex.Message,Ex.StackTrace,strErr);
				DisableControls();
				MessageBox.Show(strErr, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);	
				return false;
			}
			catch(ArgumentException Ex)
			{
				strErr = Config.gvardrResource["ArgumentException"].ToString() + "ContactCategory.xml";
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.FillCategoryCombo",Ex.Message,Ex.StackTrace,strErr);
				DisableControls();
				MessageBox.Show(strErr, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);	
				return false;
			}
			catch(Exception Ex)
			{
				strErr = Config.gvardrResource["vldErr"].ToString();
				DisableControls();
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.FillCategoryCombo",Ex.Message,Ex.StackTrace,strErr);
				MessageBox.Show(strErr, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);	
				return false;
			}
		}

		/// <summary>
		/// Finds the current stop in Stops_&lt;route&gt;.xml, follows Stop → ContactPersons →
		/// ContactPerson to get the ContactPersons_Id, then binds the persons of that group with a
		/// blank first entry. Without a ContactPerson table the combo is left unbound and the
		/// method still returns true.
		/// </summary>
		private bool FillPersonCombo()
		{
			DataSet objDataSet;
			DataView objdw;
			int intContactIDTmp = -1;
			string strErr = string.Empty;
			//Parse the Contact person Xml file.
			XMLParser objXMLParser = new XMLParser();

			try
			{
				// Same stops file that PopulateCallList and GetContactPersonName read.
				string strCheckcallFilePath = UIUtil.FileName("ABSXML_EU\\Stops_") + Config.gvarROUTE_ID + ".xml";
				objDataSet = objXMLParser.LoadXML(strCheckcallFilePath);

				// Selects the stop rows whose ID equals Config.gvarCustID, sorted by ID.
				foreach(DataRow dtRow in objDataSet.Tables["Stop"].Select("ID=" + (Config.gvarCustID), "ID"))				
				{
					if (dtRow.Table.Rows.Count > 0)
					{
						foreach(DataRow drow in dtRow.GetChildRows("Stop_ContactPersons"))
						{
							if (drow.Table.Rows.Count > 0)
							{
								foreach(DataRow drow1 in drow.GetChildRows("ContactPersons_ContactPerson"))
								{
									if (drow1.Table.Rows.Count > 0)
									{
										// Overwritten on every child row, so the ID of the last
										// row visited is used.
										intContactIDTmp = Convert.ToInt32(drow1["ContactPersons_Id"]);
									}//if
								}//foreach(DataRow drow1 in drow.GetChildRows("ContactPersons_ContactPerson"))
							}//if (drow.Table.Rows.Count > 0)
						}//foreach(DataRow drow in dtRow.GetChildRows("Stop_ContactPersons"))
					}//if (dtRow.Table.Rows.Count > 0)
				}
	
				// All three checks must pass before the table's default view is filtered.
				if (objDataSet.Tables.Contains("ContactPerson") && objDataSet.Tables["ContactPerson"] != null && objDataSet.Tables["ContactPerson"].Rows.Count > 0)
				{
					objdw = objDataSet.Tables["ContactPerson"].DefaultView;
					// If no group was found, the ID stays -1, no rows match, and the combo holds
					// only the blank entry.
					objdw.RowFilter = "ContactPersons_Id=" + intContactIDTmp;
         
					// Prepends a blank row so a call can have no contact person. ChkValid does not
					// require a person.
					DataTable dt = this.CreateDataTable(objdw);
					cmbPersons.DataSource = dt;
					cmbPersons.DisplayMember = dt.Columns["Name"].ColumnName;
					cmbPersons.ValueMember = dt.Columns["Number"].ColumnName;
				}
				// Returns true even when no person table was found.
				cmbPersons.Refresh();
				return true;
			}
			catch(NullReferenceException Ex)
			{
				strErr = Config.gvardrResource["ArgumentException"].ToString() + "Stops_" + Config.gvarROUTE_ID + ".xml";
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.FillPersonCombo",Ex.Message,Ex.StackTrace,strErr);	
				DisableControls();
				MessageBox.Show(strErr, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);	
				return false;
			}
			catch(IndexOutOfRangeException Ex)
			{
				strErr = Config.gvardrResource["ArgumentException"].ToString() + "Stops_" + Config.gvarROUTE_ID + ".xml";
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.FillPersonCombo",Ex.Message,Ex.StackTrace,strErr);
				DisableControls();
				MessageBox.Show(strErr, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);	
				return false;
			}
			catch(FormatException Ex)
			{
				strErr = Config.gvardrResource["ArgumentException"].ToString() + "Stops_" + Config.gvarROUTE_ID + ".xml";
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.FillPersonCombo",Ex.Message,Ex.StackTrace,strErr);
				DisableControls();
				MessageBox.Show(strErr, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);	
				return false;
			}
			catch(System.Xml.XmlException Ex)
			{
				strErr = Config.gvardrResource["ArgumentException"].ToString() + "Stops_" + Config.gvarROUTE_ID + ".xml";
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.FillPersonCombo",Ex.Message,Ex.StackTrace,strErr);
				DisableControls();
				MessageBox.Show(strErr, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);	
				return false;
			}
			catch(ArgumentException Ex)
			{
				strErr = Config.gvardrResource["ArgumentException"].ToString() + "Stops_" + Config.gvarROUTE_ID + ".xml";
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.FillPersonCombo",Ex.Message,Ex.StackTrace,strErr);
				DisableControls();
				MessageBox.Show(strErr, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);	
				return false;
			}
			catch(Exception Ex)
			{
				strErr = Config.gvardrResource["vldErr"].ToString();
				DisableControls();
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.FillPersonCombo",Ex.Message,Ex.StackTrace,strErr);
				MessageBox.Show(strErr, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);	
				return false;
			}
		}

		/// <summary>
		/// Copies the view's schema and its first three columns into a new table with an empty
		/// first row. This gives the combo a "no person" entry at index 0. Returns null after
		/// logging on any error.
		/// </summary>
		private DataTable CreateDataTable(DataView dvw)
		{
			try
			{
				DataTable objDataTable = dvw.Table.Clone();
				int cntDw;
				DataRow dr;

				// The blank row must come first so a call without a person, which has an empty
				// value, selects it.
				dr = objDataTable.NewRow();
				dr[0] =string.Empty ;
				dr[1] =string.Empty;
				dr[2] =string.Empty;

				objDataTable.Rows.Add(dr);

				// Rows follow the view's current filter, so only the persons of the chosen group
				// are copied.
				for (cntDw = 0; cntDw < dvw.Count; cntDw++)
				{
					dr = objDataTable.NewRow();
					dr[0] = dvw[cntDw][0];
					dr[1] = dvw[cntDw][1];
					dr[2] = dvw[cntDw][2];
					objDataTable.Rows.Add(dr);
				}
				return objDataTable;
			}
			catch(Exception Ex)
			{
				CustomException objCustomException = new CustomException("PPCApp.frmContactManager.CreateDataTable",Ex.Message,Ex.StackTrace,string.Empty);
				return null;
			}
		}

		/// <summary>
		/// Locks the form after a data-file error. The list, editors, Ok, Cancel and any voice or
		/// speed-words button are disabled. Add and Back are left as they are.
		/// </summary>
		private void DisableControls()
		{            
			lvwCalls.Enabled = false;
			txtFollowUpNotes.Enabled = false;
			cmbCategory.Enabled = false;
			cmbPersons.Enabled = false;
			txtRemarks.Enabled = false;
			cmbStatus.Enabled = false;
            
			imgOk.Enabled = false;

			imgOk.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_new_disable.gif"));
			mnuOK.Enabled = false;
			imgOk.Refresh();

			imgCancel.Enabled = false;

			imgCancel.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.cancel_new_disable.gif"));
			mnuCancel.Enabled = false;
			imgCancel.Refresh();

			// Voice controls exist only when the setting is "Y", so they are touched only then.
			if(! strVoiceEnable.Equals(string.Empty) && strVoiceEnable.Equals("Y"))
			{
				imgVoiceRecording.Enabled = false;
				imgVoiceRecording.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.voicerecording_new_disable.gif"));
				mnuVoiceRecording.Enabled = false;
				imgVoiceRecording.Refresh();
			}
			if(blnSpeedWordFileExists)
			{
				imgSpeedWords.Enabled = false;
				imgSpeedWords.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Speedwords_new_disable.gif"));
				mnuSpeedWords.Enabled = false;
				imgSpeedWords.Refresh();
			}
		}

		/// <summary>
		/// true: read-only layout, where notes are hidden, remarks fill their space and the combos
		/// are disabled. false: editable layout. Both modes leave Ok and Cancel disabled, because
		/// no edit is pending, and Add enabled.
		/// </summary>
		private void DisableEdit(bool blnMode)
		{
			if (blnMode)
			{
				txtFollowUpNotes.Visible = false;
				// Remarks grow over the hidden notes: notes span y 143–181 and remarks 182–220, so
				// top 143 with height 77 covers both.
				txtRemarks.Top = 143;
				txtRemarks.Height = 77;

				cmbCategory.Enabled = false;
				cmbPersons.Enabled = false;
				cmbStatus.Enabled = false;
				txtRemarks.Enabled = true;
				txtFollowUpNotes.Enabled = false;

				imgOk.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_new_disable.gif"));
				imgOk.Enabled = false;
				mnuOK.Enabled = false;
				imgOk.Refresh();

				imgCancel.Enabled = false;

				imgCancel.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.cancel_new_disable.gif"));
				mnuCancel.Enabled = false;
				imgCancel.Refresh();

				if ((! strVoiceEnable.Equals(string.Empty)) && strVoiceEnable.Equals("Y"))
				{
					imgVoiceRecording.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.voicerecording_new_disable.gif"));
					imgVoiceRecording.Enabled = false;
					mnuVoiceRecording.Enabled = false;
					imgVoiceRecording.Refresh();
				}

				// Add stays usable on read-only calls, so new calls can still be created.
				imgAdd.Enabled = true;
				mnuAdd.Enabled = true;
				imgAdd.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.add.gif"));
				imgAdd.Refresh();
			}
			else
			{
				// Restores the designer geometry: remarks at y 182, 38 high, below the notes box.
				txtRemarks.Height = 38;
				txtRemarks.Top = 182;
				txtFollowUpNotes.Visible = true;

				cmbCategory.Enabled = true;
				cmbPersons.Enabled = true;
				cmbStatus.Enabled = true;
				txtRemarks.Enabled = true;
				txtFollowUpNotes.Enabled = true;

				imgOk.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_new_disable.gif"));
				imgOk.Enabled = false;
				mnuOK.Enabled = false;
				imgOk.Refresh();

				imgCancel.Enabled = false;

				imgCancel.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.cancel_new_disable.gif"));
				mnuCancel.Enabled = false;
				imgCancel.Refresh();

				// Voice is re-enabled only when ISVoiceRecord is set, that is, when the recorder
				// DLL was found at load.
				if ((! strVoiceEnable.Equals(string.Empty)) && strVoiceEnable.Equals("Y") && ISVoiceRecord)
				{
					imgVoiceRecording.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.voicerecording_new.gif"));
					imgVoiceRecording.Enabled = true;
					mnuVoiceRecording.Enabled = true;
					imgVoiceRecording.Refresh();
				}

				imgAdd.Enabled = true;
				mnuAdd.Enabled = true;
				imgAdd.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.add.gif"));
				imgAdd.Refresh();
			}
		}
		
		/// <summary>
		/// Saves the selected call. It settles the recording files, writes the call and transaction
		/// data, rebuilds the list and re-selects the same position so the editors show the saved
		/// values. Returns false after any message or logged error.
		/// </summary>
		private bool SaveCallData(object sender, EventArgs e)
		{
			try
			{
				// Saving needs a selected call, because selectedCallID and the list index both
				// come from the selection.
				if (lvwCalls.SelectedIndices.Count <= 0)
				{
					MessageBox.Show(Config.gvardrResource["vldSelectFromList"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					return false;
				}

				int intIndexSelected = 0;
				if (lvwCalls.SelectedIndices.Count > 0)
					intIndexSelected = lvwCalls.SelectedIndices[0];

				// Empty notes with a new recording are saved as "Voice Message". A note holding
				// only the placeholder also counts as empty.
				if (txtFollowUpNotes.Text.Trim().Replace(strRemarks, "").Length == 0 && blnVoiceRecorded)
				{
					txtFollowUpNotes.Text = "Voice Message";
				}
				string tpath;
				try
				{
					strRecordFileName = selectedCallID;
					strRecordFileName = UIUtil.FileName("ABSXML_EU\\Work\\Call_" + strRecordFileName + ".wav");
					tpath = strRecordFileName.Replace(".wav", "_TEMP.wav");
					
					// If the wav exists it is the version to keep, so the backup is dropped. If
					// only the backup exists, it is copied back as the wav.
					if (File.Exists(strRecordFileName))
					{
						if(File.Exists(tpath))
							File.Delete(tpath);
					}
					else if(File.Exists(tpath))
					{
						// Errors in this file handling are logged and saving continues.
						File.Copy(tpath, strRecordFileName, true);
						File.Delete(tpath);
					}
				}
				catch(Exception Ex)
				{
					CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.SaveCallData_VoiceFile", Ex.Message, Ex.StackTrace, string.Empty);
				}

				// SaveData clears blnChangeMade, so the reselect below does not prompt to save.
				if (! SaveData())
					return false;

				// Reselects the same position in the rebuilt list and reloads the editors from the
				// new dtCalls.
				lvwCalls.Items[intIndexSelected].Selected = true;
				lvwCalls_SelectedIndexChanged(sender, e);

				return true;
			}
			catch (Exception Ex)
			{
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.SaveCallData", Ex.Message, Ex.StackTrace, string.Empty);
				return false;
			}
		}


		/// <summary>
		/// Order matters: validate, write the files, clear the edit flags, rebuild dtCalls and the
		/// list, then reset the combos.
		/// </summary>
		private bool SaveData()
		{
			if (! ChkValid())
				return false;

			if (! UpdateCallFile())
				return false;

			// Cleared before the list is rebuilt so the reload is not treated as an edit.
			blnChangeMade = false;
			blnVoiceRecorded = false;
			// Rebuilding also clears lvwCalls, which removes the selection until SaveCallData
			// restores it.
			if (! PopulateCallList())
				return false;

			// Resets the combos to their defaults. SaveCallData's reselect then replaces them with
			// the saved values.
			FillStatus();

			return true;
		}

		/// <summary>
		/// Status and category must be selected, and the failing combo gets focus. The person may
		/// stay blank.
		/// </summary>
		private bool ChkValid()
		{
			string strErr = string.Empty;

			if (cmbStatus.SelectedIndex < 0)
			{
				strErr = Config.gvardrResource["vdrBlankCombo"].ToString() + Config.gvardrResource["lblResStatus"].ToString();
				MessageBox.Show(strErr, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);	
				cmbStatus.Focus();
				return false;
			}

			if (cmbCategory.SelectedIndex < 0)
			{
				strErr = Config.gvardrResource["vdrBlankCombo"].ToString() + Config.gvardrResource["lblresCategory"].ToString();
				MessageBox.Show(strErr, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);	
				cmbCategory.Focus();
				return false;
			}

			return true;
		}

		/// <summary>
		/// Writes the editors into ABSXML_EU\Call_&lt;id&gt;.xml, then records the change in the
		/// stop transactions file. The stamp date comes from Utilities.DateTimeString(false).
		/// </summary>
		private bool UpdateCallFile()
		{
			bool blnRslt = true;
			string strDate;
			string strCallFileName;
			XMLParser objXMLParser;
			string strFileLoc;

			strDate = Utilities.DateTimeString(false);
			strCallFileName = selectedCallID;
			objXMLParser = new XMLParser();
			strFileLoc = UIUtil.FileName("ABSXML_EU\\Call_" + strCallFileName + ".xml");

			// NewDate is written first. Its failure is reported as a read-only file and aborts
			// before any other field is changed.
			blnRslt = objXMLParser.UpdateXML(strFileLoc, "Call", "NewDate", strDate);
			if (blnRslt == false)
			{
				MessageBox.Show(Config.gvardrResource["vldFileReadOnly"].ToString(), Config.gvardrResource["messageBoxTitleWarning"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}

			// The results of the remaining field updates are not checked.
			objXMLParser.UpdateXML(strFileLoc, "Call", "Person", Convert.ToString(cmbPersons.SelectedValue));
			objXMLParser.UpdateXML(strFileLoc, "Call", "Category", cmbCategory.SelectedValue.ToString());
			objXMLParser.UpdateXML(strFileLoc, "Call", "Status", Convert.ToString(cmbStatus.SelectedIndex + 1));
			// The placeholder is stripped from both note fields before writing.
			objXMLParser.UpdateXML(strFileLoc, "Call", "Notes", txtRemarks.Text.Replace(strRemarks, ""));
			objXMLParser.UpdateXML(strFileLoc, "Call", "FollowupNotes", txtFollowUpNotes.Text.Replace(strRemarks, ""));
			//update Transaction file
			if (! this.UpdateCallTransaction(strCallFileName, strDate))
				return false;																			   
            		
			return true;
		}

		/// <summary>
		/// Rebuilds dtCalls and lvwCalls from the stops file and the per-call files. A missing
		/// Call_&lt;id&gt;.xml locks the form and exits the application. Any other error shows a
		/// message and returns false.
		/// </summary>
		private bool PopulateCallList()
		{
			try
			{
				// Replaces dtCalls with a fresh empty table every time.
				CreateDataTable();

				DataSet objDataSet;
				XMLParser objXMLParser = new XMLParser();
				string strCheckcallFilePath = UIUtil.FileName("ABSXML_EU\\Stops_") + Config.gvarROUTE_ID + ".xml";
				objDataSet = objXMLParser.LoadXML(strCheckcallFilePath);

				// The stop must exist. An empty result makes dr[0] throw, which lands in the
				// general catch below.
				DataRow[] dr = objDataSet.Tables["Stop"].Select("ID=" + (Config.gvarCustID), "ID");
				// The stop row's first column is used as the key that links it to its calls
				// through Calls_Id.
				int intStopIdTmp = Convert.ToInt32(dr[0].ItemArray[0]);

				DataRow objDataRowCall;
				DataTable dtTmpCall;
				int intItemCount;
				int intIdx;

				string strCallNo = string.Empty;
				string strCallFileName = string.Empty;
				string strCallFileNameLoc = string.Empty;
				string strID = string.Empty;
				DateTime dtCallDate;
				// Cleared before loading, so the list is empty if loading stops partway.
				lvwCalls.Items.Clear();
				if (objDataSet.Tables.Contains("Call") && objDataSet.Tables["Call"].Rows.Count > 0)
				{
					// Only the calls linked to this stop are listed.
					var filteredRows = objDataSet.Tables["Call"].Select("Calls_Id=" + intStopIdTmp);

					foreach (DataRow row in filteredRows)
					{
						strID = row["ID"].ToString();
						strCallNo = strID;

						// Long IDs show only their last two characters: a 24-character ID ending
						// in "07" gives "07", and the next step turns that into "7".
						if (strID.Length > OLD_CALL_LENGTH)
							strCallNo = strID.Substring(strID.Length - 2);

						// A leading zero reduces the number to its last character. This also
						// applies to short IDs: "0123" becomes "3".
						if (strCallNo.StartsWith("0"))
							strCallNo = strCallNo.Substring(strCallNo.Length - 1);

						strCallFileNameLoc = UIUtil.FileName("ABSXML_EU\\Call_" + strID + ".xml");

						// Every listed call must have its own file. If one is missing, the form is
						// disabled, a message is shown and the application exits.
						if (! File.Exists(strCallFileNameLoc))
						{
							DisableControls();

							MessageBox.Show("Call_" + strID + ".xml " + Config.gvardrResource["CheckFileNotExists"].ToString(),
								Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

							// Application.Exit is followed by an explicit return false, so callers
							// stop at once.
							Application.Exit();
							return false;
						}

						// Each row of the call file becomes one dtCalls row. Column positions
						// follow CreateDataTable().
						dtTmpCall = objXMLParser.LoadXML(strCallFileNameLoc, "Call");
						intItemCount = dtTmpCall.Rows.Count;
						for (intIdx = 0; intIdx < intItemCount; intIdx++)
						{
							objDataRowCall = dtCalls.NewRow();
							objDataRowCall[0] = strID;
							objDataRowCall[1] = strCallNo;
							// NewDate is stored as digits, and GetDateFormat inserts slashes
							// ("12345678" becomes "1234/56/78") before parsing with
							// Config.commCulture. Only the short date string is kept for display.
							dtCallDate = Convert.ToDateTime(this.GetDateFormat(dtTmpCall.Rows[intIdx]["NewDate"].ToString(), false), Config.commCulture);
							objDataRowCall[2] = dtCallDate.ToShortDateString();
							objDataRowCall[3] = dtTmpCall.Rows[intIdx]["Person"];
							objDataRowCall[4] = dtTmpCall.Rows[intIdx]["Category"];
							objDataRowCall[5] = dtTmpCall.Rows[intIdx]["Status"];
							objDataRowCall[6] = dtTmpCall.Rows[intIdx]["Notes"];
							objDataRowCall[7] = dtTmpCall.Rows[intIdx]["FollowupNotes"];
							// The name lookup reloads the stops file for each call and is skipped
							// when no person is set.
							if (dtTmpCall.Rows[intIdx]["Person"].ToString().Equals(string.Empty))
								objDataRowCall[8] = string.Empty;
							else
								objDataRowCall[8] = this.GetContactPersonName(dtTmpCall.Rows[intIdx]["Person"].ToString());
							dtCalls.Rows.Add(objDataRowCall);
						}
					}

					// One list item per dtCalls row, in the same order, so list indexes map
					// straight to table rows.
					intItemCount = dtCalls.Rows.Count;
					for (intIdx = 0; intIdx < intItemCount; intIdx++)
					{
						ListViewItem lvi = new ListViewItem(dtCalls.Rows[intIdx]["CallNo"].ToString());
						lvi.SubItems.Add(dtCalls.Rows[intIdx]["NewDate"].ToString());
						lvi.SubItems.Add(dtCalls.Rows[intIdx]["PersonName"].ToString());
						lvwCalls.Items.Add(lvi);
					}
				}
				return true;
			}
			catch (Exception Ex)
			{
				string strErr = Config.gvardrResource["vldErr"].ToString();
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.PopulateCallList", Ex.Message, Ex.StackTrace, strErr);
				MessageBox.Show(strErr, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
		}

		/// <summary>
		/// Looks up a contact person's name by Number among the current stop's persons. Returns an
		/// empty string when there is no match or on any error.
		/// </summary>
		private string GetContactPersonName(string PersonNo)
		{
			DataSet objDataSet;
			XMLParser objXMLParser = new XMLParser();
            
			try
			{
				string strCheckcallFilePath = UIUtil.FileName("ABSXML_EU\\Stops_") + Config.gvarROUTE_ID + ".xml";
				objDataSet = objXMLParser.LoadXML(strCheckcallFilePath);
                
				// Uses the dataset's first table for the stop lookup.
				foreach(DataRow dtRow in objDataSet.Tables[0].Select("ID=" + (Config.gvarCustID), "ID"))				
					foreach(DataRow drow in dtRow.GetChildRows("Stop_ContactPersons"))
						foreach(DataRow drow1 in drow.GetChildRows("ContactPersons_ContactPerson"))
							if (drow1["Number"].ToString() == PersonNo)
								return drow1["Name"].ToString();
				// Reached when no person under this stop has that Number.
				return string.Empty;				
			}
			catch(Exception Ex)				
			{
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.GetContactPersonName",Ex.Message,Ex.StackTrace,string.Empty);
				return string.Empty;
			}
		}

		/// <summary>
		/// Column order matters: PopulateCallList fills rows by position 0–8, while other code
		/// reads them by name.
		/// </summary>
		private void CreateDataTable()
		{
			DataTable dTab = new DataTable();
			dTab.Columns.Add("ID", typeof(string));
			dTab.Columns.Add("CallNo", typeof(string));
			dTab.Columns.Add("NewDate", typeof(string));
			dTab.Columns.Add("Person", typeof(string));
			dTab.Columns.Add("Category", typeof(string));
			dTab.Columns.Add("Status", typeof(string));
			dTab.Columns.Add("Notes", typeof(string));
			dTab.Columns.Add("FollowupNotes", typeof(string));
			dTab.Columns.Add("PersonName", typeof(string));
			dtCalls = dTab;
		}

		/// <summary>
		/// Throws away an unsaved recording for the selected call. If a recording existed when the
		/// call was selected, the _TEMP backup is restored over it. If none existed, both the new
		/// wav and the backup are deleted.
		/// </summary>
		private void DeleteRecordingTemp()
		{
			try
			{
				strRecordFileName = selectedCallID;
				strRecordFileName = UIUtil.FileName("ABSXML_EU\\Work\\Call_" + strRecordFileName + ".wav");
				string tpath = strRecordFileName.Replace(".wav", "_TEMP.wav");
				// Example: call had a wav, user recorded again. The backup holds the old audio and
				// is copied back, then removed.
				if (blnISAvailbleReordFile)
				{
					if (File.Exists(tpath))
					{
						File.Copy(tpath, strRecordFileName, true);
						File.Delete(tpath);
					}
				}
				else
				{
					// Example: call had no wav. A recording made since then is deleted along with
					// any backup.
					if (File.Exists(strRecordFileName))
						File.Delete(strRecordFileName);

					if (File.Exists(tpath))
						File.Delete(tpath);
				}
			}
			catch (Exception Ex)
			{
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.DeleteRecordingTemp", Ex.Message, Ex.StackTrace, string.Empty);
			}
		}

		/// <summary>
		/// Turns an 8-digit date into slash form by inserting "/" after the fourth and sixth
		/// digits. With isFormat it then formats as "dd-MMM" using Config.commCulture. An empty
		/// input returns an empty string.
		/// </summary>
		private string GetDateFormat(string strDate,bool isFormat)
		{
			string strRetDate = string.Empty ;
			// A non-empty input needs at least six characters, otherwise the second Insert throws.
			if (strDate != "")
			{
				// The second insert is at 7, counting the slash just added at 4.
				strRetDate = strDate.Insert(4, "/");
				strRetDate = strRetDate.Insert(7, "/");

				if (isFormat)
					strRetDate = Convert.ToDateTime(strRetDate).ToString("dd-MMM", Config.commCulture);
			}
			return strRetDate;
		}

		/// <summary>
		/// Adds or updates the transaction row with ID "8" for this call in
		/// Work\StopTransactions_&lt;route&gt;.xml. Returns false only when the Date update of an
		/// existing row fails.
		/// </summary>
		private bool UpdateCallTransaction(string strCallFileName, string strDate)
		{
			XMLParser xmlParser = new XMLParser();
			DataView objdview = null;
			string strPath = UIUtil.FileName("ABSXML_EU\\Work\\StopTransactions_") + Config.gvarROUTE_ID +".xml";
			// Field names and values are "~"-separated and must stay in the same order: ID,
			// StopID, CallID, Date, Person, Category, Status, FollowupNotes.
			string strFields = "ID~StopID~CallID~Date~Person~Category~Status~FollowupNotes";
			string strValues = "8~" + Config.gvarCustID + "~" + strCallFileName + "~" + strDate + "~" + Convert.ToString(cmbPersons.SelectedValue) + "~"
							   + cmbCategory.SelectedValue + "~" + (cmbStatus.SelectedIndex + 1) + "~" + txtFollowUpNotes.Text.Replace(strRemarks, "");
			DataTable objTransactionTable = xmlParser.LoadXML(strPath, "Transaction");
			// A missing or empty transaction table, or a failing row filter, leaves objdview null,
			// and a new row is written.
			if (objTransactionTable != null && objTransactionTable.Rows.Count > 0)
			{
				try
				{
					objdview = objTransactionTable.DefaultView;
					// Matches the row with ID '8' and this CallID.
					objdview.RowFilter = "ID='8' AND CallID='" + strCallFileName + "'";
				}
				catch
				{
					objdview = null;
				}
			}

			// There is not entry, add one
			if (objdview == null || objdview.Count <= 0)
			{
				// No matching row exists, so a new one is appended with all fields.
				xmlParser.WriteTransaction(strPath, strFields, strValues);
			}
			else
			{
				// Update entry
				if (! xmlParser.UpdateXML_3Params(strPath, "Transaction", "ID", "8", "StopID", Config.gvarCustID, "CallID", strCallFileName, "Date", strDate))
					return false;
				// Each field update is keyed on ID, StopID and CallID. Their results are not
				// checked.
				xmlParser.UpdateXML_3Params(strPath, "Transaction", "ID", "8", "StopID", Config.gvarCustID, "CallID", strCallFileName, "Person", Convert.ToString(cmbPersons.SelectedValue));
				xmlParser.UpdateXML_3Params(strPath, "Transaction", "ID", "8", "StopID", Config.gvarCustID, "CallID", strCallFileName, "Category", cmbCategory.SelectedValue.ToString());
				xmlParser.UpdateXML_3Params(strPath, "Transaction", "ID", "8", "StopID", Config.gvarCustID, "CallID", strCallFileName, "Status", Convert.ToString(cmbStatus.SelectedIndex + 1));
				xmlParser.UpdateXML_3Params(strPath, "Transaction", "ID", "8", "StopID", Config.gvarCustID, "CallID", strCallFileName, "FollowupNotes", txtFollowUpNotes.Text.Replace(strRemarks, ""));
			}

			xmlParser = null;
			return true;
		}

		/// <summary>
		/// Enters the edited state: Save and Cancel enabled with normal images, Add disabled with
		/// its greyed image until the edit is saved or discarded.
		/// </summary>
		private void ChangeDone()
		{
			blnChangeMade = true;
			imgOk.Enabled = true;
			imgOk.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_new.gif"));
			mnuOK.Enabled = true;
			imgCancel.Enabled = true;
			imgCancel.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Cancel_new.gif"));
			mnuCancel.Enabled = true;
			imgAdd.Enabled = false;
			mnuAdd.Enabled = false;
			imgAdd.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.add_disable.gif"));
			imgOk.Refresh();
			imgCancel.Refresh();
			imgAdd.Refresh();
		}

		/// <summary>
		/// Tab order runs list, status, category, person, notes, then the toolbar. These values
		/// override the designer's indexes.
		/// </summary>
		private void SetTabIndex()
		{
			lvwCalls.TabIndex = 1;
			cmbStatus.TabIndex = 2;
			cmbCategory.TabIndex = 3;
			cmbPersons.TabIndex = 4;
			txtFollowUpNotes.TabIndex = 5;
			imgOk.TabIndex = 6;
			imgCancel.TabIndex = 7;
			imgAdd.TabIndex  = 8;
			// The optional buttons are numbered after Add using the constructor's conditions, so
			// Back always comes last: 9, 10 or 11.
			if(!strVoiceEnable.Equals(string.Empty))
			{
				if(strVoiceEnable.Equals("Y"))
				{
					imgVoiceRecording.TabIndex = 9;
					if(blnSpeedWordFileExists)
					{
						imgSpeedWords.TabIndex = 10;
						imgBack.TabIndex = 11;
					}
					else
					{
						imgBack.TabIndex = 10;
					}
				}
				else
				{
					if(blnSpeedWordFileExists)
					{
						imgSpeedWords.TabIndex = 9;
						imgBack.TabIndex = 10;
					}
					else
					{
						imgBack.TabIndex = 9;
					}
				}
			}
			else
			{
				if(blnSpeedWordFileExists)
				{
					imgSpeedWords.TabIndex = 9;
					imgBack.TabIndex = 10;
				}
				else
				{
					imgBack.TabIndex = 9;
				}
			}
		}


		/// <summary>
		/// Narrows column intColNo by 13 pixels when the list holds more than intDisplayCnt items.
		/// Each call narrows it again.
		/// </summary>
		private void SetGridWidth(int intDisplayCnt, int intColNo)
		{
			int rCnt = lvwCalls.Items.Count;
			
			// With two or fewer rows the column keeps its current width.
			if(rCnt > intDisplayCnt)
			{
				lvwCalls.Columns[intColNo].Width = lvwCalls.Columns[intColNo].Width - 13;
				lvwCalls.Refresh();
			}

		}
		#endregion

		/// <summary>
		/// Runs when the input panel opens or closes. On Windows CE the form height follows the
		/// visible desktop; elsewhere the manual scroll bars are relaid.
		/// </summary>
		private void pnlInput_EnabledChanged(object sender, EventArgs e)
		{
			try
			{
				if (Constants.isWINCE)
				{
					CallSIP();
				}
				else
				{
					ResizeScrollBar();
				}
			}
			catch (Exception Ex)
			{
				CustomException objCustomException = new CustomException("PPCApp.frmContactManagerEdit.pnlInput_EnabledChanged", Ex.Message, Ex.StackTrace, Config.gvardrResource["InputSip"].ToString());
			}
		}

		/// <summary>
		/// Sizes the manual scroll bars for pnlMain (256×272). The usable scroll range is Maximum −
		/// LargeChange + 1.
		/// </summary>
		private void ResizeScrollBar()
		{
			// Starts at 256 wide. The branches below subtract or add the 16-pixel vertical bar.
			pnlMain.Width = 256;//240+10+6;
			pnlMain.Height = 272;
			if (pnlInput.Enabled)
			{
				// Panel open: the vertical bar is 188 high, and the numbers below give a reachable
				// scroll of 101 pixels.
				vScrollBar.Height = 188;
				hScrollBar.Width = 223;
				// 272 − 188 + 17 = 101, the Maximum before LargeChange is applied.
				vScrollBar.Maximum = pnlMain.Height - 188 + 17;
				vScrollBar.Visible = true;
				hScrollBar.Visible = true;
				vScrollBar.BringToFront();
				hScrollBar.BringToFront();
				pnlMain.Width = pnlMain.Width - vScrollBar.Width;
			}
			else
			{
				// Panel closed: both bars hidden, and the vertical range shrinks to 272 − 268 = 4.
				vScrollBar.Visible = false;
				hScrollBar.Visible = false;
				vScrollBar.Height = 268;
				vScrollBar.Maximum = pnlMain.Height - 268;
				vScrollBar.SendToBack();
				hScrollBar.SendToBack();
				pnlMain.Width = pnlMain.Width + vScrollBar.Width;
			}
			// LargeChange is Maximum + 1 and the new Maximum is 2 × LargeChange − 2. With 101:
			// LargeChange 102, Maximum 202, reachable 202 − 102 + 1 = 101. With 4: 5, 8 and 4.
			vScrollBar.LargeChange = (vScrollBar.Maximum / 1) + 1;
			vScrollBar.Maximum = vScrollBar.LargeChange * 2 - 2;

			hScrollBar.Maximum = 65;
			// Panel open: pnlMain is 240 wide, so LargeChange is 49 and the horizontal reach is 65
			// − 49 + 1 = 17 pixels.
			hScrollBar.LargeChange = (pnlMain.Width - 191);
			hScrollBar.Left = 0;
			hScrollBar.Top = 171;
			// Re-applies the current scroll values so the panel position matches the resized bars.
			pnlMain.Top = -vScrollBar.Value;
			pnlMain.Left = -hScrollBar.Value;
		}

		/// <summary>
		/// Scrolling down moves the panel up by the same number of pixels.
		/// </summary>
		private void vScrollBar_ValueChanged(object sender, EventArgs e)
		{
			pnlMain.Top = -vScrollBar.Value;
		}

		/// <summary>
		/// Scrolling right moves the panel left by the same number of pixels.
		/// </summary>
		private void hScrollBar_ValueChanged(object sender, EventArgs e)
		{
			pnlMain.Left = -hScrollBar.Value;
		}

		/// <summary>
		/// Windows CE: shrinks the form to the visible desktop, which leaves out the input panel, so
		/// the panel doesn't cover it. Hiding the panel restores the full height.
		/// </summary>
		private void CallSIP()
		{
			// Read every time, because the visible area depends on the input panel's current
			// state.
			VisibleRect = pnlInput.VisibleDesktop;
			if (!pnlInput.Enabled)
			{
				// With the panel hidden, the height captured in the constructor is restored.
				Height = PanelOriginalHeight;
				return;
			}
			Height = VisibleRect.Height;
		}
		#endregion
	}
}
