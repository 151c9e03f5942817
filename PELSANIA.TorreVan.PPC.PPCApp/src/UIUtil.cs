/*
 * Static helpers for a Windows CE handheld UI: toggling the soft input panel through coredll,
 * building screens from an enum, loading the language resource row, resolving data and application
 * folders, creating the ABSXML_EU folder tree, finding storage cards, and small string helpers.
 * Form loading runs GetForm to construct the screen, then Load to set its caption and register
 * non-dialog forms with StateManager, then the public Load and Show wrappers to set the cursor and
 * show the form. Paths hang off two roots: Location, chosen from Config storage settings, for
 * route data, and ResourceLocation, the assembly folder, for language and config files.
 * CreateApplicationFolders and CreateDataFolders move loose files into the Language and ABSXML_EU
 * folders that the readers here look in, so they belong before those reads. Several members share
 * Config globals such as the current language, the storage settings and the resource row.
 */
using System;
using System.Windows.Forms;

using System.Data;

using System.Text;
using System.Runtime.InteropServices;


using PELSANIA.TorreVan.PPC.Components;

using System.Xml;
using System.IO;
using System.Reflection;



namespace PELSANIA.TorreVan.PPC.PPCApp
{
    /// <summary>
    /// Every member is static, so the class is used only through its type name and holds no
    /// per-instance state.
    /// </summary>
    public class UIUtil
    {
        #region "Constants"
        /// <summary>
        /// Flag values passed to SipShowIM: 0 hides the soft input panel and 1 shows it.
        /// </summary>
        private const uint SIPF_OFF = 0;
        private const uint SIPF_ON = 1;
        #endregion

        #region"External methods"
        /// <summary>
        /// Entry points in coredll, the Windows CE system library; SIPShowHide checks
        /// Constants.isWINCE before calling into it.
        /// </summary>
        [DllImport("coredll.dll")]
        private extern static IntPtr GetForegroundWindow();

        [DllImport("coredll.dll", SetLastError = true)]
        extern static int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("coredll.dll", SetLastError = true)]
        extern static int GetWindowTextLength(IntPtr hWnd);

        [DllImport("coredll.dll")]
        extern static void SipShowIM(uint dwFlag);
        #endregion

        /// <summary>
        /// When Constants.isWINCE is false this returns at once, so SipShowIM is never called off
        /// the device.
        /// </summary>
        public static void SIPShowHide(bool show)
        {
            if (!Constants.isWINCE)
                return;
            if (show)
            {
                SipShowIM(SIPF_ON);
            }
            else
            {
                SipShowIM(SIPF_OFF);
            }
        }

