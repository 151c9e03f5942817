// Stand-in for the route web service ("PELSANIARouteAssistant", SOAP) that the van program downloads
// its routes from and uploads its transactions to. The real server can't be had; this one serves a
// data folder on 127.0.0.1.
// Usage: mono RouteServer.exe [port (8080)] [data folder (the data folder beside RouteServer.csproj)]
using System;
using System.IO;
using System.Threading;

namespace Stubs.RouteServer
{
	class Program
	{
		static void Main(string[] args)
		{
			int intPort = 8080;
			// bin/Debug/RouteServer.exe -> the shipped data two folders up
			string strDataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine("..", Path.Combine("..", "data")));
			if (args.Length > 0)
				intPort = Convert.ToInt32(args[0]);
			if (args.Length > 1)
				strDataFolder = args[1];

			RouteAssistantServer objServer = new RouteAssistantServer(intPort, strDataFolder);
			objServer.Start();
			Console.WriteLine("Route web service stand-in on " + objServer.Url);
			Console.WriteLine("Data folder " + objServer.DataFolder);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
