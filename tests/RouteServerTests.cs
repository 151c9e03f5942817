/*
 * Runs WebService.DownloadRouteData against a RouteAssistantServer that listens on a loopback port
 * and serves a copy of the shipped data under a fresh root for each test. The test then checks the
 * files the import writes. The constructor starts the server, makes the ABSXML_EU import folder
 * and points a WebService at it. Dispose stops the server and then deletes the whole root.
 * StartServer and CopyFolder are internal static and need no instance.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using PELSANIA.TorreVan.PPC.Components;
using Stubs.RouteServer;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The import (WebService.DownloadRouteData) against the route web service stand-in, started
    /// here on a free port over a copy of its shipped data.
    /// </summary>
    public class RouteServerTests : IDisposable
    {
        readonly string strRoot = Path.Combine(Path.GetTempPath(), "RouteServerTests_" + Guid.NewGuid().ToString("N"));
        readonly string strImport;
        readonly RouteAssistantServer objServer;
        readonly WebService objWebService;

        public RouteServerTests()
        {
            objServer = StartServer(strRoot);
            strImport = Path.Combine(strRoot, "ABSXML_EU");
            Directory.CreateDirectory(strImport);

            objWebService = new WebService();
            objWebService.FolderName = strImport;
            objWebService.WSTimeOut = 20000;
        }

        public void Dispose()
        {
            objServer.Stop();
            Directory.Delete(strRoot, true);
        }

        /// <summary>
        /// The stand-in started on a free port over a copy of its shipped data in strRoot/data.
        /// </summary>
        internal static RouteAssistantServer StartServer(string strRoot)
        {
            // The path is relative to the test assembly's folder, so it depends on the build
            // output sitting three levels below the folder that holds stubs.
            string strShipped = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(RouteServerTests).Assembly.Location), "../../../stubs/RouteServer/data"));
            // Each test serves its own copy, so any state the server keeps in its data folder
            // starts from the shipped files.
            CopyFolder(strShipped, Path.Combine(strRoot, "data"));

            // Port 0 makes the operating system pick a free port. The listener is stopped at once,
            // and that number is handed to the server.
            TcpListener objFree = new TcpListener(IPAddress.Loopback, 0);
            objFree.Start();
            int intPort = ((IPEndPoint)objFree.LocalEndpoint).Port;
            objFree.Stop();
            RouteAssistantServer objServer = new RouteAssistantServer(intPort, Path.Combine(strRoot, "data"));
            objServer.Start();
            return objServer;
        }

        internal static void CopyFolder(string strFrom, string strTo)
        {
            // Copies files first, then subfolders, recursively. File.Copy without overwrite throws
            // if a target file exists, which a fresh root rules out.
            Directory.CreateDirectory(strTo);
            foreach (string strFile in Directory.GetFiles(strFrom))
                File.Copy(strFile, Path.Combine(strTo, Path.GetFileName(strFile)));
            foreach (string strFolder in Directory.GetDirectories(strFrom))
                CopyFolder(strFolder, Path.Combine(strTo, Path.GetFileName(strFolder)));
        }

        /// <summary>
        /// Reads one imported file into a new DataSet. The DataSet infers tables and Parent_Child
        /// relations from element nesting, and the assertions walk these with GetChildRows.
        /// </summary>
        DataSet Load(string strName)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(Path.Combine(strImport, strName));
            return ds;
        }

        [Fact]
        public void ImportWritesTheDeviceFilesAndThenHasNothingNew()
        {
            Assert.Equal("OperationCompleted", objWebService.DownloadRouteData("100", "DEV1", "1.27", objServer.Url));

            string[] arrFiles = Array.ConvertAll(Directory.GetFiles(strImport), Path.GetFileName);
            // Ordinal sorting gives an order that no culture affects, so the whole listing is
            // compared at once and no extra file is allowed.
            Array.Sort(arrFiles, StringComparer.Ordinal);
            Assert.Equal(new[] { "AdjReason.xml", "BussHours_11.xml", "Call_5001.xml", "Call_5002.xml", "Config.xml",
                "ContactCategory.xml", "DeliveryNotes_11.xml", "DeliveryNotes_12.xml", "Provisiongroup.xml",
                "Route_1.xml", "Stops_1.xml" }, arrFiles);

            // Route_<id> is the Route element without its ID
            XmlDocument xdRoute = new XmlDocument();
            xdRoute.Load(Path.Combine(strImport, "Route_1.xml"));
            Assert.Equal("Route", xdRoute.DocumentElement.Name);
            Assert.False(xdRoute.DocumentElement.HasAttribute("ID"));
            Assert.Equal("0", xdRoute.DocumentElement.GetAttribute("Status"));
            Assert.Equal("12500", xdRoute.DocumentElement.GetAttribute("Mileage"));

            // the relations and values the program's readers use
            DataSet dsStops = Load("Stops_1.xml");
            Assert.Equal(2, dsStops.Tables["Stop"].Rows.Count);
            DataRow drStop = dsStops.Tables["Stop"].Select("ID=11")[0];
            Assert.Equal("Hotel De Linde", drStop["CustName"]);
            // Walks from the stop through its ContactPersons wrapper to the ContactPerson rows,
            // along the relations inferred from nesting.
            Assert.Equal(2, drStop.GetChildRows("Stop_ContactPersons")[0].GetChildRows("ContactPersons_ContactPerson").Length);
            Assert.Equal("5001", drStop.GetChildRows("Stop_Calls")[0].GetChildRows("Calls_Call")[0]["ID"]);

            DataSet dsNotes = Load("DeliveryNotes_11.xml");
            // Delivery notes nest Delpnt, Dpts, Dpt, Conspnts, Conspnt, Delnte, Lines and Line.
            // The next assertion reads the first line of the first note under the second Dpt.
            DataRow[] arrDpts = dsNotes.Tables["Delpnt"].Rows[0].GetChildRows("Delpnt_Dpts")[0].GetChildRows("Dpts_Dpt");
            Assert.Equal(2, arrDpts.Length);
            Assert.Equal("BS01", arrDpts[1].GetChildRows("Dpt_Conspnts")[0].GetChildRows("Conspnts_Conspnt")[0]
                .GetChildRows("Conspnt_Delnte")[0].GetChildRows("Delnte_Lines")[0].GetChildRows("Lines_Line")[0]["Code"]);

            DataSet dsHours = Load("BussHours_11.xml");
            Assert.Equal("12:00", dsHours.Tables[0].Rows[0]["BreakStart"]);
            Assert.Equal(6, dsHours.Tables[1].Rows.Count);
            Assert.Equal("20261201", Load("Call_5001.xml").Tables["Call"].Rows[0]["NewDate"]);

            DataRow drConfig = Load("Config.xml").Tables[0].Rows[0];
            Assert.Equal("Plant Ridderkerk & Co", drConfig["Name"]);
            Assert.Equal("STD", drConfig["Laundry"]);
            // XML values load as text, so SyncTimer is converted before the comparison with 15.
            Assert.Equal(15, Convert.ToInt32(drConfig["SyncTimer"]));
            Assert.Equal(2, Load("AdjReason.xml").Tables["AdjReason"].Select("UnDeliver='Y'").Length);
            Assert.Equal(2, Load("Provisiongroup.xml").Tables["Grp"].Rows.Count);
            Assert.Equal(3, Load("ContactCategory.xml").Tables["ContactCategory"].Rows.Count);

            // A second download with the same plant, device and version reports NoNewInformation
            // instead of writing the files again.
            Assert.Equal("NoNewInformation", objWebService.DownloadRouteData("100", "DEV1", "1.27", objServer.Url));
        }

        [Fact]
        public void ImportForAnUnknownPlantWritesNothing()
        {
            // An unknown plant gives PlantUnknown, and the import folder stays empty, so no
            // partial files are left for that outcome.
            Assert.Equal("PlantUnknown", objWebService.DownloadRouteData("999", "DEV1", "1.27", objServer.Url));
            Assert.Empty(Directory.GetFiles(strImport));
        }
    }
}