        //Get form based on the type
        public static Form GetForm(PELSANIAFormType formType, bool isDialog)
        {
            // isDialog plays no part here; the enum value alone picks the screen, and values
            // without a case, None and MainForm, leave this null as the result.
            Form mainForm = null ;

            switch (formType)
            {
                case PELSANIAFormType.StartScreen:
                    {
                        mainForm = new frmStartScreen();
                        break;
                    }
                case PELSANIAFormType.SettingsScreen:
                    {
                        mainForm = new frmSettings();
                        break;
                    }
                case PELSANIAFormType.DeviceInfoScreen:
                    {
                        mainForm = new frmDeviceInfo();
                        break;
                    }
                case PELSANIAFormType.RouteSelectionScreen:
                    {
                        mainForm = new frmRouteSummary();
                        break;
                    }
                case PELSANIAFormType.SortStops:
                    {
                        mainForm = new frmSortStops();
                        break;
                    }
                case PELSANIAFormType.StopListingScreen:
                    {
                        mainForm = new frmStopListing();
                        break;
                    }
                case PELSANIAFormType.StopScreen:
                    {
                        mainForm = new frmStopScreen();
                        break;
                    }
                case PELSANIAFormType.StartRoute:
                    {
                        mainForm = new frmStartRoute();
                        break;
                    }
                case PELSANIAFormType.MarkUndeliverable:
                    {
                        mainForm = new frmMarkUndeliverable();
                        break;
                    }
                case PELSANIAFormType.PersonFunction:
                    {
                        mainForm = new frmPersonFunction();
                        break;
                    }
                case PELSANIAFormType.InfoScreen:
                    {
                        mainForm = new frmInfoScreen();
                        break;
                    }
                case PELSANIAFormType.DeliveryScreen:
                    {
                        mainForm = new frmDeliveryScreen();
                        break;
                    }
                case PELSANIAFormType.ContactInformation:
                    {
                        mainForm = new frmContactManager();
                        break;
                    }
                case PELSANIAFormType.ContactInformationEdit:
                    {
                        mainForm = new frmContactManagerEdit();
                        break;
                    }
                case PELSANIAFormType.SignInvoice:
                    {
                        mainForm = new frmSignInvoices();
                        break;
                    }
                case PELSANIAFormType.PrintDocument:
                    {
                        mainForm = new frmPrintDocument();
                        break;
                    }
                case PELSANIAFormType.BusinessHours:
                    {
                        mainForm = new frmBuisnesshours();
                        break;
                    }
                case PELSANIAFormType.SpeedWordsList:
                    {
                        mainForm = new frmListOfSpeedwords();
                        break;
                    }
                case PELSANIAFormType.ProductSelectionScreen:
                    {
                        mainForm = new frmProductSelection();
                        break;
                    }
                case PELSANIAFormType.ProductSelectionStopScreen:
                    {
                        mainForm = new frmProductSelectionStop();
                        break;
                    }
                case PELSANIAFormType.EndRouteScreen:
                    {
                        mainForm = new frmEndRoute();
                        break;
                    }
                case PELSANIAFormType.DeliveryInformationScreen:
                    {
                        mainForm = new frmDeliveryInformation();
                        break;
                    }
            }
            return mainForm;
        }

        //This function used to handle all the forms to show
        //Set the title of the form & also add the form to the stack
        public static void LoadForm(PELSANIAFormType formType)
        {
            // Load passes isDialog false, so the form is registered with StateManager before it is
            // shown modelessly; the wait cursor covers construction and registration.
            Cursor.Current = Cursors.WaitCursor;
            Form mainForm = Load(formType, false);
            mainForm.Show();
            Cursor.Current = Cursors.Default;
        }

        //Get form based on the type
        public static Form LoadFormWithoutShow(PELSANIAFormType formType)
        {
            // Same path as LoadForm, including StateManager registration, but the form is returned
            // hidden so the caller can prepare it before showing it.
            Cursor.Current = Cursors.WaitCursor;
            Form mainForm = Load(formType, false);
            Cursor.Current = Cursors.Default;
            return mainForm;
        }

        //Get dialog form based on the type
        public static Form LoadDialogForm(PELSANIAFormType formType)
        {
            // Passing isDialog true keeps the form out of StateManager.CollectForm; the caller
            // decides how to show it.
            Cursor.Current = Cursors.WaitCursor;
            Form mainForm = Load(formType, true);
            Cursor.Current = Cursors.Default;
            return mainForm;
         
        }

        //Get from based on the type but does not set the cursor
        public static Form LoadDialogFormWithoutCursor(PELSANIAFormType formType)
        {
            
            // Same as LoadDialogForm but leaves Cursor.Current untouched, so a cursor the caller
            // already set stays in effect.
            Form mainForm = Load(formType, true);
            return mainForm;

        }


        /// <summary>
        /// Builds a dialog-type form, so it is not registered with StateManager, yet shows it
        /// modelessly with Show and returns it to the caller.
        /// </summary>
        public static Form ShowDialogForm(PELSANIAFormType formType)
        {
            Cursor.Current = Cursors.WaitCursor;
            Form mainForm = Load(formType, true);
            mainForm.Show();
            Cursor.Current = Cursors.Default;
            return mainForm;
        }

