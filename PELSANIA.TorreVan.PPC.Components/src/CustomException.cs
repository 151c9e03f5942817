using System;
using System.IO;
using System.Text;
using System.Xml;

namespace PELSANIA.TorreVan.PPC.Components
{
	/// <summary>
	/// Error and debug log. Every constructor appends one ErrorLog entry (time, source, message,
	/// stack, user message) to ErrorLog.xml under Constants.LOG_PATH and never throws.
	/// </summary>
	public class CustomException : Exception
	{
		#region "Constructor"
		public CustomException(string strSource, string strMessage, string strStack, string strUserMessage) : base(strMessage)
		{
			WriteLog(strSource, strMessage, strStack, strUserMessage);
		}

		public CustomException(string strSource, string strMessage, string strStack) : base(strMessage)
		{
			WriteLog(strSource, strMessage, strStack, string.Empty);
		}

		/// <summary>
		/// Debug trace: a title and its detail.
		/// </summary>
		public CustomException(string strTitle, string strDetail) : base(strDetail)
		{
			WriteLog(strTitle, strDetail, string.Empty, string.Empty);
		}
		#endregion "Constructor"

		#region "Private Function"
		/// <summary>
		/// The file holds one ErrorLog element per line, appended without rereading the file.
		/// </summary>
		void WriteLog(string strSource, string strMessage, string strStack, string strUserMessage)
		{
			try
			{
				if (!Directory.Exists(Constants.LOG_PATH))
					Directory.CreateDirectory(Constants.LOG_PATH);

				using (StreamWriter swLog = new StreamWriter(Path.Combine(Constants.LOG_PATH, Constants.ERROR_LOG_TABLE_NAME + ".xml"), true, Encoding.Default))
				{
					XmlTextWriter xtwLog = new XmlTextWriter(swLog);
					xtwLog.WriteStartElement(Constants.ERROR_LOG_TABLE_NAME);
					xtwLog.WriteAttributeString("Time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
					xtwLog.WriteAttributeString("Source", strSource);
					xtwLog.WriteAttributeString(Constants.EX_ERRORCODE, strMessage);
					xtwLog.WriteAttributeString("Stack", strStack);
					xtwLog.WriteAttributeString(Constants.EX_CUSTOMMESSAGE, strUserMessage);
					xtwLog.WriteEndElement();
					xtwLog.Flush();
					swLog.WriteLine();
				}
			}
			catch
			{
				// Logging must never break the caller.
			}
		}
		#endregion "Private Function"
	}
}
