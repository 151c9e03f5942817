/*
 * Records why a route stop could not be delivered and then leaves for another screen. On load, the
 * reason combo is filled from AdjReason.xml, keeping only rows flagged UnDeliver='Y'. OK, from the
 * image button, the menu or a key, runs CreateUndeliverableTransaction. It writes a type-5 stop
 * transaction, raises the route's UndeliverStops count and sets the stop's Status to 2, both on
 * disk and in the shared Config.gvardtStop table. Only the image OK then may build the BDE report
 * and run the depart transfer. The current stop and route come from Config globals, and the layout
 * follows the on-screen keyboard.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PELSANIA.TorreVan.PPC.Components;
using PELSANIA.TorreVan.PPC.Software.ReportEngine;
using Xml = PELSANIA.TorreVan.PPC.Components.XMLParser;
namespace PELSANIA.TorreVan.PPC.PPCApp {
public class frmMarkUndeliverable : Form {
const string strInputY = "Y";
const string strInputN = "N";
/// <summary>
/// Builds the bottom button bar in code after InitializeComponent, because the bar is parented to
/// pnlMain, which must already exist. The bar sits at y 224 with height 48, so it fills pnlMain's
/// 272 pixels to the bottom. The OK and Cancel image buttons swap images on focus through the
/// handlers wired here.
/// </summary>
public frmMarkUndeliverable() {
InitializeComponent();
pnlBottom = new Panel();
pnlBottom.Location = new System.Drawing.Point(0, 224);
pnlBottom.Size = new System.Drawing.Size(240, 48);
pnlBottom.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
pnlBottom.SendToBack();
pnlBottom.Parent = this.pnlMain;
pnlBottom.SendToBack();
imgOK = new ImageButton();
imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok.gif"));
imgOK.Bounds = new System.Drawing.Rectangle(1, 2, 42, 42);
imgOK.Click += new EventHandler(imgOK_Click);
imgOK.GotFocus += new System.EventHandler(this.imgOK_GotFocus);
imgOK.LostFocus += new System.EventHandler(this.imgOK_LostFocus);
imgOK.Parent = pnlBottom;
imgCancel = new ImageButton();
imgCancel.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Cancel.gif"));
imgCancel.Bounds = new System.Drawing.Rectangle(46, 2, 42, 42);
imgCancel.Click += new EventHandler(imgCancel_Click);
imgCancel.GotFocus += new System.EventHandler(this.imgCancel_GotFocus);
imgCancel.LostFocus += new System.EventHandler(this.imgCancel_LostFocus);
imgCancel.Parent = pnlBottom;
// Full screen height, kept so CallSIP can restore the form's height when the input panel closes.
PanelOriginalHeight = Screen.PrimaryScreen.Bounds.Height;
SetTabIndex();
}
/// <summary>
/// Does nothing more when the save fails, so the form stays open for another try. After a save,
/// laundry type "BDE" offers the report. A missing template only shows a message, and the flow
/// still goes on to the transfer and the stop listing.
/// </summary>
private void imgOK_Click(object sender, System.EventArgs e) {
if (CreateUndeliverableTransaction()) {
DialogResult confirmMsg;
string strTMP, strOUT;
PELSANIAReports cReports;
if (Config.gvarLaundryType.Equals("BDE")) {
confirmMsg = MessageBox.Show(Config.gvardrResource["rptMarkUndeliveryMessageBox"].ToString(), Config.gvardrResource["messageBoxTitleConfirm"].ToString(), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
if (confirmMsg == DialogResult.Yes) {
Cursor.Current = Cursors.WaitCursor;
// Template and output names take the upper-cased language, so language "en" gives
// "UnableToDeliver_EN.txt".
strTMP =   UIUtil.ApplicationFileName("Templates\\UnableToDeliver_") + Config.gstrCurrentLanguage.ToUpper() + ".txt";
strOUT = UIUtil.FileName("ABSXML_EU\\Output\\UnableToDeliver_") + Config.gstrCurrentLanguage.ToUpper() + ".txt";
if (File.Exists(strTMP)) {
cReports = new PELSANIAReports();
cReports.UnableToDeliver_Report(strTMP, strOUT);
Cursor.Current = Cursors.Default;
if (Config.blnIsDebug)
MessageBox.Show(Config.gvardrResource["UnableToDeliverSucess"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
} else {
Cursor.Current = Cursors.Default;
MessageBox.Show(Config.gvardrResource["vldNoTemplateFileExists"].ToString(), Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
}
}
}
DataTransfer cDataTransfer = new DataTransfer();
// The status dialog is shown only when DepartStop_Transfer returns true and auto-sync is on.
// DATA_CODE is set to LoadDepart for the modal dialog and reset to Default after it closes.
// Disabling the input panel hides the keyboard and fires the layout handler first.
if (cDataTransfer.DepartStop_Transfer(Config.blnAutoSyncStop) && Config.blnAutoSyncStop ) {
Config.blnSyncAllData = false;
Config.DATA_CODE = (short)DataCode.LoadDepart;
pnlInput.Enabled = false;
frmImportExportStatus fIES = new frmImportExportStatus();
fIES.ShowDialog();
Config.DATA_CODE = (short)DataCode.Default;
}
// Opens the stop listing before disposing and closing this form, so the application always has a
// form to show.
Form form = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopListingScreen);
form.Show();
// Dispose the old form
this.Dispose();
// Close window
this.Close();
}
}
/// <summary>
/// Returns to the stop screen only when the form was entered from it. The flag is cleared first, so
/// a later visit defaults to the stop listing.
/// </summary>
private void imgCancel_Click(object sender, System.EventArgs e) {
	if(!Config.blnFromStopScreen)
	{
        Form form = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopListingScreen);
		form.Show();
		// Dispose the old form
		this.Dispose();
		// Close window
		this.Close();
	}
    else
	{
        Config.blnFromStopScreen = false;
        Form form = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopScreen);
		form.Show();
		// Dispose the old form
		this.Dispose();
		// Close window
		this.Close();
	}
}
/// <summary>
/// Releases the input panel before the base form's resources. The Closing handler disposes it as
/// well.
/// </summary>
protected override void Dispose( bool disposing ) {
	// Release the form's resources
pnlInput.Dispose() ;
	base.Dispose(disposing );
}
/// <summary>
/// Saves the same way as the image OK. It skips the BDE report and the depart transfer, and always
/// opens the stop listing.
/// </summary>
private void mnuOK_Click(object sender, System.EventArgs e) {
if (CreateUndeliverableTransaction()) {
Form form = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopListingScreen);
form.Show();
// Dispose the old form
this.Dispose();
// Close window
this.Close();
}
}
/// <summary>
/// Always returns to the stop listing, whatever blnFromStopScreen holds, and leaves that flag
/// unchanged.
/// </summary>
private void mnuCancel_Click(object sender, System.EventArgs e) {
Form form = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopListingScreen);
form.Show();
// Dispose the old form
this.Dispose();
// Close window
this.Close();
}
private void mnuExit_Click(object sender, System.EventArgs e) {
Application.Exit();
}
/// <summary>
/// Disabling the input panel hides the keyboard and re-lays out the form before the modal About
/// dialog opens.
/// </summary>
private void mnuAbout_Click(object sender, System.EventArgs e) {
pnlInput.Enabled=false;
frmAbout fAbout = new frmAbout();
fAbout.ShowDialog();
}
/// <summary>
/// KeyPreview is on, so the form sees keys before its controls. Keys typed in the combo are left to
/// the combo's own handler. Enter or Space on a focused button activates it. Enter elsewhere
/// activates OK only while OK is enabled, and Space elsewhere does nothing.
/// </summary>
private void frmMarkUndeliverable_KeyPress(object sender, KeyPressEventArgs e) {
bool isOKFocused = imgOK.Focused && imgOK.Enabled;
bool isCancelFocused = imgCancel.Focused;
if (!cmbUndeliverReason.Focused) {
if( (e.KeyChar == '\r') || (e.KeyChar == ' ')) {
if (isOKFocused) {
imgOK_Click(sender, e);
return;
}
if (isCancelFocused) {
imgCancel_Click(sender, e);
return;
}
if ((e.KeyChar == '\r') && imgOK.Enabled)
imgOK_Click(sender, e);
}
}
}
/// <summary>
/// Enter in the combo only moves focus to OK, so a second Enter saves through the form's key
/// handler.
/// </summary>
private void cmbUndeliverReason_KeyPress(object sender, KeyPressEventArgs e) {
if(e.KeyChar == '\r') {
imgOK.Focus();
}
}
/// <summary>
/// Each focus change loads a fresh bitmap from the embedded resources and repaints the button.
/// </summary>
private void imgOK_GotFocus(object sender, System.EventArgs e) {
imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_Focus.gif"));
imgOK.Refresh();
}
private void imgOK_LostFocus(object sender, System.EventArgs e) {
imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok.gif"));
imgOK.Refresh();
}
private void imgCancel_GotFocus(object sender, System.EventArgs e) {
imgCancel.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Cancel_focus.gif"));
imgCancel.Refresh();
}
private void imgCancel_LostFocus(object sender, System.EventArgs e) {
imgCancel.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Cancel.gif"));
imgCancel.Refresh();
}

/// <summary>
/// Lays out for the keyboard first, then loads labels and reasons. Any exception shows the generic
/// error and leaves the form open.
/// </summary>
private void frmMarkUndeliverable_Load(object sender, System.EventArgs e) {
DataTable dt;
DataView dv;
Xml cXml = new Xml();
if (!Constants.isWINCE) pResizeScrollBar();
else CallSIP();
try {
SetLabelValues();
// Index 0 is the route file, 1 the stops file and 2 the reason file, each as full path and bare
// name.
fileNameWithPath[0] = UIUtil.FileName("ABSXML_EU\\Route_") + Config.gvarROUTE_ID + ".xml";
fileName[0] = "Route_" + Config.gvarROUTE_ID + ".xml";
fileNameWithPath[1] = UIUtil.FileName("ABSXML_EU\\Stops_") + Config.gvarROUTE_ID + ".xml";
fileName[1] = "Stops_" + Config.gvarROUTE_ID + ".xml";
fileNameWithPath[2] = UIUtil.FileName("ABSXML_EU\\AdjReason.xml");
fileName[2] = "AdjReason.xml";
string XMLFileName = UIUtil.FileName("ABSXML_EU\\AdjReason.xml");
dt = cXml.LoadXML(XMLFileName, "AdjReason");
// A null table is reported with the file-not-exists warning, and the combo stays empty.
if(dt!=null) {
dv = dt.DefaultView;
dv.RowFilter = "UnDeliver='Y'";
cmbUndeliverReason.DataSource = dv;
// Desc is the text the user sees. ID becomes the ReasonID written in the transaction.
cmbUndeliverReason.DisplayMember = dt.Columns["Desc"].ColumnName;
cmbUndeliverReason.ValueMember = dt.Columns["ID"].ColumnName;
} else {
string strERR = Config.gvardrResource["vldFileNotExists"].ToString();
MessageBox.Show(strERR, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
}
// With no selectable reason, both the image OK and the menu OK are disabled. The Enter shortcut
// also stops, because it checks imgOK.Enabled.
if (cmbUndeliverReason.Items.Count <= 0 ){
imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_disable.gif"));
imgOK.Enabled = false;
mnuOK.Enabled = false;
imgOK.Refresh();
}
} catch (Exception Ex) {
string strERR = Config.gvardrResource["vldErr"].ToString();
CustomException en = new CustomException("PPCApp.frmMarkUndeliverable.frmMarkUndeliverable_Load", Ex.Message, Ex.StackTrace, strERR);
MessageBox.Show(strERR, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
}
}
/// <summary>
/// Applies the same disabled state as the empty-reason case in Load.
/// </summary>
private void DisableControls() {
imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_disable.gif"));
imgOK.Enabled = false;
imgOK.Refresh();
mnuOK.Enabled = false;
}

private void frmMarkUndeliverable_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
pnlInput.Dispose();
}
		
/// <summary>
/// Menu and label text come from the resource table. The window title and the About item are fixed
/// English strings.
/// </summary>
private void SetLabelValues() {
lblResMarkUndeliverable.Text			= Config.gvardrResource["lblResMarkUndeliverable"].ToString();
lblResReasonForUndeliver.Text			= Config.gvardrResource["lblResReasonForUndeliver"].ToString();				
this.Text								= "Route Assistant Europe";
mnuAbout.Text 							= "About Route Assistant";
mnuHelp.Text							= Config.gvardrResource["Helpmnu"].ToString();
mnuExit.Text							= Config.gvardrResource["exitmnu"].ToString();
mnuCancel.Text							= Config.gvardrResource["Cancelmnu"].ToString();
mnuApp.Text								= Config.gvardrResource["Appmnu"].ToString();
mnuActions.Text							= Config.gvardrResource["Actionsmnu"].ToString();
mnuOK.Text								= Config.gvardrResource["Okmnu"].ToString();
lblCustomerName.Text					= Config.gvarCustName;

}
		
/// <summary>
/// Returns true only after every step has succeeded. Steps run in order: remove old type-5 records
/// for this stop, append the new one, bump the route counter, mark the stop on disk, then update
/// memory. A failure partway leaves the earlier steps written.
/// </summary>
private bool CreateUndeliverableTransaction() {
string strTMP;
XMLParser cXml = new XMLParser();
string strTransFileFullName;
string strROUTEFileFullName;
string strSTOPFileFullName;
string strUndeliverFileFullName;
string strHeader;
string strTransaction;
string ROUTEFileElement;
int intUndeliver;
intUndeliver = 0;
strTransFileFullName = UIUtil.FileName("ABSXML_EU\\Work\\DeliveryTransactions_")+ Config.gvarCustID + ".xml";
// The customer's delivery transaction file is deleted before the reason check, so this happens
// even when no reason is chosen.
if (File.Exists(strTransFileFullName))  File.Delete(strTransFileFullName);

strUndeliverFileFullName = UIUtil.FileName("ABSXML_EU\\Work\\StopTransactions_") + Config.gvarROUTE_ID + ".xml";;
strHeader = "ID~StopID~ArrivalTime~ReasonID";
strTransaction = string.Empty;
try {
// A missing reason warns, refocuses the combo and returns false before any file is written.
if(cmbUndeliverReason.SelectedIndex < 0) {
strTMP = Config.gvardrResource["vdrBlankCombo"].ToString() + Config.gvardrResource["lblResReasonForUndeliver"].ToString();
MessageBox.Show(strTMP, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
cmbUndeliverReason.Focus();
return false;
}
// Remove earlier undeliverable transactions (ID 5) for this stop
if(File.Exists(strUndeliverFileFullName)  ) {
using(StreamReader srXML = new StreamReader(strUndeliverFileFullName,System.Text.Encoding.Default)) {
System.Xml.XmlTextReader XmlReader = new System.Xml.XmlTextReader(srXML);
XmlReader.XmlResolver = null;
System.Xml.XmlDocument XmlDoc = new System.Xml.XmlDocument();
XmlDoc.Load(XmlReader);
System.Xml.XmlNodeList elemList = XmlDoc.GetElementsByTagName("Transaction");
// The node list from GetElementsByTagName is live, so removing an element shifts the next one into
// slot i. Decrementing i rechecks that slot. With matches at 0 and 1, removing 0 sets i to -1,
// then 0, which is the former element 1.
for (int i = 0; i < elemList.Count; i++) {
System.Xml.XmlNode elem = elemList.Item(i);
if((((System.Xml.XmlElement)elem).GetAttribute("ID").ToString()=="5") && (((System.Xml.XmlElement)elem).GetAttribute("StopID").ToString()==Config.gvarCustID)) {
// RemoveChild needs each Transaction to be a direct child of the root element. Otherwise it
// throws, and the save-error path handles it.
XmlDoc.DocumentElement.RemoveChild(elem);
i--;
}
}
XmlReader.Close();
System.Xml.XmlTextWriter XmlWriter = null;
XmlWriter = new System.Xml.XmlTextWriter(strUndeliverFileFullName,System.Text.Encoding.Default);
XmlWriter.WriteRaw(XmlDoc.InnerXml) ;
XmlWriter.Close();
XmlDoc = null;
}
}
//WriteTransaction
strTransaction = "5~"+Config.gvarCustID+"~"+System.DateTime.Now.ToString("HH:mm", Config.commCulture) +"~"+cmbUndeliverReason.SelectedValue;
cXml.WriteTransaction(strUndeliverFileFullName, strHeader, strTransaction);

// Write UndeliverStops							
strROUTEFileFullName = UIUtil.FileName("ABSXML_EU\\Route_"+Config.gvarROUTE_ID+".xml");
// An empty UndeliverStops value writes 1. Any other value must parse as an integer and is
// incremented, so "3" becomes 4. A non-numeric value throws and ends in the save-error message.
ROUTEFileElement = cXml.ReadXML(strROUTEFileFullName, "Route", "UndeliverStops");
intUndeliver = 1;
if(!ROUTEFileElement.Equals(string.Empty)) {
intUndeliver = Convert.ToInt32(ROUTEFileElement);
intUndeliver++;
}
// A false result is shown as a read-only file. The transaction appended above stays in the file.
if(!cXml.UpdateXML(strROUTEFileFullName, "Route", "UndeliverStops", intUndeliver.ToString())) {
MessageBox.Show(strROUTEFileFullName + " " +Config.gvardrResource["vldFileReadOnly"].ToString(), Config.gvardrResource["messageBoxTitleWarning"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);	
return false;
}
// Write Stops as Undeliverable							
strSTOPFileFullName = UIUtil.FileName("ABSXML_EU\\Stops_"+Config.gvarROUTE_ID+".xml");
// Sets Status to 2 on the Stop element whose ID equals the current customer ID.
if(!cXml.UpdateXML(strSTOPFileFullName, "Stop", "ID", Config.gvarCustID, "Status", "2")) {
MessageBox.Show(strSTOPFileFullName + " " + Config.gvardrResource["vldFileReadOnly"].ToString(), Config.gvardrResource["messageBoxTitleWarning"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);	
return false;
}
// Loads the shared stop table only if no screen has loaded it yet. The matching rows are then set
// to 2, so other screens see the new status without rereading the file.
if(Config.gvardtStop == null ) {
Config.gvardtStop = cXml.LoadXML(strSTOPFileFullName, "Stop");
}
DataRow[] rowFound = Config.gvardtStop.Select("ID=" + Config.gvarCustID);
foreach (DataRow dr in rowFound) {
dr["Status"] = "2";
}
// Cleared on success, so a later Cancel from this form goes to the stop listing.
Config.blnFromStopScreen = false;
cXml = null;
} catch(Exception Ex){
strTMP = Config.gvardrResource["vldSaveErr"].ToString();
CustomException en = new CustomException("PPCApp.frmMarkUndeliverable.CreateUndeliverableTransaction", Ex.Message,Ex.StackTrace, strTMP);
MessageBox.Show(strTMP, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);	
return false;
}															
return true;
}
private void SetTabIndex() {
cmbUndeliverReason.TabIndex = 1;
imgOK.TabIndex=2;
imgCancel.TabIndex=3;
}

/// <summary>
/// Runs whenever the keyboard opens or closes. On Windows CE it resizes the form; elsewhere it
/// redoes the scroll bars. Errors are only logged.
/// </summary>
private void pnlInput_EnabledChanged(object sender, System.EventArgs e) {
try {
if (Constants.isWINCE) CallSIP();
else pResizeScrollBar();
} catch(Exception Ex) {
CustomException en = new CustomException("PPCApp.frmInfoScreen.pnlInput_EnabledChanged", Ex.Message,Ex.StackTrace, Config.gvardrResource["InputSip"].ToString());
}
}		
				
/// <summary>
/// With the keyboard open, vScrollBar.Maximum becomes (272-188)+17 = 101. LargeChange then becomes
/// 102 and Maximum 202, so the largest reachable value is 202-102+1 = 101 pixels. pnlMain narrows
/// by the bar's 16 pixels to 240, giving a horizontal LargeChange of 49 and a reach of 65-49+1 =
/// 17. With the keyboard closed, the vertical reach becomes 8-5+1 = 4.
/// </summary>
private void pResizeScrollBar () {
pnlMain.Width = 256;
pnlMain.Height = 272;
if (pnlInput.Enabled) {
vScrollBar.Height = 188;
hScrollBar.Width = 223;
vScrollBar.Maximum = (pnlMain.Height - 188) + 17;
vScrollBar.Visible = true;
hScrollBar.Visible = true;
vScrollBar.BringToFront();
hScrollBar.BringToFront();
pnlMain.Width = pnlMain.Width - vScrollBar.Width;
} else {
vScrollBar.Visible = false;
hScrollBar.Visible = false;
vScrollBar.Height = 268;
vScrollBar.Maximum = pnlMain.Height - 268;
vScrollBar.SendToBack();
hScrollBar.SendToBack();
pnlMain.Width = pnlMain.Width + vScrollBar.Width ;
}
vScrollBar.LargeChange = (vScrollBar.Maximum / 1) + 1;
vScrollBar.Maximum = (vScrollBar.LargeChange * 2) - 2;
hScrollBar.Maximum = 65;
hScrollBar.LargeChange = (pnlMain.Width  ) - 191; ;
hScrollBar.Left = 0;
hScrollBar.Top = 171;
// Reapplies the current scroll offsets so the panel matches the bars after their limits change.
pnlMain.Top = -vScrollBar.Value;
pnlMain.Left = -hScrollBar.Value;
}

/// <summary>
/// Scrolls by moving pnlMain up by the bar's value rather than scrolling the form.
/// </summary>
private void vScrollBar_ValueChanged(object sender, System.EventArgs e) {
pnlMain.Top = -vScrollBar.Value  ;
}

private void hScrollBar_ValueChanged(object sender, System.EventArgs e) {
pnlMain.Left =  -1 * hScrollBar.Value  ;
}

/// <summary>
/// When the panel is closed, the form gets back the full screen height saved in the constructor.
/// </summary>
private void CallSIP() {
VisibleRect = pnlInput.VisibleDesktop;
if (!pnlInput.Enabled) {
this.Height = PanelOriginalHeight;
return;
} 
// The visible desktop already leaves out the input panel.
this.Height = VisibleRect.Height;
}
#region Windows Form Designer generated code
/// <summary>
/// Layout depends on Constants.isWINCE. Windows CE puts pnlMain at y 24 in a borderless 240x298
/// form; the desktop uses a fixed 240x272 window. The combo's TabIndex of 0 is later replaced by
/// SetTabIndex.
/// </summary>
private void InitializeComponent() {
this.pnlMain = new System.Windows.Forms.Panel();
this.cmbUndeliverReason = new System.Windows.Forms.ComboBox();
this.lblResReasonForUndeliver = new System.Windows.Forms.Label();
this.lblCustomerName = new System.Windows.Forms.Label();
this.pnlMarkUndeliverable = new System.Windows.Forms.Panel();
this.lblResMarkUndeliverable = new System.Windows.Forms.Label();
this.mnuOK = new System.Windows.Forms.MenuItem();
this.mnuActions = new System.Windows.Forms.MenuItem();
this.mnuCancel = new System.Windows.Forms.MenuItem();
this.mnuStartScreen = new System.Windows.Forms.MainMenu();
this.mnuApp = new System.Windows.Forms.MenuItem();
this.mnuExit = new System.Windows.Forms.MenuItem();
this.mnuHelp = new System.Windows.Forms.MenuItem();
this.mnuAbout = new System.Windows.Forms.MenuItem();
this.hScrollBar = new System.Windows.Forms.HScrollBar();
this.vScrollBar = new System.Windows.Forms.VScrollBar();
this.pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
this.pnlMain.SuspendLayout();
this.pnlMarkUndeliverable.SuspendLayout();
this.SuspendLayout();
this.pnlMain.Parent = this;
this.vScrollBar.Parent = this;
this.hScrollBar.Parent = this;
// 
// pnlMain
// 
this.pnlMain.BackColor = System.Drawing.Color.White;
this.pnlMain.Controls.Add(this.cmbUndeliverReason);
this.pnlMain.Controls.Add(this.lblResReasonForUndeliver);
this.pnlMain.Controls.Add(this.lblCustomerName);
this.pnlMain.Controls.Add(this.pnlMarkUndeliverable);
if (Constants.isWINCE) {
this.pnlMain.Location = new System.Drawing.Point(0, 24);
} else {
this.pnlMain.Location = new System.Drawing.Point(0, 0);
}
this.pnlMain.Name = "pnlMain";
this.pnlMain.Size = new System.Drawing.Size(240, 272);
// 
// cmbUndeliverReason
// 
this.cmbUndeliverReason.Location = new System.Drawing.Point(48, 88);
this.cmbUndeliverReason.Name = "cmbUndeliverReason";
this.cmbUndeliverReason.Size = new System.Drawing.Size(176, 22);
this.cmbUndeliverReason.TabIndex = 0;
this.cmbUndeliverReason.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbUndeliverReason_KeyPress);
// 
// lblResReasonForUndeliver
// 
this.lblResReasonForUndeliver.Location = new System.Drawing.Point(8, 64);
this.lblResReasonForUndeliver.Name = "lblResReasonForUndeliver";
this.lblResReasonForUndeliver.Size = new System.Drawing.Size(229, 16);
this.lblResReasonForUndeliver.Text = "Reason for being Undeliverable";
// 
// lblCustomerName
// 
this.lblCustomerName.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold);
this.lblCustomerName.Location = new System.Drawing.Point(0, 26);
this.lblCustomerName.Name = "lblCustomerName";
this.lblCustomerName.Size = new System.Drawing.Size(240, 24);
this.lblCustomerName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
// 
// pnlMarkUndeliverable
// 
this.pnlMarkUndeliverable.BackColor = System.Drawing.Color.Gray;
this.pnlMarkUndeliverable.Controls.Add(this.lblResMarkUndeliverable);
this.pnlMarkUndeliverable.Location = new System.Drawing.Point(0, 0);
this.pnlMarkUndeliverable.Name = "pnlMarkUndeliverable";
this.pnlMarkUndeliverable.Size = new System.Drawing.Size(240, 24);
// 
// lblResMarkUndeliverable
// 
this.lblResMarkUndeliverable.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
this.lblResMarkUndeliverable.ForeColor = System.Drawing.Color.White;
this.lblResMarkUndeliverable.Location = new System.Drawing.Point(2, 3);
this.lblResMarkUndeliverable.Name = "lblResMarkUndeliverable";
this.lblResMarkUndeliverable.Size = new System.Drawing.Size(232, 17);
this.lblResMarkUndeliverable.Text = "Mark Undeliverable";
this.lblResMarkUndeliverable.TextAlign = System.Drawing.ContentAlignment.TopCenter;
// 
// mnuOK
// 
this.mnuOK.Text = "";
this.mnuOK.Click += new System.EventHandler(this.mnuOK_Click);
// 
// mnuActions
// 
this.mnuActions.MenuItems.Add(this.mnuOK);
this.mnuActions.MenuItems.Add(this.mnuCancel);
this.mnuActions.Text = "";
// 
// mnuCancel
// 
this.mnuCancel.Text = "";
this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
// 
// mnuStartScreen
// 
this.mnuStartScreen.MenuItems.Add(this.mnuApp);
this.mnuStartScreen.MenuItems.Add(this.mnuActions);
this.mnuStartScreen.MenuItems.Add(this.mnuHelp);
// 
// mnuApp
// 
this.mnuApp.MenuItems.Add(this.mnuExit);
this.mnuApp.Text = "";
// 
// mnuExit
// 
this.mnuExit.Text = "";
this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
// 
// mnuHelp
// 
this.mnuHelp.MenuItems.Add(this.mnuAbout);
this.mnuHelp.Text = "";
// 
// mnuAbout
// 
this.mnuAbout.Text = "";
this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
// 
// hScrollBar
// 
this.hScrollBar.Location = new System.Drawing.Point(0, 249);
this.hScrollBar.Maximum = 91;
this.hScrollBar.Name = "hScrollBar";
this.hScrollBar.Size = new System.Drawing.Size(236, 17);
this.hScrollBar.SmallChange = 5;
this.hScrollBar.TabIndex = 2;
this.hScrollBar.Visible = false;
this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
// 
// vScrollBar
// 
this.vScrollBar.Location = new System.Drawing.Point(224, 0);
this.vScrollBar.Maximum = 91;
this.vScrollBar.Name = "vScrollBar";
this.vScrollBar.Size = new System.Drawing.Size(16, 176);
this.vScrollBar.SmallChange = 5;
this.vScrollBar.TabIndex = 1;
this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
// 
// pnlInput
// 
this.pnlInput.EnabledChanged += new System.EventHandler(this.pnlInput_EnabledChanged);
// 
// frmMarkUndeliverable
// 



this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
if (Constants.isWINCE) {
this.ClientSize = new System.Drawing.Size(240, 298);
FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
this.AutoScroll = true;
} else {
this.ClientSize = new System.Drawing.Size(240, 272);
FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
this.AutoScroll = false;
}

this.ControlBox = false;
this.KeyPreview = true;
this.Menu = this.mnuStartScreen;
this.MinimizeBox = false;
this.Name = "frmMarkUndeliverable";
this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMarkUndeliverable_Closing);
this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmMarkUndeliverable_KeyPress);
this.Load += new System.EventHandler(this.frmMarkUndeliverable_Load);
this.pnlMain.ResumeLayout(false);
this.pnlMarkUndeliverable.ResumeLayout(false);
this.ResumeLayout(false);
}
#endregion  Windows Form Designer generated code
/// <summary>
/// Last visible desktop area read from the input panel in CallSIP.
/// </summary>
private System.Drawing.Rectangle VisibleRect;
private ImageButton imgOK;
private ImageButton imgCancel;
private System.Windows.Forms.Panel pnlMarkUndeliverable;
private System.Windows.Forms.MenuItem mnuOK;
private System.Windows.Forms.MenuItem mnuActions;
private System.Windows.Forms.MenuItem mnuCancel;
private System.Windows.Forms.MainMenu mnuStartScreen;
private System.Windows.Forms.MenuItem mnuApp;
private System.Windows.Forms.MenuItem mnuExit;
private System.Windows.Forms.MenuItem mnuHelp;
private System.Windows.Forms.MenuItem mnuAbout;
private System.Windows.Forms.Label lblCustomerName;
private System.Windows.Forms.ComboBox cmbUndeliverReason;
private System.Windows.Forms.Label lblResMarkUndeliverable;
private System.Windows.Forms.Label lblResReasonForUndeliver;
private System.Windows.Forms.HScrollBar hScrollBar;
private System.Windows.Forms.VScrollBar vScrollBar;
private System.Windows.Forms.Panel pnlBottom;
private int PanelOriginalHeight;
private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
private System.Windows.Forms.Panel pnlMain;
/// <summary>
/// Filled in Load with the route, stops and reason file names, in that index order.
/// </summary>
private string[] fileNameWithPath = new string[3];
private string[] fileName = new string[3];
private int diffDepartMinutes;
}
}
