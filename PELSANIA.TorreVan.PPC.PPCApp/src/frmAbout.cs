using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using Microsoft.Win32;
using PELSANIA.TorreVan.PPC.Components;
using TorreVan.GlobalProviders;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// Class for About form
	/// </summary>
	public class frmAbout : System.Windows.Forms.Form
	{
		#region Constructor

        /// <summary>
        /// Default constructor of the 'frmAbout' window
        /// </summary>
        /// <remarks>
		/// Initializes the components and sets the tab index of the controls
		/// </remarks>
        public frmAbout()
        {
			InitializeComponent();
            SetTabIndex();
		}
		#endregion

		#region Member Variables
		/// <summary>
		/// Panel on which label for 'About' and the background color of the 'frmAbout' window is set
		/// </summary>
		private System.Windows.Forms.Panel pnlAboutHeader;
		
		/// <summary>
		/// Panel on which the controls of the 'frmAbout' form are set
		/// </summary>
		private System.Windows.Forms.Panel pnlMain;
		
		/// <summary>
		/// Label used for header for 'About' window
		/// </summary>
		private System.Windows.Forms.Label lblAbout;
		
		/// <summary>
		/// Picture Box
		/// </summary>
		private System.Windows.Forms.PictureBox imgBanner;
		
		/// <summary>
		/// Label to set Copyright in 'frmAbout' form
		/// </summary>
		private System.Windows.Forms.Label lblResAbout3;
		
		/// <summary>
		/// Label to set Version Name in 'frmAbout' form
		/// </summary>
		private System.Windows.Forms.Label lblResAbout2;
		
		/// <summary>
		/// Button used for closing/ exiting from the 'About' window
		/// </summary>
		private System.Windows.Forms.Button btnOk;
		
		/// <summary>
		/// Label to set Program Name in 'frmAbout' form
		/// </summary>
		private System.Windows.Forms.Label lblResAbout1;
		#endregion

		/// <summary>
		/// Overrides disposal; no resources are released here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
		}

		#region InitializeComponent
		/// <summary>
		/// Initialize the components for 'frmAbout' window
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));
			this.pnlMain = new System.Windows.Forms.Panel();
			this.btnOk = new System.Windows.Forms.Button();
			this.imgBanner = new System.Windows.Forms.PictureBox();
			this.lblResAbout3 = new System.Windows.Forms.Label();
			this.lblResAbout2 = new System.Windows.Forms.Label();
			this.lblResAbout1 = new System.Windows.Forms.Label();
			this.pnlAboutHeader = new System.Windows.Forms.Panel();
			this.lblAbout = new System.Windows.Forms.Label();
			this.pnlMain.SuspendLayout();
			this.pnlAboutHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlMain
			// 
			this.pnlMain.Controls.Add(this.btnOk);
			this.pnlMain.Controls.Add(this.imgBanner);
			this.pnlMain.Controls.Add(this.lblResAbout3);
			this.pnlMain.Controls.Add(this.lblResAbout2);
			this.pnlMain.Controls.Add(this.lblResAbout1);
			this.pnlMain.Controls.Add(this.pnlAboutHeader);
			this.pnlMain.Location = new System.Drawing.Point(0, 0);
			this.pnlMain.BackColor = Color.White;
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(240, 272);
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(80, 168);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(72, 20);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "OK";
			this.btnOk.Font = new System.Drawing.Font("Tahoma", (float)8, System.Drawing.FontStyle.Regular);
			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			this.btnOk.GotFocus += new EventHandler(this.btnOk_GotFocus);
			// 			
			// imgBanner
			// 
			this.imgBanner.Image = ((System.Drawing.Image)(resources.GetObject("imgBanner.Image")));
			this.imgBanner.Location = new System.Drawing.Point(8, 56);
			this.imgBanner.Name = "imgBanner";
			this.imgBanner.Size = new System.Drawing.Size(32, 40);
			// 
			// lblResAbout3
			// 
			this.lblResAbout3.Font = new Font("Tahoma", 9.75F, FontStyle.Regular);
			this.lblResAbout3.Location = new System.Drawing.Point(48, 104);
			this.lblResAbout3.Name = "lblResAbout3";
			this.lblResAbout3.Size = new System.Drawing.Size(184, 24);
			this.lblResAbout3.Text = "Copyright © 2006";
			// 
			// lblResAbout2
			// 
			this.lblResAbout2.Font = new Font("Tahoma", 9.75F, FontStyle.Regular);
			this.lblResAbout2.Location = new System.Drawing.Point(48, 80);
			this.lblResAbout2.Name = "lblResAbout2";
			this.lblResAbout2.Size = new System.Drawing.Size(184, 24);
			this.lblResAbout2.Text = "Version 0.03";
			// 
			// lblResAbout1
			// 
			this.lblResAbout1.Font = new Font("Tahoma", 9.75F, FontStyle.Regular);
			this.lblResAbout1.Location = new System.Drawing.Point(48, 56);
			this.lblResAbout1.Name = "lblResAbout1";
			this.lblResAbout1.Size = new System.Drawing.Size(184, 24);
			this.lblResAbout1.Text = "Absolute Route Assistant";
			// 
			// pnlAboutHeader
			// 
			this.pnlAboutHeader.BackColor = Color.Gray;
			this.pnlAboutHeader.Controls.Add(this.lblAbout);
			this.pnlAboutHeader.Location = new System.Drawing.Point(0, 0);
			this.pnlAboutHeader.Name = "pnlAboutHeader";
			this.pnlAboutHeader.Size = new System.Drawing.Size(240, 24);
			// 
			// lblAbout
			// 
			this.lblAbout.Font = new Font("Tahoma", 9F, FontStyle.Bold);
			this.lblAbout.ForeColor = Color.White;
			this.lblAbout.Location = new System.Drawing.Point(2, 3);
			this.lblAbout.Name = "lblAbout";
			this.lblAbout.Size = new System.Drawing.Size(232, 17);
			this.lblAbout.Text = "About Route Assistant";
			this.lblAbout.TextAlign = ContentAlignment.TopCenter;
			// 
			// frmAbout
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.ControlBox = false;
			this.Controls.Add(this.pnlMain);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Name = "frmAbout";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmAbout_KeyPress);
			this.Load += new System.EventHandler(this.frmAbout_Load);
			this.pnlMain.ResumeLayout(false);
			this.pnlAboutHeader.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Handling events
		/// <summary>
		/// Event raised when the 'btnOk' control gets focus
		/// </summary>
		/// <param name="sender">
		/// <seealso cref="Button"/>
		/// </param> 
		/// <param name="e">
		/// <seealso cref="EventArgs"/>
		/// </param>
		/// <remarks>
		/// Sets the appearance of the 'btnOk' button
		/// </remarks>
		private void btnOk_GotFocus(object sender, System.EventArgs e)
		{
			// The blue text marks focus; nothing sets the colour back when focus leaves.
			this.btnOk.ForeColor = Color.Blue;
		}
		
		/// <summary>
		/// Event handler for selection of the 'mnuExit' menu item.
		/// </summary>
		/// <param name="sender">
		/// <seealso cref="MenuItem"/>
		/// </param> 
		/// <param name="e">
		/// <seealso cref="EventArgs"/>
		/// </param>
		/// <remarks>
		/// Exits the application.
		/// </remarks>
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			// This ends the whole application, not just this form.
			Application.Exit();
		}


		/// <summary>
		/// Event raised on load of 'frmAbout' form.
		/// </summary>
		/// <param name="sender">
		/// <seealso cref="Form"/>
		/// </param> 
		/// <param name="e">
		/// <seealso cref="EventArgs"/>
		/// </param>
		/// <remarks>
		/// Calls the SetLabelValues() method and sets the focus on 'btnOk' control.
		/// </remarks>
		private void frmAbout_Load(object sender, System.EventArgs e)
		{
			try
			{
				SetLabelValues();
                // Focus is given to the OK button so that Enter works at once without a tap first.
                this.btnOk.Focus();
			}
			catch(Exception exp)
			{
				// Creating the CustomException only records the failure and does not rethrow it,
				// so the form still opens with whatever text was set before the error.
				new CustomException("PPCApp.frmAbout.frmAbout_Load",exp.Message,exp.StackTrace,string.Empty);
			}
		}

		/// <summary>
		/// Event raised for key press
		/// </summary>
		/// <param name="sender">
		/// <seealso cref="Form"/>
		/// </param> 
		/// <param name="e">
		/// <seealso cref="KeyPressEventArgs"/>
		/// </param>
		/// <remarks>
		/// Whenever enter key is pressed while 'btnOk' has focus, calls the btnOk_Click
		/// </remarks>
		private void frmAbout_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Character 13 is the carriage return sent by the Enter key.
			if(e.KeyChar == 13) // for enter key
			{
				// Enter closes the form only while the OK button holds focus; KeyPreview lets the
				// form see the key before the button does.
				if(this.btnOk.Focused == true)
					btnOk_Click(sender,e);
			}
		}

		/// <summary>
		/// Event raised on Click of 'Ok' button
		/// </summary>
		/// <param name="sender">
		/// <seealso cref="Button"/>
		/// </param>
		/// <param name="e">
		/// <seealso cref="EventArgs"/>
		/// </param>
		/// <remarks>
		/// Calls the Dispose() method of the form and closes it
		/// </remarks>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// base.Dispose() is called before Close(), and the override of Dispose(bool) is empty,
			// so no component or image is released on this path.
			base.Dispose();
            this.Close();
		}
		#endregion

		#region User defined functions
		/// <summary>
		/// Sets the values for the Labels; the text of the 'btnOk' button comes from the resource data (based on default/ selected language)
		/// </summary>
        /// <permission cref="Config.gvardrResource">
        /// Details of class 'Config' variable 'gvardrResource'
        /// </permission>
        private void SetLabelValues()
        {
            // These fixed strings replace the designer texts at load time, so the product name and
            // version shown come from here rather than from InitializeComponent.
            this.Text = ("Route Assistant Europe");
            this.lblAbout.Text = ("Route Assistant Europe");

            this.lblResAbout1.Text = "TorreVan Route Assistant";
            this.lblResAbout2.Text = "Version 1.27";
            this.lblResAbout3.Text = "Copyright © 2006";
            // Indexing the resource table with "btnOK" returns null when the key is missing, so
            // ToString() throws; the load handler catches that, and the button then keeps its
            // designer caption "OK" while focus is not moved to it.
            this.btnOk.Text = Config.gvardrResource["btnOK"].ToString();
        }


        /// <summary>
        /// sets tab index for controls
        /// </summary>
        private void SetTabIndex()
        {
            // This overrides the TabIndex of 0 set in InitializeComponent, and it must run after
            // that call.
            btnOk.TabIndex = 1;
        }
		#endregion
	}
}
