using System;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// The values of Config.DATA_CODE: which transfer frmImportExportStatus runs.
	/// </summary>
	public enum DataCode
	{
		Default = 0,
		LoadRoute = Config.IMPORT_DATA_CODE,
		LoadDepart = Config.EXPORT_DATA_CODE
	}
}
