using System;
using System.Net;

namespace PELSANIA.TorreVan.PPC.Components
{
	/// <summary>
	/// Network state of the device.
	/// </summary>
	public class AppState
	{
		/// <summary>
		/// Sends an HTTP request to strURL. True when the server answers, whatever its status code;
		/// strResult gets the status or the error text.
		/// </summary>
		public static bool GotInternet(string strURL, ref string strResult)
		{
			HttpWebResponse objResponse = null;
			try
			{
				HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(strURL);
				objRequest.Timeout = 10000;
				objResponse = (HttpWebResponse)objRequest.GetResponse();
				strResult = objResponse.StatusCode.ToString();
				return true;
			}
			catch (WebException wex)
			{
				objResponse = wex.Response as HttpWebResponse;
				strResult = wex.Message;
				return objResponse != null;
			}
			catch (Exception ex)
			{
				strResult = ex.Message;
				return false;
			}
			finally
			{
				if (objResponse != null)
					objResponse.Close();
			}
		}
	}
}
