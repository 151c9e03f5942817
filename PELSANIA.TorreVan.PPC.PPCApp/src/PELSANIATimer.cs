using System;
using System.Windows.Forms;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// The automatic sync that frmStartScreen's tmrSync drives every Config.xml SyncTimer minutes:
	/// the transaction files waiting in ABSXML_EU\Export are sent as frmDeviceInfo sends them.
	/// </summary>
	public class PELSANIATimer
	{
		private int intTimeInterVal = 1;
		private bool blnTimerEnabled = false;

		/// <summary>
		/// Interval in milliseconds.
		/// </summary>
		public int TimeInterVal
		{
			get { return intTimeInterVal; }
			set { intTimeInterVal = value; }
		}

		public bool TimerEnabled
		{
			get { return blnTimerEnabled; }
			set { blnTimerEnabled = value; }
		}

		/// <summary>
		/// Nothing is sent while a transfer runs or while the sync screen (frmDeviceInfo) is open,
		/// where the driver syncs by hand. The first time files are found after the start, the
		/// driver is asked whether to send them (Config.blnSyncAskUser).
		/// </summary>
		public void Timer_tick(object sender, EventArgs e)
		{
			if (!blnTimerEnabled || Config.blnExpImpProcess_Running || Config.blnSyncForm)
				return;
			if (UIUtil.GetRouteSyncFile("RouteTransactions_").Length == 0 && UIUtil.GetRouteSyncFile("StopTransactions_").Length == 0)
				return;
			if (Config.blnSyncAskUser)
			{
				Config.blnSyncAskUser = false;
				DialogResult dr = MessageBox.Show(Config.gvardrResource["vldSyncOldRecords"].ToString(), Config.gvardrResource["messageBoxTitleConfirm"].ToString(), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (dr != DialogResult.Yes)
					return;
			}
			StartExport();
		}

		/// <summary>
		/// Runs the export of all waiting files in the modal status dialog.
		/// </summary>
		protected virtual void StartExport()
		{
			Config.DATA_CODE = (short)DataCode.LoadDepart;
			Config.blnSyncAllData = true;
			frmImportExportStatus frmIES = new frmImportExportStatus();
			frmIES.ShowDialog();
			Config.blnSyncAllData = false;
			Config.DATA_CODE = (short)DataCode.Default;
			Config.blnIsExportSuccess = false;
		}
	}
}