        /// <summary>
        /// Shared by every public loader: GetForm builds the screen, a non-null form gets
        /// Config.APP_NAME as its caption with its client size restored afterwards, and only
        /// non-dialog calls reach StateManager.CollectForm.
        /// </summary>
        private static Form Load(PELSANIAFormType formType, bool isDialog)
        {
            Form mainForm = GetForm(formType, isDialog);
            if (mainForm != null)
            {
                // Mono keeps the outer size when the caption is set and takes the title bar from
                // the client area: the form keeps the client size it was laid out for.
                System.Drawing.Size clientSize = mainForm.ClientSize;
                mainForm.Text = Config.APP_NAME;
                mainForm.ClientSize = clientSize;
            }
            if (isDialog == false)
            {
                    StateManager.CollectForm(mainForm);
            }
            return mainForm;
        }

        /// <summary>
        /// Scans only the form's direct child controls and keeps the last VScrollBar and HScrollBar
        /// found; the exact type check skips subclasses of either.
        /// </summary>
        private static void TestForm(Form frm)
        {
            VScrollBar v = null;
            HScrollBar h = null;
            foreach (Control ctrl in frm.Controls)
            {
                if (ctrl.GetType() == typeof(VScrollBar))
                {
                    v = (VScrollBar)(ctrl);
                }
                else if (ctrl.GetType() == typeof(HScrollBar))
                {
                    h = (HScrollBar)(ctrl);
                }
            }
            v.BringToFront();
            v.Visible = true;
            h.BringToFront();
            h.Visible = true;
        }

        #region "Language Resource file"

