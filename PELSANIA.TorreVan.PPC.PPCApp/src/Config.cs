/*
 * Holds application-wide settings and shared state as public static members. The forms read and
 * write these members directly, with no accessor methods. Values therefore last for the life of
 * the process and are seen by every caller. Constants give the application name and the import and
 * export codes. The mutable fields carry the current route, stop, customer and sync flags from one
 * screen to the next. A fixed en-US culture is kept for formatting and parsing.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Microsoft.WindowsCE.Forms;
using OpenNETCF.Net;
using System.Globalization;

using Components;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
    /// <summary>
    /// Config Class
    /// </summary>
    public class Config
    {
        #region Variables
        /// <summary>
        /// Declared static rather than const, so this value can be reassigned at run time.
        /// </summary>
        public static String APP_NAME = "Route Assistant Europe";
        /// <summary>
        /// Import and export use different values, 1 and 2, so either one can be stored in
        /// DATA_CODE to choose the operation.
        /// </summary>
        public const int IMPORT_DATA_CODE = 1;
        public const int EXPORT_DATA_CODE = 2;
        #endregion

        #region Global Variables

        /// <summary>
        /// Defaults to the "Main Memory" label until storage-card handling sets a path in
        /// gvarStorageCardPath.
        /// </summary>
        public static String gvarStorageLocation = "Main Memory";
        public static String gvarStorageCardPath = String.Empty;
        public static DataRow gvardrResource;
        public static Boolean gvarblnImportData = false;
        public static String gvarLaundryType = String.Empty;
        /// <summary>
        /// Left uninitialised, so this is null until a route is chosen.
        /// </summary>
        public static String gvarROUTE_ID;
        /// <summary>
        /// Stays null until a delivery table is assigned, so readers must check for null before
        /// using it.
        /// </summary>
        public static DataTable dtDelivery = null;
        public static String strDeptID = String.Empty;
        public static string strDelPoint = String.Empty;
        public static bool gvarblnStartScreen;
        public static bool isConfig;
        public static String gvarSortStop;
        public static string gvarCustID;
        public static string gvarCustNr;
        public static string gvarCustNumber; //Customer can authorised different customer number.
        public static string gvarCustName;
        //* Handles the case where EPOD sends the A-Nr as customer number.
        public static string gvarStopCustomerID;
        /// <summary>
        /// Starts as DateTime.MinValue until a route date is set.
        /// </summary>
        public static DateTime gvarROUTE_DATE;
        public static string gstrCurrentLanguage;
        public static Boolean blnOpenContactManagerOrNot = false;
        //** Used to add deliveries and pickups after clicking on a business person record
        public static Boolean blnOpenasDialog = false;
        public static Boolean blnOpenasDialogContactManager = false;
        public static String strAppLoaction = String.Empty;
        public static Boolean blnIsSuccess = false;
        public static Boolean blnIsExportSuccess = false;
        public static Boolean blnSyncAllData = false;
        /// <summary>
        /// Starts at 0, which matches neither IMPORT_DATA_CODE nor EXPORT_DATA_CODE, so 0 means no
        /// operation has been chosen yet.
        /// </summary>
        public static Int32 DATA_CODE = 0;
        public static Boolean blnWebServiceURL = false;
        public static Boolean blnExpImpProcess_Running = false;
        public static Boolean blnProrityScreen = false;
        /// <summary>
        /// The stop table is null until it is loaded.
        /// </summary>
        public static DataTable gvardtStop = null;
        public static Boolean blnFromStopScreen = false;
        /// <summary>
        /// Starts at 0 until a sync frequency is assigned.
        /// </summary>
        public static int gvarSyncTimeFreq;
        public static string gvarSpeedWords;
        public static DateTime gvarLastTimerReplication;
        public static Boolean blnSyncForm;
        public static Boolean blnSyncAskUser;
        public static Boolean blnAutoSyncStop;
        public static Boolean blnAutoSyncRoute;
        public static Boolean blnRetrunIfBDE = false;
        public static string gvarEditDeliveryQty;
        public static Boolean blnSelectNextDel;
        public static Boolean blnIsDebug = false;
        // Flag to distinguish between the POV and POD app, so to prevent the debug image.
        public static Boolean blnPOVLabelRequired;
        public static Boolean blnIsRouteFilesDeleted = false;
        public static Boolean blnEndRoute = false;
        public static Boolean blnOpenFromContactManager = false;
        
        public static Boolean blnOpenFromProductSelection = false;
        #endregion Global Variables
        ///<summary>
        /// commCulture this is used for conversion of Date,Int,String to a particular language formatt
        /// </summary>
        public static CultureInfo commCulture = new CultureInfo("en-US");
    }
}
