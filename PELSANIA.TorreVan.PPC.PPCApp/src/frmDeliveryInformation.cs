/*
 * Shows the delivery-note lines for the current customer and lets the user move on to the stop
 * screen or go back to the stop list. On load, screen texts come from the resource table, the
 * layout is fitted to the platform, and the customer's delivery-notes XML is read into dtDelivery.
 * Each line's status comes from a separate transactions file. The rows are then listed through a
 * DataView sorted by Code, Size and Desc. The selection handler relies on that same sort, so a
 * list position maps to the same row. OK and Back open the next form through UIUtil and then
 * dispose this one.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Xml;
using PELSANIA.TorreVan.PPC.Components;


namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// Shows the products to deliver for the current stop.
	/// </summary>
	public class frmDeliveryInformation : System.Windows.Forms.Form
	{
		#region Local Variables
		
		/// <summary>
		/// These image buttons are built in code rather than by the designer and are placed on
		/// pnlBottom. Their bitmaps are swapped by the focus handlers below.
		/// </summary>
		private ImageButton imgOK, imgBack;
		private System.Windows.Forms.ColumnHeader colProduct;
		private System.Windows.Forms.ColumnHeader colDeliv;
		private System.Windows.Forms.ColumnHeader colPickUp;
		private System.Windows.Forms.Label lblResCode;
		private System.Windows.Forms.Label lblCode;
		private System.Windows.Forms.Label lblTube;
		private System.Windows.Forms.Label lblResTube;
		private System.Windows.Forms.Label lblResFreq;
		private System.Windows.Forms.Label lblResProdSelection;
		private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
		private System.Windows.Forms.Label lblFreq;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.Panel pnlProductSelection;
		private System.Windows.Forms.HScrollBar hScrollBar;
		private System.Windows.Forms.VScrollBar vScrollBar;
		private System.Windows.Forms.ListView lvwProducts;
		private System.Windows.Forms.MainMenu mnuStartScreen;
		private System.Windows.Forms.MenuItem mnuApp;
		private System.Windows.Forms.MenuItem mnuBack;
		private System.Windows.Forms.MenuItem mnuSep1;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuActions;
		private System.Windows.Forms.MenuItem mnuOK;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Timer tmrProduct;
		
		/// <summary>
		/// Index of the item selected when the grid is filled. The one-shot timer scrolls this item
		/// into view after Load finishes.
		/// </summary>
		private int intProductSelectedLoad;
		private string strDelNoteNr = string.Empty;
		private string strDelLineId = string.Empty;
		private string strPickQty = string.Empty;
		/// <summary>
		/// Read only by GetDeliveryQty, GetPickupQty and GetEnteredBarcode. While these tables are
		/// null, those helpers return 0 or an empty string.
		/// </summary>
		private System.Data.DataTable dtDelTrans;
		private System.Data.DataTable dtStopTrans;
		/// <summary>
		/// Built once by CreateDataTable and filled by FillDeliveryData. Its DefaultView sort ties
		/// each list position to a row.
		/// </summary>
		private System.Data.DataTable dtDelivery;
		/// <summary>
		/// Last visible-desktop rectangle read from the input panel by CallSIP.
		/// </summary>
		private System.Drawing.Rectangle VisibleRect;
		/// <summary>
		/// Full screen height captured in the constructor. CallSIP restores the form to this height
		/// when the input panel closes.
		/// </summary>
		private int PanelOriginalHeight;

		private String[] fileNameWithPath = new String[2];
		private String[] fileName = new String[2];
		#endregion

		/// <summary>
		/// Constructor 
		/// </summary>
		public frmDeliveryInformation()
		{
			// Must run first, because pnlMain is created here and pnlBottom is parented to it
			// below.
			InitializeComponent();

			// A 48-pixel strip at y=224 inside pnlMain holds the image buttons, so it moves with
			// pnlMain when the scroll bars shift it.
			pnlBottom = new System.Windows.Forms.Panel();
			pnlBottom.Bounds = new Rectangle(0, 224, 240, 48);
			pnlBottom.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
			pnlBottom.SendToBack();
			pnlBottom.Parent = this.pnlMain;
			// Sent to the back again after reparenting, because z-order applies within the new
			// parent's control list.
			pnlBottom.SendToBack();

			imgOK = new ImageButton();
			// The bitmap comes from an embedded resource. If the manifest name does not match
			// exactly, GetManifestResourceStream returns null and the Bitmap cannot be built.
			imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));   
			// Both buttons are 42x42. The back button starts at x=47, which leaves a 3-pixel gap
			// after this one (2+42=44).
			imgOK.Bounds = new Rectangle(2, 2, 42, 42);      
			imgOK.Click += new EventHandler(imgOK_Click);
			imgOK.GotFocus +=new EventHandler(imgOK_GotFocus);
			imgOK.LostFocus +=new EventHandler(imgOK_LostFocus);
			imgOK.Parent = pnlBottom;

			imgBack = new ImageButton();
			imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));   
			imgBack.Bounds = new Rectangle(47,2, 42, 42);      
			imgBack.Click += new EventHandler(imgBack_Click);
			imgBack.GotFocus +=new EventHandler(imgBack_GotFocus);
			imgBack.LostFocus +=new EventHandler(imgBack_LostFocus);
			imgBack.Parent = pnlBottom;
			imgBack.Parent = pnlBottom;

			// Taken after the controls are built; CallSIP uses it to undo the height reduction it
			// applies.
			PanelOriginalHeight = Screen.PrimaryScreen.Bounds.Height;

			//Set TabIndex for Controls
			SetTabIndex();

		}
		#region Events for Custom Controls

		/// <summary>
		/// The focus handlers swap between the normal and the focus bitmap. A new Bitmap is decoded
		/// from the resource on every focus change.
		/// </summary>
		private void imgBack_LostFocus(object sender, EventArgs e)
		{       
			imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
			imgBack.Refresh();
		}

		private void imgBack_GotFocus(object sender, EventArgs e)
		{
			imgBack.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back_focus.gif"));
			imgBack.Refresh();
		}

		/// <summary>
		/// Only swaps when enabled, so the disabled bitmap set by DisableControls or
		/// FillDeliveryData is not replaced when focus moves.
		/// </summary>
		private void imgOK_LostFocus(object sender, EventArgs e)
		{
			if (imgOK.Enabled==true)
			{
				imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));
				imgOK.Refresh();
			}
		}

		private void imgOK_GotFocus(object sender, EventArgs e)
		{
			if (imgOK.Enabled==true)
			{
				imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_focus.gif"));
				imgOK.Refresh();
			}
		}

		/// <summary>
		/// Opens the stop screen. Clearing blnPOVLabelRequired means SetLabelValues shows the
		/// normal header the next time this form loads, unless something sets the flag again.
		/// </summary>
		private void imgOK_Click(object sender, EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
                Config.blnPOVLabelRequired = false;
				Config.blnSyncForm=false;

				// The next form is shown before this one is disposed. If loading it throws, the
				// error is logged through CustomException and this form stays open.
				Form objToLoad = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopScreen);

				objToLoad.Show();

				Cursor.Current = Cursors.Default;

				this.Dispose();
				Close();
			}
			catch(Exception ex)
			{
				CustomException obj = new CustomException("PPCApp.frmDeliveryInformation.imgOK_Click", ex.Message, ex.StackTrace, string.Empty);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Same pattern as imgOK_Click, but returns to the stop listing screen and does not touch
		/// blnSyncForm.
		/// </summary>
		private void imgBack_Click(object sender, EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				Config.blnPOVLabelRequired = false;
				Form objToLoad = UIUtil.LoadDialogForm(UIUtil.PELSANIAFormType.StopListingScreen);

				objToLoad.Show();

				Cursor.Current = Cursors.Default;

				this.Dispose();
				Close();
			}
			catch(Exception ex)
			{
				CustomException obj = new CustomException("PPCApp.frmDeliveryInformation.imgBack_Click", ex.Message, ex.StackTrace, string.Empty);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The input panel is disposed here as well as in the Closing handler.
			pnlInput.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.pnlMain = new System.Windows.Forms.Panel();
            this.lblFreq = new System.Windows.Forms.Label();
            this.lblResFreq = new System.Windows.Forms.Label();
            this.lblCode = new System.Windows.Forms.Label();
            this.lblResCode = new System.Windows.Forms.Label();
            this.lvwProducts = new System.Windows.Forms.ListView();
            this.colProduct = new System.Windows.Forms.ColumnHeader();
            this.colDeliv = new System.Windows.Forms.ColumnHeader();
            this.colPickUp = new System.Windows.Forms.ColumnHeader();
            this.pnlProductSelection = new System.Windows.Forms.Panel();
            this.lblResProdSelection = new System.Windows.Forms.Label();
            this.lblTube = new System.Windows.Forms.Label();
            this.lblResTube = new System.Windows.Forms.Label();
            this.pnlInput = new Microsoft.WindowsCE.Forms.InputPanel();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.mnuStartScreen = new System.Windows.Forms.MainMenu();
            this.mnuApp = new System.Windows.Forms.MenuItem();
            this.mnuBack = new System.Windows.Forms.MenuItem();
            this.mnuSep1 = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.mnuActions = new System.Windows.Forms.MenuItem();
            this.mnuOK = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.mnuAbout = new System.Windows.Forms.MenuItem();
            this.tmrProduct = new System.Windows.Forms.Timer();
            this.pnlMain.SuspendLayout();
            this.pnlProductSelection.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlMain.Controls.Add(this.lblFreq);
            this.pnlMain.Controls.Add(this.lblResFreq);
            this.pnlMain.Controls.Add(this.lblCode);
            this.pnlMain.Controls.Add(this.lblResCode);
            this.pnlMain.Controls.Add(this.lvwProducts);
            this.pnlMain.Controls.Add(this.pnlProductSelection);
            this.pnlMain.Controls.Add(this.lblTube);
            this.pnlMain.Controls.Add(this.lblResTube);
            this.pnlMain.Name = "pnlMain";
            if (Constants.isWINCE)
            {
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 26, 240, 268);
            }
            else
            {
                this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 268);
            }
            // 
            // lblFreq
            // 
            this.lblFreq.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblFreq.Location = new System.Drawing.Point(208, 204);
            this.lblFreq.Name = "lblFreq";
            this.lblFreq.Size = new System.Drawing.Size(32, 16);
            // 
            // lblResFreq
            // 
            this.lblResFreq.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblResFreq.Location = new System.Drawing.Point(176, 204);
            this.lblResFreq.Name = "lblResFreq";
            this.lblResFreq.Size = new System.Drawing.Size(32, 16);
            this.lblResFreq.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblCode
            // 
            this.lblCode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblCode.Location = new System.Drawing.Point(42, 204);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(42, 16);
            // 
            // lblResCode
            // 
            this.lblResCode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblResCode.Location = new System.Drawing.Point(1, 204);
            this.lblResCode.Name = "lblResCode";
            this.lblResCode.Size = new System.Drawing.Size(38, 16);
            this.lblResCode.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // lvwProducts
            // 
            this.lvwProducts.Columns.Add(this.colProduct);
            this.lvwProducts.Columns.Add(this.colDeliv);
            this.lvwProducts.Columns.Add(this.colPickUp);
            this.lvwProducts.FullRowSelect = true;
            this.lvwProducts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvwProducts.Location = new System.Drawing.Point(0, 24);
            this.lvwProducts.Name = "lvwProducts";
            this.lvwProducts.Size = new System.Drawing.Size(240, 175);
            this.lvwProducts.TabIndex = 17;
            this.lvwProducts.TabStop = false;
            this.lvwProducts.View = System.Windows.Forms.View.Details;
            this.lvwProducts.SelectedIndexChanged += new System.EventHandler(this.lvwProducts_SelectedIndexChanged);
            // 
            // colProduct
            // 
            this.colProduct.Text = "Product";
            this.colProduct.Width = 146;
            // 
            // colDeliv
            // 
            this.colDeliv.Text = "Deliv";
            this.colDeliv.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colDeliv.Width = 37;
            // 
            // colPickUp
            // 
            this.colPickUp.Text = "Pick Up";
            this.colPickUp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colPickUp.Width = 54;
            // 
            // pnlProductSelection
            // 
            this.pnlProductSelection.BackColor = System.Drawing.Color.Gray;
            this.pnlProductSelection.Controls.Add(this.lblResProdSelection);
            this.pnlProductSelection.Location = new System.Drawing.Point(0, 0);
            this.pnlProductSelection.Name = "pnlProductSelection";
            this.pnlProductSelection.Size = new System.Drawing.Size(240, 24);
            // 
            // lblResProdSelection
            // 
            this.lblResProdSelection.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblResProdSelection.ForeColor = System.Drawing.Color.White;
            this.lblResProdSelection.Location = new System.Drawing.Point(2, 3);
            this.lblResProdSelection.Name = "lblResProdSelection";
            this.lblResProdSelection.Size = new System.Drawing.Size(232, 17);
            this.lblResProdSelection.Text = "Product To Deliver";
            this.lblResProdSelection.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblTube
            // 
            this.lblTube.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblTube.Location = new System.Drawing.Point(120, 204);
            this.lblTube.Name = "lblTube";
            this.lblTube.Size = new System.Drawing.Size(56, 16);
            // 
            // lblResTube
            // 
            this.lblResTube.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblResTube.Location = new System.Drawing.Point(79, 204);
            this.lblResTube.Name = "lblResTube";
            this.lblResTube.Size = new System.Drawing.Size(43, 16);
            this.lblResTube.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlInput
            // 
            this.pnlInput.EnabledChanged += new System.EventHandler(this.pnlInput_EnabledChanged);
            // 
            // hScrollBar
            // 
            this.hScrollBar.Location = new System.Drawing.Point(0, 248);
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
            this.mnuBack.Text = "";
            this.mnuBack.Click += new System.EventHandler(this.mnuBack_Click);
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
            this.mnuActions.MenuItems.Add(this.mnuOK);
            this.mnuActions.Text = "";
            // 
            // mnuOK
            // 
            this.mnuOK.Text = "";
            this.mnuOK.Click += new System.EventHandler(this.mnuOK_Click);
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
            // tmrProduct
            // 
            this.tmrProduct.Tick += new System.EventHandler(this.tmrProduct_Tick);
            // 
            // frmDeliveryInformation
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
            this.Controls.Add(this.vScrollBar);
            this.Controls.Add(this.hScrollBar);
            this.KeyPreview = true;
            this.Menu = this.mnuStartScreen;
            this.MinimizeBox = false;
            this.Name = "frmDeliveryInformation";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmDeliveryInformation_Closing);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmDeliveryInformation_KeyPress);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDeliveryInformation_KeyDown);
            this.Load += new System.EventHandler(this.frmProductSelection_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlProductSelection.ResumeLayout(false);
            this.ResumeLayout(false);
            
		}
		#endregion

		#region Events


		/// <summary>
		/// Escape is left to the KeyPress handler. When the list does not have focus, Up and Down
		/// move the selection by one item and stop at the ends. When the list has focus, the
		/// ListView handles the arrows itself.
		/// </summary>
		private void frmDeliveryInformation_KeyDown(object sender, KeyEventArgs e)
		{
			string strMessage = string.Empty;
			if (e.KeyCode == Keys.Escape)
				return;

			if (lvwProducts.Focused != true)
			{
				if (e.KeyCode == Keys.Up)  
				{
					// With nothing selected, the key is swallowed and the user is asked to pick
					// from the list.
					if (lvwProducts.SelectedIndices.Count <= 0)
					{
						e.Handled = true;	
						strMessage = Config.gvardrResource["vldSelectFromList"].ToString();
						MessageBox.Show(strMessage,Config.gvardrResource["messageBoxTitle"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);
						return;
					}
					if (lvwProducts.SelectedIndices.Count > 0)
					{
						// At index 0 nothing changes. At index 3, item 2 is selected.
						int selindex = lvwProducts.SelectedIndices[0];
						if (selindex != 0)
							lvwProducts.Items[selindex-1].Selected = true;
					}
					e.Handled = true;
				}

				if (e.KeyCode == Keys.Down) 
				{
					if (lvwProducts.SelectedIndices.Count <= 0)
					{
						e.Handled = true;	
						strMessage = Config.gvardrResource["vldSelectFromList"].ToString();
						MessageBox.Show(strMessage,Config.gvardrResource["messageBoxTitle"].ToString(),MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);
						return;
					}
					if (lvwProducts.SelectedIndices.Count > 0)
						{
						int selindex = lvwProducts.SelectedIndices[0];
						// On the last item nothing changes. Otherwise the next item is selected.
						if (selindex != (lvwProducts.Items.Count - 1))
							lvwProducts.Items[selindex+1].Selected = true;
					}
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// The menu items call the image-button handlers, so both paths share the same navigation
		/// and error handling.
		/// </summary>
		private void mnuBack_Click(object sender, System.EventArgs e)
		{
			imgBack_Click(sender, e);
		}

		private void mnuOK_Click(object sender, System.EventArgs e)
		{
			imgOK_Click(sender, e);
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			// Disabling the input panel fires pnlInput_EnabledChanged, which lays the form out
			// again before About is shown modally.
			pnlInput.Enabled=false;
			frmAbout objFrmProdDetail= new frmAbout (); 
			objFrmProdDetail.ShowDialog ();

		}

		/// <summary>
		/// One-shot timer: it disables itself first, then scrolls the load-time selection into
		/// view. It is enabled at the end of Load, so it runs after the form is shown. On any error
		/// it just stays off.
		/// </summary>
		private void tmrProduct_Tick(object sender, EventArgs e)
		{
			try
			{
				tmrProduct.Enabled = false;
				lvwProducts.EnsureVisible(intProductSelectedLoad);
				lvwProducts.Refresh();
			}
			catch
			{
				tmrProduct.Enabled = false;
			}
		}

		/// <summary>
		/// Shows Code and Freq for the selected line, plus Tube for the BDE laundry type.
		/// </summary>
		private void lvwProducts_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{

                if (lvwProducts.SelectedIndices.Count > 0)
                {
                    int selindex = lvwProducts.SelectedIndices[0];
                    DataView dv = dtDelivery.DefaultView;
                    // Must match the sort in FillProductGrid, or the list index would point at a
                    // different row. The list fills dv[0] to dv[n-1] in order, so item 2 reads
                    // dv[2].
                    dv.Sort = "Code,Size,Desc";

                    DataRow row = dv[selindex].Row;                    
                    lblCode.Text = row["Code"].ToString();                    
                    lblFreq.Text = row["Freq"].ToString();

                    // For "BDE", both the tube caption and value are shown. For any other type,
                    // both are hidden and the value is cleared.
                    if (Config.gvarLaundryType.Equals("BDE"))
                    {
						lblTube.Visible = true;
						lblResTube.Visible = true;
						lblTube.Text = row["Tube"].ToString();
					}
					else
					{
						lblTube.Visible = false;
						lblResTube.Visible = false;
						lblTube.Text = "";
                    }
                }
			}
			catch (Exception ex) 
			{
				CustomException objCustomException= new CustomException("PPCApp.frmDeliveryInformation.lvwProducts_SelectedIndexChanged",ex.Message,ex.StackTrace,string.Empty);
			}
			finally
			{
				// Runs even after an error: the selected item is kept visible and focus is
				// returned to the list.
				if (lvwProducts.SelectedIndices.Count > 0)
				{
					int selindex = lvwProducts.SelectedIndices[0];
					lvwProducts.EnsureVisible(selindex);
                    lvwProducts.Focus();
					lvwProducts.Refresh();
				}
			}

		}

		/// <summary>
		/// Order matters. SetLabelValues sets the status constants that GetProductStatus returns,
		/// and may update Config.gvarCustNumber, so it must run before the data is read.
		/// </summary>
		private void frmProductSelection_Load(object sender, EventArgs e)
		{
			try
			{
				// Each setup step has its own try, so a failure in labels or layout is logged and
				// loading continues.
				try
				{
					this.SetLabelValues();
				}
				catch(Exception ex)
				{
					CustomException obj = new CustomException("PPCApp.frmProductSelection.frmDeliveryInformation_Load_SetLabelValues", ex.Message, ex.StackTrace,Config.gvardrResource["InputSip"].ToString());
				}
				
				try
				{
					// The desktop build emulates the device screen with scroll bars. Windows CE
					// resizes the form around the input panel instead.
					if(!Constants.isWINCE)
						pResizeScrollBar();
					else
						CallSIP();
				}
				catch(Exception ex)
				{
					CustomException obj = new CustomException("PPCApp.frmProductSelection.frmDeliveryInformation_Load_pResizeScrollBar", ex.Message, ex.StackTrace,Config.gvardrResource["InputSip"].ToString());
				}

                // A false result means the file was missing or could not be parsed; those paths
                // have already disabled controls and shown a message.
                if (!FillDeliveryData())
                    return;

                // An empty notes file leaves the list empty, and the timer is not started.
                if (dtDelivery == null || dtDelivery.Rows.Count <= 0)
                    return;

				FillProductGrid();

				// With more than 4 items, the Product column narrows from 146 to 133 pixels. With
				// 4 or fewer it keeps its width.
				SetGridWidth(4,0);    
				if(imgOK.Enabled==true)
					imgOK.Focus();            

				tmrProduct.Enabled = true;
			}
			catch(Exception ex)
			{
				CustomException objCustomException= new CustomException("PPCApp.frmDeliveryInformation.frmDeliveryInformation_Load",ex.Message,ex.StackTrace,string.Empty);
			}
		}

		private void frmDeliveryInformation_Closing(object sender, CancelEventArgs e)
		{
			pnlInput.Dispose();
		}

		private void txtDelivered_GotFocus(object sender, EventArgs e)
		{
			if(Constants.OnScreenKeyBoard == true)
				UIUtil.SIPShowHide(true);
		}

		private void txtDelivered_LostFocus(object sender, EventArgs e)
		{
			if(Constants.OnScreenKeyBoard == true)
				UIUtil.SIPShowHide(false);
		}

		private void txtPickedUp_GotFocus(object sender, EventArgs e)
		{
			if(Constants.OnScreenKeyBoard == true)
				UIUtil.SIPShowHide(true);
		}

		private void txtPickedUp_LostFocus(object sender, EventArgs e)
		{
			if(Constants.OnScreenKeyBoard == true)
				UIUtil.SIPShowHide(false);
		}

		/// <summary>
		/// Escape (27) always goes back. Enter (13) on the list confirms. Enter or Space (32)
		/// activates whichever image button has focus. Any other key is ignored.
		/// </summary>
		private void frmDeliveryInformation_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar == (char)27)
			{
				this.imgBack_Click(sender,e);	
				return;
			}
			
			// Focus is read before any handler runs, because the handlers dispose the form.
			bool blnIsListView = lvwProducts.Focused;
			bool blnIsOK = imgOK.Focused;
			bool blnIsExit = imgBack.Focused;

			if((e.KeyChar == (char)13) || (e.KeyChar == (char)32))
			{
				if (e.KeyChar == (char)13)
				{
					if (blnIsListView)
						{
                            imgOK_Click(sender,e);	
						return;
					}
				}
				if(blnIsExit)
				{
					imgBack_Click(sender,e);
					return;
				}
				if (blnIsOK)
				{
                    imgOK_Click(sender,e);
					return;
				}
				return; 
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Fills captions, column headers and menu texts from Config.gvardrResource. A missing
		/// resource key throws, and frmProductSelection_Load logs it.
		/// </summary>
		private void SetLabelValues()
		{
			lblResCode.Text	= Config.gvardrResource["lblResCode"].ToString();
			lblResFreq.Text= Config.gvardrResource["lblResFreq"].ToString();
			if (Config.gvarLaundryType.Equals("BDE"))
			{
                XMLParser xParser = new XMLParser();
                // Looks up the customer number in the route's stops file by matching ID to
                // gvarCustID, and the first match wins. If there is no match or the table is null,
                // gvarCustNumber keeps its previous value.
                DataTable xdtStops = xParser.LoadXML(UIUtil.FileName("ABSXML_EU\\Stops_" + Config.gvarROUTE_ID + ".xml"), "Stop");
                if (xdtStops != null)
                {
                    foreach (DataRow drCustomer in xdtStops.Rows)
                    {
                        if (drCustomer["ID"].ToString() == Config.gvarCustID)
                        {
                            Config.gvarCustNumber = drCustomer["CustNr"].ToString();
                            break;
                        }
                    }
                }

				lblResProdSelection.Text = Config.gvarCustNumber.ToString() + " " + Config.gvardrResource["lblResProdSelectionDeliveryInfo"].ToString();
			}
			else
				lblResProdSelection.Text = Config.gvardrResource["lblResProdSelectionDeliveryInfo"].ToString();


			// When POV is required, the header is replaced entirely, including any BDE customer
			// prefix, with red 12pt bold text.
			if(Config.blnPOVLabelRequired ==true)
			{
				lblResProdSelection.Text = Config.gvardrResource["lblResPOVisRequired"].ToString();
				lblResProdSelection.Font = new Font("Tahoma", 12F, FontStyle.Bold);
                lblResProdSelection.ForeColor = System.Drawing.Color.Red;            
			}
			lblResTube.Text	= Config.gvardrResource["lblResTube"].ToString();
			colProduct.Text = Config.gvardrResource["colProduct"].ToString();
			colDeliv.Text = Config.gvardrResource["colDeliv"].ToString();
			colPickUp.Text = Config.gvardrResource["colPickUp"].ToString();

			this.Text = "Route Assistant Europe";
			mnuAbout.Text =  "About Route Assistant";
			mnuBack.Text = Config.gvardrResource["Backmnu"].ToString();
			mnuExit.Text = Config.gvardrResource["exitmnu"].ToString();
			mnuApp.Text = Config.gvardrResource["Appmnu"].ToString();
			mnuActions.Text = Config.gvardrResource["Actionsmnu"].ToString();
			mnuOK.Text = Config.gvardrResource["Okmnu"].ToString();
			mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString();			
			// Overwrites the shared status constants with localized text. GetProductStatus returns
			// these values, so this must happen before FillDeliveryData.
			Constants.DELIVERYNOTES_STATUS_TODO = Config.gvardrResource["StatusToDo"].ToString();
			Constants.DELIVERYNOTES_STATUS_INPROGRESS = Config.gvardrResource["StatusInProgress"].ToString();
			Constants.DELIVERYNOTES_STATUS_DONE = Config.gvardrResource["StatusDone"].ToString();
		}

		/// <summary>
		/// Lists each sorted row with Product as the text and LineIdFreq as the Tag. Deliv is shown
		/// as an integer, and Pick Up as raw text. A blank Delqty becomes 0, and a blank Pickqty
		/// stays blank. A non-numeric Delqty such as "x" throws FormatException, which is caught
		/// below and leaves the list partly filled.
		/// </summary>
		private void FillProductGrid()
		{
			try
			{
				ListViewItem listItem;
				DataView dv = dtDelivery.DefaultView;
				dv.Sort = "Code,Size,Desc";
				int intReccount = dv.Count;
				// intSelectedIndex starts at -1 and becomes 0 below, so the first item is always
				// the one selected on load.
				int count = 0, intDelQty = 0, intSelectedIndex = -1;
				string strPickQty = string.Empty;
				string strStatus = string.Empty;
			    
				lvwProducts.Items.Clear();
				for(count = 0; count < intReccount; count++)
				{
					listItem = new ListViewItem(dv[count]["Product"].ToString());
					listItem.Tag = dv[count]["LineIdFreq"].ToString();
					if(!dv[count]["Delqty"].ToString().Trim().Equals(string.Empty))
						intDelQty = Convert.ToInt32(dv[count]["Delqty"]);
					else
						intDelQty = 0;
					if(!dv[count]["Pickqty"].ToString().Trim().Equals(string.Empty))
						strPickQty = dv[count]["Pickqty"].ToString();
					else
						strPickQty = string.Empty;
					listItem.ForeColor = System.Drawing.Color.Green;
					strStatus = dv[count]["Status"].ToString();
                    listItem.SubItems.Add(intDelQty.ToString());
					listItem.SubItems.Add(strPickQty.ToString());
					lvwProducts.Items.Add(listItem);
				}

				// The first item is selected and focused, and its index is kept for the timer.
				if(lvwProducts.Items.Count > 0)
				{
					lvwProducts.Focus();
					if(intSelectedIndex == -1)
						intSelectedIndex = 0;
					lvwProducts.Items[intSelectedIndex].Selected = true;
					lvwProducts.Items[intSelectedIndex].Focused = true;
					intProductSelectedLoad = intSelectedIndex;
				}
				  
			}
			catch(NullReferenceException ex)
			{
				string strErrorMsg = Config.gvardrResource["ArgumentException"].ToString();
				CustomException obj = new CustomException("PPCApp.frmProductSelectionStop.FillProductGrid", ex.Message, ex.StackTrace, strErrorMsg);
			}
			catch(Exception ex)
			{
				CustomException obj = new CustomException("PPCApp.frmProductSelectionStop.FillProductGrid", ex.Message, ex.StackTrace,string.Empty);
			}
		}

		/// <summary>
		/// Narrows column intColNo by 13 pixels each time it is called and the item count exceeds
		/// intDisplayCnt. Load calls it once with (4, 0).
		/// </summary>
		private void SetGridWidth(int intDisplayCnt, int intColNo)
		{
			int count = lvwProducts.Items.Count; 
			if(count > intDisplayCnt)
			{
				lvwProducts.Columns[intColNo].Width = lvwProducts.Columns[intColNo].Width - 13;
				lvwProducts.Refresh();
			}
		}

		/// <summary>
		/// Puts the buttons after the scroll bars (1 and 2) in tab order. The list has index 17 but
		/// TabStop false.
		/// </summary>
		private void SetTabIndex()
		{
			//Buttons
			imgOK.TabIndex = 3;
			imgBack.TabIndex = 4;
		}

		/// <summary>
		/// Re-runs the layout for the current platform whenever the input panel opens or closes.
		/// </summary>
		private void pnlInput_EnabledChanged(object sender, System.EventArgs e)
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
				CustomException obj = new CustomException("PPCApp.frmDeliveryInformation.inputPanel_EnabledChanged",ex.Message,ex.StackTrace,Config.gvardrResource["InputSip"].ToString());
			}
		}

		/// <summary>
		/// Desktop layout: pnlMain becomes 256x272, wider than the 240-pixel client, and the scroll
		/// bars appear while the input panel is enabled. Width, Maximum and LargeChange are derived
		/// below.
		/// </summary>
		private void pResizeScrollBar()
		{
			pnlMain.Width = 256;
			pnlMain.Height = 272;
			if(this.pnlInput.Enabled == true)
			{
				vScrollBar.Height = 188;
				hScrollBar.Width = 223;
				// With the panel up: Maximum = 272-188+17 = 101, then LargeChange = 102 and
				// Maximum = 202. The reachable value is 202-102+1 = 101.
				vScrollBar.Maximum = pnlMain.Height - 188 + 17;
				vScrollBar.Visible = true;
				hScrollBar.Visible = true;
				vScrollBar.BringToFront();
				hScrollBar.BringToFront();
				pnlMain.Width = pnlMain.Width - vScrollBar.Width;
			}
			else
			{
				vScrollBar.Visible = false;
				hScrollBar.Visible = false;
				vScrollBar.Height = 268;
				// With the panel down: Maximum = 4, then LargeChange = 5 and Maximum = 8, which
				// gives a reachable range of 8-5+1 = 4.
				vScrollBar.Maximum = pnlMain.Height - 268;
				vScrollBar.SendToBack();
				hScrollBar.SendToBack();
				pnlMain.Width = pnlMain.Width + vScrollBar.Width;
			}
			vScrollBar.LargeChange = vScrollBar.Maximum / 1 + 1;
			vScrollBar.Maximum = vScrollBar.LargeChange * 2 - 2;
			hScrollBar.Maximum = 65;
			// With the panel up, the width is 256-16 = 240, so LargeChange = 49 and the horizontal
			// reach is 65-49+1 = 17. With it down, the width is 272.
			hScrollBar.LargeChange = pnlMain.Width - 191;
			hScrollBar.Left = 0;
			hScrollBar.Top = 171;
			// Re-applies the current scroll offsets so pnlMain lines up with the new ranges.
			pnlMain.Top = -vScrollBar.Value;
			pnlMain.Left = -hScrollBar.Value;
		}

		private void vScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			// Scrolling moves pnlMain the opposite way: a value of 30 puts its top at -30.
			pnlMain.Top = - vScrollBar.Value;
		}

		private void hScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			pnlMain.Left = - hScrollBar.Value;
		}

		/// <summary>
		/// Reads DeliveryNotes_&lt;customer&gt;.xml into dtDelivery and returns false on any
		/// failure. Rows are appended to any already in dtDelivery, which is not cleared here.
		/// </summary>
		private bool FillDeliveryData()
		{
			DataRow row = null;
			int intDataCounter = 0;			
			string strErrMessage = string.Empty;
			XMLParser xParser = new XMLParser();

			try
			{
				string strfileName = UIUtil.FileName("ABSXML_EU\\DeliveryNotes_") + Config.gvarCustID + ".xml";
                // A missing file disables OK, in both the button and the menu, and shows the
                // message before returning. Back stays usable.
                if (!File.Exists(strfileName))
                {
                    imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_disable.gif"));
                    imgOK.Enabled = false;
                    mnuOK.Enabled = false;
                    imgOK.Refresh();
                    strErrMessage = Config.gvardrResource["vldFileNotExists"].ToString();
                    CustomException obj = new CustomException("PPCApp.frmProductSelectionStop.FillDelilveryData", strErrMessage, string.Empty, strErrMessage);
                    MessageBox.Show(strErrMessage, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return false;
                }

                if (dtDelivery == null)
                    CreateDataTable();

				// Each Line element becomes one row. Columns are written by index in
				// CreateDataTable's order, so reordering columns there breaks this mapping.
				DataTable dt = xParser.LoadXML(strfileName, "Line");
				
                foreach (DataRow drLine in dt.Rows)
                {
					row = dtDelivery.NewRow();
					row[0] = drLine["ID"].ToString();
					row[1] = drLine["Code"].ToString();
					row[2] = drLine["Desc"].ToString();
					row[3] = drLine["Size"].ToString();
					row[4] = drLine["Fin"].ToString();
					row[5] = drLine["Delqty"].ToString();
					row[6] = drLine["Pickqty"].ToString();
					row[7] = drLine["Tube"].ToString();
					row[8] = drLine["Freq"].ToString();
					row[9] = drLine["ProvGrp"].ToString();
                    // Each line opens and parses the transactions file again inside
                    // GetProductStatus.
                    row[10] = GetProductStatus(drLine["ID"].ToString(), drLine["Freq"].ToString());
                    // SrNo is the zero-based position of the line in the file.
                    row[11] = intDataCounter++;
                    string space = string.Empty;
                    if (!drLine["Size"].ToString().Equals(String.Empty))
                        space = " ";
                    // Display text: Size "L" with Desc "Towel" gives "L Towel". An empty Size
                    // gives just "Towel", with no leading space.
                    row[12] = drLine["Size"].ToString() + space + drLine["Desc"].ToString();
                    row[13] = "0";
                    row[14] = "0";
                    // Key stored as the list item's Tag: ID "12" with Freq "3" gives "12-3".
                    row[15] = drLine["ID"].ToString() + "-" + drLine["Freq"].ToString();
                    dtDelivery.Rows.Add(row);
				}
                return true;
            }
            catch (FormatException fex)
			{
				strErrMessage = Config.gvardrResource["ArgumentException"].ToString()+ "DeliveryNotes_" + Config.gvarCustID + ".xml";
				CustomException objCust = new CustomException("PPCApp.frmProductSelectionStop.FillDelilveryData",fex.Message, fex.StackTrace, strErrMessage);
				DisableControls();
				MessageBox.Show(strErrMessage, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
			catch (XmlException xex)
			{
				strErrMessage = Config.gvardrResource["ArgumentException"].ToString()+ "DeliveryNotes_" + Config.gvarCustID + ".xml";
				CustomException objCust = new CustomException("PPCApp.frmProductSelectionStop.FillDelilveryData",xex.Message, xex.StackTrace, strErrMessage);
				DisableControls();
				MessageBox.Show(strErrMessage, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
			catch(ArgumentException aex)
			{
				strErrMessage = Config.gvardrResource["ArgumentException"].ToString() + "DeliveryNotes_" + Config.gvarCustID + ".xml";
				CustomException objCust = new CustomException("PPCApp.frmProductSelectionStop.FillDelilveryData", aex.Message, aex.StackTrace,strErrMessage);
				DisableControls();
				MessageBox.Show(strErrMessage, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				
				return false;
			}
			catch(Exception ex)
			{
				strErrMessage = Config.gvardrResource["vldErr"].ToString();
				CustomException objCust = new CustomException("PPCApp.frmProductSelectionStop.FillDelilveryData", ex.Message, ex.StackTrace,strErrMessage);
				DisableControls();
				MessageBox.Show(strErrMessage, Config.gvardrResource["messageBoxTitleError"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
		}

		/// <summary>
		/// Disables OK in both the button and the menu, with the disabled bitmap, and disables the
		/// list. Back stays usable.
		/// </summary>
		private void DisableControls()
		{
			imgOK.Enabled = false;		
			imgOK.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_disable.gif"));
			mnuOK.Enabled = false;
			imgOK.Refresh();
			lvwProducts.Enabled = false;
		}

		/// <summary>
		/// Column order is the index order FillDeliveryData writes to. Every column is a string
		/// except SrNo, which is Int32.
		/// </summary>
		private void CreateDataTable()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("ID", typeof(System.String));
			dt.Columns.Add("Code", typeof(System.String));
			dt.Columns.Add("Desc", typeof(System.String));
			dt.Columns.Add("Size", typeof(System.String));
			dt.Columns.Add("Fin", typeof(System.String));
			dt.Columns.Add("Delqty", typeof(System.String));
			dt.Columns.Add("Pickqty", typeof(System.String));
			dt.Columns.Add("Tube", typeof(System.String));
			dt.Columns.Add("Freq", typeof(System.String));
			dt.Columns.Add("ProvGrp", typeof(System.String));
			dt.Columns.Add("Status", typeof(System.String));
			dt.Columns.Add("SrNo", typeof(System.Int32));
			dt.Columns.Add("Product", typeof(System.String));
			dt.Columns.Add("Delivered", typeof(System.String));
			dt.Columns.Add("PickedUp", typeof(System.String));
			dt.Columns.Add("LineIdFreq", typeof(System.String));
			dtDelivery = dt;
		}

		/// <summary>
		/// Doubles single quotes for a DataTable.Select string literal, so "a'b" becomes "a''b".
		/// Null becomes empty.
		/// </summary>
		private static string EscapeFilterValue(string value)
		{
			if (value == null)
				return string.Empty;
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Returns the Barcode of the first dtStopTrans row for this stop with ID '9' and the given
		/// Dpt and Cons. It returns empty when the table is null, nothing matches, or an error
		/// occurs.
		/// </summary>
		private string GetEnteredBarcode(string Dpt, string Cons)
		{
			try
			{
				string strBarcode = string.Empty;
				if(dtStopTrans != null)
				{
					DataRow[] foundRows;
					foundRows = dtStopTrans.Select("StopID='" + EscapeFilterValue(Config.gvarCustID) + "' AND ID='9' AND Dpt='" + EscapeFilterValue(Dpt) + "' AND Cons='" + EscapeFilterValue(Cons) + "'");
					if(foundRows.Length > 0)
						strBarcode = foundRows[0]["Barcode"].ToString();
				}
				return strBarcode;
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// A line counts as done when the transactions file has any Transaction with the same ID
		/// and Freq. When the file is missing or nothing matches, the result is the to-do status.
		/// </summary>
		private string GetProductStatus(string LineID, string Freq)
		{
			XMLParser objParser = new XMLParser();
			DataTable dtTrans;
			DataRow[] foundRows;
			string strDelTransFileName = UIUtil.FileName("ABSXML_EU\\Work\\DeliveryTransactions_") + Config.gvarCustID + ".xml";
			string strStatus = Constants.DELIVERYNOTES_STATUS_TODO;

			if (File.Exists(strDelTransFileName))
			{
				dtTrans = objParser.LoadXML(strDelTransFileName, "Transaction");
				foundRows = dtTrans.Select("ID='" + EscapeFilterValue(LineID) + "' AND Freq='" + EscapeFilterValue(Freq) + "'");
				if(foundRows.Length > 0)
				{
					strStatus = Constants.DELIVERYNOTES_STATUS_DONE;
				}
			}
			objParser = null;
			return strStatus;
		}

		/// <summary>
		/// Returns Del from the first matching dtDelTrans row, or 0. A non-numeric Del throws from
		/// Convert.ToInt32.
		/// </summary>
		private int GetDeliveryQty(string LineID, string Freq)
		{
			int intDelQty = 0;
			if(dtDelTrans != null)
			{
				DataRow[] foundRows;
				foundRows = dtDelTrans.Select("ID='" + EscapeFilterValue(LineID) + "' AND Freq='" + EscapeFilterValue(Freq) + "'");
				if(foundRows.Length > 0)
				{
					intDelQty = Convert.ToInt32(foundRows[0]["Del"]);
				}
			}
			return intDelQty;
		}

		/// <summary>
		/// Unlike GetDeliveryQty, Pick is checked with FormValidator.isAnyNumeric first, so a
		/// non-numeric value gives 0 instead of throwing.
		/// </summary>
		private int GetPickupQty(string LineID, string Freq)
		{
			int intPickQty = 0;
			if(dtDelTrans != null)
			{
				DataRow[] foundRows;
				foundRows = dtDelTrans.Select("ID='" + EscapeFilterValue(LineID) + "' AND Freq='" + EscapeFilterValue(Freq) + "'");
				if(foundRows.Length > 0)
				{
					if(FormValidator.isAnyNumeric(foundRows[0]["Pick"].ToString()))
						intPickQty = Convert.ToInt32(foundRows[0]["Pick"]);
				}
			}
			return intPickQty;
		}

		/// <summary>
		/// Windows CE layout: while the input panel is up, the form height shrinks to the visible
		/// desktop. When it closes, the form returns to the saved screen height.
		/// </summary>
		private void CallSIP()
		{
			VisibleRect = pnlInput.VisibleDesktop;
			if (pnlInput.Enabled!=true)
			{
				this.Height = PanelOriginalHeight;
				return;
			}
			// The visible desktop already leaves out the input panel.
			this.Height = VisibleRect.Height;
		}
		#endregion
	
	}
}
