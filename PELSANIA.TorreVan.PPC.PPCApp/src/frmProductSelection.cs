using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using PELSANIA.TorreVan.PPC.Components;
using System.Reflection;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// Screen for counting the delivered and picked up products.
	/// </summary>
	public class frmProductSelection : Form
	{
		
		#region Control variables
		private ImageButton imgOK;
		private ImageButton imgBack;
		private ImageButton imgConfirmAll;
		private System.Windows.Forms.Label lblResToDeliver;
		private System.Windows.Forms.Label lblResToPickUp;
		private System.Windows.Forms.Label lblToDeliver;
		private System.Windows.Forms.Label lblToPickUp;
		private System.Windows.Forms.Button btnDeliveredAdd;
		private System.Windows.Forms.Button btnDeliveredSubtract;
		private System.Windows.Forms.TextBox txtDelivered;
		private System.Windows.Forms.ColumnHeader colProduct;
		private System.Windows.Forms.ColumnHeader colDeliv;
		private System.Windows.Forms.ColumnHeader colPickUp;
        private System.Windows.Forms.Label lblResDelivered;
		private System.Windows.Forms.Label lblResPickedUp;
		private System.Windows.Forms.Button btnPickedUpAdd;
		private System.Windows.Forms.Button btnPickedUpSubtract;
		private System.Windows.Forms.Label lblResCode;
        private Microsoft.WindowsCE.Forms.InputPanel pnlInput;
		private System.Windows.Forms.Label lblFreq;
		private System.Windows.Forms.Label lblResFreq;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.Panel pnlProductSelection;
		private System.Windows.Forms.TextBox txtPickedUp;
		private System.Windows.Forms.Label lblResTube;
		private System.Windows.Forms.Label lblCode;
		private System.Windows.Forms.Label lblTube;
		private System.Windows.Forms.Label lblResProdSelection;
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
        private System.Windows.Forms.MenuItem mnuOKConFirm;
        private System.Windows.Forms.Panel pnlHeading;
		#endregion

		private string strDelNoteNr=string.Empty,strDelLineId=string.Empty,strPickQty=string.Empty;
		private System.Windows.Forms.Timer tmrProduct;
		private int intProductSelectedLoad=0;
        private bool blnUpdate;
		private int intUpdateDelQty;
		private Rectangle VisibleRect;
		private int PanelOriginalHeight;
		private bool blnFocus=false;
		private	bool blnDeliveryDisplay = true, blnPickupDisplay = true;
		private string[] fileNameWithPath = new string[1];
        private string[] fileName = new string[1];
        private bool blnConfirmAllColor = true;

        #region frmProductSelection constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public frmProductSelection()
		{
			InitializeComponent();
            //Bottom panel holding the buttons
			pnlBottom = new System.Windows.Forms.Panel();

			//Set location for bottom panel
			pnlBottom.Bounds = new System.Drawing.Rectangle(0, 224, 240, 48);
            pnlBottom.BackColor = Color.FromArgb(204, 204, 204);
            pnlBottom.SendToBack();

			//Add bottom panel
			pnlBottom.Parent = pnlMain;
            pnlBottom.SendToBack();

			//OK Button
			imgOK = new ImageButton();
			imgOK.Image=new Bitmap (System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));
			imgOK.Bounds = new System.Drawing.Rectangle(2, 2, 42, 42);
			imgOK.Click += new System.EventHandler(this.imgOK_Click);
			imgOK.GotFocus += new System.EventHandler(this.imgOK_GotFocus);
			imgOK.LostFocus += new System.EventHandler(this.imgOK_LostFocus);
			imgOK.Parent = pnlBottom;
			
			//If the Laundry is BDE then create OKConfirmAll
			if(Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE))
			{
                //OK Confirm All button 
                imgConfirmAll = new ImageButton();
                imgConfirmAll.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_disable.gif"));
                imgConfirmAll.Bounds = new System.Drawing.Rectangle(47, 2, 42, 42);
                imgConfirmAll.Click += new System.EventHandler(this.imgConfirmAll_Click);
                imgConfirmAll.GotFocus += new System.EventHandler(this.imgConfirmAll_GotFocus);
                imgConfirmAll.LostFocus += new System.EventHandler(this.imgConfirmAll_LostFocus);
                // Confirm All starts disabled. FillProductGrid enables it only when no open line
                // is shown in red.
                imgConfirmAll.Enabled = false;
                mnuOKConFirm.Enabled = false;
                imgConfirmAll.Parent = pnlBottom;
                imgConfirmAll.Parent = pnlBottom;

                //Back Button
                imgBack = new ImageButton();
                imgBack.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
                imgBack.Bounds = new System.Drawing.Rectangle(92, 2, 42, 42);
                imgBack.Click += new System.EventHandler(this.imgBack_Click);
                imgBack.GotFocus += new System.EventHandler(this.imgBack_GotFocus);
                imgBack.LostFocus += new System.EventHandler(this.imgBack_LostFocus);
                imgBack.Parent = pnlBottom;
                imgBack.Parent = pnlBottom;
			}
			else
			{
				//Back Button
				imgBack = new ImageButton();
				imgBack.Image = new Bitmap (System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
				imgBack.Bounds = new System.Drawing.Rectangle(47, 2, 42, 42);
				imgBack.Click += new System.EventHandler(this.imgBack_Click);
				imgBack.GotFocus += new System.EventHandler(this.imgBack_GotFocus);
				imgBack.LostFocus += new System.EventHandler(this.imgBack_LostFocus);
				imgBack.Parent = pnlBottom;
				imgBack.Parent = pnlBottom;
			}

			//Get the Original Height to resize the panel
			PanelOriginalHeight = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height);
			SetTabIndex();
		}
		#endregion

		#region imgBack_LostFocus
		/// <summary>
		/// OnLostFocus of Back Button.
		/// Changing the Back button image to look-a-like Window Button.
		/// </summary>
		/// <param name="sender">System parameter</param>
		/// <param name="e">System parameter</param>
		private void imgBack_LostFocus(object sender,System.EventArgs e)
		{
			imgBack.Image=new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back.gif"));
			imgBack.Refresh();
		}
		#endregion

        #region imgBack_GotFocus
		/// <summary>
		/// OnGotFocus of Back Button.
		/// Changing the Back button image to the focused image.
		/// </summary>
		/// <param name="sender">System parameter</param>
		/// <param name="e">System parameter</param>
		private void imgBack_GotFocus(object sender,System.EventArgs e)
		{
            imgBack.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.back_focus.gif"));
			imgBack.Refresh();
		}
		#endregion

		#region imgOK_LostFocus
		/// <summary>
		/// OnLostFocus of the Button,it reverts the button's image to normal
		/// so that it looks like a Window Button
		/// </summary>
		/// <param name="sender">System Parameter</param>
		/// <param name="e">System Parameter</param>
		private void imgOK_LostFocus(object sender,System.EventArgs e)
		{
			if (imgOK.Enabled)
			{
				imgOK.Image=new Bitmap (System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start.gif"));
				imgOK.Refresh();
			}
        }
        #endregion
        
        #region imgOK_GotFocus
		/// <summary>
		/// OnGotFocus of the Button,it changes the button's image to the focused image
		/// </summary>
		/// <param name="sender">System Parameter</param>
		/// <param name="e">System Parameter</param>
		private void imgOK_GotFocus(object sender,System.EventArgs e)
		{
			if (imgOK.Enabled)
			{
				imgOK.Image=new Bitmap (System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Start_focus.gif"));
				imgOK.Refresh();
			}
		}
		#endregion
	
		#region imgConfirmAll_Click
		/// <summary>
		/// Click Event of OKConfirm button.
		/// </summary>
		/// <param name="sender">System Parameter</param>
		/// <param name="e">System Parameter</param>
		private void imgConfirmAll_Click(object sender,System.EventArgs e)
		{
			try
			{
				Cursor.Current=Cursors.WaitCursor;

				if(CreateDeliveryTransactionALL()==false)
					return;
				// The input panel is disposed after the form closes so that no on-screen keyboard
				// is left open.
				Close();
				
				pnlInput.Dispose();
			}
			catch(Exception ex)
			{
                Cursor.Current = Cursors.Default;
				new CustomException("PPCApp.frmProductSelectionStop.imgConfirmAll_Click",
									 ex.Message,ex.StackTrace,"");
			}

		}
		#endregion
		
		#region imgConfirmAll_LostFocus
		/// <summary>
		/// Focus of OKConfirm button.
		/// </summary>
		/// <param name="sender">System Parameter</param>
		/// <param name="e">System Parameter</param>
		private void imgConfirmAll_LostFocus(object sender,System.EventArgs e)
		{
			imgConfirmAll.Image=new Bitmap (System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok.gif"));
			imgConfirmAll.Refresh();
		}
		#endregion

		#region imgConfirmAll_GotFocus
		/// <summary>
		/// Focus of OKConfirm button.
		/// </summary>
		/// <param name="sender">System Parameter</param>
		/// <param name="e">System Parameter</param>
		private void imgConfirmAll_GotFocus(object sender,System.EventArgs e)
		{
			imgConfirmAll.Image=new Bitmap (System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok_Focus.gif"));
			imgConfirmAll.Refresh();
		}
		#endregion

		#region imgOK_Click
		/// <summary>
		/// Click Event of OK button.
		/// </summary>
		/// <param name="sender">System Parameter</param>
		/// <param name="e">System Parameter</param>
		private void imgOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current=Cursors.WaitCursor;
				// Starts as true. FillProductGrid sets it to false as soon as any open BDE line is
				// coloured red, and Confirm All is enabled only if it is still true afterwards.
				blnConfirmAllColor = true;

				if(lvwProducts.SelectedIndices.Count<=0)
				{
					string strMessage = Config.gvardrResource["vldSelectFromList"].ToString();

					MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					Cursor.Current=Cursors.Default;
					return;
				}
				else
				{
					if(CreateDeliveryTransaction()==false)
						return;
					
					// This runs only after CreateDeliveryTransaction has succeeded, because the
					// report depends on the blnUpdate and intUpdateDelQty values that method sets.
					// Reversing the two calls would report stale quantities.
					if(Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE) && ProvisionaGroupRpt()==false)
						return;

					if(lvwProducts.SelectedIndices.Count>0)
					{
						int intSelected = lvwProducts.SelectedIndices[0];
					
						// The row index is taken before FillProductGrid runs, because the refill
						// reselects the first line that is not done. Selecting the next row
						// afterwards overrides that choice. The refill uses the same filter, so
						// the item count stays the same and intRow stays in range.
						if(intSelected < lvwProducts.Items.Count - 1)
						{
							int intRow = intSelected+1;
							FillProductGrid();
							//Moves the selection to the next row
							lvwProducts.Items[intRow].Selected = true;
							Cursor.Current=Cursors.Default;
							return;
						}
						else if(intSelected == lvwProducts.Items.Count - 1)
						{
							Config.blnSelectNextDel=true;
							if (Config.gvarLaundryType.Trim().Equals(Constants.LAUNDRY_TYPE_BDE))
							{
								FillProductGrid();
							}
						}
					}
					else
					{
						FillProductGrid();
						Cursor.Current=Cursors.Default;
                        return;
					}
                    if (Config.gvarLaundryType.Trim().Equals(Constants.LAUNDRY_TYPE_BDE) && blnConfirmAllColor)
					{
                        imgConfirmAll.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok.gif"));
						imgConfirmAll.Enabled=true;
						mnuOKConFirm.Enabled=true;
						imgConfirmAll.Refresh();
					}
					Cursor.Current=Cursors.Default;

					// Only non-BDE screens close after OK on the last row. BDE drivers leave
					// through Back or Confirm All.
					if(!Config.gvarLaundryType.Trim().Equals(Constants.LAUNDRY_TYPE_BDE))
					{
						Close();
						pnlInput.Dispose();
					}
				}
			}
			catch(Exception ex)
			{
                new CustomException("PPCApp.frmProductSelection.imgOK_Click",
									 ex.Message,ex.StackTrace,"");
			}
			finally
			{
				Cursor.Current=Cursors.Default;	
			}
		}
		#endregion

		#region imgBack_Click
		/// <summary>
		/// Click event of Back button
		/// </summary>
		/// <param name="sender">System Parameter</param>
		/// <param name="e">System Parameter</param>
		private void imgBack_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current=Cursors.WaitCursor;
					
				//check for all the products not counted	
				if(CheckCountings()==false)
					return;
				
				Config.blnSelectNextDel=false;
				
				Cursor.Current=Cursors.Default;
				Close();
				pnlInput.Dispose();
			}
			catch
			{
			}
			finally
			{
				Cursor.Current=Cursors.Default;	
			}
		}
		#endregion

		#region Dispose
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            pnlInput.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlHeading = new System.Windows.Forms.Panel();
			this.lblFreq = new System.Windows.Forms.Label();
			this.lblResFreq = new System.Windows.Forms.Label();
			this.lblCode = new System.Windows.Forms.Label();
			this.btnPickedUpSubtract = new System.Windows.Forms.Button();
			this.btnPickedUpAdd = new System.Windows.Forms.Button();
			this.txtPickedUp = new System.Windows.Forms.TextBox();
			this.btnDeliveredSubtract = new System.Windows.Forms.Button();
			this.btnDeliveredAdd = new System.Windows.Forms.Button();
			this.lblResDelivered = new System.Windows.Forms.Label();
            this.lblResToDeliver = new System.Windows.Forms.Label();
			this.txtDelivered = new System.Windows.Forms.TextBox();
			this.lblResCode = new System.Windows.Forms.Label();
            this.lvwProducts = new System.Windows.Forms.ListView();
			this.colProduct = new System.Windows.Forms.ColumnHeader();
			this.colDeliv = new System.Windows.Forms.ColumnHeader();
			this.colPickUp = new System.Windows.Forms.ColumnHeader();
			this.pnlProductSelection = new System.Windows.Forms.Panel();
			this.lblResProdSelection = new System.Windows.Forms.Label();
            this.lblToPickUp = new System.Windows.Forms.Label();
			this.lblResToPickUp = new System.Windows.Forms.Label();
            this.lblResPickedUp = new System.Windows.Forms.Label();
            this.lblToDeliver = new System.Windows.Forms.Label();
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
			this.mnuOKConFirm = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.tmrProduct = new System.Windows.Forms.Timer();
            this.pnlMain.SuspendLayout();
			this.pnlProductSelection.SuspendLayout();
			this.SuspendLayout();
			//
			//pnlMain
			//
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlMain.Parent = this;
			this.vScrollBar.Parent = this;
			this.hScrollBar.Parent = this;
			this.pnlHeading.Parent=pnlMain;
			this.lblFreq.Parent = pnlMain;
			this.lblResFreq.Parent = pnlMain;
			this.lblCode.Parent = pnlMain;
			this.btnPickedUpSubtract.Parent = pnlMain;
			this.btnPickedUpAdd.Parent= pnlMain;
			this.txtPickedUp.Parent = pnlMain;
			this.btnDeliveredSubtract.Parent = pnlMain;
			this.btnDeliveredAdd.Parent = pnlMain;
			this.lblResDelivered.Parent = pnlMain;
            this.lblResToDeliver.Parent = pnlMain;
			this.txtDelivered.Parent = pnlMain;
			this.lblResCode.Parent = pnlMain;
            this.lvwProducts.Parent = pnlMain;
			this.pnlProductSelection.Parent = pnlMain;
			this.lblToPickUp.Parent=pnlMain;
			this.lblResToPickUp.Parent = pnlMain;
            this.lblResPickedUp.Parent = pnlMain;
            this.lblToDeliver.Parent = pnlMain;
			this.lblTube.Parent = pnlMain;
			this.lblResTube.Parent = pnlMain;
			if(Constants.isWINCE)
			{
				this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 24, 240, 272);
			}
			else
			{
				this.pnlMain.Bounds = new System.Drawing.Rectangle(0, 0, 240, 272);
			}
			this.pnlMain.Name = "pnlMain";
			//
			//pnlInput 
			//
			this.pnlInput.EnabledChanged += new System.EventHandler(this.pnlInput_EnabledChanged);
			//
			//pnlHeading
			//
			this.pnlHeading.BackColor = System.Drawing.SystemColors.HotTrack;
			this.pnlHeading.Bounds=new System.Drawing.Rectangle(120, 106, 2, 77);
			this.pnlHeading.Name="pnlHeading";
			//
			//lblFreq
			//
			this.lblFreq.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblFreq.Bounds = new System.Drawing.Rectangle(208, 192, 32, 16);
			this.lblFreq.Name = "lblFreq";
			//
			//lblResFreq
			//
			this.lblResFreq.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblResFreq.Bounds = new System.Drawing.Rectangle(176, 192, 32, 16);
			this.lblResFreq.TextAlign=System.Drawing.ContentAlignment.TopCenter;
			this.lblResFreq.Name = "lblResFreq";
			//
			//lblCode 
			//
			this.lblCode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblCode.Bounds = new System.Drawing.Rectangle(41, 192, 41, 16);
			this.lblCode.Name = "lblCode";
			//
			//btnPickedUpSubtract
			//
			this.btnPickedUpSubtract.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold);
			this.btnPickedUpSubtract.Bounds = new System.Drawing.Rectangle(205, 160, 24, 20);
			this.btnPickedUpSubtract.Name = "btnPickedUpSubtract";
			this.btnPickedUpSubtract.TabIndex = 0;
			this.btnPickedUpSubtract.TabStop = false;
			this.btnPickedUpSubtract.Text = "-";
			this.btnPickedUpSubtract.Click += new System.EventHandler(this.btnPickedUpSubtract_Click);
			//
			//btnPickedUpAdd
			//
			this.btnPickedUpAdd.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold);
			this.btnPickedUpAdd.Bounds = new System.Drawing.Rectangle(205, 136, 24, 20);
			this.btnPickedUpAdd.Name = "btnPickedUpAdd";
			this.btnPickedUpAdd.TabIndex = 0;
			this.btnPickedUpAdd.TabStop = false;
			this.btnPickedUpAdd.Text = "+";
			this.btnPickedUpAdd.Click += new System.EventHandler(this.btnPickedUpAdd_Click);
			//
			//txtPickedUp
			//
			this.txtPickedUp.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.txtPickedUp.Bounds = new System.Drawing.Rectangle(144, 158, 40, 22);
			this.txtPickedUp.MaxLength=4;
			this.txtPickedUp.Name = "txtPickedUp";
			this.txtPickedUp.TabIndex=10;
			this.txtPickedUp.LostFocus += new System.EventHandler(this.txtPickedUp_LostFocus); 
			this.txtPickedUp.GotFocus += new System.EventHandler(this.txtPickedUp_GotFocus);
			this.txtPickedUp.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPickedUp_KeyPress);
			//
			//btnDeliveredSubtract
			//
			this.btnDeliveredSubtract.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold);
			this.btnDeliveredSubtract.Bounds = new System.Drawing.Rectangle(90, 160, 24, 20);
			this.btnDeliveredSubtract.Name = "btnDeliveredSubtract";
			this.btnDeliveredSubtract.TabIndex = 0;
			this.btnDeliveredSubtract.TabStop = false;
			this.btnDeliveredSubtract.Text = "-";
			this.btnDeliveredSubtract.Click += new System.EventHandler(this.btnDeliveredSubtract_Click);
			//
			//btnDeliveredAdd
			//
			this.btnDeliveredAdd.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold);
			this.btnDeliveredAdd.Bounds = new System.Drawing.Rectangle(90, 136, 24, 20);
			this.btnDeliveredAdd.Name = "btnDeliveredAdd";
			this.btnDeliveredAdd.TabIndex = 0;
			this.btnDeliveredAdd.TabStop = false;
			this.btnDeliveredAdd.Text = "+";
			this.btnDeliveredAdd.Click += new System.EventHandler(this.btnDeliveredAdd_Click);
			//
			//lblResDelivered
			//
            this.lblResDelivered.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblResDelivered.Bounds = new System.Drawing.Rectangle(6, 136, 81, 16);
			this.lblResDelivered.Name = "lblResDelivered";
			//
			//lblResToDeliver
			//
            this.lblResToDeliver.Bounds = new System.Drawing.Rectangle(2, 112, 78, 16);
			this.lblResToDeliver.Name = "lblResToDeliver";
			//
			//txtDelivered
			//
            this.txtDelivered.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.txtDelivered.Bounds = new System.Drawing.Rectangle(24, 158, 40, 22);
			this.txtDelivered.MaxLength=4;
			this.txtDelivered.Name = "txtDelivered";
			this.txtDelivered.TabIndex=15;
			this.txtDelivered.LostFocus += new System.EventHandler(this.txtDelivered_LostFocus); 
			this.txtDelivered.GotFocus += new System.EventHandler(this.txtDelivered_GotFocus);
			this.txtDelivered.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDelivered_KeyPress);
			//
			//lblResCode
			//
			this.lblResCode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblResCode.Bounds = new System.Drawing.Rectangle(1, 192, 39, 16);
			this.lblResCode.Name = "lblResCode";
			this.lblResCode.TextAlign=System.Drawing.ContentAlignment.TopCenter;
			//	
			//lvwProducts
			//
            this.lvwProducts.Columns.Add(this.colProduct);
			this.lvwProducts.Columns.Add(this.colDeliv);
			this.lvwProducts.Columns.Add(this.colPickUp);
			this.lvwProducts.FullRowSelect=true;
			this.lvwProducts.HeaderStyle=System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvwProducts.Bounds = new System.Drawing.Rectangle(0, 24, 240, 82);
            this.lvwProducts.Name = "lvwProducts";
            this.lvwProducts.TabStop=false;
            this.lvwProducts.View = System.Windows.Forms.View.Details;
            this.lvwProducts.SelectedIndexChanged += new System.EventHandler(this.lvwProducts_SelectedIndexChanged);
			//
			//colProduct
			//
			this.colProduct.Text = "Product";
			this.colProduct.Width = 146;
			//
			//colDeliv
			//
			this.colDeliv.Text = "Deliv";
			this.colDeliv.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colDeliv.Width = 37;
			//
			//colPickUp
			//
			this.colPickUp.Text = "Pick Up";
			this.colPickUp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colPickUp.Width = 54;
			//
			//pnlProductSelection
			//
			this.pnlProductSelection.BackColor = System.Drawing.Color.Gray;
			this.lblResProdSelection.Parent = this.pnlProductSelection;
			this.pnlProductSelection.Bounds = new System.Drawing.Rectangle(0, 0, 240, 24);
			this.pnlProductSelection.Name = "pnlProductSelection";
			//
			//lblResProdSelection
			//
			this.lblResProdSelection.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblResProdSelection.ForeColor = System.Drawing.Color.White;
			this.lblResProdSelection.Bounds = new System.Drawing.Rectangle(2, 3, 232, 17);
			this.lblResProdSelection.Name = "lblResProdSelection";
			this.lblResProdSelection.Text = "Product Selection";
			this.lblResProdSelection.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			//
			//lblToPickUp
			//
			this.lblToPickUp.Bounds=new System.Drawing.Rectangle(200, 112, 32, 16);
			this.lblToPickUp.Name="lblToPickUp";
			this.lblToPickUp.TextAlign=System.Drawing.ContentAlignment.TopRight;
			//
			//lblResToPickUp
			//
			this.lblResToPickUp.Bounds = new System.Drawing.Rectangle(131, 112, 61, 16);
			this.lblResToPickUp.Name = "lblResToPickUp";
			//
			//lblResPickedUp
			//
			this.lblResPickedUp.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblResPickedUp.Bounds = new System.Drawing.Rectangle(128, 136, 73, 16);
			this.lblResPickedUp.Name = "lblResPickedUp";
			//
			//lblToDeliver
			//
			this.lblToDeliver.Bounds = new System.Drawing.Rectangle(74, 112, 40, 16);
			this.lblToDeliver.Name = "lblToDeliver";
			this.lblToDeliver.TextAlign=System.Drawing.ContentAlignment.TopRight;
			//
			//lblTube
			//
			this.lblTube.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold); 
			this.lblTube.Bounds = new System.Drawing.Rectangle(120, 192, 56, 16);
			this.lblTube.Name = "lblTube";
			//
			//lblResTube
			//
			this.lblResTube.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblResTube.Bounds = new System.Drawing.Rectangle(79, 192, 43, 16);
			this.lblResTube.Name = "lblResTube";
			this.lblResTube.TextAlign=System.Drawing.ContentAlignment.TopCenter;
			//
			//hScrollBar
			//
			this.hScrollBar.Bounds = new System.Drawing.Rectangle(0, 248, 236, 17);
			this.hScrollBar.Maximum = 91;
			this.hScrollBar.Name = "hScrollBar";
			this.hScrollBar.SmallChange = 5;
			this.hScrollBar.TabIndex = 2;
			this.hScrollBar.Visible = false;
			this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
			//
			//vScrollBar
			//
			this.vScrollBar.Bounds =  new System.Drawing.Rectangle(224, 0, 16, 176);
			this.vScrollBar.Maximum = 91;
			this.vScrollBar.Name = "vScrollBar";
			this.vScrollBar.SmallChange = 5;
			this.vScrollBar.TabIndex = 1;
			this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
			//
			//mnuStartScreen
			//
			this.mnuStartScreen.MenuItems.Add(this.mnuApp);
			this.mnuStartScreen.MenuItems.Add(this.mnuActions);
			this.mnuStartScreen.MenuItems.Add(this.mnuHelp);
			//
			//mnuApp
			//
			this.mnuApp.MenuItems.Add(this.mnuBack);
			this.mnuApp.MenuItems.Add(this.mnuSep1);
			this.mnuApp.MenuItems.Add(this.mnuExit);
			this.mnuApp.Text="";
			//
			//mnuBack
			//
			this.mnuBack.Text="";
			this.mnuBack.Click += new System.EventHandler(this.mnuBack_Click);
			//
			//mnuSep1
			//
			this.mnuSep1.Text = "-";
			//
			//mnuExit
			//
			this.mnuExit.Text="";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			//
			//mnuActions
			//
			this.mnuActions.MenuItems.Add(this.mnuOK);
			this.mnuActions.Text="";
			if(Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE))
			{
				this.mnuActions.MenuItems.Add(this.mnuOKConFirm);
				this.mnuActions.Text="";
				this.mnuOKConFirm.Text="";
				this.mnuOKConFirm.Click += new System.EventHandler(this.mnuOKConfirmAll_Click);
			}
			//
			//mnuOK
			//
			this.mnuOK.Text="";
			this.mnuOK.Click += new System.EventHandler(this.mnuOK_Click);
			//
			//mnuHelp
			//
			this.mnuHelp.MenuItems.Add(this.mnuAbout);
			this.mnuHelp.Text="";
			//
			//mnuAbout
			//
			this.mnuAbout.Text="";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			//
			//tmrProduct
			//
			this.tmrProduct.Tick += new System.EventHandler(this.tmrProduct_Tick);
			//
			//frmProductSelection
			//
			this.AutoScaleMode= System.Windows.Forms.AutoScaleMode.Inherit;
			if(Constants.isWINCE)
			{
				this.ClientSize = new System.Drawing.Size(240, 298);
				this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.None;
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
			this.Name = "frmProductSelection";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmProductSelection_Closing);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmProductSelection_KeyPress);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmProductSelection_KeyDown);
			this.Load += new System.EventHandler(this.frmProductSelection_Load);
            this.pnlMain.ResumeLayout(false);
			this.pnlProductSelection.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region frmProductSelection_KeyDown
		/// <summary>
		/// KeyDown Event of the Product Selection Screen
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void frmProductSelection_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Escape)
			{
				return;
			}
			

			// When the list itself is not focused, Up and Down still move the selection, so the
			// driver can change lines while typing in a count box.
			if(!lvwProducts.Focused)
			{
				//If Up key pressed
				if(e.KeyCode==Keys.Up)
				{
					if(lvwProducts.SelectedIndices.Count<=0)
					{
						e.Handled =true;
						string strMessage = Config.gvardrResource["vldSelectFromList"].ToString();

						MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK,
							MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
						
						return;
					}
					if(lvwProducts.SelectedIndices.Count>0)
					{
						int intSelected = lvwProducts.SelectedIndices[0];
					
						if(intSelected!=0)
						{
							lvwProducts.Items[intSelected-1].Selected = true;
						}
					}
					e.Handled =true;
				}
					//If Down key pressed
				if(e.KeyCode==Keys.Down)
				{
					if(lvwProducts.SelectedIndices.Count<=0)
					{
						e.Handled=true;
						string strMessage = Config.gvardrResource["vldSelectFromList"].ToString();

						MessageBox.Show(strMessage, Config.gvardrResource["messageBoxTitle"].ToString(), MessageBoxButtons.OK,
							MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
						return;
					}
					if(lvwProducts.SelectedIndices.Count>0)
					{
						int intSelected = lvwProducts.SelectedIndices[0];
					
						if(intSelected!=lvwProducts.Items.Count-1)
						{
							lvwProducts.Items[intSelected+1].Selected = true;
						}
					}
					e.Handled =true;
				}
			}
		}
		#endregion
        
        #region mnuBack_Click
		/// <summary>
		/// Back mnu event call back
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuBack_Click(object sender, System.EventArgs e)
		{
			imgBack_Click(sender,e);
		}
		#endregion

		#region mnuOKConFirm_Click
		/// <summary>
		/// mnu OK Confirm event call back
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuOKConfirmAll_Click(object sender, System.EventArgs e)
		{
			imgConfirmAll_Click(sender,e);
		}
		#endregion

		#region mnuOK_Click
		/// <summary>
		/// mnu OK event call back
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuOK_Click(object sender, System.EventArgs e)
		{
			imgOK_Click(sender,e);
		}
		#endregion

		#region mnuExit_Click
		/// <summary>
		/// mnu Exit event call back
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			pnlInput.Dispose();
			Dispose();
            System.Windows.Forms.Application.Exit();
		}
		#endregion

		#region mnuAbout_Click
		/// <summary>
		/// mnu About event call back
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			pnlInput.Enabled=false;
			PELSANIA.TorreVan.PPC.PPCApp.frmAbout frmAbout = new PELSANIA.TorreVan.PPC.PPCApp.frmAbout();
			frmAbout.ShowDialog();
			if(txtDelivered.Focused || txtPickedUp.Focused)
			{
				if(Constants.OnScreenKeyBoard)
				{
					pnlInput.Enabled = true;
				}
			}
		}
		#endregion

		#region tmrProduct_Tick
		/// <summary>
		/// To show the selelcted row in view
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tmrProduct_Tick(object sender, System.EventArgs e)
		{
			try
			{
				// Disabled first so that the timer acts only once, even if EnsureVisible fails.
				tmrProduct.Enabled = false;
				lvwProducts.EnsureVisible(intProductSelectedLoad);
				lvwProducts.Refresh();
			}
			catch
			{
				tmrProduct.Enabled =false;
			}
		}
		#endregion

		#region lvwProducts_SelectedIndexChanged
		/// <summary>
		/// Called whenever in the listview selected index change takes place.
		/// Bottom part get updated with the selected row data
		/// </summary>
		/// <param name="sender">System Parameter</param>
		/// <param name="e">System Parameter</param>
		private void lvwProducts_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			long lngDelNoteNr=-1,lngDelLineId=-1;
			int intSelected = 0;
			
			DataView dvDelivery;
			try
			{
				if(lvwProducts.SelectedIndices.Count>0)
				{
					intSelected = lvwProducts.SelectedIndices[0];
					dvDelivery = Config.dtDelivery.DefaultView;
					// Finds the single delivery line for this delivery point and department, using
					// the LineIdFreq value that FillProductGrid stored in the item's Tag.
					dvDelivery.RowFilter="DelPntDesc='"+Config.strDelPoint+"' AND DeptId='"+Config.strDeptID+"'"
						+ " AND LineIdFreq='"+lvwProducts.Items[intSelected].Tag+"'";
		
					if(dvDelivery.Count>0)
					{
						lblToDeliver.Text=dvDelivery[0]["Delqty"].ToString();
						strPickQty=dvDelivery[0]["Pickqty"].ToString();
						lblToPickUp.Text=dvDelivery[0]["Pickqty"].ToString();
						txtDelivered.Text= lvwProducts.Items[intSelected].SubItems[1].Text;
						txtDelivered.SelectAll();
						
						strDelNoteNr =dvDelivery[0]["Nr"].ToString(); 
						strDelLineId =dvDelivery[0]["ID"].ToString();
						
						if(!strDelNoteNr.Equals(string.Empty))
						{
							if(FormValidator.isAnyNumeric(strDelNoteNr))
							{
								lngDelNoteNr =  Convert.ToInt64(strDelNoteNr);
							}
						}
						
						if(!strDelLineId.Equals(string.Empty))
						{	
							if(FormValidator.isAnyNumeric(strDelLineId))
							{
								lngDelLineId = Convert.ToInt64(strDelLineId);
							}
						}
						
						// The delivery count can be edited only when both Nr and ID are non-empty
						// numeric values and editing is enabled in the settings. An empty or
						// non-numeric value keeps -1, which hides the area.
						if(lngDelNoteNr<0 || lngDelLineId<0)
						{
							DisplayDeliveryArea(false);
						}
						else
						{
							if(Config.gvarEditDeliveryQty.ToUpper()=="Y")
							{
								DisplayDeliveryArea(true);
							}
							else
							{
								DisplayDeliveryArea(false);
							}
						}
						// The pickup controls are hidden when the line has no planned pickup
						// quantity.
						if(strPickQty.Trim().Length<=0)
						{
                            DisplayPickUpArea(false);
						}
						else
						{
							DisplayPickUpArea(true);
						}
						txtPickedUp.Text= lvwProducts.Items[intSelected].SubItems[2].Text;
						txtPickedUp.SelectAll();
						lblCode.Text = dvDelivery[0]["Code"].ToString();
						lblFreq.Text = dvDelivery[0]["Freq"].ToString();
					
						if(Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE))
						{
							lblTube.Visible=true;
							lblResTube.Visible=true;
							lblTube.Text = dvDelivery[0]["Tube"].ToString();
						}
						else
						{
							lblTube.Visible=false;
							lblResTube.Visible=false;
							lblTube.Text="";
						}
					}
				}
			}
			catch(Exception ex)
			{
				new CustomException("PPCApp.frmProductSelection.lvwProducts_SelectedIndexChanged",
									 ex.Message,ex.StackTrace,"");
			}
			finally
			{
				// This runs even if filling the detail area failed. Focus goes to the first
				// visible input, based on the flags that DisplayDeliveryArea and DisplayPickUpArea
				// set in the try block.
				if(lvwProducts.SelectedIndices.Count>0)
				{
					intSelected = lvwProducts.SelectedIndices[0];
                    lvwProducts.EnsureVisible(intSelected);
					lvwProducts.Refresh();
				}
				//Sets the focus to delivered quantity
				if(blnDeliveryDisplay)
				{
					txtDelivered.Focus();
				}
				else if(blnPickupDisplay)
				{
					txtPickedUp.Focus();
				}
				else
				{
					imgOK.Focus();
				}
			}
		}
		#endregion

		#region frmProductSelection_Load
		/// <summary>
		/// Loads the labels from the resource
		/// Sizes the screen
		/// Fills in the Delivery Products
		/// </summary>
		/// <param name="sender">System Parameter</param>
		/// <param name="e">System Parameter</param>
		private void frmProductSelection_Load(object sender, System.EventArgs e)
		{
			try
			{
				try
				{
					SetLabelValues();
				}
				catch(Exception ex)
				{
					new CustomException("PPCApp.frmProductSelection.frmProductSelection_Load_SetLabulValues",
									ex.Message,ex.StackTrace,Config.gvardrResource["InputSip"].ToString());
				}
				try
				{
					if(!Constants.isWINCE)
					{
						pResizeScrollBar();
					}
					else
					{
						CallSIP();
					}
				}
				catch(Exception ex)
				{
					new CustomException("PPCApp.frmProductSelection.frmProductSelection_Load_pResizeScrollBar",
						ex.Message,ex.StackTrace,Config.gvardrResource["InputSip"].ToString());
				}
				FillProductGrid();
                //Looks like vertical Scroll bar locates the width but gets hidden by the scroll bar
				SetGridWidth(4,0);
                //Timer brings the selected row into view
				tmrProduct.Enabled =true;
			}
			catch(Exception ex)
			{
				new CustomException("PPCApp.frmProductSelectionStop.frmProductSelection_Load",
									 ex.Message,ex.StackTrace,"");
			}
		}
		#endregion

		#region frmProductSelection_Closing
		/// <summary>
		/// Form closing event.
		/// </summary>
		/// <param name="sender">System Parameter</param>
		/// <param name="e">System Parameter</param>
		private void frmProductSelection_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{			
			pnlInput.Dispose();
		}
		#endregion

		#region txtDelivered_GotFocus
		/// <summary>
		/// When the focus is gained to the text box
		/// the existing quantity in the text gets selected for modification.
		/// </summary>
		/// <param name="sender">system object</param>
		/// <param name="e">system object</param>
		private void txtDelivered_GotFocus(object sender, System.EventArgs e)
		{
			txtDelivered.SelectAll();
			if(Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE))
			{
				blnFocus = true;
			}
			if(Constants.OnScreenKeyBoard)
			{
				UIUtil.SIPShowHide(true);
			}
		}
		#endregion

		#region txtDelivered_LostFocus
		/// <summary>
		/// To reset blnfocus to false
		/// </summary>
		/// <param name="sender">system object</param>
		/// <param name="e">system object</param>
		private void txtDelivered_LostFocus(object sender, System.EventArgs e)
		{
			if(Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE))
			{
				blnFocus = false;
			}
			if(Constants.OnScreenKeyBoard)
			{
				UIUtil.SIPShowHide(false);
			}
		}
		#endregion

		#region txtPickedUp_GotFocus
		/// <summary>
		/// When the focus is gained to the text box
		/// the existing quantity in the text gets selected for modification.
		/// </summary>
		/// <param name="sender">system object</param>
		/// <param name="e">system object</param>
		private void txtPickedUp_GotFocus(object sender, System.EventArgs e)
		{
			txtPickedUp.SelectAll();
			if(Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE))
			{
				blnFocus = true;
			}
			if(Constants.OnScreenKeyBoard)
			{
				UIUtil.SIPShowHide(true);
			}
		}
		#endregion

		#region txtPickedUp_LostFocus
		/// <summary>
		/// To reset blnfocus to false
		/// </summary>
		/// <param name="sender">system object</param>
		/// <param name="e">system object</param>
		private void txtPickedUp_LostFocus(object sender, System.EventArgs e)
		{
			if(Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE))
			{
				blnFocus = false;
			}
			if(Constants.OnScreenKeyBoard)
			{
				UIUtil.SIPShowHide(false);
			}
		}
		#endregion
       
		#region txtDelivered_KeyPress
		/// <summary>
		/// To accept only Digits upto 4 digits.
		/// To hide sip on pressing enter.on key press event.
		/// </summary>
		/// <param name="sender">system object</param>
		/// <param name="e">system object</param>
		private void txtDelivered_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE))
			{
				// In BDE, Escape inside a count box sends Ctrl+Z instead of leaving the screen.
				// blnFocus, which is set on GotFocus, stops the form's KeyPress from treating that
				// same Escape as Back.
				if((int)e.KeyChar==27)
				{
					if(Constants.isWINCE)
					{
						SendKeys.SendControlZIsWinCE();
					}
					else
					{
						SendKeys.SendControlZ();
					}
				}
			}
			// These characters return before e.Handled is set, so the text box still processes
			// them normally.
			if((int)e.KeyChar==26 || (int)e.KeyChar==11 || System.Convert.ToInt32(e.KeyChar) == 90)
				return;
				
			// Rejects keys that are not digits or that would push the value past 9999. This limit
			// matches MaxLength 4 and the cap in the +/- buttons.
			e.Handled=FormValidator.isNotNumericLessThan(e.KeyChar,txtDelivered.Text,9999);
			
			if((int)e.KeyChar==13)
			{
				if(Constants.OnScreenKeyBoard)
				{
					UIUtil.SIPShowHide(false);
				}
			}
			
			if((int)e.KeyChar==13)
			{
				// Enter moves from the delivered box to the pickup box when that box is visible.
				// Otherwise it confirms the line.
				if(blnPickupDisplay)
				{
					txtPickedUp.Focus();
				}
				else
				{
					imgOK_Click(sender,e);
				}
			}
		}
		#endregion

		#region txtPickUp_KeyPress
		/// <summary>
		/// To accept only Digits upto 4 digits.
		/// To hide sip on pressing enter.
		/// </summary>
		/// <param name="sender">system object</param>
		/// <param name="e">system object</param>
		private void txtPickedUp_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE))
			{
				if((int)e.KeyChar==27)
				{
					if(Constants.isWINCE)
					{
						SendKeys.SendControlZIsWinCE();
					}
					else
					{
						SendKeys.SendControlZ();
					}
				}
			}
			if((int)e.KeyChar==26 || (int)e.KeyChar==11 || System.Convert.ToInt32(e.KeyChar) == 90)
				return;
				
			e.Handled=FormValidator.isNotNumericLessThan(e.KeyChar,txtPickedUp.Text,9999);
			
			if((int)e.KeyChar==13)
			{
				if(Constants.OnScreenKeyBoard)
				{
					UIUtil.SIPShowHide(false);
				}
			}
			
			if((int)e.KeyChar==13)
				imgOK_Click(sender,e);
		}
		#endregion

		#region btnDeliveredAdd_Click
		/// <summary>
		/// To add quantity in Delivered text box
		/// </summary>
		/// <param name="sender">system object</param>
		/// <param name="e">system object</param>
		private void btnDeliveredAdd_Click(object sender, System.EventArgs e)
		{
			// An empty box counts as 0, so the +/- buttons never parse an empty string.
			if(txtDelivered.Text.Equals(string.Empty))
			{
				txtDelivered.Text ="0";
			}
			int intDelivered = Convert.ToInt32(txtDelivered.Text);
			// The count is capped at 9999 to stay within the four-digit box.
			if(intDelivered<9999)
			{
				txtDelivered.Text=Convert.ToString(intDelivered=intDelivered+1);	
			}
		}
		#endregion

		#region btnDeliveredSubtract_Click
		/// <summary>
		/// To subtract quantity in Delivered text box
		/// </summary>
		/// <param name="sender">system object</param>
		/// <param name="e">system object</param>
		private void btnDeliveredSubtract_Click(object sender, System.EventArgs e)
		{
			if(txtDelivered.Text.Equals(string.Empty))
			{
				txtDelivered.Text ="0";
			}
			int intDelivered = Convert.ToInt32(txtDelivered.Text);
			// The count never goes below zero.
			if(intDelivered>0)
			{
				txtDelivered.Text=Convert.ToString(intDelivered=intDelivered-1);	
			}
		}
		#endregion

		#region btnPickedUpAdd_Click
		/// <summary>
		/// To add quantity in PickedUp text box
		/// </summary>
		/// <param name="sender">system object</param>
		/// <param name="e">system object</param>
		private void btnPickedUpAdd_Click(object sender, System.EventArgs e)
		{
			// An empty box counts as 0, so the +/- buttons never parse an empty string.
			if(txtPickedUp.Text.Equals(string.Empty))
			{
				txtPickedUp.Text ="0";
			}
			int intDelivered = Convert.ToInt32(txtPickedUp.Text);
			// The count is capped at 9999 to stay within the four-digit box.
			if(intDelivered<9999)
			{
				txtPickedUp.Text=Convert.ToString(intDelivered=intDelivered+1);	
			}
		}
		#endregion

		#region btnPickedUpSubtract_Click
		/// <summary>
		/// To subtract quantity from PickedUp text box
		/// </summary>
		/// <param name="sender">system object</param>
		/// <param name="e">system object</param>
		private void btnPickedUpSubtract_Click(object sender, System.EventArgs e)
		{
			if(txtPickedUp.Text.Equals(string.Empty))
			{
				txtPickedUp.Text ="0";
			}
			int intDelivered = Convert.ToInt32(txtPickedUp.Text);
			// The count never goes below zero.
			if(intDelivered>0)
			{
				txtPickedUp.Text=Convert.ToString(intDelivered=intDelivered-1);	
			}
		}
		#endregion
		
		#region frmProductSelection_KeyPress
		/// <summary>
		/// keyPress Event of the Product Selection Screen
		/// </summary>
		/// <param name="sender">system object</param>
		/// <param name="e">system object</param>
		private void frmProductSelection_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Escape goes back only when no count box has focus. blnFocus is set only for BDE, so
			// for other laundry types Escape always goes back.
			if((int)e.KeyChar==27 && blnFocus==false)
			{
				blnFocus=false;
				imgBack_Click(sender,e);
				return;
			}
			//Only Enter and Space are handled further
			if(!(e.KeyChar=='\r' || e.KeyChar==' '))
			{
				return;
			}
			bool blnProduct = lvwProducts.Focused;
			bool blnOK = imgOK.Focused;
			bool blnBack = imgBack.Focused;
			bool blnDelAdd = btnDeliveredAdd.Focused;
			bool blnDelSubtract = btnDeliveredSubtract.Focused;
			bool blnPickAdd = btnPickedUpAdd.Focused;
			bool blnPickSubtract = btnPickedUpSubtract.Focused;
			bool blnOKConFirm = false;
			if(Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE))
			{
				blnOKConFirm= imgConfirmAll.Focused;
			}

			if(e.KeyChar=='\r')
			{
				if(blnProduct)
				{
					imgOK_Click(sender,e);
					return;
				}
			}
			if(blnBack)
			{
				imgBack_Click(sender,e);
				return;
			}
			if(blnOK)
			{
				imgOK_Click(sender,e);
				return;
			}
			if(blnDelAdd)
			{
				if(e.KeyChar=='\r')
				{
					if(blnPickupDisplay)
					{
						txtPickedUp.Focus();
					}
					else
					{
						imgOK_Click(sender,e);
					}
				}
			}
			else if(blnDelSubtract)
			{
				if(e.KeyChar=='\r')
				{
					if(blnPickupDisplay)
					{
						txtPickedUp.Focus();
					}
					else
					{
						imgOK_Click(sender,e);
					}
				}
			}
			else if(blnPickAdd)
			{
				if(e.KeyChar=='\r')
				{
					imgOK_Click(sender,e);
				}
			}
			else if(blnPickSubtract)
			{
				if(e.KeyChar=='\r')
				{
					imgOK_Click(sender,e);
				}
			}
            else if (blnOKConFirm)
            {
                imgConfirmAll_Click(sender, e);
            }
        }
        #endregion

        #region SetLabelValues
		/// <summary>
		/// To set the labels with the text read from resource
		/// </summary>
		private void SetLabelValues()
		{
			lblResCode.Text = Config.gvardrResource["lblResCode"].ToString();
            		
			lblResDelivered.Text = Config.gvardrResource["lblResDelivered"].ToString();
			
            lblResFreq.Text = Config.gvardrResource["lblResFreq"].ToString();
			
            lblResPickedUp.Text = Config.gvardrResource["lblResPickedUp"].ToString();
			
			if(Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE))
			{
				// For BDE, the customer number is shown in front of the title.
				lblResProdSelection.Text = Config.gvarCustNumber.ToString()+" "+Config.gvardrResource["lblResProdSelection"].ToString();
			}
			else
			{
				lblResProdSelection.Text = Config.gvardrResource["lblResProdSelection"].ToString();
			}
            
            lblResToDeliver.Text = Config.gvardrResource["lblResToDeliver"].ToString();
			
            lblResToPickUp.Text = Config.gvardrResource["lblResToPickUp"].ToString();
    		
			lblResTube.Text = Config.gvardrResource["lblResTube"].ToString();
			
			
			colProduct.Text = Config.gvardrResource["colProduct"].ToString();
			
			colDeliv.Text = Config.gvardrResource["colDeliv"].ToString();
			
			colPickUp.Text = Config.gvardrResource["colPickUp"].ToString();
			
			//Title of dialog box
			this.Text = "Route Assistant Europe";
			//About
            mnuAbout.Text = "About Route Assistant";
			//Back
			mnuBack.Text = Config.gvardrResource["Backmnu"].ToString();
			//Exit
			mnuExit.Text = Config.gvardrResource["exitmnu"].ToString();
			//App
			mnuApp.Text = Config.gvardrResource["Appmnu"].ToString();
			//Actions
			mnuActions.Text = Config.gvardrResource["Actionsmnu"].ToString();
			//OK
			mnuOK.Text = Config.gvardrResource["Okmnu"].ToString();
			//Help
			mnuHelp.Text = Config.gvardrResource["Helpmnu"].ToString();
			//Right Aligan the Delivery Readjustment textbox and Picked up readjustment text boxes
			txtDelivered.TextAlign = HorizontalAlignment.Right;
			txtPickedUp.TextAlign = HorizontalAlignment.Right;

			//If BDE 
			if(Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE))
			{
				mnuOKConFirm.Text = Config.gvardrResource["OkConfirmAllmnu"].ToString();
			}
		}
		#endregion

		#region FillProductGrid
		/// <summary>
		/// To Fill the Product Line items in the first page grid
		/// </summary>
		private void FillProductGrid()
		{
			ListViewItem lvwItem;
			DataView dvDelivery;
			int intCount; 
			int i; 
			int intQty=0; 
			string strPQty = string.Empty, strTmpPQty = string.Empty; 
			int intTmpCount=-1; 
			string strStatus = string.Empty;
            try
			{
				dvDelivery = Config.dtDelivery.DefaultView;
				// Every method here resets the RowFilter of the shared DefaultView before reading
				// it, because any other method may have left a different filter on that view.
				dvDelivery.RowFilter="DelPntDesc='"+Config.strDelPoint+"' AND DeptId='"+Config.strDeptID+"'";
				intCount = dvDelivery.Count;
				i = 0; intQty = 0; strPQty = string.Empty; strTmpPQty = string.Empty; intTmpCount=-1; strStatus = string.Empty;

				lvwProducts.Items.Clear();
				
				for(i=0;i<intCount;i++)
				{
					lvwItem = new ListViewItem(dvDelivery[i]["Product"].ToString(),-1);
					lvwItem.Tag=dvDelivery[i]["LineIdFreq"].ToString();
					
					//Compares the delivery notes status with done to fill the status of the items in colour
					if(dvDelivery[i]["Status"].ToString()!=Constants.DELIVERYNOTES_STATUS_DONE)
					{
						intQty = Convert.ToInt32(dvDelivery[i]["Delqty"]);
						strTmpPQty = dvDelivery[i]["Pickqty"].ToString();
						strPQty= strTmpPQty ;
						
						if(strPQty.Equals(string.Empty))
						{
							strPQty="0";
						}
						//if deliver items are not entered(counted)
						//if the laundry type is BDE
						if((Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE)))
						{
							// BDE colours for open lines: black when there is a delivery but no
							// pickup is planned; red when the quantities differ or both are zero;
							// otherwise black. Any red line keeps Confirm All disabled.
							if(intQty!=0 && (strTmpPQty.Equals(string.Empty)))
							{
								lvwItem.ForeColor = Color.Black;
							}
							//Compares the delivery and pickup qty entered for the individual items are not matching
							else if(intQty!=Convert.ToInt32(strPQty)|| (intQty==0 && Convert.ToInt32(strPQty)==0))
							{
								lvwItem.ForeColor = Color.Red;
								blnConfirmAllColor = false;
							}
							//Compares the delivery and pickup qty entered for the individual items are matching
							else if(intQty==Convert.ToInt32(strPQty)|| (intQty!=0 && Convert.ToInt32(strPQty)!=0))
							{
								lvwItem.ForeColor = Color.Black;
							}
						}
						else
						{
							// Every open line of a non-BDE laundry is shown in red.
							lvwItem.ForeColor = Color.Red;
						}
					}
					else
					{
						intQty =Convert.ToInt32(dvDelivery[i]["Delivered"]);
						//To check Picked up Quantity is not null
						if(dvDelivery[i]["Pickqty"].ToString().Equals(string.Empty))
						{
							strTmpPQty = "";
						}
						else
						{
							strTmpPQty = dvDelivery[i]["PickedUp"].ToString();
						}
						strPQty = strTmpPQty;
						if(strPQty.Equals(string.Empty))
						{
							strPQty="0";
						}
						//if deliver items are counted as zero
						//if the laundry type is BDE
						if((Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE)))
						{
							// BDE colours for done lines: blue when the delivered and picked up
							// counts are equal and not zero; green otherwise.
							if(intQty!=0 && (strTmpPQty.Equals(string.Empty)))
							{
								lvwItem.ForeColor = Color.Green;
							}
							//Compares the delivery and pickup qty entered for the individual items are not matching
							else if(intQty!=Convert.ToInt32(strPQty)|| (intQty==0 && Convert.ToInt32(strPQty)==0))
							{
								lvwItem.ForeColor = Color.Green;
							}
							//Compares the delivery and pickup qty entered for the individual items are matching
							else if(intQty==Convert.ToInt32(strPQty)|| (intQty!=0 && Convert.ToInt32(strPQty)!=0))
							{
								lvwItem.ForeColor = Color.Blue;
							}
						}
						else
						{
							lvwItem.ForeColor = Color.Green;
						}
					}
					//To set the status of the first undelivered item to select in program
					strStatus = dvDelivery[i]["Status"].ToString();
					// Remembers the first line that is not done so that it can be selected when
					// the grid opens. If every line is done, the fallback is row 0.
					if(strStatus!=Constants.DELIVERYNOTES_STATUS_DONE && intTmpCount==-1)
					{
						intTmpCount=i;
					}
					lvwItem.SubItems.Add(intQty.ToString());
					// The pickup column stays empty rather than showing 0 when no pickup quantity
					// exists. The focus and colour logic relies on that blank value.
					lvwItem.SubItems.Add(strTmpPQty.ToString());
					lvwProducts.Items.Add(lvwItem);
				}
				if (Config.gvarLaundryType.Trim().Equals(Constants.LAUNDRY_TYPE_BDE) && blnConfirmAllColor)
				{
                    imgConfirmAll.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELSANIA.TorreVan.PPC.PPCApp.images.Ok.gif"));
					imgConfirmAll.Enabled=true;
					mnuOKConFirm.Enabled=true;
					imgConfirmAll.Refresh();
				}
				if(lvwProducts.Items.Count>0)
				{
					lvwProducts.Focus();
					//If intTmpCount==-1 i.e all items are done
					if(intTmpCount==-1)
					{
						intTmpCount=0;
					}
					lvwProducts.Items[intTmpCount].Selected=true;
					lvwProducts.Items[intTmpCount].Focused=true;
					// Stored for tmrProduct_Tick, which scrolls this row into view after the form
					// has finished loading.
					intProductSelectedLoad=intTmpCount;
				}
			}
			catch(System.NullReferenceException ex)
			{
				string strMessage = Config.gvardrResource["ArgumentException"].ToString();
				new CustomException("PPCApp.frmProductSelectionStop.FillProductGrid",
									 ex.Message,ex.StackTrace,strMessage);				
			}
			catch(Exception ex)
			{
				new CustomException("PPCApp.frmProductSelectionStop.FillProductGrid",
									 ex.Message,ex.StackTrace,"");
			}
		}
        #endregion

        #region SetGridWidth
		/// <summary>
		///Looks like vertical Scroll bar locates the width but gets hidden by the scroll bar
		/// </summary>
		private void SetGridWidth(int intDisplayCnt, int intColNo)
		{
			int intRecCnt = lvwProducts.Items.Count;
			//If the row count is exceeds the display count..if yes reduce the width of the column
			//so that the scroll bar doesn't hide
			if(intRecCnt>intDisplayCnt)
			{
				//Reduces the column width 
				lvwProducts.Columns[intColNo].Width= lvwProducts.Columns[intColNo].Width -13;			
				lvwProducts.Refresh();
			}
		}
		#endregion

		#region CheckCountings
		/// <summary>
		/// To check whether the undelivered items are null.
		/// Gives a confirmation message to the user.
		/// Exit from the delivery screen or,
		/// Stays back in the delivery screen.
		/// </summary>
		private bool CheckCountings()
		{
			string strErrMsg=string.Empty;
			DialogResult dlgResult;
            DataView dvDelivery;
			try
			{
				// With no row selected, the screen is left without asking.
				if(lvwProducts.SelectedIndices.Count>0)
				{
					int intSelected = lvwProducts.SelectedIndices[0];
					
					dvDelivery = Config.dtDelivery.DefaultView;
					// Counts the lines at this point that are still not done. If there are any,
					// the driver must confirm leaving with Yes; the default button is No.
					dvDelivery.RowFilter="DelPntDesc='"+Config.strDelPoint+"' AND DeptId='"+Config.strDeptID+"' AND Status<>'"+Constants.DELIVERYNOTES_STATUS_DONE+"'";
					
				
					//Checks the delivery notes table for the status for the delivered items
					if(dvDelivery.Count>0)
					{
						//Message will be displayed. if the status for any item is left out undelivered
						strErrMsg = Config.gvardrResource["vldProductNotAllCounted"].ToString();
						
						dlgResult = MessageBox.Show(strErrMsg, 
							Config.gvardrResource["messageBoxTitleWarning"].ToString(), MessageBoxButtons.YesNo,
							MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button2);
						if(dlgResult==DialogResult.Yes)
						{
							return true;
						}
						else
						{
							return false;
						}
					}
					else
					{
						return true;
					}
				}
				else
				{
					return true;
				}
			}
			catch
			{
				// On any error the driver stays on the screen.
				return false;
			}
		}
		#endregion
        
        #region CreateDeliveryTransaction
		/// <summary>
		/// To check whether any changes are made in the Delivered/Picked up text box
		/// </summary>
		private bool CreateDeliveryTransaction()
		{
			XMLParser objXML = new XMLParser();
			int intSelected;
			DataView dvDelivery=null;
			int intTmpDelivered=0;
			string strXmlRecords, strXmlValues, strFileName;
			System.Data.DataTable dt;
            try
			{
				if(lvwProducts.SelectedIndices.Count>0)
				{
					// Cleared for every save so that a value left from an earlier line cannot make
					// ProvisionaGroupRpt report a difference for a newly written record.
					blnUpdate=false;
					intSelected = lvwProducts.SelectedIndices[0];
										
					dvDelivery = Config.dtDelivery.DefaultView;
					
					dvDelivery.RowFilter="DelPntDesc='"+Config.strDelPoint+"' AND DeptId='"+Config.strDeptID+"'"
						+ " AND LineIdFreq='"+lvwProducts.Items[intSelected].Tag+"'";
		
					if(dvDelivery.Count>0)
					{
						if (txtDelivered.Text == string.Empty)
							txtDelivered.Text = "0";
						
						if(!lvwProducts.Items[intSelected].SubItems[1].Text.Equals(string.Empty))
							intTmpDelivered=Convert.ToInt32(lvwProducts.Items[intSelected].SubItems[1].Text);
						//Updates the Current Row With the new delivered value,pickedup value,status
						#region Update the Current Transaction for Delivery and Pickup
						dvDelivery[0]["Delivered"] = txtDelivered.Text;
						dvDelivery[0]["PickedUp"] = txtPickedUp.Text;
						dvDelivery[0]["Status"]=Constants.DELIVERYNOTES_STATUS_DONE;
						#endregion

						//Gets the Delivery Notes ID 
						#region Write in the Work\\DeliveryTransaction.xml file
						string strDelNoteNr = dvDelivery[0]["ID"].ToString();
                        string strFilePath = UIUtil.FileName("ABSXML_EU\\Work\\DeliveryTransactions_" + Config.gvarCustID + ".xml");

                        strFileName = strFilePath;
						strXmlRecords = "ID~Freq~Del~Pick";
						strXmlValues = strDelNoteNr+"~"+lblFreq.Text+"~"+txtDelivered.Text+"~"+txtPickedUp.Text;
						
                        //DeliveryNotes records will be stored in Work\\DeliveryTransaction_<Custid>.xml..incase if every thing works fine
						//this work file will act as a real xml file and will be sent to server
						//If similar record exists then it will get updated.
						//If the file doesn't exists it will locate the XMLFullFileName where the original xml will be created
						dt=objXML.LoadXML(strFileName,"Transaction");
						//Select a single record with the selected delivery notes ID
						try
						{	
							dvDelivery=dt.DefaultView;
							// An existing transaction is matched by both the delivery note ID and
							// the frequency, so the same ID with another frequency gets its own
							// record.
							dvDelivery.RowFilter="ID='"+strDelNoteNr+"'" + " AND Freq='"+lblFreq.Text+"'";
						
							if(dvDelivery!=null && dvDelivery.Count >0)
							{
								// This flag tells ProvisionaGroupRpt that the transaction record
								// already existed. It must be set here, before imgOK_Click calls
								// ProvisionaGroupRpt.
								blnUpdate=true;
								// The stored quantity becomes the difference between the new count
								// and the count shown in the list before this save. For example,
								// if the list showed 5 and the driver now enters 8, the value is
								// 3. ProvisionaGroupRpt reports that difference instead of the
								// full count when the record already existed.
								intUpdateDelQty = Convert.ToInt32(txtDelivered.Text)-intTmpDelivered;
		
								// Only a failed update of Del stops the save. The result of the
								// Pick update is not checked.
								if(objXML.UpdateXML_2Params(strFileName,"Transaction","ID", 
									strDelNoteNr,"Freq",lblFreq.Text,"Del",txtDelivered.Text)==false)
									return false; 
								objXML.UpdateXML_2Params(strFileName,"Transaction","ID", 
									strDelNoteNr,"Freq",lblFreq.Text,"Pick",txtPickedUp.Text); 
							}
							else
							{
								objXML.WriteTransaction(strFileName,strXmlRecords,strXmlValues);
							}
						}
						catch
						{
							//if the file doesn't exists, directly delivery notes can be written
							objXML.WriteTransaction(strFileName,strXmlRecords,strXmlValues);
						}
						objXML = null;
						#endregion
					}
				}
				// This also returns true when no row is selected or no delivery line matches, so
				// OK continues without writing anything.
				return true;
			}
			catch
			{
                //if the file doesn't exists the test will get triggered at DataTable dt
				return false;
			}
		}
        #endregion

        #region CreateDeliveryTransactionALL
		/// <summary>
		/// To check whether any changes are made in the Delivered/Picked up text box and to create an xml for all the product
		/// </summary>
		private bool CreateDeliveryTransactionALL()
		{
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			XMLParser objXML = new XMLParser();
			int intSelected;
			DataView dvDelivery=null;
			int intTmpDelivered=0;
			string strXmlRecords, strXmlValues, strFileName;
			System.Data.DataTable dt;
			try
			{
				//Confirm all will update all the delivery with the count entered already.
				if(lvwProducts.SelectedIndices.Count>0)
				{
					blnUpdate=false;
				
					// Confirm All walks every listed line. Each newly written record stores the
					// planned Delqty and Pickqty, not the typed counts.
					for (intSelected=0;intSelected<lvwProducts.Items.Count;intSelected++)
					{
						dvDelivery = Config.dtDelivery.DefaultView;
						dvDelivery.RowFilter="DelPntDesc='"+Config.strDelPoint+"' AND DeptId='"+Config.strDeptID+"'"
							+ " AND LineIdFreq='"+lvwProducts.Items[intSelected].Tag+"'";
			
						if(dvDelivery.Count>0)
						{
							if (txtDelivered.Text.Equals(string.Empty))
								txtDelivered.Text = "0";
						
							if(!lvwProducts.Items[intSelected].SubItems[1].Text.Equals(string.Empty))
								intTmpDelivered=Convert.ToInt32(lvwProducts.Items[intSelected].SubItems[1].Text);
							//Updates the Current Row With the new delivered value,pickedup value,status
							#region Update the current delivery notes
							dvDelivery[0]["Delivered"] = lvwProducts.Items[intSelected].SubItems[1].Text;
							dvDelivery[0]["PickedUp"] = lvwProducts.Items[intSelected].SubItems[2].Text;
							dvDelivery[0]["Status"]=Constants.DELIVERYNOTES_STATUS_DONE;

							#endregion
							//Gets the Delivery Notes ID 
							#region Write in the Work\\DeliveryTransaction_"+Config.gvarCustID+".xml file
							string strDelNoteNr = dvDelivery[0]["ID"].ToString();
							string strFreq = dvDelivery[0]["Freq"].ToString();
							string strDelQty = dvDelivery[0]["Delqty"].ToString();
							string strPickQty = dvDelivery[0]["Pickqty"].ToString();
                            string strFilePath = UIUtil.FileName("ABSXML_EU\\Work\\DeliveryTransactions_" + Config.gvarCustID + ".xml");
							strFileName = strFilePath;
							strXmlRecords = "ID~Freq~Del~Pick";
							strXmlValues = strDelNoteNr+"~"+strFreq+"~"+strDelQty+"~"+strPickQty;
						
						
							//DeliveryNotes records will be stored in Work\\DeliveryTransaction_"+Config.gvarCustID+".xml..incase if every thing works fine
							//this work file will act as a real xml file and will be sent to server
							//If similar record exists then it will get updated.
							//If the file doesn't exists it will locate the XMLFullFileName where the original xml will be created
							dt=objXML.LoadXML(strFileName,"Transaction");
							//Select a single record with the selected delivery notes ID
							try
							{	
								dvDelivery=dt.DefaultView;
								dvDelivery.RowFilter="ID='"+strDelNoteNr+"'" + " AND Freq='"+strFreq+"'";
							
								if(dvDelivery!=null && dvDelivery.Count >0)
								{
									blnUpdate=true;
									if(objXML.UpdateXML_2Params(strFileName,"Transaction","ID",
										strDelNoteNr,"Freq",strFreq,"Del",
										lvwProducts.Items[intSelected].SubItems[1].Text)==false)
										return false; 
									objXML.UpdateXML_2Params(strFileName,"Transaction","ID",
										strDelNoteNr,"Freq",strFreq,"Pick",
										lvwProducts.Items[intSelected].SubItems[2].Text); 
								}
								else
								{
									objXML.WriteTransaction(strFileName,strXmlRecords,strXmlValues);
									// A provision report is written only for records that are new
									// to the work file. Lines already confirmed are not reported
									// again.
									if(Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE))
									{
										if(ProvisionaGroupForConfirmAllRpt(intSelected,Convert.ToInt32(strDelQty))==false)
											return false;
									}
								}
							}
							catch
							{
								//if the file doesn't exists, directly delivery notes can be written
								objXML.WriteTransaction(strFileName,strXmlRecords,strXmlValues);
								if(Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE))
								{
									if(ProvisionaGroupForConfirmAllRpt(intSelected,Convert.ToInt32(strDelQty))==false)
										return false;
								}
							}
							#endregion
						}
					}
				}
				// Flags the next delivery point only after every line has been processed. An early
				// return false leaves the flag unchanged.
				Config.blnSelectNextDel=true;
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				return true;
			}
			catch(Exception)
			{
                System.Windows.Forms.Cursor.Current = Cursors.Default;
				return false;
			}
		}
        #endregion

        #region ProvisionaGroupRpt
		/// <summary>
		/// To create a Xml file for Provision group reports
		/// </summary>
		private bool ProvisionaGroupRpt()
		{
            string strFilePath = UIUtil.FileName("ABSXML_EU\\Provision_" + Config.gvarROUTE_ID + ".xml");

            string strFile = strFilePath;
			int intNewQty = 0; 
			XMLParser objXML = new XMLParser();
			string strMileage = string.Empty;
			
			try
			{
				int intSelected;
			
				if(lvwProducts.SelectedIndices.Count>0)
				{
					intSelected = lvwProducts.SelectedIndices[0];
					DataView dvDelivery = Config.dtDelivery.DefaultView;
					
					dvDelivery.RowFilter="DelPntDesc='"+Config.strDelPoint+"' AND DeptId='"+Config.strDeptID+"'"
						+ " AND LineIdFreq='"+lvwProducts.Items[intSelected].Tag+"'";
		
					if(dvDelivery.Count>0)
					{
						dvDelivery[0]["Delivered"]=txtDelivered.Text;
						string strPGID = dvDelivery[0]["ProvGrp"].ToString();
                        string strFilePath2 = UIUtil.FileName("ABSXML_EU\\Route_") + Config.gvarROUTE_ID + ".xml";

                        string strFile2 = strFilePath2;
						strMileage = objXML.ReadXML(strFile2,"Route","Mileage");
                        string strFilePath3 = UIUtil.FileName("ABSXML_EU\\Provisiongroup.xml");
                       
                        string strdrFile = strFilePath3;
						string strpGDESC = objXML.ReadXML(strdrFile,"Grp","Desc","Grp","ID",strPGID);
						
						// An update reports only the change since the last save, so repeated
						// confirmations of one line do not add its full count to the group total
						// again. A new record reports the whole typed count.
						if(blnUpdate)
							intNewQty=intUpdateDelQty;
						else
							intNewQty = Convert.ToInt32(txtDelivered.Text);
						
						objXML.WriteProvisionalReport(strFile,strMileage,string.Empty,"pgID~pGDESC~QTY",strPGID+"~"+strpGDESC+"~"+intNewQty.ToString());
						objXML = null;
					}
				}
				return true;
			}
			catch(Exception ex)
			{
				new CustomException("PPCApp.frmProductSelection.ProvisionaGroupRpt", ex.Message,
					ex.StackTrace,"");
				return false;
			}
		}
		#endregion
        
        #region ProvisionaGroupForConfirmAllRpt
		/// <summary>
		/// To create a Xml file for Provision group reports
		/// </summary>
		private bool ProvisionaGroupForConfirmAllRpt(int intSelected,int intDelQty)
		{
            string strFilePath = UIUtil.FileName("ABSXML_EU\\Provision_" + Config.gvarROUTE_ID + ".xml");

            string strFile = strFilePath;
			XMLParser objXML = new XMLParser();
			string strMileage = string.Empty;
			
			try
			{
				
				if(lvwProducts.SelectedIndices.Count>0)
				{
					DataView dvDelivery = Config.dtDelivery.DefaultView;
					
					dvDelivery.RowFilter="DelPntDesc='"+Config.strDelPoint+"' AND DeptId='"+Config.strDeptID+"'"
						+ " AND LineIdFreq='"+lvwProducts.Items[intSelected].Tag+"'";
		
					if(dvDelivery.Count>0)
					{
						// Overwrites Delivered with the planned quantity that is reported for this
						// line.
						dvDelivery[0]["Delivered"]=intDelQty;
						string strPGID = dvDelivery[0]["ProvGrp"].ToString();
                        string strFilePath2 = UIUtil.FileName("ABSXML_EU\\Route_") + Config.gvarROUTE_ID + ".xml";
						string strFile2 = strFilePath2;
						strMileage = objXML.ReadXML(strFile2,"Route","Mileage");
                        string strFilePath3 = UIUtil.FileName("ABSXML_EU\\Provisiongroup.xml");

                        string strdrFile = strFilePath3;
						string strpGDESC = objXML.ReadXML(strdrFile,"Grp","Desc","Grp","ID",strPGID);
						
						// Each call appends a pgID~pGDESC~QTY entry to Provision_<route>.xml
						// together with the route mileage. The group description is looked up by
						// ProvGrp in Provisiongroup.xml.
						objXML.WriteProvisionalReport(strFile,strMileage,string.Empty,"pgID~pGDESC~QTY",strPGID+"~"+strpGDESC+"~"+intDelQty.ToString());
						objXML = null;
					}
				}
				return true;
			}
			catch(Exception ex)
			{
				new CustomException("PPCApp.frmProductSelection.ProvisionaGroupRpt", ex.Message,
					ex.StackTrace,"");
				return false;
			}
		}
		#endregion

		#region DisplayDeliveryArea
		/// <summary>
		/// To Display the delivery button and text boxes based on the flag value
		/// </summary>
		/// <param name="blnDisplay">a flag if true show the relevant buttons</param>
		private void DisplayDeliveryArea(bool blnDisplay)
		{
			try
			{
				blnDeliveryDisplay=blnDisplay;
				txtDelivered.Visible = blnDisplay;
				lblResDelivered.Visible=blnDisplay;
				btnDeliveredAdd.Visible=blnDisplay;
				btnDeliveredSubtract.Visible=blnDisplay;
			}
			catch(Exception ex)
			{
				new CustomException("PPCApp.frmProductSelection.DisplayDeliveryArea", ex.Message,
					ex.StackTrace,"");
			}
		}
		#endregion
        
        #region DisplayPickUpArea
		/// <summary>
		/// To Display the PickUp button and text boxes based on the flag value
		/// </summary>
		/// <param name="blnDisplay">a flag if true show the relevant buttons</param>
		private void DisplayPickUpArea(bool blnDisplay)
		{
			try
			{
				blnPickupDisplay = blnDisplay;
				txtPickedUp.Visible=blnDisplay;
				lblResPickedUp.Visible=blnDisplay;
				btnPickedUpAdd.Visible=blnDisplay;
				btnPickedUpSubtract.Visible=blnDisplay;
			}
			catch(Exception ex)
			{
				new CustomException("PPCApp.frmProductSelection.DisplayPickUpArea", ex.Message,
					ex.StackTrace,"");
			}
		}
		#endregion

		#region SetTabIndex
		/// <summary>
		/// To set tab index programitically.
		/// </summary>
		private void SetTabIndex()
		{
			txtDelivered.TabIndex=1;
			txtPickedUp.TabIndex=2;
			imgOK.TabIndex=3;
			//If the laundry type is BDE
			if(Config.gvarLaundryType.Equals(Constants.LAUNDRY_TYPE_BDE))
			{
				// The tab order follows the bottom buttons, which include Confirm All only for
				// BDE.
				imgConfirmAll.TabIndex=4;
				imgBack.TabIndex=5;
			}
			else
			{
				imgBack.TabIndex=4;
			}
		}
		#endregion
	
		#region pnlInput_EnabledChanged
		/// <summary>
		/// To adjust ScrollBar for text box
		/// </summary>
		/// <param name="sender">system argument</param>
		/// <param name="e">system argument</param>
		private void pnlInput_EnabledChanged(object sender, System.EventArgs e)
		{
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
				new CustomException("PPCApp.frmDeliveryScreen.inputPanel_EnabledChanged" ,
					ex.Message,ex.StackTrace,Config.gvardrResource["InputSip"].ToString());
			}
		}
		#endregion

		#region pResizeScrollBar
		/// <summary>
		/// To show or hide the scroll bar and resize the panels
		/// </summary>
		private void pResizeScrollBar()
		{
			pnlMain.Width = 256;
			pnlMain.Height = 272;
			if(pnlInput.Enabled)
			{
				vScrollBar.Height = 188;
				hScrollBar.Width = 223;
				// Worked example with the input panel shown: Maximum = 272-188+17 = 101.
				// LargeChange then becomes 102 and Maximum becomes 202, so the reachable value is
				// 202-102+1 = 101 pixels of upward shift.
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
				// With the input panel hidden: Maximum = 272-268 = 4. LargeChange becomes 5 and
				// Maximum becomes 8, so the panel can shift up by at most 4 pixels.
				vScrollBar.Maximum = pnlMain.Height - 268 ;
				vScrollBar.SendToBack();
				hScrollBar.SendToBack();
				pnlMain.Width = pnlMain.Width + vScrollBar.Width;
			}
			vScrollBar.LargeChange = vScrollBar.Maximum / 1 + 1;
			vScrollBar.Maximum = vScrollBar.LargeChange * 2 - 2;
			hScrollBar.Maximum = 65;
			// With the panel shown, the width is 256-16 = 240, so LargeChange is 49 and the
			// horizontal shift can reach 65-49+1 = 17 pixels.
			hScrollBar.LargeChange = pnlMain.Width - 191;
			hScrollBar.Left = 0;
			hScrollBar.Top = 171;
			// The current scroll offsets are reapplied because the panel was resized above.
			pnlMain.Top = - vScrollBar.Value;
			pnlMain.Left = - hScrollBar.Value;
		}
		#endregion

		#region vScrollbar_value_change
		/// <summary>
		/// To Scroll the panel by moving the panel positions up and down
		/// </summary>
		/// <param name="sender">system argument</param>
		/// <param name="e">system arguments</param>
		private void vScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			pnlMain.Top = - vScrollBar.Value;
		}
		#endregion

		#region hScrollbar_value_change
		/// <summary>
		/// To Scroll the panel by moving the panel positions left and right
		/// </summary>
		/// <param name="sender">system argument</param>
		/// <param name="e">system arguments</param>
		private void hScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			pnlMain.Left = - hScrollBar.Value;
		}
		#endregion

		#region CallSIP
		/// <summary>
		/// Common function to display and resize the input panel.
		/// </summary>
		private void CallSIP()
		{
			VisibleRect = pnlInput.VisibleDesktop;
			if(pnlInput.Enabled == false)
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