        //Load the resources file based on the language selected
        private static DataTable LoadResourceFile()
        {
            // Returns the first table of the language XML, or null when the file is missing, the
            // XML yields no tables, or any exception occurs; every failure path shows a message
            // box first.
            string str;
            XmlTextReader a;
            DataSet ds;
            string errMessage;
            string errMessage1;
            try
            {
                // For language "en" this builds Language\PELSANIA_EN.xml under ResourceLocation.
                // The language code is upper-cased, so file names must use upper-case codes.
                str = "Language" + "\\" + "PELSANIA_" + Config.gstrCurrentLanguage.ToUpper() + ".xml";
                str = Path.Combine(ResourceLocation, str);
                if (File.Exists(str))
                {
                    // The file is decoded with Encoding.Default and handed to DataSet.ReadXml
                    // through an XmlTextReader, which infers the table layout from the element
                    // structure.
                    using (StreamReader sw = new StreamReader(str, Encoding.Default))
                    {
                        a = new XmlTextReader(sw);
                        ds = new DataSet();
                        ds.ReadXml(a);
                        a.Close();
                        if (ds.Tables.Count > 0)
                        {
                            return ds.Tables[0];
                        }
                    }

                }
                else
                {
                    errMessage = "Language Resource Files does not Exists... !!";
                    MessageBox.Show(errMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    // The CustomException is only constructed, not thrown, so control falls
                    // through to return null.
                    CustomException exMsg = new CustomException("PPCApp.UIUtil.LoadResourceFile", errMessage, string.Empty, errMessage);
                }
                return null;
            }
            catch (Exception er)
            {
                errMessage1 = "Error Reading Language Resource Files... !!";
                MessageBox.Show(errMessage1, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                CustomException exMsg = new CustomException("PPCApp.UIUtil.GetResourceReader", er.Message, er.StackTrace, errMessage1);
                return null;
            }
        }

        /// <summary>
        /// Only the first row of the table is kept; its columns are the resource keys, such as
        /// cnstDeliveronly, that GetStopType reads. A missing file or empty table leaves
        /// Config.gvardrResource null.
        /// </summary>
        public static void LoadResourceData()
        {
            DataTable dt = LoadResourceFile();
            if (dt != null && dt.Rows.Count > 0)
            {
                Config.gvardrResource = dt.Rows[0];
            }
            else
            {
                Config.gvardrResource = null;
            }
        }

        public static FileInfo[] GetLanguages()
        {
            // Lists PELSANIA_* files in the folder of the assembly's first module, the application
            // folder; CreatePELSANIALanguageXML uses this to find the files to move. With no
            // extension in the pattern, any file starting with PELSANIA_ matches.
            string s = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            DirectoryInfo dirInfo = new DirectoryInfo(s);
            FileInfo[] tempFile = dirInfo.GetFiles("PELSANIA_*");
            return tempFile;
        }

        public static FileInfo[] GetLanguagesPath()
        {
            // Same pattern in the Language subfolder, where the files live after the move;
            // DirectoryInfo.GetFiles throws if that folder does not exist yet.
            string s = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            DirectoryInfo dirInfo = new DirectoryInfo(s + "\\Language");
            FileInfo[] tempFile = dirInfo.GetFiles("PELSANIA_*");
            return tempFile;
        }

        public static FileInfo[] GetRoutesPaths()
        {
            // Location already ends with a separator, the path root or the card path plus a
            // backslash, so ABSXML_EU is appended with no separator of its own.
            string s = Location;
            DirectoryInfo dirInfo = new DirectoryInfo(s + "ABSXML_EU");
            FileInfo[] tempFile = dirInfo.GetFiles("Route_*");
            return tempFile;
        }

        //Get the all xmls present in the folder
        private static FileInfo[] GetXMLFiles()
        {
            // Only the top level of Location is searched; CreateABSXML uses this to gather loose
            // XML files to move into ABSXML_EU.
            string s = Location;
            DirectoryInfo dirInfo = new DirectoryInfo(s);
            FileInfo[] tempFile = dirInfo.GetFiles("*.xml");
            return tempFile;
        }

        public static FileInfo[] GetXMLFiles(string SrcLocation)
        {
            string s = SrcLocation;
            DirectoryInfo dirInfo = new DirectoryInfo(s);
            FileInfo[] tempFile = dirInfo.GetFiles("*.xml");
            return tempFile;
        }

        //Get the all Files present in the Screen Configuration folders
        public static FileInfo[] GetXMLFilesAll(string SrcLocation)
        {
            // The *.* pattern returns every file in the folder, not only XML files.
            string s = SrcLocation;
            DirectoryInfo dirInfo = new DirectoryInfo(s);
            FileInfo[] tempFile = dirInfo.GetFiles("*.*");
            return tempFile;
        }
        //To get the title of the active window
        public static string GetActiveWindowTitle()
        {
            // This calls coredll without the Constants.isWINCE check that SIPShowHide makes.
            IntPtr handle = GetForegroundWindow();
            int length =GetWindowTextLength( handle);

            // Capacity is the title length plus one so GetWindowText has room for the terminating
            // null; a five-character title gets capacity 6 and all five characters are copied.
            StringBuilder Buff = new StringBuilder(length + 1);
             GetWindowText(handle, Buff, Buff.Capacity);
            return Buff.ToString();
        }

        #endregion


        #region "File Locations"
        //Get the Data folder for the present container

        public static string FileName(string fileName)
        {
            return Path.Combine(Location, fileName);
        }

        public static string Location
        {
            get
            {
                // The setting is compared upper-cased, so any casing of main memory matches; the
                // data root is then the root of the path the assembly was loaded from. Otherwise a
                // card path such as \SD gives \SD\ as the root.
                if (Config.gvarStorageLocation.ToUpper().Equals("MAIN MEMORY"))
                {
                    return Path.GetPathRoot(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
                }
                else
                {
                    if (Config.gvarStorageCardPath.Length > 0)
                    {
                        return Config.gvarStorageCardPath + "\\";
                    }
                }
                return "?";
            }
        }

        public static string ResourceLocation
        {
            get
            {
                // Unlike Location, this has no trailing separator, so callers add a backslash
                // before subfolder names or use Path.Combine.
                return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            }
        }

        //Get the path of a file in the application folder
        public static string ApplicationFileName(string fileName)
        {
            
            return Path.Combine(ResourceLocation, fileName);
        }
        #endregion


        #region "To Create Folders Structure"
        
        public static void CreateApplicationFolders()
        {
            // Each step only creates a folder that is missing, so repeated calls leave existing
            // folders and files alone.
            CreatePELSANIALanguageXML();
            CreatePELSANIAConfig();
        }


        /// <summary>
        /// Create Config folder.
        /// </summary>
        /// <returns>True, If succeed.</returns>
        /// <remarks></remarks>
        private static bool CreatePELSANIAConfig()
        {
            // The result is true whether or not the folder had to be created.
            if (!Directory.Exists(ResourceLocation + "\\Config"))
            {
                Directory.CreateDirectory(ResourceLocation + "\\Config");
            }
            return true;
        }

        public static void CreateDataFolders()
        {
            // ABSXML_EU is created first on purpose: creating Work, Export or Done first would
            // create ABSXML_EU implicitly, and CreateABSXML would then skip moving the loose XML
            // files into it.
            CreateABSXML();
            CreateWork();
            CreateEXPORT();
            CreateDone();
        }

        // Create PELSANIA XML Folders
        private static bool CreateABSXML()
        {
            
            // The move runs only when ABSXML_EU is absent, so it happens once, on the first run
            // against a given data root.
            if (!Directory.Exists(Location + "ABSXML_EU"))
            {
                
                Directory.CreateDirectory(Location + "ABSXML_EU");
                FileInfo[] tempFile1 = GetXMLFiles();
                foreach (FileInfo fileName in tempFile1)
                {
                    // FileInfo.MoveTo throws when the destination exists, so a same-named file
                    // already in the target is deleted and the loose copy replaces it.
                    if (File.Exists(Location + "ABSXML_EU\\" + fileName.Name))
                    {
                        File.Delete(Location + "ABSXML_EU\\" + fileName.Name);
                    }
                    fileName.MoveTo(Location + "ABSXML_EU\\" + fileName.Name);
                }
            }
            return true;
        }

        private static bool CreatePELSANIALanguageXML()
        {
            if (!Directory.Exists(ResourceLocation + "\\Language"))
            {

                Directory.CreateDirectory(ResourceLocation + "\\Language");
                // Move the PELSANIA_* files from the application folder into the new Language
                // folder. This runs only when the folder did not exist yet; LoadResourceFile reads
                // from the Language folder afterwards.
                FileInfo[] tempFile1 = GetLanguages();
                foreach (FileInfo fileName in tempFile1)
                {
                    // As in CreateABSXML, a same-named file already in Language is deleted so the
                    // MoveTo cannot fail and the application-folder copy wins.
                    if (File.Exists(ResourceLocation + "\\Language\\" + fileName.Name))
                    {
                        File.Delete(ResourceLocation + "\\Language\\" + fileName.Name);
                    }
                    fileName.MoveTo(ResourceLocation + "\\Language\\" + fileName.Name);
                }
            }
            return true;
        }

       
        // Create Export Folder
        private static bool CreateEXPORT()
        {
            // Returns true only when the folder was created here; CreateDataFolders ignores the
            // result, and Work and Done follow the same pattern.
            if (!Directory.Exists(Location + "ABSXML_EU\\Export"))
            {
                Directory.CreateDirectory(Location + "ABSXML_EU\\Export");
                return true;
            }
            return false;
        }

        //Created work folder
        private static bool CreateWork()
        {
            if (!Directory.Exists(Location + "ABSXML_EU\\Work"))
            {
                Directory.CreateDirectory(Location + "ABSXML_EU\\Work");
                return true;
            }
            return false;
        }

        //Created Done Folder
        private static bool CreateDone()
        {
            if (!Directory.Exists(Location + "ABSXML_EU\\Done"))
            {
                Directory.CreateDirectory(Location + "ABSXML_EU\\Done");
                return true;
            }
            return false;
        }

        #endregion

        #region "To GetFiles in respective folders"


        //Get all Done Folder Files
        public static FileInfo[] GetAllDoneFolderFiles()
        {
            // The * pattern returns every file directly in Done, with no subfolders.
            string s = Location;
            DirectoryInfo dirInfo = new DirectoryInfo(s + "ABSXML_EU\\Done");
            FileInfo[] tempFile = dirInfo.GetFiles("*");
            return tempFile;
        }

        public static FileInfo[] GetRouteSyncFile(string strFileName)
          {
              // The wildcard follows the name directly, so a prefix like Route_12 matches both
              // Route_12.xml and Route_123.xml in Export.
              string s = Location;
              DirectoryInfo dirInfo = new DirectoryInfo(s + "ABSXML_EU\\Export");
              FileInfo[] tempFile = dirInfo.GetFiles(strFileName + "*");
              return tempFile;
          }

        public static FileInfo[] GetStopSyncFile(string RouteId)
        {
            // Same prefix matching: route id 7 matches StopTransactions_7.xml and also
            // StopTransactions_70.xml.
            string s = Location;
            DirectoryInfo dirInfo = new DirectoryInfo(s + "ABSXML_EU\\Export");
            FileInfo[] tempFile = dirInfo.GetFiles("StopTransactions_" + RouteId + "*");
            return tempFile;
        }


        public static FileInfo[] GetDeliverySyncFile(string StopId)
        {
            // Delivery files are matched by the stop id prefix in the same way as the route and
            // stop sync files.
            string s = Location;
            DirectoryInfo dirInfo = new DirectoryInfo(s + "ABSXML_EU\\Export");
            FileInfo[] tempFile = dirInfo.GetFiles("DeliveryTransactions_" + StopId + "*");
            return tempFile;
        }


        #endregion


        #region "Card related functions"

        //Chech the reuired storage card exists
        public static bool StorageCardExists(string strCardName)
        {
            // Compares only the last segment of each card path, upper-cased on both sides, so a
            // card at \SD Card matches sd card; any exception, including a null name while cards
            // exist, yields false.
            string[] strCards = null;
            int i = 0;
            StorageCard sc = new StorageCard();
            try
            {
                DirectoryInfo dir;
                string szCardname = string.Empty;
                strCards = sc.GetStorageCardFullName();
                if (strCards != null)
                {
                    for (i = 0; i < strCards.Length; i++)
                    {
                        dir = new DirectoryInfo(strCards[i]);
                        szCardname = dir.Name;
                        if (szCardname.ToUpper().Equals(strCardName.ToUpper()))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                CustomException exMsg = new CustomException("PPCApp.UIUtil.StorageCardExists", ex.Message, ex.StackTrace, string.Empty);
                return false;
            }
            finally
            {
                sc = null;
            }
        }

        //Ge storage card path
        public static string StorageCardPath(string strCardName)
        {
            // Same matching as StorageCardExists, but returns the full path of the first matching
            // card, or an empty string when nothing matches or an exception occurs.
            string[] strCards = null;
            StorageCard sc = new StorageCard();
            try
            {
                DirectoryInfo dir;
                string szCardname = string.Empty;
                string szCardPath = string.Empty;
                int i = 0;
                strCards = sc.GetStorageCardFullName();
                if (strCards != null)
                {
                    for (i = 0; i < strCards.Length; i++)
                    {
                        dir = new DirectoryInfo(strCards[i]);
                        szCardname = dir.Name;
                        szCardPath = dir.FullName;
                        if (szCardname.ToUpper().Equals(strCardName.ToUpper()))
                        {
                            return szCardPath;
                        }
                    }
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                CustomException exMsg = new CustomException("PPCApp.UIUtil.StorageCardPath", ex.Message, ex.StackTrace, string.Empty);
                return string.Empty;
            }
            finally
            {
                sc = null;
            }
        }
        #endregion

        /// <summary>
        /// Sums file lengths in bytes and recurses into subfolders when asked; each level catches
        /// its own errors, so a failing subfolder returns whatever it had summed and the parent
        /// total keeps everything counted elsewhere.
        /// </summary>
        public static long GetFolderSize(string DirPath, bool IncludeSubFolders)
        {
            long foldersize = 0;
            DirectoryInfo dir = new DirectoryInfo(DirPath);
            try
            {
                foreach (FileInfo fi in dir.GetFiles())
                {
                    foldersize += fi.Length;
                }
                
                if (IncludeSubFolders)
                {
                    foreach (DirectoryInfo diSub in dir.GetDirectories())
                    {
                        foldersize += GetFolderSize(diSub.FullName, true);
                    }
                }
            }
            catch (Exception ex)
            {
                CustomException exMsg = new CustomException("PPCApp.UIUtil.GetFolderSize", ex.Message, ex.StackTrace, string.Empty);
            }
            return foldersize;
        }

    #region "Common Functions"
        public static string GetRouteID(string RouteFileName)
        {
            // Route_42.xml becomes Route_42 after the first split and 42 after the second;
            // Route_42_A.xml also gives 42, and a name without an underscore makes GetValue(1)
            // throw IndexOutOfRangeException.
            string fileName = RouteFileName.Split('.').GetValue(0).ToString();
            fileName = fileName.Split('_').GetValue(1).ToString();
            return fileName;
        }

        public static string GetStopType(string stopTypeNumber)
        {
            // Codes 1 to 4 map to localized text from the resource row filled by LoadResourceData;
            // any other code yields an empty string, and a null row makes those four codes throw.
            string stopType = "";
            switch (stopTypeNumber)
            {
                case "1":
                    stopType = Config.gvardrResource["cnstDeliveronly"].ToString();
                    break;
                case "2":
                    stopType = Config.gvardrResource["cnstPickuponly"].ToString();
                    break;
                case "3":
                    stopType = Config.gvardrResource["cnstPickupDelivery"].ToString();
                    break;
                case "4":
                    stopType = Config.gvardrResource["cnstIncidental"].ToString();
                    break;
            }
            return stopType;
        }

        /// <summary>
        /// Splits on a whole-string separator and keeps empty pieces: 10::20::30 split on :: gives
        /// 10, 20 and 30, while 10: split on : gives 10 and an empty piece; an empty input gives
        /// one empty piece.
        /// </summary>
        public static string[] SplitByStringForTimeSeprator(string testString, string split)
        {
            int offset = 0; // For JITNESS
            int i = 0; // Counter
            int splitAt = 0; // Used to store split position

            // There can be no more matches than characters, so Length plus one slots always hold
            // every split position.
            int[] instances = new int[testString.Length + 1];

            // Loop until we reach the end of the testString
            while (offset < testString.Length)
            {
                // Check next split
                splitAt = testString.IndexOf(split, offset);

                // IndexOf returns -1 if there are no more splits
                if (splitAt != -1)
                {
                    instances[i++] = splitAt;
                    // Searching resumes after the whole separator, so matches never overlap: aaa
                    // split on aa finds one match at 0 and gives an empty piece and a.
                    offset = splitAt + split.Length;
                }
                else
                {
                    // Force loop to exit
                    offset = testString.Length;
                }
            }

            // We now have an int array that marks all our split points + 1
            string[] pieces = new string[i + 1];

            // If our number of split points is 0 (on;y 1 piece) we don't need to do anything
            if (i == 0)
            {
                pieces[0] = testString;
            }
            else
            {
                // We have split points so walk through our array of split points and
                // split the testString between the split instances
                i--; // Lets not jump outside our array
                pieces[0] = testString.Substring(0, instances[0]);

                for (int j = 0; j < i; j++)
                {
                    // For 10::20::30 the split positions are 2 and 6, so the middle piece starts
                    // at 2 + 2 = 4 and is 6 - 2 - 2 = 2 characters long, giving 20.
                    pieces[j + 1] = testString.Substring(instances[j] + split.Length, instances[j + 1] - instances[j] - split.Length);
                }

                // Grap the last couple of entries
                pieces[i + 1] = testString.Substring(instances[i] + split.Length);
            }

            // Return our array
            return pieces;
        }

        public static string ReplaceNewLineChars(string strInput)
        {
            // A null input throws on the first Replace and is returned as null by the catch; any
            // other failure returns the text as converted so far.
            try
            {
                // Park existing CR+LF pairs as entities so the next two lines do not double them.
                // For "a\rb": line 767 gives "a\r\nb", line 768 gives "a\r\r\nb", and line 773
                // collapses that back to "a\r\nb". A lone "\n" becomes "\r\n", and literal &#xD;
                // and &#xA; entities in the input also end up as "\r\n".
                strInput = strInput.Replace("\r\n", "&#xD;&#xA;");
                strInput = strInput.Replace("\r", "\r\n");
                strInput = strInput.Replace("\n", "\r\n");
                strInput = strInput.Replace("&#xD;&#xA;", "\r\n");
                // Handles an entity pair written in line-feed-first order, which the earlier pass
                // does not catch, before the single entities are converted.
                strInput = strInput.Replace("&#xA;&#xD;", "\r\n");
                strInput = strInput.Replace("&#xA;", "\r\n");
                strInput = strInput.Replace("&#xD;", "\r\n");
                // Collapses any doubled carriage return left by the earlier passes into one.
                strInput = strInput.Replace("\r\r", "\r");
                return strInput;

            }
            catch
            {
                return strInput;
            }

        }
        /// <summary>
        /// GetForm has a case for each value from StartScreen to DeliveryInformationScreen; None
        /// and MainForm have none and produce a null form.
        /// </summary>
        public enum PELSANIAFormType
        {
            None = -1,
            MainForm = 0,
            StartScreen = 1,
            SettingsScreen = 2,
            DeviceInfoScreen = 3,
            RouteSelectionScreen = 4,
            SortStops = 5,
            StopListingScreen = 6,
            StopScreen = 7,
            StartRoute = 8,
            MarkUndeliverable = 9,
            PersonFunction = 10,
            InfoScreen = 11,
            DeliveryScreen = 12,
            ContactInformation = 13,
            ContactInformationEdit = 14,
            SignInvoice = 15,
            PrintDocument = 16,

            BusinessHours = 17,

            SpeedWordsList = 18,

            ProductSelectionScreen = 19,

            ProductSelectionStopScreen = 20,

            EndRouteScreen = 21,

            DeliveryInformationScreen = 22

        }

        /// <summary>
        /// Returns -1 when ABSXML_EU or its Work, Export or Done folder is missing, otherwise the
        /// 1-based index of the first path that does not exist, or 0 when all exist; with three
        /// paths and the second missing the result is 2, and an empty array gives 0.
        /// </summary>
        public static int FileExsitsFunction(string[] fileNameWithPath, string[] filename)
        {
            if (!Directory.Exists(Location + "ABSXML_EU"))
            {
                return -1;
            }
            if (!Directory.Exists(Location + "ABSXML_EU" + @"\" + "Work"))
            {
                return -1;
            }
            if (!Directory.Exists(Location + "ABSXML_EU" + @"\" + "Export"))
            {
                return -1;
            }
            if (!Directory.Exists(Location + "ABSXML_EU" + @"\" + "Done"))
            {
                return -1;
            }

            for (int j = 0; j < fileNameWithPath.Length; j++)
            {
                if (!File.Exists(fileNameWithPath[j]))
                {
                    return j + 1;
                }
            }
            return 0;
        }
    #endregion
    }
}
