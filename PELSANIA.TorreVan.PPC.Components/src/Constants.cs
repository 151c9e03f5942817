using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace PELSANIA.TorreVan.PPC.Components
{
    /// <summary>
    /// class containing all constants used in Route Assistant Application
    /// </summary>
    public class Constants
    {
        #region CONTROL ID's
        /// <summary>
        /// constant for exit menu control id in form 
        /// FormStart.cs
        /// FormRouteList.cs
        /// FormSettings.cs
        /// FormSort_Range.cs
        /// FormSort_Range_NoGPS.cs
        /// FormSort.cs
        /// FormSort_Edit.cs
        /// FormSort_Add.cs
        /// FormSort_Reasons.cs
        /// FormSort_NoGPS.cs
        /// FormSelectStop.cs
        /// FormSelectPoint.cs
        /// FormExportFiles.cs
        /// FormRouteLists.cs
        /// FormNotes.cs
        /// FormDeliveryComponents.cs
        /// FormDeliveries.cs
        /// FormContacts.cs
        /// FormContact.cs
        /// FormAddContact.cs
        /// FormStop.cs
        /// FormStopDetail.cs
        /// FormStopDetail_NoGPS.cs
        /// </summary>
        public const string EXIT_MENU = "exitmnu";
        /// <summary>
        /// constant for settings menu control id in form 
        /// FormStart.cs
        /// </summary>
        public const string SETTINGS_MENU = "Settingsmnu";
        /// <summary>
        /// constant for Start route menu control id in form 
        /// FormStart.cs
        /// FormRouteList.cs
        /// </summary>
        public const string START_MENU = "Startmnu";
        /// <summary>
        /// constant for Export Files menu control id in form 
        /// FormStart.cs
        /// </summary>
        public const string EXPORT_FILES_MENU = "ExportFilesmnu";
        /// <summary>
        /// constant for Start route menu control id in form 
        /// FormStart.cs
        /// </summary>
        public const string START_ROUTE_MENU = "StartRoutemnu";
        /// <summary>
        /// constant for route put up list menu control id in form 
        /// FormStart.cs
        /// </summary>
        public const string ROUTE_PUT_UP_LIST_MENU = "RoutePutUpListmnu";
        /// <summary>
        /// constant for sort route menu control id in form 
        /// FormStart.cs
        /// FormSort.cs
        /// </summary>
        public const string SORT_ROUTE_MENU = "SortStopmnu";
        /// <summary>
        /// constant for provison report menu control id in form 
        /// FormStart.cs
        /// </summary>
        public const string PROVISION_REPORT_MENU = "ProvisionReportmnu";
        /// <summary>
        /// constant for End route menu control id in form 
        /// FormStart.cs
        /// </summary>
        public const string END_ROUTE_MENU = "EndRoutemnu";
        /// <summary>
        /// constant for sort route move up menu control id in form 
        /// FormSort.cs
        /// </summary>
        public const string SORT_MOVEUP_MENU = "MoveUpmnu";
        /// <summary>
        /// constant for sort route move down menu control id in form 
        /// FormSort.cs
        /// </summary>
        public const string SORT_MOVEDOWN_MENU = "MoveDownmnu";
        /// <summary>
        /// constant for back menu control id in form 
        /// FormSort_Edit.cs
        /// FormSort_Addcs
        /// FormSort_Reasons.cs
        /// FormSelectStop.cs
        /// FormSelectPoint.cs
        /// FormRouteLists.cs
        /// FormStopDetail.cs
        /// FormStop.cs
        /// FormAddContact.cs
        /// FormDeliveries.cs
        /// FormDeliveryComponents.cs
        /// FormNotes.cs
        /// FormContacts.cs
        /// FormDeliveryComponents.cs
        /// FormStopDetail_NoGPS.cs
        /// </summary>
        public const string BACK_MENU = "Backmnu";
        /// <summary>
        /// constant for about route menu control id in form 
        /// FormSort_Reasons.cs
        /// </summary>
        public const string ABOUTE_ROUTE_ASSIT_MENU = "About Route Assistant";

        /// <summary>
        /// constant for ok menu control id in form 
        /// FormSettings.cs
        /// FormSort_Range_NoGPS.cs
        /// FormSort_Range.cs
        /// FormSort_Edit.cs
        /// FormSort_Add.cs
        /// FormSort_Reasons.cs
        /// FormAddContact.cs
        /// FormDeliveryComponents.cs
        /// FormNotes.cs
        /// FormContacts.cs
        /// FormDeliveryComponents.cs
        /// </summary>
        public const string OK_MENU = "Okmnu";
        /// <summary>
        /// constant for OkConfirmAll menu control id in form 
        /// FormDeliveries.cs
        /// </summary>
        public const string OK_CONFIRM_ALL_MENU = "OkConfirmAllmnu";
        /// <summary>
        /// constant for add menu control id in form 
        /// FormRouteList.cs
        /// FormSort.cs
        /// FormDeliveries.cs
        /// FormContact.cs
        /// FormContacts.cs
        /// FormNotes.cs
        /// FormDeliveryComponents.cs
        /// </summary>
        public const string ADD_MENU = "Addmnu";
        /// <summary>
        /// constant for save menu control id in form 
        /// FormSettings.cs
        /// FormSort_Edit.cs
        /// FormSort_Add.cs
        /// FormAddContact.cs
        /// FormContacts.cs
        /// FormNotes.cs
        /// FormDeliveryComponents.cs
        /// FormSort_Reasons.cs
        /// </summary>
        public const string SAVE_MENU = "Savemnu";
        /// <summary>
        /// constant for cancel menu control id in form 
        /// FormStop.cs
        /// FormStopDetail.cs
        /// FormDeliveries.cs
        /// FormContacts.cs
        /// FormAddContact.cs
        /// FormStopDetail_NoGPS.cs
        /// FormContact.cs
        /// FormNotes.cs
        /// FormDeliveryComponents.cs
        /// </summary>
        public const string CANCEL_MENU = "Cancelmnu";
        /// <summary>
        /// constant for Select stop menu control id in form 
        /// FormStopDetail.cs
        /// </summary>
        public const string SELECT_STOP_MENU = "SelectStopmnu";
        /// <summary>
        /// constant for undeliverable stop menu control id in form 
        /// FormStopDetail.cs
        /// </summary>
        public const string UNDELIVERABLE_MENU = "Undeliverablemnu";
        /// <summary>
        /// constant for instructions menu control id in form 
        /// FormStopDetail.cs
        /// FormStopDetail_NoGPS.cs
        /// </summary>
        public const string INSTRUCTIONS_MENU = "Instructionmnu";
        /// <summary>
        /// constant for Print menu control id in form 
        /// FormStopDetail.cs
        /// FormStopDetail_NoGPS.cs
        /// </summary>
        public const string PRINT_DOCUMENT_MENU = "printdocumentmnu";
        /// <summary>
        /// constant for cancel stop menu control id in form 
        /// FormStopDetail.cs
        /// FormStopDetail_NoGPS.cs
        /// </summary>
        public const string CANCEL_STOP_MENU = "cancelStop";
        /// <summary>
        /// constant for Departed menu control id in form 
        /// FormStopDetail.cs
        /// FormStopDetail_NoGPS.cs
        /// </summary>
        public const string DEPARTED_MENU = "Departedmnu";
        /// <summary>
        /// constant for print menu control id in form 
        /// FormStop.cs
        /// FormAddContact.cs
        /// FormDeliveries.cs
        /// </summary>
        public const string PRINT_MENU = "Printmnu";
        /// <summary>
        /// constant for Calling hrs menu control id in form 
        /// FormStopDetail.cs
        /// FormStopDetail_NoGPS.cs
        /// </summary>
        public const string BUSINESS_HOURS_MENU = "BusinessHoursmnu";
        /// <summary>
        /// constant for Pointmnu menu control id in form 
        /// FormSelectStop.cs
        /// FormSelectPoint.cs
        /// </summary>
        public const string SELECT_POINT_MENU = "SelectPointmnu";
        /// <summary>
        /// constant for route assistant menu control id in form 
        /// FormStart.cs
        /// formsettings.cs
        /// </summary>
        public const string ROUTE_ASSI_FORM_HEADER_MENU = "Route Assistant Europe";
        /// <summary>
        /// constant for Actions menu control id in form 
        /// FormStopDetail.cs
        /// </summary>
        public const string ACTION_MENU = "Actionsmnu";
        /// <summary>
        /// constant for App menu control id in
        /// FormStopDetail.cs
        /// </summary>
        public const string APP_MENU = "Appmnu";
        /// <summary>
        /// constant for Help menu control id in form 
        /// FormStopDetail.cs
        /// </summary>
        public const string HELP_MENU = "Helpmnu";
        /// <summary>
        /// constant for Arrived menu control id in form 
        /// FormStopDetail.cs
        /// </summary>
        public const string ARRIVED_MENU = "Arrivedmnu";
        ///<summary>
        ///constant for voice recording menu control id in form 
        ///FormStopDetail.cs
        /// </summary>
        public const string VOICE_RECORDING_MENU = "VoiceRecordingmnu";

        /// <summary>
        ///constant for speed words menu control id in form 
        ///FormNotes.cs
        /// </summary>
        public const string SPEED_WORDS_MENU = "SpeedWordsmnu";
        #endregion

        #region Table Name
        /// <summary>
        /// constant for Error log table name 
        /// errorController.cs
        /// </summary>
        public const string ERROR_LOG_TABLE_NAME = "ErrorLog";

        #endregion

        #region Table Column name
        /// <summary>
        /// Column name for ErrorCode.
        /// </summary>
        public const string EX_ERRORCODE = "ErrorCode";
        /// <summary>
        /// Column name for CustomMessage.
        /// </summary>
        public const string EX_CUSTOMMESSAGE = "CustomMessage";
        #endregion

        #region APP VERSION
        /// <summary>
        /// APP VERSION
        /// App/Components/FormStart.cs->FormStart_Load()
        /// App/Components/FormSetting.cs->FormSettings_Load()
        /// </summary>
        public const string APP_VERSION = "1.27";

        #endregion
        #region HEIGHT AND WIDTH CONSTANTS
        /// <summary>
        /// sip button height(height) and width(width) in  pixels
        /// </summary>
        public const int SB_HEIGHT_SIP = 188;
        /// <summary>
        /// Together with SB_HEIGHT_NOSIP this gives the two heights in pixels: 188 while the
        /// on-screen keyboard (SIP) is up and 268 without it. The 80-pixel gap is the space the
        /// keyboard takes, so changing one value without the other moves where the visible area
        /// ends.
        /// </summary>
        public const int SB_WIDTH_SIP = 218;
        /// <summary>
        /// Height used when the on-screen keyboard is hidden. It has to stay larger than
        /// SB_HEIGHT_SIP by the height of the keyboard panel.
        /// </summary>
        public const int SB_HEIGHT_NOSIP = 268;
        /// <summary>
        /// Device screen width and height in pixels (frmSignInvoices scroll bars).
        /// </summary>
        public const int DeviceWidth = 240;
        public const int DeviceHeight = 272;
        #endregion

        #region LANGUAGE CONSTANTS
        /// <summary>
        /// various cultures constant for form
        /// FormSettings.cs
        /// FormStart.cs
        /// MessageController.cs
        /// </summary>
        public const string ENGLISH_CULTURE = "en-US";

        /// <summary>
        /// Dutch here is the Belgian culture, "nl-BE" rather than "nl-NL", so resources and date
        /// and number formats follow the Belgian variant.
        /// </summary>
        public const string DUTCH_CULTURE = "nl-BE";
        /// <summary>
        /// culture constant  for form
        /// FormSettings.cs
        /// FormStart.cs
        /// MessageController.cs
        /// </summary>
        public const string DEFAULT_CULTURE = "en-US";
        /// <summary>
        /// language constant for form
        /// FormSettings.cs
        /// FormStart.cs
        /// MessageController.cs
        /// FormRouteList.cs
        /// FormStopDetail.cs
        /// </summary>
        public const string ENGLISH_LANGUAGE_NAME = "ENGLISH";
        /// <summary>
        /// Language names are kept in upper case. Any stored language name compared against these
        /// values has to use the same casing, or be compared without regard to case.
        /// </summary>
        public const string DUTCH_LANGUAGE_NAME = "DUTCH";
        #endregion

        #region FILE EXTENSION
        /// <summary>
        /// constant for file extension .xml
        /// DataController.cs
        /// SettingController.cs
        /// FormSort_Reasons.cs
        /// FormContact.cs
        /// </summary>
        public const string XMLEXTENSTION = ".xml";
        /// <summary>
        /// constant for file extension .png
        /// DataController.cs
        /// </summary>
        public const string PNGEXTENSTION = ".png";

        /// <summary>
        /// constant for file type 
        /// DataController.cs
        /// </summary>
        public const string LAUNDRY_TYPE_BDE = "BDE";

        /// <summary>
        /// constant for file extension .wav
        /// DataController.cs
        /// </summary>
        public const string WAVEXTENSTION = ".wav";
        /// <summary>
        /// constant for file extension .txt
        /// DataController.cs
        /// </summary>
        public const string TEXTEXTENSTION = ".txt";

        #endregion

        #region delimeter const
        /// <summary>
        /// constant for delimeter
        /// FormSort_Add.cs
        /// FormSort_Edit.cs
        /// FormSettings.cs
        /// DragDropListBox.cs
        /// </summary>
        public const string DELIMETORCONST = "~";
        #endregion

        #region SETTINGS xml 
        /// <summary>
        /// SETTINGS.xml required string
        /// required only in SettingsController.cs
        /// </summary>
        public const string SETTINGS_XML = "<Settings><MainSetting PlantID=\"\" DeviceId =\"\" StorageLocation=\"Main Memory\" LanguageName=\"English\" OnScreenKeyboard=\"N\" LastReplicationDateTime=\"\" /><WSSetting webserver=\"\" Timeout=\"15\" isDebug=\"N\"/><PrinterSetting Device=\"\" PageLength=\"72\" PageStart=\"0\" BottomMargin=\"0\" LeftMargin=\"1\" TopLineFeeds=\"1\" Speed=\"9600\" UseDSR= \"N\" Parity=\"0\" Stopbits=\"0\" Timeout=\"2\"/></Settings>";
        #endregion

        #region SYNCFLAG CONST
        /// <summary>
        /// constant for syncFlag constants
        /// RouteTransaction class 
        /// </summary>
        public const string DEFAULTSYNCFLAG = "N";

        /// <summary>
        /// Y Flag Constant
        /// Used in xml file
        /// </summary>
        public const string YESFLAG = "Y";

        /// <summary>
        /// N Flag Constant
        /// Used in xml file
        /// </summary>
        public const string NOFLAG = "N";


        /// <summary>
        /// sleep time for the scrolling 
        /// FormRouteList
        /// FormStop
        /// </summary>
        public const int SCROLL_SLEEPTIME = 1000;

        #endregion
        #region MESSAGE CONSTANT
        /// <summary>
        /// contant to maintain message boxes title-in FormSettings.cs
        /// </summary>
        public const string MESSAGEBOXTITLE = "messageBoxTitle";
        /// <summary>
        /// These are resource keys for message box titles, not the titles themselves. The shown
        /// text is looked up per culture, so each key has to exist in every language resource.
        /// </summary>
        public const string MESSAGEBOXTITLE_ERROR = "messageBoxTitleError";
        public const string MESSAGEBOXTITLE_WARNING = "messageBoxTitleWarning";
        public const string MESSAGEBOXTITLE_CONFIRM = "messageBoxTitleConfirm";
        public const string MESSAGEBOXTITLE_QUESTION = "messageBoxTitleQuestion";


        #endregion
        #region GENERAL

        ///<summary>
        ///maximum call id number (1 to 99)
        /// </summary>
        public const int MAX_CALL_ID = 99;

        /// <summary>
        /// Log folder on the root of the application's location.
        /// </summary>
        public static readonly string LOG_PATH = Path.GetPathRoot(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath) + "Logs";
        #endregion

        #region FOLDERS and filenames

        /// <summary>
        /// Configuration folder name.
        /// </summary>
        public const string FOLDER_CONFIG = "Config";
        /// <summary>
        /// All exchange data lives under this folder. The Export, Work, Done and Output paths
        /// below, and most file constants, start with this same text, so renaming it means changing
        /// every one of them.
        /// </summary>
        public const string FOLDER_ABSXML = "ABSXML_EU";
        public const string FOLDER_LANGUAGE = "Language";
        /// <summary>
        /// Paths here are relative and use a backslash. They are meant to be combined with the
        /// application or storage root, not used on their own.
        /// </summary>
        public const string FOLDER_EXPORT = @"ABSXML_EU\Export";
        /// <summary>
        /// Work, Export and Done are the stages a transaction file passes through. Each transaction
        /// type has one path constant per stage, built from the same file prefix.
        /// </summary>
        public const string FOLDER_WORK = @"ABSXML_EU\Work";
        public const string FOLDER_DONE = @"ABSXML_EU\Done";
        public const string FOLDER_OUTPUT = @"ABSXML_EU\Output";
        /// <summary>
        /// Templates sits beside ABSXML_EU, not inside it. Report templates and speed words are
        /// read from here, while filled reports go to ABSXML_EU\Output.
        /// </summary>
        public const string FOLDER_TEMPLATES = "Templates";

        /// <summary>
        /// Web service string.
        /// </summary>
        public const string WEBSERVICE_STRING = "/absrouteassistant/PELSANIARouteAssistant";

        /// <summary>
        /// constant to maintain voice recording string-in FormStop.cs
        /// </summary>
        public const string VOICE_MESSAGE = "Voice Message";
        /// <summary>
        /// constant to maintain main memory storage location string
        /// </summary>
        public const string MAIN_MEMORY = "MAIN MEMORY";
        #endregion

        #region INITIAL EXCHANGE WEBERVICES RETURN VALUES
        /// <summary>
        /// These strings are compared with the text the web service returns, so they must match it
        /// exactly, including case. A mismatch makes a reply fall through as unknown.
        /// </summary>
        public const string WSOPCompleted = "OperationCompleted";
        public const string WSOPFailed = "OperationFailed";
        public const string WSOPPlantUnknown = "PlantUnknown";
        public const string WSOPDeviceUnknown = "DeviceUnknown";
        public const string WSOPDeviceNotAssigned = "DeviceNotAssigned";
        public const string WSOPNoNewInformation = "NoNewInformation";
        public const string WSOPObjectNull = "WSOPObjectNull";
        public const string DeleteFailed = "DeleteFailed";

        //Exception string taken from WebSeservice.
        public const string WSOPIRouteEmpty = "WSOPIRouteEmpty";
        public const string WSOPIStopEmpty = "WSOPIStopEmpty";
        public const string WSOPIDeliveryEmpty = "WSOPIDeliveryEmpty";
        public const string WSOPIBussEmpty = "WSOPIBussEmpty";
        public const string WSOPICallEmpty = "WSOPICallEmpty";
        public const string WSOPIConfigEmpty = "WSOPIConfigEmpty";
        public const string WSOPIAdjReasonEmpty = "WSOPIAdjReasonEmpty";
        public const string WSOPIProviGrpEmpty = "WSOPIProviGrpEmpty";
        public const string WSOPIContactCatEmpty = "WSOPIContactCatEmpty";
        public const string WSEXCEPTIONACCESSWEBSERVICE = "WSOperationAccessService";
        #endregion

        #region Configuration XML
        /// <summary>
        /// _config.xml File and path.
        /// 
        /// </summary>
        public const string CONFIG_XMLFILE = @"ABSXML_EU\Config.xml";
        /// <summary>
        /// This is the bare file name. CONFIG_XMLFILE is the same name with the ABSXML_EU folder in
        /// front, so the two must change together.
        /// </summary>
        public const string CONFIG_XMLFILEONLY = "Config.xml";
        public const string CONFIG_XMLTAG = "Config";

        /// <summary>
        /// The same "Version" attribute name is used in both Config.xml and Settings.xml; see
        /// SETTINGS_VERSION.
        /// </summary>
        public const string CONFIG_VERSION = "Version";

        #endregion
        #region Configuration Tags

        /// <summary>
        /// _config.xml tags;
        ///	
        /// </summary>
        public const string CONFIG_PLANT = "Plant";
        /// <summary>
        /// Tag names here are only unique inside the Plant element. For example, "Zip" and "City"
        /// also name stop tags, and which element they belong to comes from the node being read.
        /// </summary>
        public const string CONFIG_PLANTNAME = "Name";
        public const string CONFIG_PLANTADDRESS = "Address";
        public const string CONFIG_ZIP = "Zip";
        public const string CONFIG_CITY = "City";
        public const string CONFIG_PHONE = "Phone";
        public const string CONFIG_FAX = "Fax";
        public const string CONFIG_SYNCTIMER = "SyncTimer";
        public const string CONFIG_AUTOSYNCSTOP = "AutoSyncStop";
        public const string CONFIG_AUTOSYNCROUTE = "AutoSyncRoute";
        public const string CONFIG_LAUNDRY = "Laundry";
        public const string CONFIG_GARMENTORDERING = "GarmentOrdering";
        public const string CONFIG_DEFAULTWEARERNR = "DefaultWearerNr";
        public const string CONFIG_VOICERECORDINGENABLE = "VoiceRecord";
        public const string CONFIG_EDITDELIVERYQTY = "EditDelQty";


        #endregion

        #region Settings XML
        /// <summary>
        /// Settings live in the Config folder, not in ABSXML_EU. That keeps them apart from the
        /// route exchange files.
        /// </summary>
        public const string SETTING_XMLFILE = @"Config\Settings.xml";

        /// <summary>
        /// These attribute names must match the attributes written by the SETTINGS_XML default
        /// document. A name that is missing there reads as absent on a fresh install.
        /// </summary>
        public const string SETTING_MAIN_SETTING = "MainSetting";
        public const string SETTING_LANGUAGE_NAME = "LanguageName";
        public const string SETTING_ON_SCREEN_KEYBOARD = "OnScreenKeyboard";
        public const string SETTING_STORAGE_LOCATION = "StorageLocation";
        public const string SETTING_DEVICE_ID = "DeviceId";
        public const string SETTING_PLANT_ID = "PlantID";
        public const string SETTINGS_VERSION = "Version";
        public const string SETTING_LASTREPLICATIONDATETIME = "LastReplicationDateTime";
        /// <summary>
        /// Boolean value to maintain on screen keyboard state in Formstart.cs-If value is true onscreenkeyboard is shown in Formstop.cs
        /// </summary>
        public static bool OnScreenKeyBoard = false;
        #endregion

        #region Route XML

        /// <summary>
        /// _route.xml File and path.		
        /// </summary>
        public const string ROUTE_XMLFILE = @"ABSXML_EU\Route_";
        /// <summary>
        /// Ends in an underscore because a suffix and the extension are appended to it.
        /// ROUTE_XMLFILE is the same prefix with the folder in front.
        /// </summary>
        public const string ROUTE_XMLFILEONLY = "Route_";
        public const string ROUTE_XMLTAG = "Route";


        /// <summary>
        /// _route.xml tags.
        /// RouteArray.cs Only.	
        /// </summary>
        public const string ROUTE_ID = "ID";
        public const string ROUTE_DATE = "Date";
        public const string ROUTE_NUMBER = "Number";
        public const string ROUTE_DESC = "Desc";
        public const string ROUTE_DRIVER = "Driver";
        public const string ROUTE_DRIVERNAME = "DriverName";
        public const string ROUTE_TRUCK = "Truck";
        public const string ROUTE_TRUCKDESC = "TruckDesc";
        public const string ROUTE_MILEAGE = "Mileage";
        public const string ROUTE_STATUS = "Status";
        public const string ROUTE_TOTALSTOPS = "TotalStops";
        public const string ROUTE_VISITEDSTOPS = "VisitedStops";
        public const string ROUTE_UNDELIVERSTOPS = "UndeliverStops";
        public const string ROUTE_ROUTEDATE = "RouteDate";

        /// <summary>
        /// These are resource keys for the status labels shown to the driver. The stored codes are
        /// the ROUTE_STATUSCD values below.
        /// </summary>
        public const string VAR_ROUTE_INPROGRESS = "lblResInProgress";
        public const string VAR_ROUTE_COMPLETED = "lblResCompleted";
        public const string VAR_ROUTE_NOTSTARTED = "lblResNotStarted";


        /// <summary>
        /// Route status is stored as the text "0", "1" or "2", not as a number, so comparisons must
        /// be string comparisons on these exact values.
        /// </summary>
        public const string ROUTE_STATUSCD_NOTSTARTED = "0";
        public const string ROUTE_STATUSCD_INPROGRESS = "1";
        public const string ROUTE_STATUSCD_COMPLETED = "2";


        #endregion

        #region SpeedWords

        public const string SPEEDWORDS_XMLFILE = @"Templates\SpeedWords.xml";
        /// <summary>
        /// Speed Words tag. 
        /// used in FormNotes.cs
        /// </summary>
        public const string SPEEDWORDS_DESCRIPTION = "Desc";
        #endregion

        #region Stop XML

        /// <summary>
        /// Stop.XML file and path.
        /// </summary>
        public const string STOP_XMLFILE = @"ABSXML_EU\Stops_";
        public const string STOP_XMLFILEONLY = "Stops_";

        /// <summary>
        /// start tag for each stop.
        /// used in stopData.cs 
        /// </summary>
        public const string STOP_XMLSTOPTAG = "Stop";
        /// <summary>
        /// start tag for each contact person.
        /// used in stopData.cs
        /// </summary>
        public const string STOP_XMLCONTACTPERSONTAG = "ContactPerson";
        /// <summary>
        /// Relation and key-column names follow the pattern parent_child and parent_Id, built from
        /// the XML element names. Renaming an element in the stop file changes these names too.
        /// </summary>
        public const string STOP_RELSTOPCPS = "Stop_ContactPersons";
        public const string STOP_RELCPSCP = "ContactPersons_ContactPerson";
        public const string STOP_CPID = "ContactPersons_Id";

        /// <summary>
        /// Calls under a stop are linked the same way as contact persons: Stop to Calls to Call,
        /// keyed by Calls_Id.
        /// </summary>
        public const string STOP_RELSTOPCALLS = "Stop_Calls";
        public const string STOP_RELCALLSCALL = "Calls_Call";
        public const string STOP_CALLSID = "Calls_Id";

        /// <summary>
        /// stop tags.
        /// used in stopData.cs
        /// </summary>
        public const string STOP_ID = "ID";
        public const string STOP_NUMBER = "Number";
        public const string STOP_CUSTID = "CustID";
        public const string STOP_CUSTNR = "CustNr";
        public const string STOP_CUSTNAME = "CustName";
        public const string STOP_ADDR1 = "Addr1";
        public const string STOP_ADDR2 = "Addr2";
        public const string STOP_ZIP = "Zip";
        public const string STOP_CITY = "City";
        public const string STOP_CPNAME = "CPName";
        public const string STOP_CPPHONE = "CPPhone";
        public const string STOP_CPMOBILE = "CPMobile";
        public const string STOP_DELIVERYINSTR = "DeliveryInstr";
        public const string STOP_DRIVINGINSTR = "DrivingInstr";
        public const string STOP_SATISFACSURVEY = "SatisfacSurvey";
        public const string STOP_SIGNATUREREQ = "SignatureReq";
        public const string STOP_LOCKERMGMNT = "LockerMgmnt";
        public const string STOP_EMERGENCY = "Emergency";
        public const string STOP_CUSTOMERRANKING = "CustomerRanking";
        public const string STOP_STOPTYPE = "StopType";
        public const string STOP_DELTYPE = "DelNote";

        /// <summary>
        /// Contact details tags;
        /// </summary>

        public const string STOP_CONTACTPERSONNO = "Number";
        public const string STOP_CONTACTPERSONNAME = "Name";
        public const string STOP_CONTACTPERSONNAMEFUNCTION = "Function";

        /// <summary>
        /// Stop Call details tags;
        /// </summary>
        public const string STOP_CALLID = "ID";
        public const string STOP_CALLSTAG = "Calls";
        public const string STOP_CALLTAG = "Call";
        /// <summary>
        /// Stop status codes are strings: "1" is complete and "2" is undelivered. They are compared
        /// as text against the Status tag.
        /// </summary>
        public const string VAR_STOP_UNDELIVERED = "2";
        public const string VAR_STOP_COMPLETE = "1";
        public const string STOP_STATUS = "Status";
        #endregion

        #region Capture signature and dmgd product

        /// <summary>
        /// Stop.png file and path.
        /// </summary>
        public const string IMAGE_XMLFILE = @"ABSXML_EU\Work\Stop_";
        /// <summary>
        /// Image and signature files share the prefix "Stop_" in Work, Export and Done. Moving a
        /// stop's files between stages keeps the same file name and changes only the folder.
        /// </summary>
        public const string IMAGE_EXXMLFILE = @"ABSXML_EU\Export\Stop_";
        public const string IMAGE_DNXMLFILE = @"ABSXML_EU\Done\Stop_";
        public const string IMAGE_XMLFILEONLY = "Stop_";
        #endregion
        #region Call XML

        /// <summary>
        ///  Call.xml file and path.
        /// </summary>
        public const string CALL_XMLFILE = @"ABSXML_EU\Work\Call_";
        /// <summary>
        /// Call files have one path per stage, like the image files. CALLS_XMLFILE in the Calls
        /// section points to the ABSXML_EU root instead of a stage folder.
        /// </summary>
        public const string CALL_EXXMLFILE = @"ABSXML_EU\Export\Call_";
        public const string CALL_DNXMLFILE = @"ABSXML_EU\Done\Call_";
        public const string CALL_XMLFILEONLY = "Call_";
        #endregion
        #region TRNS XML
        /// <summary>
        /// Trans tags.
        /// RouteTransactions.cs
        /// StopTransactions.cs    
        /// </summary>
        public const string TRANS_MAINTRNTAG = "Transactions";
        public const string TRANS_TRNTAG = "Transaction";

        /// <summary>
        /// RouteTransactions.xml tags
        /// </summary>	
        public const string ROUTETRANS_STARTROUTEID = "1";
        public const string ROUTETRANS_ENDROUTEID = "2";
        public const string ROUTETRANS_XMLFILEONLY = "RouteTransactions_";
        /// <summary>
        /// Unlike most file constants this is a complete file name ending in ".xml", not a prefix
        /// that a suffix is appended to.
        /// </summary>
        public const string ROUTETRANS_XMLFILE = @"ABSXML_EU\Work\RouteTransactions_.xml";
        public const string ROUTETRANS_EXXMLFILE = @"ABSXML_EU\Export\RouteTransactions_.xml";
        public const string ROUTETRANS_DNXMLFILE = @"ABSXML_EU\Done\RouteTransactions_.xml";
        public const string ROUTETRANS_ID = "ID";
        public const string ROUTETRANS_ROUTEID = "RouteID";
        public const string ROUTETRANS_STARTTIME = "StartTime";
        public const string ROUTETRANS_STARTMIALAGE = "StartMileage";
        /// <summary>
        /// Holds YESFLAG or NOFLAG. New transactions start with DEFAULTSYNCFLAG, which is "N".
        /// </summary>
        public const string ROUTETRANS_SYNCFLAG = "SyncFlag";
        public const string ROUTETRANS_ENDTIME = "EndTime";
        public const string ROUTETRANS_ENDMIALAGE = "EndMileage";


        /// <summary>
        /// Stop transaction codes continue the numbering after the route codes 1 and 2.
        /// </summary>
        public const string STOPTRANS_ARRIVEDID = "3";
        public const string STOPTRANS_DEPARTID = "4";
        public const string STOPTRANS_UNDELIVERID = "5";
        public const string STOPTRANS_SORTSTOPSID = "6";
        public const string STOPTRANS_CALLID_ADD = "7";
        public const string STOPTRANS_CALLID_UPDATE = "8";
        public const string STOPTRANS_PROOFOFVISIT = "9";
        public const string STOPTRANS_SIGNATURECAPTURE = "10";
        /// <summary>
        /// Code 11 is separate from code 6 (sort stops), so a sort confirmed without changes is
        /// recorded as a different transaction type.
        /// </summary>
        public const string STOPTRANS_WITHOUTCHANGESORTSTOPSID = "11";
        /// <summary>
        /// StopTransactions.xml tags
        /// Status Constants
        /// </summary>
        public const string STOPTRANS_XMLFILEONLY = "StopTransactions_";
        public const string STOPTRANS_XMLFILE = @"ABSXML_EU\Work\StopTransactions_";
        public const string STOPTRANS_EXPXMLFILE = @"ABSXML_EU\Export\StopTransactions_";
        public const string STOPTRANS_DNXMLFILE = @"ABSXML_EU\Done\StopTransactions_";

        public const string STOPTRANS_ID = "ID";
        public const string STOPTRANS_STOPID = "StopID";
        public const string STOPTRANS_NEWSTOPNR = "NewStopNr";
        public const string STOPTRANS_ARRIVALTIME = "ArrivalTime";
        public const string STOPTRANS_DEPARTTIME = "DepartTime";
        public const string STOPTRANS_REASONID = "ReasonID";
        public const string STOPTRANS_CALLIDDATA = "CallID";

        public const string STOPTRANS_DATE = "Date";
        public const string STOPTRANS_PERSON = "Person";
        public const string STOPTRANS_CATEGORY = "Category";
        public const string STOPTRANS_STATUS = "Status";
        public const string STOPTRANS_NOTES = "Notes";
        public const string STOPTRANS_FOLLOWUPNOTES = "FollowupNotes";

        public const string STOPTRANS_VISITMINUTES = "VisitMinutes";
        /// <summary>
        /// The stored tag is the short "TMinutes", not "TravelMinutes". Files already written use
        /// this name.
        /// </summary>
        public const string STOPTRANS_TRAVELMINUTES = "TMinutes";

        /// <summary>
        /// applicable only in eu
        /// </summary>
        public const string STOPTRANS_DPT = "Dpt";
        public const string STOPTRANS_CONS = "Cons";
        public const string STOPTRANS_BARCODE = "Barcode";
        public const string STOPTRANS_TIME = "Time";
        public const string STOPTRANS_SCAN = "Scan";
        public const string STOPTRANS_INITIALS = "Initials";
        #endregion

        #region DLVRYTRNS XML
        /// <summary>
        /// DeliveryTransactions.xml file and path.
        /// stopComponents.cs
        /// _dlvry....xml file and path.
        /// stoComponents.cs
        /// </summary>
        public const string DELIVERYTRANS_XMLFILEONLY = "DeliveryTransactions_";
        public const string DELIVERYTRANS_XMLFILE = @"ABSXML_EU\Work\DeliveryTransactions_";
        /// <summary>
        /// The temporary delivery file sits in the ABSXML_EU root, outside the Work, Export and
        /// Done stages, so stage moves do not pick it up.
        /// </summary>
        public const string DELIVERYTRANS_TEMPXMLFILE = @"ABSXML_EU\DeliveryTransactions_";
        public const string DELIVERYTRANS_EXXMLFILE = @"ABSXML_EU\Export\DeliveryTransactions_";
        public const string DELIVERYTRANS_DNXMLFILE = @"ABSXML_EU\Done\DeliveryTransactions_";

        /// <summary>
        /// DeliveryTransactions.xml tags
        /// </summary>
        public const string DELIVERYTRANS_ID = "ID";
        /// <summary>
        /// Frequency, delivered quantity and picked-up quantity per delivery line, keyed by "ID".
        /// </summary>
        public const string DELIVERYTRANS_FREQ = "Freq";
        public const string DELIVERYTRANS_DEL = "Del";
        public const string DELIVERYTRANS_PICK = "Pick";
        #endregion

        #region Business hrs

        /// <summary>
        /// BussHours.xml file and path.    
        /// </summary>
        public const string BUSSHRS_XMLFILE = @"ABSXML_EU\BussHours.xml";
        /// <summary>
        /// This prefix ends in an underscore, while BUSSHRS_XMLFILE names a fixed "BussHours.xml".
        /// </summary>
        public const string BUSSHRS_XMLFILEONLY = "BussHours_";
        public const string BUSSHRS_MAINTAG = "BussHours";
        public const string BUSSHRS_STOPTAG = "Hrs";
        public const string BUSSHRS_DAYTAG = "Day";
        /// <summary>
        /// BussHours tags.
        /// </summary>
        public const string BUSSHRS_ROUTEID = "RouteId";
        /// <summary>
        /// The break times lie within the Start and End times of one Day element for one stop.
        /// </summary>
        public const string BUSSHRS_STOPID = "StopID";
        public const string BUSSHRS_BRKSTTM = "BreakStart";
        public const string BUSSHRS_BRKENDTM = "BreakEnd";
        public const string BUSSHRS_STTM = "Start";
        public const string BUSSHRS_ENDTM = "End";
        public const string BUSSHRS_DAYNAME = "Day";

        /// <summary>
        /// Constants for Mon-Sun.
        /// </summary>
        public const string BUSSHRS_MONDAY = "1";
        public const string BUSSHRS_TUESDAY = "2";
        public const string BUSSHRS_WEDNESDAY = "3";
        public const string BUSSHRS_THURSDAY = "4";
        public const string BUSSHRS_FRIDAY = "5";
        public const string BUSSHRS_SATURDAY = "6";
        public const string BUSSHRS_SUNDAY = "7";

        #endregion
        #region Reason XML
        /// <summary>
        /// Reason.xml file and path.
        /// Used in sort files.
        /// </summary>
        public const string REASON_XMLFILE = @"ABSXML_EU\AdjReason.xml";
        /// <summary>
        /// Bare name of REASON_XMLFILE. The two must change together.
        /// </summary>
        public const string REASON_XMLFILEONLY = "AdjReason.xml";
        public const string REASON_MAINTAG = "AdjReasons";
        public const string REASON_REASONTAG = "AdjReason";

        public const string REASON_ID = "ID";
        public const string REASON_DESC = "Desc";
        /// <summary>
        /// Marks whether a reason is used for undelivered stops. "Order" sets the order in which
        /// reasons are listed.
        /// </summary>
        public const string REASON_UNDELIVER = "UnDeliver";
        public const string REASON_ORDER = "Order";
        #endregion
        #region Contact callstatus
        /// <summary>
        /// These are resource keys for call status texts, not the stored status values.
        /// </summary>
        public const string CSTATUS_NEW = "ContactNew";
        public const string CSTATUS_NEEDS_FOLLOW_UP = "ContactNeedsFollowUp";
        public const string CSTATUS_IN_PROGRESS = "ContactInProgress";
        public const string CSTATUS_CLOSED = "ContactClosed";
        #endregion

        #region Contact category XML
        /// <summary>
        /// ContactCategory.xml file and path.
        /// Used in callxmls.
        /// </summary>
        public const string CONTACTCATEGORY_XMLFILE = @"ABSXML_EU\ContactCategory.xml";
        /// <summary>
        /// Bare name of CONTACTCATEGORY_XMLFILE. The two must change together.
        /// </summary>
        public const string CONTACTCATEGORY_XMLFILEONLY = "ContactCategory.xml";
        public const string CONTACTCATEGORY_TAG = "ContactCategory";
        public const string CONTACTCATEGORY_CODE = "Code";
        public const string CONTACTCATEGORY_DESC = "Description";
        #endregion

        #region Calls XML
        /// <summary>
        /// Call.xml file and path 
        /// used in CallData.cs
        /// </summary>
        public const string CALLS_XMLFILE = @"ABSXML_EU\Call_";
        /// <summary>
        /// The call prefix is the same as CALL_XMLFILEONLY. The root file and the Work file differ
        /// only by folder.
        /// </summary>
        public const string CALLS_XMLFILEONLY = "Call_";
        public const string CALLS_WORKXMLFILE = @"ABSXML_EU\Work\Call_";
        public const string CALLS_MAINTAG = "Calls";
        public const string CALLS_TAG = "Call";
        public const string CALLS_CALLID = "ID";
        /// <summary>
        /// CallNo is a separate field from ID. MAX_CALL_ID limits call numbers to 1 through 99.
        /// </summary>
        public const string CALLS_CALLNO = "CallNo";
        public const string CALLS_NEWDATE = "NewDate";
        public const string CALLS_PERSON = "Person";
        public const string CALLS_PERSON_NAME = "PersonName";
        public const string CALLS_CATEGORY = "Category";
        public const string CALLS_STATUS = "Status";
        public const string CALLS_NOTES = "Notes";
        public const string CALLS_FOLLOWUPNOTES = "FollowupNotes";

        #endregion

        #region Stop Deliver Notes
        /// <summary>
        /// DeliveryNotes.xml file and path {use in deliveryData.cs}
        /// _whd.xml file and path {use in deliveryData.cs}
        /// </summary>
        #region XML Constants
        public const string DELIVERYNOTES_XMLFILE = @"ABSXML_EU\DeliveryNotes_";
        public const string DELIVERYNOTES_XMLFILEONLY = "DeliveryNotes_";
        /// <summary>
        /// The delivery note hierarchy is Delpnt, then Dpt, then Conspnt, then Delnte, then Line.
        /// "Code", "Desc" and "ID" repeat at several levels and only mean a field of the element
        /// they are read from.
        /// </summary>
        public const string DELIVERYNOTES_TAG_DELPNT = "Delpnt";
        public const string DELIVERYNOTES_TAG_DPT = "Dpt";
        public const string DELIVERYNOTES_TAG_CONSPNT = "Conspnt";
        public const string DELIVERYNOTES_TAG_DELNOTE = "Delnte";
        public const string DELIVERYNOTES_TAG_LINE = "Line";
        public const string DELIVERYNOTES_DELPNTDESC = "Desc";
        public const string DELIVERYNOTES_DPTCODE = "Code";
        public const string DELIVERYNOTES_DPTDESC = "Desc";
        public const string DELIVERYNOTES_CONSCODE = "Code";
        public const string DELIVERYNOTES_CONSDESC = "Desc";
        public const string DELIVERYNOTES_CONSPOV = "POV";
        public const string DELIVERYNOTES_CONSINSTR = "Instr";
        public const string DELIVERYNOTES_DELNOTENO = "Nr";
        public const string DELIVERYNOTES_LINEID = "ID";
        public const string DELIVERYNOTES_LINECD = "Code";
        public const string DELIVERYNOTES_LINEDESC = "Desc";
        public const string DELIVERYNOTES_LINESIZE = "Size";
        public const string DELIVERYNOTES_LINEFIN = "Fin";
        /// <summary>
        /// Delivered and picked-up quantities are separate tags on each line.
        /// </summary>
        public const string DELIVERYNOTES_LINEDELQTY = "Delqty";
        public const string DELIVERYNOTES_LINEPICKQTY = "Pickqty";
        public const string DELIVERYNOTES_LINETUBE = "Tube";
        public const string DELIVERYNOTES_LINEFREQ = "Freq";
        public const string DELIVERYNOTES_LINEPROVGRP = "ProvGrp";
        public const string DELIVERYNOTES_DEPTID = "DeptId";
        public const string DELIVERYNOTES_CONSNAME = "Name";
        public const string DELIVERYNOTES_STATUS = "Status";
        public const string DELIVERYNOTES_SRNO = "SrNo";
        #endregion

        #region Relation Constants

        /// <summary>
        /// These relations chain the hierarchy in order: Delpnt_Dpts, Dpts_Dpt, Dpt_Conspnts,
        /// Conspnts_Conspnt, Conspnt_Delnte, Delnte_Lines, Lines_Line. Each name is parent_child,
        /// so renaming an element breaks the link to its level.
        /// </summary>
        public const string DELIVERY_REL_DELPNT_DPTS = "Delpnt_Dpts";
        public const string DELIVERY_REL_DPTS_DPT = "Dpts_Dpt";
        public const string DELIVERY_REL_DPT_CONSPNTS = "Dpt_Conspnts";
        public const string DELIVERY_REL_CONSPNTS_CONSPNT = "Conspnts_Conspnt";
        public const string DELIVERY_REL_CONSPNT_DELNTE = "Conspnt_Delnte";
        public const string DELIVERY_REL_DELNTE_LINES = "Delnte_Lines";
        public const string DELIVERY_REL_LINES_LINE = "Lines_Line";
        #endregion

        #region: Product U/I filter constants

        /// <summary>
        /// Reports.
        /// </summary>
        public const string DELIVERYNOTES_TABLE_DELPNTDESC = "DelPntDesc";
        public const string DELIVERYNOTES_TABLE_DPTCODE = "DptCode";
        public const string DELIVERYNOTES_TABLE_DPTDESC = "DptDesc";
        public const string DELIVERYNOTES_TABLE_CONSCODE = "ConsCode";
        public const string DELIVERYNOTES_TABLE_CONSDESC = "ConsDesc";
        public const string DELIVERYNOTES_TABLE_BARCODE = "Barcode";
        public const string DELIVERYNOTES_TABLE_PRODUCT = "Product";
        public const string DELIVERYNOTES_TABLE_DELIVERED = "Delivered";
        public const string DELIVERYNOTES_TABLE_PICKEDUP = "PickedUp";

        /// <summary>
        /// Combines a line id and a frequency into one key column.
        /// </summary>
        public const string DELIVERYNOTES_TABLE_LINEIDFREQ = "LineIdFreq";
        /// <summary>
        /// These are resource keys for line status. The texts below are the default English
        /// wording.
        /// </summary>
        public const string DELIVERYNOTES_TRNS_STATUS_TODO = "StatusToDo";
        public const string DELIVERYNOTES_TRNS_STATUS_INPROGRESS = "StatusInProgress";
        public const string DELIVERYNOTES_TRNS_STATUS_DONE = "StatusDone";

        /// <summary>
        /// Declared static and not const, so the text can be replaced at run time, for example by a
        /// translated label. Every reader then sees the new value. Const fields, by contrast, are
        /// copied into the calling code when it is compiled.
        /// </summary>
        public static string DELIVERYNOTES_STATUS_TODO = "To Do";
        public static string DELIVERYNOTES_STATUS_INPROGRESS = "In Progress";
        public static string DELIVERYNOTES_STATUS_DONE = "Done";

        /// <summary>
        /// Export and Import Status
        /// </summary>		
        public static string strExportImportStatus = string.Empty;
        public static bool blnExportImportStatus = false;

        /// <summary>
        /// Same prefix as IMAGE_XMLFILE and STOP_SIGN, so signature images land in Work next to the
        /// other stop images.
        /// </summary>
        public const string SIGNATURE_PNGFILE = @"ABSXML_EU\Work\Stop_";
        public const string STOP_SIGN = @"ABSXML_EU\Work\Stop_";
        /// <summary>
        /// Static and not const, so the device DLL paths can be changed at run time. isWINCE starts
        /// as true.
        /// </summary>
        public static string VoiceRecording_DLLFILE = @"\Windows\voicectl.dll";
        public static string CellCORE_DLLFILE = @"\windows\cellcore.dll";
        public static bool isWINCE = true;
        #endregion

        #endregion

        #region Travel minutes XML
        /// <summary>
        /// TravelMinutes.xml file and path.    
        /// </summary>
        public const string TRAVELMINUTES_XMLFILE = @"ABSXML_EU\TravelMinutes.xml";
        /// <summary>
        /// Element name of each entry in TRAVELMINUTES_XMLFILE.
        /// </summary>
        public const string TRAVELMINUTES_TRNTAG = "TravelMinute";
        #endregion

        #region Report Unable To Deliver

        /// <summary>
        /// RptUnableToDeliver_.xml file and path    
        /// 
        /// used for configuration of "Unable to Deliver" Report Document
        /// </summary>
        public const string RPT_UNABLETODELIVER_XMLFILE = @"Templates\UnableToDeliver_";
        public const string RPT_UNABLETODELIVER_OUTPUTXMLFILE = @"ABSXML_EU\Output\UnableToDeliver_";

        /// <summary>
        /// Placeholder names inside the template. They must match the template text exactly.
        /// </summary>
        public const string RPT_UNABLETODELIVER_CUSTOMER_NAME = "CUSTOMER_NAME";
        public const string RPT_UNABLETODELIVER_CONTACT_PERSON = "CONTACT_PERSON";
        public const string RPT_UNABLETODELIVER_ADDRESS = "ADDRESS";
        public const string RPT_UNABLETODELIVER_ZIP = "ZIP";
        public const string RPT_UNABLETODELIVER_CITY = "CITY";
        public const string RPT_UNABLETODELIVER_DATE = "DATE";
        public const string RPT_UNABLETODELIVER_TIME = "TIME";
        public const string RPT_UNABLETODELIVER_PLANT_PHONE_NUMBER = "PLANT_PHONE_NUMBER";

        #endregion

        #region Route Put Up List

        /// <summary>
        /// RouteLists.xml file and path.
        /// </summary>        
        public const string RPT_ROUTEPUTUPLIST_XMLFILE = @"Templates\RoutePutUpList_";
        /// <summary>
        /// Output path of the filled put-up list, built from the same file name as the template but
        /// placed in ABSXML_EU\Output.
        /// </summary>
        public const string RPT_ROUTEPUTUPLIST_OUTPUTXMLFILE = @"ABSXML_EU\Output\RoutePutUpList_";

        public const string RPT_ROUTEPUTUPLIST_WEEK_NO = "WEEK_NO";
        public const string RPT_ROUTEPUTUPLIST_DAYOF_WEEK = "DAYOF_WEEK";
        public const string RPT_ROUTEPUTUPLIST_ROUTE_NUMBER = "ROUTE_NUMBER";
        public const string RPT_ROUTEPUTUPLIST_DRIVER_NAME = "DRIVER_NAME";
        public const string RPT_ROUTEPUTUPLIST_DATE = "DATE";
        public const string RPT_ROUTEPUTUPLIST_TIME = "TIME";
        public const string RPT_ROUTEPUTUPLIST_DEVICE_ID = "DEVICE_ID";
        /// <summary>
        /// The placeholder includes the "#" character. Matching it in a template needs that
        /// character too.
        /// </summary>
        public const string RPT_ROUTEPUTUPLIST_PAGE = "PAGE#";
        public const string RPT_ROUTEPUTUPLIST_CUSTOM_PRODUCTS = "CUSTOM_PRODUCTS";
        public const string RPT_ROUTEPUTUPLIST_STANDARD_PRODUCTS = "STANDARD_PRODUCTS";
        #endregion Route Put Up List

        #region Route List

        /// <summary>
        /// RouteLists.xml file and path.
        /// </summary>        
        public const string RPT_ROUTELIST_XMLFILE = @"Templates\RouteList_";
        public const string RPT_ROUTELIST_OUTPUTXMLFILE = @"ABSXML_EU\Output\RouteList_";

        #endregion Route List

        #region Report Provision

        /// <summary>
        /// Provision_.xml file and path	 
        /// They are System generated report in XML file, 
        /// 
        /// </summary>
        public const string PROVISIONRPT_XMLFILE = @"ABSXML_EU\Provision_";
        /// <summary>
        /// Fixed file of provision groups. PROVISIONRPT_XMLFILE is a prefix with a suffix appended.
        /// </summary>
        public const string PROVISIONGRP_XMLFILE = @"ABSXML_EU\Provisiongroup.xml";
        public const string PROVISIONRPT_ROUTE = "Route";
        public const string PROVISIONRPT_STARTMILEAGE = "StartMileage";
        public const string PROVISIONRPT_ENDMILEAGE = "EndMileage";
        /// <summary>
        /// The casing differs between tags ("pgID", "pGDESC", "QTY"). XML names are case sensitive,
        /// so these must be written exactly as shown.
        /// </summary>
        public const string PROVISIONRPT_PGGRP = "PGGrp";
        public const string PROVISIONRPT_PGID = "pgID";
        public const string PROVISIONRPT_PGDESC = "pGDESC";
        public const string PROVISIONRPT_QTY = "QTY";

        #region Provisional List Report 
        /// <summary>
        /// ProvisionList.xml file and path	 
        /// System generated report in XML file, 
        /// </summary>
        public const string RPT_PROVISIONAL_XMLFILE = @"Templates\ProvisionList_";
        public const string RPT_PROVISIONAL_OUTPUTXMLFILE = @"ABSXML_EU\Output\ProvisionList_";
        public const string RPT_PROVISIONAL_WEEK_NO = "WEEK_NO";
        public const string RPT_PROVISIONAL_DAYOF_WEEK = "DAYOF_WEEK";
        public const string RPT_PROVISIONAL_ROUTE_NUMBER = "ROUTE_NUMBER";
        public const string RPT_PROVISIONAL_DRIVER_NAME = "DRIVER_NAME";
        public const string RPT_PROVISIONAL_START_MILEAGE = "START_MILEAGE";
        public const string RPT_PROVISIONAL_END_MILEAGE = "END_MILEAGE";
        /// <summary>
        /// Total distance follows from the two mileage values. For example, start 12000 and end
        /// 12085 give 85.
        /// </summary>
        public const string RPT_PROVISIONAL_TOTAL_DISTANCE = "TOTAL_DISTANCE";
        public const string RPT_PROVISIONAL_DATE = "DATE";
        public const string RPT_PROVISIONAL_TIME = "TIME";
        public const string RPT_PROVISIONAL_DEVICE_ID = "DEVICE_ID";
        public const string RPT_PROVISIONAL_PAGE = "PAGE#";
        /// <summary>
        /// One placeholder stands for the code, description and quantity of a group line. TQTY is
        /// the total of all QTY values.
        /// </summary>
        public const string RPT_PROVISIONAL_GRP_CODE_GRP_DESC_QTY = "GRP_CODE_GRP_DESC_QTY";
        public const string RPT_PROVISIONAL_TQTY = "TQTY";
        #endregion Provisional List Report 

        #region Delivery Note Report 
        /// <summary>
        /// DeliveryNote.xml file and path	 
        /// System generated report in XML file, 
        /// </summary>
        public const string RPT_DELIVERYNOTE_XMLFILE = @"Templates\DeliveryNote_";
        public const string RPT_DELIVERYNOTE_OUTPUTXMLFILE = @"ABSXML_EU\Output\DeliveryNote_";
        public const string RPT_DELIVERYNOTE_PLANT_NAME = "PLANT_NAME";
        public const string RPT_DELIVERYNOTE_PLANT_ADDRESS = "PLANT_ADDRESS";
        public const string RPT_DELIVERYNOTE_PLANT_ZIP = "PLANT_ZIP";
        public const string RPT_DELIVERYNOTE_PLANT_CITY = "PLANT_CITY";
        public const string RPT_DELIVERYNOTE_PLANT_PHONE_NUMBER = "PLANT_PHONE_NUMBER";
        public const string RPT_DELIVERYNOTE_PLANT_FAX = "PLANT_FAX";
        public const string RPT_DELIVERYNOTE_CUSTOMER_NAME = "CUSTOMER_NAME";
        public const string RPT_DELIVERYNOTE_CONTACT_PERSON = "CONTACT_PERSON";
        public const string RPT_DELIVERYNOTE_ADDRESS = "ADDRESS";
        public const string RPT_DELIVERYNOTE_ZIP = "ZIP";
        public const string RPT_DELIVERYNOTE_CITY = "CITY";
        public const string RPT_DELIVERYNOTE_ROUTE_NUMBER = "ROUTE_NUMBER";
        public const string RPT_DELIVERYNOTE_WEEK_NO = "WEEK_NO";
        public const string RPT_DELIVERYNOTE_DATE = "DATE";
        public const string RPT_DELIVERYNOTE_TIME = "TIME";
        /// <summary>
        /// Opens a block that is repeated once per delivery note. It needs a matching END_REPEAT,
        /// and the placeholders between the two are filled per note.
        /// </summary>
        public const string RPT_DELIVERYNOTE_REPEAT_FOREACH_DELNOTE = "REPEAT_FOREACH_DELNOTE";
        public const string RPT_DELIVERYNOTE_END_REPEAT = "END_REPEAT";
        public const string RPT_DELIVERYNOTE_DELIVERYNOTE_NUMBER = "DELIVERYNOTE_NUMBER";
        public const string RPT_DELIVERYNOTE_DEPARTMENT_DESC = "DEPARTMENT_DESC";
        public const string RPT_DELIVERYNOTE_CONSUMPTIONPNT_DESC = "CONSUMPTIONPNT_DESC";
        public const string RPT_DELIVERYNOTE_DELPNT_DESC = "DELPNT_DESC";
        public const string RPT_DELIVERYNOTE_PRODUCTS = "PRODUCTS";
        #endregion Delivery Note Report 

        #endregion 

        #region ReportMapping
        /// <summary>
        /// This constants used in FormSetting.cs
        /// </summary>
        public const string REPORTMAPPING_XMLFILE = @"Templates\ReportMapping.xml";
        #endregion

        #region Contract Ammendment  Report
        /// <summary>
        /// Contract_Ammendment.txt file and path	 
        /// System generated report in XML file, 
        /// 
        /// </summary>
        public const string RPT_CONTRACT_AMMENDMENT_XMLFILE = @"Templates\ContractAmmendment.txt";
        /// <summary>
        /// Contract, damaged and lost item reports are plain text files. The template and output
        /// names are the same, with only the folder differing.
        /// </summary>
        public const string RPT_CONTRACT_AMMENDMENT_OUTPUTXMLFILE = @"ABSXML_EU\Output\ContractAmmendment.txt";
        #endregion

        #region Damaged Items Report
        /// <summary>
        /// DamagedItems.txt file and path	 
        /// System generated report in XML file, 
        /// 
        /// </summary>
        public const string RPT_DAMAGED_ITEMS_XMLFILE = @"Templates\DamagedItems.txt";
        public const string RPT_DAMAGED_ITEMS_OUTPUTXMLFILE = @"ABSXML_EU\Output\DamagedItems.txt";
        #endregion

        #region Lost Items Report
        /// <summary>
        /// LostItems.txt file and path	 
        /// System generated report in XML file, 
        /// </summary>
        
        public const string RPT_LOST_ITEMS_XMLFILE = @"Templates\LostItems.txt";
        public const string RPT_LOST_ITEMS_OUTPUTXMLFILE = @"ABSXML_EU\Output\LostItems.txt";
        #endregion

        #region Common
        /// <summary>
        /// Followings are  Plant details for Context report	 
        /// </summary>        
        public const string RPT_CUSTOMER_ID = "CUSTOMER_ID";
        /// <summary>
        /// These common placeholders use the same text as the placeholders in other reports, so one
        /// template can be filled by either set.
        /// </summary>
        public const string RPT_CUSTOMER_NAME = "CUSTOMER_NAME";
        public const string RPT_ADDRESS = "ADDRESS";
        /// <summary>
        /// Zip code and city are filled into a single placeholder here, not as separate ZIP and
        /// CITY placeholders.
        /// </summary>
        public const string RPT_ZIP_CITY = "ZIP_CITY";
        public const string RPT_DATE = "DATE";
        #endregion Common

    }
}
