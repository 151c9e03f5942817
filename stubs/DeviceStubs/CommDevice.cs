// Stands in for the device's CommDevice, the serial port to the label printer named by
// Config\Settings.xml PrinterSetting Device (COM1, COM2) in the program's folder. This machine
// has no printer: Init opens the file <Device>.prn in the folder that the environment variable
// PPC_PRINTER_DIR names (default: the Printer folder beside the program), Send appends to it and
// ClosePort closes it, so each printed page can be read back there.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
    public class CommDevice
    {
        public const string PRINTER_DIR_VARIABLE = "PPC_PRINTER_DIR";

        private FileStream objPort;

        /// <summary>
        /// The program's folder is the folder of the assembly that calls Init, as the program
        /// finds its own Config folder (UIUtil.ResourceLocation).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init()
        {
            string strProgramFolder = Path.GetDirectoryName(new Uri(Assembly.GetCallingAssembly().GetName().CodeBase).LocalPath);
            string strDevice = ReadPrinterDevice(strProgramFolder);
            if (strDevice.Length == 0)
                throw new IOException("No printer port is set in Config\\Settings.xml (PrinterSetting Device).");
            string strFolder = Environment.GetEnvironmentVariable(PRINTER_DIR_VARIABLE);
            if (strFolder == null || strFolder.Trim().Length == 0)
                strFolder = Path.Combine(strProgramFolder, "Printer");
            Directory.CreateDirectory(strFolder);
            objPort = new FileStream(Path.Combine(strFolder, strDevice + ".prn"), FileMode.Append, FileAccess.Write, FileShare.Read);
        }

        public void Send(string strText)
        {
            byte[] arrBytes = Encoding.Default.GetBytes(strText);
            objPort.Write(arrBytes, 0, arrBytes.Length);
        }

        public void Send(byte bytValue)
        {
            objPort.WriteByte(bytValue);
        }

        public void ClosePort()
        {
            if (objPort != null)
            {
                objPort.Close();
                objPort = null;
            }
        }

        /// <summary>
        /// The Device attribute of the first PrinterSetting element of Config\Settings.xml in the
        /// program's folder, "" when the file, element or attribute is absent.
        /// </summary>
        private static string ReadPrinterDevice(string strProgramFolder)
        {
            string strSettings = Path.Combine(Path.Combine(strProgramFolder, "Config"), "Settings.xml");
            if (!File.Exists(strSettings))
                return string.Empty;
            XmlDocument objDoc = new XmlDocument();
            objDoc.Load(strSettings);
            XmlElement objPrinter = objDoc.SelectSingleNode("//PrinterSetting") as XmlElement;
            return objPrinter == null ? string.Empty : objPrinter.GetAttribute("Device").Trim();
        }
    }
}
