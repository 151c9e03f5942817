/*
 * Builds fixed-width text reports from plain-text templates and route, stop and delivery XML,
 * splits them into printer pages with a header and footer, and sends each page to a printer. Each
 * public report method reads a template file and fills its [[tag]] fields through DynamicTemplate.
 * It fills the repeated [tag] detail block between {DETAIL_START} and {DETAIL_END} through a
 * detail filler, then hands the text to GenerateReport or GenerateDeliveryReport, which paginate
 * it and push every page through SendToComPort_Init. Delivery lines are first flattened into the
 * shared dtDelivery table by FillDeliveryData or FillDeliveryReportData. The stop view dvwStops
 * and config set dsConfig are instance state loaded by DynamicTemplate and read again by the
 * detail fillers, so DynamicTemplate has to run before a detail block that maps to "Stop" or
 * "Config". The finished text is also written to a file when debug mode is on.
 */
using System;
using System.Data;
using System.Collections;

using PELSANIA.TorreVan.PPC.Components;
using Microsoft.Win32;
using System.Globalization;

using System.IO.Ports ;


namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// Summary description for PELSANIAReports.
	/// </summary>
	public class PELSANIAReports
	{
		/// <summary>
		/// When this is set from outside, LoadStopData uses it instead of reading
		/// Stops_&lt;route&gt;.xml, and FillDeliveryReportData reads stops only from it, producing
		/// no rows while it is null.
		/// </summary>
		public static DataSet objDSStop = null;
		public static string strRouteNumber;
		#region " Declarations "

		DataSet dsStops = new DataSet();
		DataSet dsConfig = new DataSet();
		private XMLParser objXMLReports =  new XMLParser();
		/// <summary>
		/// Stops narrowed to the current customer's ID by LoadStopData; every "Stop" mapping reads
		/// its first row, so it must hold at least one row before such a tag is filled.
		/// </summary>
		DataView dvwStops;
		/// <summary>
		/// Flat table of delivery lines, rebuilt on each FillDeliveryData or FillDeliveryReportData
		/// call and shared by the report methods and GROUPBY, which copies its schema.
		/// </summary>
		private DataTable dtDelivery;

		/// <summary>
		/// For Alignment of text string
		/// </summary>
		private enum StringAlign
		{
			Left,
			Right
		}

		/// <summary>
		/// The en-US culture makes mileage text parse and print with a point as decimal separator,
		/// whatever the device's regional settings are.
		/// </summary>
		System.Globalization.CultureInfo ci = new CultureInfo("en-US");

		/// <summary>
		/// Header fields are written as [[NAME]] and detail fields as [NAME]; in DynamicTemplate
		/// and the detail fillers the length of the whole tag, brackets included, sets the printed
		/// width of its value.
		/// </summary>
		private static string TEMPLATE_SEPERATOR_START = "[[";
		private static string TEMPLATE_SEPERATOR_END = "]]";
		private static string DETAIL_SEPERATOR_START = "[";
		private static string DETAIL_SEPERATOR_END = "]";


		#endregion ' End Declaration '


		#region " Methods "
		public PELSANIAReports()
		{
		}


/// <summary>
/// Function for get stop data
/// </summary>
/// <param name="StopId"></param>
		void LoadStopData(string StopId)
		{			
			// The route's stop file is read only when no stop data set was supplied; the id is
			// then pasted unquoted into the row filter, so it has to be numeric text comparable to
			// the ID column.
			if(objDSStop == null)
			{
				dsStops = objXMLReports.LoadXML(UIUtil.FileName("ABSXML_EU\\Stops_")+ Config.gvarROUTE_ID + ".xml");	
			}
			else
			{
				dsStops = objDSStop;
			}
			// Uses the first table of the set, whatever its name.
			dvwStops = dsStops.Tables[0].DefaultView;
			dvwStops.RowFilter = "ID=" + StopId;
		
		}

		/// <summary>
		/// For Get Config Data
		/// </summary>
		void LoadConfigData()
		{
			// Reloaded on every DynamicTemplate call; "Config" mappings read the first row of its
			// first table.
			dsConfig = objXMLReports.LoadXML(UIUtil.FileName("ABSXML_EU\\Config.xml"));			
		}

/// <summary>
/// For read text file from given file
/// </summary>
/// <param name="FileName">text file path</param>
/// <returns></returns>
		private string  ReadTextFile(string FileName)
		{
			// Stays empty when the file does not exist, so a missing template gives an empty body
			// rather than an exception.
			string  text = string.Empty ;
			
			try
			{
				if(System.IO.File.Exists(FileName))
				{
					// Reads with the system default encoding, the same encoding WriteTextFile
					// uses.
					System.IO.StreamReader ftext = new System.IO.StreamReader(FileName , System.Text.Encoding.Default );				
					text = ftext .ReadToEnd ();
					ftext .Close ();
				}
							
				return text;
			}
			catch
			{				
				// Read errors are swallowed; the caller gets whatever text was read, normally an
				// empty string.
				return text;
			}
			
		}

		private void WriteTextFile(string Text , string FileName)
		{
			// Output files are written only in debug mode; otherwise nothing is written and the
			// report still prints.
			if(Config.blnIsDebug)
			{
				// Creates ABSXML_EU and its Output folder when missing; the file itself is written
				// to FileName as given.
				if (!System.IO.Directory.Exists(UIUtil.FileName("ABSXML_EU")))
				{
					System.IO.Directory.CreateDirectory (UIUtil.FileName("ABSXML_EU"));
					System.IO.Directory.CreateDirectory(UIUtil.FileName("ABSXML_EU\\Output"));	
				}
				else
				{
					if(!System.IO.Directory.Exists(UIUtil.FileName("ABSXML_EU\\Output")))
						System.IO.Directory.CreateDirectory(UIUtil.FileName("ABSXML_EU\\Output"));
				}
				// Passing false overwrites any earlier copy instead of appending.
				System.IO.StreamWriter fout = new System.IO.StreamWriter( FileName , false , System.Text.Encoding.Default );			
				fout.Write(Text);			
				fout.Close();
			}
			
		}

/// <summary>
/// for get Report template from collection
/// </summary>
/// <param name="bodyContent">textfile</param>
/// <param name="htFields">collection</param>
/// <returns></returns>
		private string  GetTemplate(string bodyContent , Hashtable htFields)
		{
			// A blank or whitespace-only template is returned unchanged.
			if (bodyContent .Trim().Length >0)
			{
				int i = 0;
				// Keys are copied to a list so they can be read by position; their order does not
				// matter because each key replaces only its own tag.
				System.Collections.ICollection ic1 = htFields.Keys;
				System.Collections.ArrayList al = new System.Collections.ArrayList(ic1);


				for (i = 0 ; i < al.Count ; i++)
				{
					string entry = al[i].ToString ();
					// Gerneral Tag Detail
					string objValue = htFields[entry].ToString();
					string objTag = TEMPLATE_SEPERATOR_START+Convert.ToString(al[i])+TEMPLATE_SEPERATOR_END;
					
					// Replace changes every occurrence and inserts the value at its own length
					// with no width fitting; with key PAGE# mapped to "PAGE#", each [[PAGE#]]
					// becomes PAGE#, which the paginator later swaps for the page number.
					bodyContent = bodyContent.Replace(objTag,objValue);
				}
			}

			return bodyContent;

		
		}
		/// <summary>
		/// for print report with spaces
		/// </summary>
		/// <param name="strTxt">string to be print</param>
		/// <param name="length">length of print</param>
		/// <param name="sa">alignnment</param>
		/// <returns></returns>
		private string StringPad(string strTxt , int length , StringAlign sa)
		{
			// PadRight and PadLeft never shorten, so text longer than length comes back whole;
			// e.g. "12" right-aligned to 5 gives "   12".
			string strReturn = string.Empty;

			if ( sa == StringAlign.Left)
			{
				strReturn = strTxt.PadRight(length , ' ');
			}
			else
			{
				strReturn = strTxt.PadLeft(length , ' ');
			}

			return strReturn ;
		}

		#endregion

		#region " Report Methods "
		/// <summary>
		/// For Unable To Deliver Report
		/// </summary>
		public string UnableToDeliver_Report(string strFileName , string strOutputFileName)
		{
			// The template gets its header fields, is paginated and printed inside GenerateReport,
			// and its debug copy is named with the customer id.
			try
			{
				string strReportText = ReadTextFile(strFileName);
				string strReport  = DynamicTemplate(strReportText);
				strReport = GenerateReport(strReport);
				// Example: an output name "Out.txt" with customer 42 becomes "Out_42.txt"; Replace
				// acts on every ".txt" in the path.
				WriteTextFile(strReport ,  strOutputFileName.Replace(".txt","_" + Config.gvarCustID + ".txt"));
				return strReport;
			}
			catch (Exception ex)
			{
				// Errors are not rethrown: a CustomException is built with the method name,
				// message and stack trace, and the caller gets an empty string.
				CustomException objExc = new CustomException("PPCApp.PELSANIAReport.UnableToDeliver_Report",ex.Message ,ex.StackTrace , String.Empty);
				return String.Empty;
			}
		}

		

		/// <summary>
		/// For Route Put UP List
		/// </summary>
		public string RoutePutUpList_Report (string strFileName , string strOutputFileName)
		{
			string rslt=string.Empty;
			XMLParser objXMLParser = new XMLParser();
			try
			{
				//File Existance Check.
				string strRouteFileName = UIUtil.FileName("ABSXML_EU\\Route_"+ Config.gvarROUTE_ID + ".xml");
				// Without the route file the report is skipped before any template or data is
				// read.
				if (!System.IO.File.Exists( strRouteFileName ))
				{
					return String.Empty;
				}

				string strTube=string.Empty;
				string strGrpName=string.Empty;

				Hashtable htFields = new Hashtable();
				// Keeps [[PAGE#]] as the literal PAGE# so GenerateReport can number each page.
				htFields.Add("PAGE#" ,"PAGE#");

				// An empty stop id leaves the stop filter empty, so lines from every stop of the
				// route are loaded.
				FillDeliveryData(Config.gvarROUTE_ID , string.Empty);
				// A copy is taken because a table has a single DefaultView; two views of one table
				// could not carry the two different row filters used below.
				DataTable dtbl = dtDelivery.Copy();

				DataView obDataView =dtDelivery.DefaultView;
				DataView dvwFiltered  = dtbl.DefaultView;

				//First Page for Tube report.
				obDataView .RowFilter = "Tube <> '' AND Nr >= 0 AND ID >= 0";
				obDataView .Sort = "Number,Nr,Code,Desc,Size,Fin,Tube";
				
					
				string strReportText = ReadTextFile(strFileName);
				strReportText = DynamicTemplate(strReportText);

				// "{DETAIL_START}" is 14 characters and "{DETAIL_END}" 12, so sectionToRemove
				// spans both markers and detailsText is what lies between; markers at 100 and 150
				// give a removed span of 62 characters from 100 and a body of 36 characters from
				// 114. A missing marker makes Substring throw and the report return empty.
				int  startPos = strReportText.IndexOf ("{DETAIL_START}");
				int  endPos = strReportText.IndexOf ("{DETAIL_END}");
				string sectionToRemove = strReportText.Substring(startPos , (endPos - startPos)+ 12);
				string detailsText = strReportText.Substring(startPos + 14 , (endPos - startPos)-14 );

				// The detail body is repeated once per row of the view.
				detailsText= DynamicDetailsTemplate ("RoutePutUpList",detailsText,obDataView);

				strReportText = strReportText.Replace(sectionToRemove , detailsText);
			
				//Second Page for items without tube.
				dvwFiltered  .RowFilter = "Tube = '' AND Nr >= 0 AND ID >= 0";

				DataView obDataViewDetail =null ;

				if(dvwFiltered .Count >0  )
				{
					// Lines with equal Code, Desc, Size and Fin are merged into one with their
					// Delqty summed.
					obDataViewDetail = GROUPBY(dvwFiltered);
					obDataViewDetail .Sort = "Code,Desc,Size,Fin";
				}

				if (obDataView.Count >0  || obDataViewDetail != null)
				{
					// "{DETAIL1_START}" is 15 characters and "{DETAIL1_END}" 13, the same
					// arithmetic as the first section.
					startPos = strReportText.IndexOf ("{DETAIL1_START}");
					endPos = strReportText.IndexOf ("{DETAIL1_END}");
					sectionToRemove = strReportText.Substring(startPos , (endPos - startPos)+ 13);
					detailsText = strReportText.Substring(startPos + 15 , (endPos - startPos)-15 );

					// With no untubed lines this view is null; DynamicDetailsTemplate then fails
					// inside its own try and returns an empty string, so the second section is
					// removed rather than filled.
					detailsText= DynamicDetailsTemplate ("RoutePutUpList",detailsText,obDataViewDetail);

					strReportText = strReportText.Replace(sectionToRemove , detailsText);

					//Write to App
                    strReportText = GetTemplate(strReportText , htFields);

					// The GetTemplate call just before this turned the [[PAGE#]] that
					// DynamicTemplate left in place into PAGE# for page numbering.
					rslt = GenerateReport(strReportText);
					// The debug copy is named with the route id.
					WriteTextFile(rslt ,  strOutputFileName.Replace(".txt","_" + Config.gvarROUTE_ID + ".txt"));

				}

				


				// Empty when neither section had rows, in which case nothing was printed.
				return rslt;
			}
			catch (Exception ex)
			{
				CustomException objExc = new CustomException("PPCApp.PELSANIAReport.RoutePutUpList_Report",ex.Message ,ex.StackTrace , String.Empty);
				return String.Empty;
			}
		}
		/// <summary>
		/// generate route report
		/// </summary>
		/// <param name="strFileName">File name For Report</param>
		/// <param name="strOutputFileName"></param>
		/// <returns></returns>
		public string RouteList_Report (string strFileName , string strOutputFileName)
		{
			XMLParser objXMLParser = new XMLParser();
			string rslt=string.Empty;
			try
			{
				//File Existance Check.
				string strStopFileName = UIUtil.FileName("ABSXML_EU\\Stops_"+ Config.gvarROUTE_ID + ".xml");
				// Without the route's stop file nothing is printed and an empty string is
				// returned.
				if (System.IO.File.Exists( strStopFileName ))
				{
					DataTable  dtStops = objXMLParser.LoadXML(strStopFileName , "Stop");
					// The stops are copied into a typed table so ID and Number are integers;
					// sorting by Number then runs numerically, e.g. 2 before 10, where a text sort
					// would put 10 first.
					DataView dvwStops = CreateDataTableStops(dtStops);

					dvwStops.Sort = "Number";
					

					Hashtable htFields = new Hashtable();

					// DynamicTemplate is not run here, so [[...]] tags stay as written, and "Stop"
					// or "Config" detail mappings read whatever an earlier report left in dvwStops
					// and dsConfig.
					string strReportText = ReadTextFile(strFileName);
					// Same marker arithmetic as in the put-up list.
					int  startPos = strReportText.IndexOf ("{DETAIL_START}");
					int  endPos = strReportText.IndexOf ("{DETAIL_END}");
					string sectionToRemove = strReportText.Substring(startPos , (endPos - startPos)+ 12);
					string detailsText = strReportText.Substring(startPos + 14 , (endPos - startPos)-14 );

					// This filler lets one tag join several columns.
					detailsText= DynamicDetailsTemplateForRouteList ("RouteList",detailsText,dvwStops);

					strReportText = strReportText.Replace(sectionToRemove , detailsText);

					rslt = strReportText;

					rslt = GenerateReport(rslt);
					WriteTextFile(rslt ,  strOutputFileName.Replace(".txt","_" + Config.gvarROUTE_ID + ".txt"));
				}

				return rslt;
			}
			catch (Exception ex)
			{
				CustomException objExc = new CustomException("PPCApp.PELSANIAReport.RoutePutUpList_Report",ex.Message ,ex.StackTrace , String.Empty);
				return String.Empty;
			}
		}

		#endregion " End Report methods "

		#region " DataBase methods "
		/// <summary>
		/// For Group items
		/// </summary>
		/// <param name="dView"></param>
		/// <returns></returns>
		private DataView GROUPBY(DataView dView)
		{

			bool bItemFound = false;

			// The result takes dtDelivery's schema, so the view passed in must come from a table
			// with those columns.
			DataTable dtResult = dtDelivery.Clone();
			
			// Seeds the result with the first row so the loop below can start at the second.
			if(dView.Count >0 && dtResult.Rows.Count <= 0)
			{
				DataRow row = dView[0].Row;
				dtResult.ImportRow(row);

			}

			for(int i = 1;i <dView.Count ; i++)
			{
				DataRow row = dView[i].Row;
				bItemFound =  false;
				for(int j = 0; j < dtResult.Rows.Count; j++)
				{
					// Items are matched on the text of the four columns, so "M" and "m" count as
					// different items.
					if(dtResult.Rows[j]["Code"].ToString () == row["Code"].ToString () &&
						dtResult.Rows[j]["Desc"].ToString () == row["Desc"].ToString () &&
						dtResult.Rows[j]["Size"].ToString () == row["Size"].ToString ()  &&
						dtResult.Rows[j]["Fin"].ToString () == row["Fin"].ToString () 
						)
					{
						bItemFound = true;
						dtResult.Rows[j]["Delqty"] = Convert.ToDouble(dtResult.Rows[j]["Delqty"]) + Convert.ToDouble(row["Delqty"]);

						break;
					}

				}
				if(!bItemFound)
				{
					// The first row seen for a combination keeps all its other columns.
					dtResult.ImportRow(row);
				}
			}

			// Rows come out in order of first sighting; callers sort afterwards.
			return dtResult.DefaultView;

		}

		/// <summary>
		/// For get Data From XML file
		/// </summary>
		/// <param name="RouteID"></param>
		/// <param name="StopId"></param>
		private void FillDeliveryData(String RouteID , String StopId)
		{

			// Flattens delivery notes into dtDelivery, one row per line item, walking the nested
			// relations of each stop's DeliveryNotes_<stopid>.xml from delivery point through
			// department, consumption point and delivery note down to its lines.
			DataRow dr = null;
			DataSet dsTemp;
			string strFilterTxt = string.Empty;

			// A non-empty id narrows the stops to one; an empty id takes every stop of the route,
			// and Select orders them by ID.
			if(!StopId.Equals(string.Empty))
			{
				strFilterTxt = "ID=" + StopId ;
			}
			
			int genid = 0 ;
			// Clearing the field makes CreateDataTable build a fresh table on every call, so rows
			// never pile up across reports.
			dtDelivery =null ;

			int stopid = 0 ;
			int stopnr = 0 ;

			XMLParser objParser = new XMLParser();
			try
			{
				if(dtDelivery ==  null)
				{
					CreateDataTable();
				}

				string fileName = UIUtil.FileName("ABSXML_EU\\Stops_")+RouteID + ".xml" ;
				DataSet dataSetStops ;
					dataSetStops = objParser.LoadXML(fileName);	
				// A missing or unreadable stop file leaves the new table empty.
				if(dataSetStops == null)
				{
					return;
				}
				foreach(DataRow stops_rows in dataSetStops.Tables["Stop"].Select(strFilterTxt , "ID"))
				{
					
					stopid = Convert.ToInt32(stops_rows["ID"]);
					stopnr = Convert.ToInt32(stops_rows["Number"]);
				
				string deliveryNotesFile = UIUtil.FileName("ABSXML_EU\\DeliveryNotes_")+stopid + ".xml";
				
				dsTemp = objParser.LoadXML(deliveryNotesFile);	
				// Stops without a readable delivery note file are skipped.
				if(dsTemp != null)
				{

				foreach(DataRow dlprows in dsTemp.Tables[0].Rows)
				{
					foreach(DataRow dptsrows in dlprows.GetChildRows("Delpnt_Dpts"))
					{
						foreach(DataRow dptrows in dptsrows.GetChildRows("Dpts_Dpt"))
						{
							foreach(DataRow consrows in dptrows.GetChildRows("Dpt_Conspnts"))
							{
								foreach(DataRow conspntrows in consrows.GetChildRows("Conspnts_Conspnt"))
								{
									foreach(DataRow delntrows in conspntrows.GetChildRows("Conspnt_Delnte"))
									{
										foreach(DataRow linerows in delntrows.GetChildRows("Delnte_Lines"))
										{
											foreach(DataRow itemrows in linerows.GetChildRows("Lines_Line"))
											{
												// Only lines with a numeric ID are kept; the ID
												// column is typed long.
												if(FormValidator.isAnyNumeric(itemrows["ID"].ToString().Trim()))
												{
												
													dr = dtDelivery.NewRow();
													
													// Index positions must match the column order set in
													// CreateDataTable.
													dr[0] = dlprows["Desc"].ToString();
													dr[1] = dptrows["Code"].ToString();
													dr[2] = dptrows["Desc"].ToString();
													dr[3] = conspntrows["Code"].ToString();
													dr[4] = conspntrows["Desc"].ToString();
													dr[5] = conspntrows["POV"].ToString();
													dr[6] = conspntrows["Instr"].ToString();
													dr[7] = delntrows["Nr"].ToString();
													dr[8] = itemrows["ID"].ToString();
													dr[9] = itemrows["Code"].ToString();
													dr[10] = itemrows["Desc"].ToString();
													dr[11] = itemrows["Size"].ToString();
													dr[12] = itemrows["Fin"].ToString();
													dr[13] = itemrows["Delqty"].ToString();
													dr[14] = itemrows["Pickqty"].ToString();
													dr[15] = itemrows["Tube"].ToString();
													dr[16] = itemrows["Freq"].ToString();
													dr[17] = itemrows["ProvGrp"].ToString();
													// DeptId joins the department and consumption point
													// codes, e.g. "12" and "3" give "12-3".
													dr[18] = dptrows["Code"].ToString() +"-" + conspntrows["Code"].ToString();


													// Condition added for no description for consumption point
													if(conspntrows["Desc"].ToString() == "-")
													{
														// A consumption point described as "-" adds nothing,
														// so Name is the department description alone;
														// otherwise both descriptions are joined with a
														// space.
														dr[19] = dptrows["Desc"].ToString();
													}
													else
													{
														dr[19] = dptrows["Desc"].ToString() +" " + conspntrows["Desc"].ToString();
													}
													// A running number from 0 across all stops of this
													// call.
													dr[20] = genid++;
													dr[21] = itemrows["Desc"].ToString() + " " + itemrows["Size"].ToString();
													// Delivered and PickedUp always start as "0".
													dr[22] = "0";
													dr[23] = "0";
													dr[24] = stopid ;
													dr[25] = stopnr ;


												
													dtDelivery.Rows.Add(dr);
												}
												
											}
										}

									}
								}
							}
						}
					}
				}
				}
			}
			}
				
			catch(Exception ex)
			{

				// On failure the rows added before the error stay in dtDelivery; the message text
				// comes from the vldErr resource.
				string strNoData = Config.gvardrResource["vldErr"].ToString ();
				CustomException objException = new CustomException("PPCApp.PELSANIAReports.FillDelilveryData",ex.Message ,ex.StackTrace , strNoData);
			}

		}

/// <summary>
/// For Delivery Note Report
/// </summary>
/// <param name="RouteID"></param>
/// <param name="StopId"></param>
		private void FillDeliveryReportData(String RouteID , String StopId)
		{

			DataRow dr = null;
			DataSet dsTemp;
			string strFilterTxt = string.Empty;

			if(!StopId.Equals(string.Empty))
			{
				// DeliveryNote_Report passes the customer id here, so only that stop's notes are
				// flattened.
				strFilterTxt = "ID=" + StopId ;
			}
			
			int genid = 0 ;
			dtDelivery =null ;

			int stopid = 0 ;
			int stopnr = 0 ;

			XMLParser objParser = new XMLParser();
			try
			{
				if(dtDelivery ==  null)
				{
					CreateDataTable();
				}

				string fileName = UIUtil.FileName("ABSXML_EU\\Stops_")+RouteID + ".xml" ;
				DataSet dataSetStops ;
				// Unlike FillDeliveryData, the stops come only from the static objDSStop; when it
				// is null the method returns with an empty table.
				dataSetStops = objDSStop;
				if(dataSetStops == null)
				{
					return;
				}
				foreach(DataRow stops_rows in dataSetStops.Tables["Stop"].Select(strFilterTxt , "ID"))
				{
					
					stopid = Convert.ToInt32(stops_rows["ID"]);
					stopnr = Convert.ToInt32(stops_rows["Number"]);
				
					string deliveryNotesFile = UIUtil.FileName("ABSXML_EU\\DeliveryNotes_")+stopid + ".xml";
				
					dsTemp = objParser.LoadXML(deliveryNotesFile);	
					if(dsTemp != null)
					{

						foreach(DataRow dlprows in dsTemp.Tables[0].Rows)
						{
							foreach(DataRow dptsrows in dlprows.GetChildRows("Delpnt_Dpts"))
							{
								foreach(DataRow dptrows in dptsrows.GetChildRows("Dpts_Dpt"))
								{
									foreach(DataRow consrows in dptrows.GetChildRows("Dpt_Conspnts"))
									{
										foreach(DataRow conspntrows in consrows.GetChildRows("Conspnts_Conspnt"))
										{
											foreach(DataRow delntrows in conspntrows.GetChildRows("Conspnt_Delnte"))
											{
												foreach(DataRow linerows in delntrows.GetChildRows("Delnte_Lines"))
												{
													foreach(DataRow itemrows in linerows.GetChildRows("Lines_Line"))
													{
														if(FormValidator.isAnyNumeric(itemrows["ID"].ToString().Trim()))
														{
												
															dr = dtDelivery.NewRow();
													
															dr[0] = dlprows["Desc"].ToString();
															dr[1] = dptrows["Code"].ToString();
															dr[2] = dptrows["Desc"].ToString();
															dr[3] = conspntrows["Code"].ToString();
															dr[4] = conspntrows["Desc"].ToString();
															dr[5] = conspntrows["POV"].ToString();
															dr[6] = conspntrows["Instr"].ToString();
															dr[7] = delntrows["Nr"].ToString();
															dr[8] = itemrows["ID"].ToString();
															dr[9] = itemrows["Code"].ToString();
															dr[10] = itemrows["Desc"].ToString();
															dr[11] = itemrows["Size"].ToString();
															dr[12] = itemrows["Fin"].ToString();
															dr[13] = itemrows["Delqty"].ToString();
															dr[14] = itemrows["Pickqty"].ToString();
															dr[15] = itemrows["Tube"].ToString();
															dr[16] = itemrows["Freq"].ToString();
															dr[17] = itemrows["ProvGrp"].ToString();
															dr[18] = dptrows["Code"].ToString() +"-" + conspntrows["Code"].ToString();


															// Condition added for no description for consumption point
															if(conspntrows["Desc"].ToString() == "-")
															{
																dr[19] = dptrows["Desc"].ToString();
															}
															else
															{
																dr[19] = dptrows["Desc"].ToString() +" " + conspntrows["Desc"].ToString();
															}
															dr[20] = genid++;
															dr[21] = itemrows["Desc"].ToString() + " " + itemrows["Size"].ToString();
															dr[22] = "0";
															dr[23] = "0";
															dr[24] = stopid ;
															dr[25] = stopnr ;


												
															dtDelivery.Rows.Add(dr);
														}
												
													}
												}

											}
										}
									}
								}
							}
						}
					}
				}
			}
				
			catch(Exception ex)
			{

				string strNoData = Config.gvardrResource["vldErr"].ToString ();
				CustomException objException = new CustomException("PPCApp.PELSANIAReports.FillDelilveryData",ex.Message ,ex.StackTrace , strNoData);
			}

		}
		/// <summary>
		/// For Creating datatable
		/// </summary>
		private void CreateDataTable()
		{
			// Twenty-six columns whose order is the index order both fill methods write to; Nr and
			// ID are long so that "Nr >= 0" filters and sorts on Nr compare numbers.
			DataTable odt = new DataTable();
	
			odt.Columns.Add("DelPntDesc",typeof(string));
			odt.Columns.Add("DptCode",typeof(string));
			odt.Columns.Add("DptDesc",typeof(string));
			odt.Columns.Add("ConsCode",typeof(string));
			odt.Columns.Add("ConsDesc",typeof(string));
			odt.Columns.Add("POV",typeof(string));
			odt.Columns.Add("Instr",typeof(string));
			odt.Columns.Add("Nr",typeof(long));
			odt.Columns.Add("ID",typeof(long));
			odt.Columns.Add("Code",typeof(string));
			odt.Columns.Add("Desc",typeof(string));
			odt.Columns.Add("Size",typeof(string));
			odt.Columns.Add("Fin",typeof(string));
			odt.Columns.Add("Delqty",typeof(string));
			odt.Columns.Add("Pickqty",typeof(string));
			odt.Columns.Add("Tube",typeof(string));
			odt.Columns.Add("Freq",typeof(string));
			odt.Columns.Add("ProvGrp" , typeof(string));
			odt.Columns.Add("DeptId" , typeof(string));
			odt.Columns.Add("Name" , typeof(string));
			odt.Columns.Add("SrNo" , typeof(int));
			odt.Columns.Add("Product" , typeof(string));
			odt.Columns.Add("Delivered" , typeof(string));
			odt.Columns.Add("PickedUp" , typeof(string));
			odt.Columns.Add("StopID",typeof(int));
			odt.Columns.Add("Number",typeof(int));
			
			dtDelivery = odt;

		}

		/// <summary>
		/// Copies the stop fields into a new table with ID and Number typed as int; a source table
		/// lacking one of these columns throws.
		/// </summary>
		private DataView  CreateDataTableStops(DataTable dtStops)
		{
			DataView obDataView;

			DataTable odt = new DataTable();

			odt.Columns.Add("ID",typeof(int));
			odt.Columns.Add("Number",typeof(int));
			odt.Columns.Add("CustName",typeof(string));			
			odt.Columns.Add("Addr1",typeof(string));
			odt.Columns.Add("Addr2",typeof(string));
			odt.Columns.Add("City",typeof(string));
			odt.Columns.Add("Zip",typeof(string));
			odt.Columns.Add("CPName",typeof(string));			
			odt.Columns.Add("CPPhone",typeof(string));
			odt.Columns.Add("CPMobile",typeof(string));
			odt.Columns.Add("DrivingInstr",typeof(string));
			odt.Columns.Add("Status",typeof(string));
			odt.Columns.Add("CustID",typeof(string));
			odt.Columns.Add("Emergency",typeof(string));		


			odt.Columns.Add("CustNr",typeof(string));

			DataRow dr;
			
			for(int i = 0 ; i < dtStops.Rows.Count;i++)
			{
				dr = odt.NewRow();

				dr[0] = Convert.ToInt32(dtStops.Rows[i]["ID"]);
				dr[1] = Convert.ToInt32(dtStops.Rows[i]["Number"]);
				// Convert.ToString turns empty database values into empty strings.
				dr[2] = Convert.ToString(dtStops.Rows[i]["CustName"]);
				dr[3] = Convert.ToString(dtStops.Rows[i]["Addr1"]);
				dr[4] = Convert.ToString(dtStops.Rows[i]["Addr2"]);
				dr[5] = Convert.ToString(dtStops.Rows[i]["City"]);
				dr[6] = Convert.ToString(dtStops.Rows[i]["Zip"]);
				dr[7] = Convert.ToString(dtStops.Rows[i]["CPName"]);
				dr[8] = Convert.ToString(dtStops.Rows[i]["CPPhone"]);
				dr[9] = Convert.ToString(dtStops.Rows[i]["CPMobile"]);
				dr[10] = Convert.ToString(dtStops.Rows[i]["DrivingInstr"]);
				dr[11] = Convert.ToString(dtStops.Rows[i]["Status"]);
				dr[12] = Convert.ToString(dtStops.Rows[i]["CustID"]);
				dr[13] = Convert.ToString(dtStops.Rows[i]["Emergency"]);
				dr[14] = Convert.ToString(dtStops.Rows[i]["CustNr"]);
				
				odt.Rows.Add(dr);
			}

			obDataView = odt.DefaultView;
			return obDataView ;

		}
		#endregion

		#region " Ammendment Report Methods "
		

			/// <summary>
			/// For Provisional reports
			/// </summary>
			public string Provisional_Report(string strFileName , string strOutputFileName)
			{
				string rslt=string.Empty;
				string strStartmiileage =  string.Empty;
				string strEndmiileage =  string.Empty;
				double dblStartmiileage =0 ;
				double dblEndmiileage =0;
				double dblDistance = 0;// Mileage Difference;
				string strGrpName = string.Empty;

				PELSANIA.TorreVan.PPC.Components.XMLParser objXMLParser = new PELSANIA.TorreVan.PPC.Components.XMLParser();
				try
				{
					//File Existance Check.
					string strRouteFileName = UIUtil.FileName("ABSXML_EU\\Route_"+ Config.gvarROUTE_ID + ".xml");
					// Without the route file the report is skipped and returns empty.
					if (!System.IO.File.Exists( strRouteFileName ))
					{
						return String.Empty;
					}

					string strProvisionFileName = UIUtil.FileName("ABSXML_EU\\Provision_") + Config.gvarROUTE_ID + ".xml";
					// The report prints only when Provision_<route>.xml exists; otherwise an empty
					// string is returned.
					if (System.IO.File.Exists( strProvisionFileName ))
					{
						//Read Start/End Mileage
						
						strStartmiileage = objXMLParser.ReadXML( strProvisionFileName , "Route","StartMileage");
						strEndmiileage   = objXMLParser.ReadXML( strProvisionFileName , "Route","EndMileage");

						if( !strStartmiileage.Equals(String.Empty))	
						{
							// Example: start "1234.56" and end "1300.04" become 1234.6 and 1300.0,
							// giving a distance of 65.4; an empty reading stays 0.
							dblStartmiileage =  Math.Round(Convert.ToDouble(strStartmiileage ,ci) ,1 );
						}
						if( !strEndmiileage.Equals(String.Empty))
						{
							dblEndmiileage = Math.Round  (Convert.ToDouble(strEndmiileage , ci),1);
						}
						dblDistance = Math.Round (dblEndmiileage - dblStartmiileage , 1);


						Hashtable htFields = new Hashtable();
						// Each figure is right-aligned in 10 characters, e.g. "    1234.6".
						htFields.Add("START_MILEAGE" ,StringPad(dblStartmiileage .ToString(ci),10, StringAlign.Right));
						htFields.Add("END_MILEAGE" ,StringPad(dblEndmiileage .ToString(ci),10, StringAlign.Right));
						htFields.Add("TOTAL_DISTANCE" ,StringPad(dblDistance .ToString(ci),10, StringAlign.Right));
						htFields.Add("PAGE#" ,"PAGE#");
						
						//Read Template File
						string strReportText = ReadTextFile(strFileName);
						// These four fields are filled by GetTemplate before DynamicTemplate sees
						// the text, so the mapping file needs no entries for them.
						strReportText = GetTemplate(strReportText , htFields);
						strReportText = DynamicTemplate(strReportText);

						//Get Prov groups.
						DataTable  dtProvGrps = objXMLParser.LoadXML(strProvisionFileName , "PGGrp");

						if (dtProvGrps  !=null )
						{
							DataView obDataView = dtProvGrps.DefaultView;
							obDataView.Sort = "pgID";

							// A single provision group whose first two columns are empty means
							// there are no groups, and nothing is printed.
							if(obDataView.Count == 1 && obDataView[0][0].ToString() .Equals(string.Empty) && obDataView[0][1].ToString() .Equals(string.Empty))
							{
								return string.Empty;
							}
							int  startPos = strReportText.IndexOf ("{DETAIL_START}");
							int  endPos = strReportText.IndexOf ("{DETAIL_END}");
							string sectionToRemove = strReportText.Substring(startPos , (endPos - startPos)+ 12);
							string detailsText = strReportText.Substring(startPos + 14 , (endPos - startPos)-14 );

							// Under "ProvisionList" the QTY value is wrapped in ((...)) so the
							// paginator can total it per page.
							detailsText= DynamicDetailsTemplate ("ProvisionList",detailsText,obDataView);

							strReportText = strReportText.Replace(sectionToRemove , detailsText);
						}
						rslt = strReportText;
						// With no end mileage, the first two <<...>> blocks are each replaced by
						// 26 spaces; otherwise only the markers go and their text stays, so
						// "<<End: 1300.0>>" prints as "End: 1300.0". Fewer than two blocks makes
						// Substring throw and the report return empty.
						if(dblEndmiileage <= 0)
						{
							int startPos = rslt.IndexOf ("<<");
							int endPos = rslt.IndexOf (">>");

							rslt = rslt.Substring (0 , startPos) + StringPad("" , 26, StringAlign.Left) + rslt.Substring(endPos+2);

							startPos = rslt.IndexOf ("<<");
							endPos = rslt.IndexOf (">>");

							rslt = rslt.Substring (0 , startPos) + StringPad("" , 26, StringAlign.Left) + rslt.Substring(endPos+2);
						}
						else
						{
							rslt = rslt.Replace("<<" , string.Empty);
							rslt = rslt.Replace(">>" , string.Empty);
						}

						rslt = GenerateReport(rslt);
						WriteTextFile(rslt ,  strOutputFileName.Replace(".txt","_" + Config.gvarROUTE_ID + ".txt"));

					}

					else
					{
						// No provision file means no report.
						return string.Empty  ;
					}
					return rslt;
				}
				catch (Exception ex)
				{
					CustomException objExc = new CustomException("PPCApp.PELSANIAReport.Provisional_Report",ex.Message ,ex.StackTrace , String.Empty);
					return String.Empty;
				}
				
			}

			/// <summary>
			/// For Delivery Note Report
			/// </summary>
			public string DeliveryNote_Report(string strFileName , string strOutputFileName)
			{
				string rslt=string.Empty;
				try
				{
				XMLParser objXMLParser = new XMLParser ();
				//File Existance Check.
				string strRouteFileName = UIUtil.FileName("ABSXML_EU\\Route_"+ Config.gvarROUTE_ID + ".xml");
				if (!System.IO.File.Exists( strRouteFileName ))
				{
					return String.Empty;
				}

				string strFileSection = string.Empty ;
				string strFooterSection = string.Empty ;
				string strReportText = ReadTextFile(strFileName);

				int index = strReportText.IndexOf("REPEAT_FOREACH_DELNOTE") + "REPEAT_FOREACH_DELNOTE".Length+2 ;
				int indexEnd = strReportText.IndexOf("END_REPEAT" , index) ;

				string strReport = strReportText;

				string section = string.Empty;
				string strPrevNr = string.Empty;


				DataView customerView ;


				// Loads only the lines of the stop whose ID is the current customer id, taken from
				// objDSStop.
				FillDeliveryReportData(Config.gvarROUTE_ID , Config.gvarCustID);


				Hashtable htFields = new Hashtable();

				int i;

				customerView =dtDelivery.DefaultView;
				
				// Sorting by Nr puts each delivery note's lines together, which the loop below
				// relies on to find note boundaries.
				customerView .RowFilter = "Nr >= 0 AND ID >= 0";
				customerView .Sort = "Nr";

				// No lines means nothing is printed.
				if(customerView .Count <= 0)
				{
					return string.Empty;
				}
				
				int  startPos = strReportText.IndexOf ("{DETAIL_START}");
				int  endPos = strReportText.IndexOf ("{DETAIL_END}");
				string sectionToRemove = strReportText.Substring(startPos , (endPos - startPos)+ 12);
				string detailsText = strReportText.Substring(startPos + 14 , (endPos - startPos)-14 );

				// Example: rows with Nr 5, 5, 7 set fields for note 5 at the first row, add the
				// second line to it, then at the third row close note 5 with two lines, start note
				// 7 and, as it is the last row, close note 7 too.
				for(i = 0 ; i < customerView .Count ; i++)
				{
					
					// A change in Nr closes the previous note: a fresh copy of the whole template
					// gets that note's header fields, the remaining [[...]] tags and its collected
					// detail lines, and is appended to section.
					if(!strPrevNr.Equals(customerView [i]["Nr"].ToString ()))
					{
						if(i > 0 && htFields != null)
						{
							// DynamicTemplate runs over all the text built so far, but earlier
							// notes no longer hold tags, so only the new copy changes.
							section = section + GetTemplate(strReportText , htFields);
							section = DynamicTemplate(section);
							section = section.Replace(sectionToRemove , strFileSection);

							strFileSection = string.Empty;

							htFields = null;
						}

						// Header values for the note starting at this row, keyed by the [[...]]
						// names in the template.
						htFields = new Hashtable();

						htFields.Add("DELIVERYNOTE_NUMBER" ,customerView [i]["Nr"].ToString ());
						htFields.Add("DEPARTMENT_DESC" ,customerView [i]["DptDesc"].ToString ());
						htFields.Add("CONSUMPTIONPNT_DESC" ,customerView [i]["ConsDesc"].ToString ());
						htFields.Add("DELPNT_DESC" ,customerView [i]["DelPntDesc"].ToString ());
					}

					// A one-row view makes the detail body render for this line alone.
					DataView TableView = CreateTableView(customerView ,i);

					strFileSection = strFileSection + DynamicDetailsTemplate("DeliveryNote",detailsText ,TableView);
					
					strPrevNr = customerView [i]["Nr"].ToString ();

						// The last row closes the final note, which never sees a change in Nr.
						if( i == customerView .Count - 1 && htFields != null )					
						{
							section = section + GetTemplate(strReportText , htFields);
							section = DynamicTemplate(section);
							section = section.Replace( sectionToRemove , strFileSection );
							
							strFileSection = string.Empty;
                            htFields = null;
						}

				}

				rslt = section;

				// GenerateDeliveryReport pages by the {PAGE_END} markers rather than by line
				// count.
				rslt = GenerateDeliveryReport(rslt);
				WriteTextFile(rslt ,  strOutputFileName.Replace(".txt","_" + Config.gvarCustID + ".txt"));
				}

				catch(Exception ex)
				{
					CustomException objExc = new CustomException("PPCApp.PELSANIAReport.DeliveryNote_Report",ex.Message ,ex.StackTrace , String.Empty);
					return String.Empty;
				}
				return rslt;
			}

			/// <summary>
			/// For Delivery note report
			/// </summary>
			/// <param name="obDataView"></param>
			/// <param name="intIndex"></param>
			/// <returns></returns>
			public static  DataView CreateTableView(DataView obDataView , int intIndex)
			{
				// Returns null for a null view; otherwise a new table with the same columns
				// holding a copy of the row at intIndex, which must lie within the view because
				// the indexer throws outside the try.
				if(obDataView == null) return null;

				DataTable table = obDataView.Table.Clone ();
				
				int i = 0;
				string[] columns  = new String[table.Columns.Count];

				foreach (DataColumn dtXo in table .Columns)
				{
					columns[i++] = dtXo.ColumnName ;
				}
	
				DataRowView row = obDataView[intIndex];

				DataRow newRow = table.NewRow ();
				try
				{
					// Values are copied by column name; a failure is recorded and the partly
					// filled row is still added.
					foreach (String ColName in columns)
					{
						newRow[ColName] = row[ColName] ;
					}
				}
				catch (Exception ex)
				{
					CustomException objExc = new CustomException("PPCApp.PELSANIAReport.DeliveryNoteReport_CreateTable",ex.Message ,ex.StackTrace , String.Empty);

				}
				table .Rows.Add (newRow);

				DataView TableView  = table.DefaultView;

				return TableView;

			}
       
			/// <summary>
			/// FOr Contract Report
			/// </summary>
			/// <param name="strFileName"></param>
			/// <param name="strOutputFileName"></param>
			/// <returns></returns>
			public string ContractAmmendment_Report (string strFileName , string strOutputFileName)
			{

			
				try
				{
					// Same path as the unable-to-deliver report: header fields, pagination and
					// printing, and a debug copy named with the customer id.
					string strReportText = ReadTextFile(strFileName);
					string strReport  = DynamicTemplate(strReportText);
					strReport = GenerateReport(strReport);
					WriteTextFile(strReport ,  strOutputFileName.Replace(".txt","_" + Config.gvarCustID + ".txt"));
					return strReport;
				}
				catch (Exception ex)
				{
					CustomException objExc = new CustomException("PPCApp.PELSANIAReport.ContractAmmendment_Report",ex.Message ,ex.StackTrace , String.Empty);
					return String.Empty;
				}
			}
			/// <summary>
			/// For Damag ed Item Report
			/// </summary>
			/// <param name="strFileName"></param>
			/// <param name="strOutputFileName"></param>
			/// <returns></returns>
			public string DamagedItems_Report (string strFileName , string strOutputFileName)
			{


				try
				{
					// Same path as the unable-to-deliver report, with its own error label.
					string strReportText = ReadTextFile(strFileName);
					string strReport  = DynamicTemplate(strReportText);
					strReport = GenerateReport(strReport);
					WriteTextFile(strReport ,  strOutputFileName.Replace(".txt","_" + Config.gvarCustID + ".txt"));
					return strReport;
				}
				catch (Exception ex)
				{
					CustomException objExc = new CustomException("PPCApp.PELSANIAReport.DamagedItems_Report",ex.Message ,ex.StackTrace , String.Empty);
					return String.Empty;
				}
			}
			/// <summary>
			/// for Lost items report.
			/// </summary>
			/// <param name="strFileName"></param>
			/// <param name="strOutputFileName"></param>
			/// <returns></returns>
			public string LostItems_Report (string strFileName , string strOutputFileName)
			{
			
						
				
				try
				{
					// Same path as the unable-to-deliver report, with its own error label.
					string strReportText = ReadTextFile(strFileName);
					string strReport  = DynamicTemplate(strReportText);
					strReport = GenerateReport(strReport);
					WriteTextFile(strReport ,  strOutputFileName.Replace(".txt","_" + Config.gvarCustID + ".txt"));
					return strReport;
				}
				catch (Exception ex)
				{
					CustomException objExc = new CustomException("PPCApp.PELSANIAReport.LostItems_Report",ex.Message ,ex.StackTrace , String.Empty);
					return String.Empty;
				}
				
				
			}

			#endregion
		#region User Defined Methods 
		/// <summary>
		/// For dynamic Report Templates
		/// </summary>
		/// <param name="strReportText"></param>
		/// <returns></returns>

		private string DynamicTemplate(string strReportText)
		{
			XMLParser objParser = new XMLParser();
			DataTable dMapping;
			DataView dvwMap;
			int index = 0;
			string stag = string.Empty;
			string sfield = string.Empty;
			string svalue = string.Empty;
			string stagName = string.Empty;
			string XMLFilePath = string.Empty;
			int iStart = 0;
			int iEnd = 0;
			int iLen =0;

			try
			{
				// Config and, when a customer is set, the stop view are reloaded first, so
				// "Config" and "Stop" tags read the files as they are now; the detail fillers
				// reuse both afterwards.
				LoadConfigData();
				string strRouteFile = UIUtil.FileName("ABSXML_EU\\Route_" + Config.gvarROUTE_ID + ".xml");
			
				//	Reading template column mapping			
                dMapping = objParser.LoadXML(UIUtil.ApplicationFileName("Templates\\ReportMapping.xml"), "Mapping");
				// Mapping rows link a tag name (MapName) to a field (MapField) in a source
				// (XMLFile).
				dvwMap = dMapping.DefaultView;

				// Without a customer id the stop view keeps whatever it held before.
				if(Config.gvarCustID != null && Config.gvarCustID .Length > 0)
				{
					LoadStopData(Config.gvarCustID);
				}


				do
				{
					// IndexOf gives -1 when no "[[" is left, and -1 + 2 = 1 trips the check below;
					// a tag at the very start gives 2 and is still processed.
					iStart = strReportText .IndexOf(TEMPLATE_SEPERATOR_START, iEnd) +2;
					iEnd = strReportText .IndexOf(TEMPLATE_SEPERATOR_END , iStart);

					if(iStart <= 1)
					{
						break;
					}

					// The tag with its brackets, e.g. "[[CITY      ]]" with length 14; spaces
					// inside the brackets set the field width.
					stag = strReportText.Substring(iStart-2 , iEnd+2-( iStart-2 ) );					
					iLen = stag.Length;
					stagName = strReportText .Substring(iStart , (iEnd-iStart)).Trim();



					// The trimmed name is quoted inside the filter expression; a name with an
					// apostrophe makes the expression invalid, and the catch then returns an empty
					// string for the whole template.
					dvwMap.RowFilter = "MapName='" + stagName + "'";
					svalue = string.Empty;

					if (dvwMap.Count >0)
					{
						// index stays 0, so the first matching mapping row wins.
						sfield = dvwMap[index]["MapField"].ToString ();
						XMLFilePath = dvwMap[index]["XMLFile"].ToString ();
	
						switch(XMLFilePath)
						{
							case "Config" :
								svalue = dsConfig.Tables[0].Rows[0][sfield].ToString();
								break;
							case "Stop" :
								// Needs a loaded stop view with at least one row; otherwise this
								// access throws and the whole template comes back empty.
								svalue = dvwStops[0][sfield].ToString();
								break;
							case "Route" :
								// Reads the element named by MapField under Route in the route
								// file.
								svalue = objParser.ReadXML(strRouteFile , "Route",sfield);
								break;
							case "Setting" :
								svalue = objParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml") , "MainSetting",sfield);
								break;
					
						}
					}
					else
					{
						// Names without a mapping fall back to these built-in values; any other
						// name is blanked below.
						switch(stagName)
						{
							case "DATE" :
								// Short date in the device's current culture.
								svalue = System.DateTime.Now.Date.ToShortDateString();
								break;
							case "TIME"	:
								// TimeSpan text such as 14:05:09.1234567, cut to the tag width
								// below, so a 12-character tag prints 14:05:09.123.
								svalue = System.DateTime.Now.TimeOfDay.ToString();
								break;
							case "WEEK_NO" :
								// DayOfYear / 7 is integer division, so the week is the whole
								// weeks elapsed plus one: day 45 gives 6 + 1 = 7, day 6 gives 0 +
								// 1 = 1.
								svalue = Math.Ceiling(Convert.ToDouble(Config.gvarROUTE_DATE.DayOfYear/7)).ToString();
								svalue = Convert.ToInt32(Convert.ToInt32(svalue ) +1).ToString();
								break;
							case "DAYOF_WEEK" :	
								
								// The resource key is built from the English day name, e.g.
								// "lblresMonday"; its value is what gets printed.
								string strVal = "lblres" + Config.gvarROUTE_DATE.DayOfWeek ;
								strVal= Config.gvardrResource[strVal].ToString ();
									
								svalue  = strVal;
								break;
							case "PAGE#" :
                                // Leaves the tag unchanged so GetTemplate and the paginator can
                                // number pages later.
                                svalue = stag;
								break;
						}
					}


					if(!svalue.Equals(String.Empty))
					{
						// A value that fits in a tag without spaces goes in as is, so "[[CITY]]"
						// (8) with "Paris" shortens the line by 3; Replace changes every copy of
						// the tag at once.
						if(iLen >= svalue.Length && stag.IndexOf(" ") < 0)
						{
							strReportText = strReportText.Replace(stag , svalue);							
						}
						else if(iLen < svalue .Length)
						{
							// Longer values are cut to the tag width.
							strReportText = strReportText.Replace(stag , svalue.Substring(0 , iLen));							

						}
						else
						{
							// A tag with spaces is padded to its full width so later columns stay
							// aligned, e.g. "Paris" in a 14-wide tag gains 9 spaces.
							strReportText = strReportText.Replace(stag , StringPad(svalue , iLen , StringAlign.Left));							
						}

					}
					else
					{
						// Empty or unknown values blank out the tag at its full width.
						strReportText = strReportText.Replace(stag , StringPad(svalue , iLen , StringAlign.Left));							
					}

					// The next search starts where this tag's name began, which now lies inside
					// the inserted value.
					iEnd = iStart ;
				}
				while(iStart > 1);

				return strReportText;
			}
			catch(Exception ex)
			{
				// On any error the whole filled template is lost and the report method receives an
				// empty string.
				CustomException objException = new CustomException("PPCApp.PELSANIAReport.DynamicTemplate",ex.Message , ex.StackTrace , String.Empty);
				return string.Empty;
			}
			finally
			{
				objParser = null;
				dMapping =null;
			
			}

		}

		/// <summary>
		/// For dynamic Report detail Templates
		/// </summary>
		/// <param name="strReportName"></param>
		/// <param name="strDetailText"></param>
		/// <param name="dvwReport"></param>
		/// <returns></returns>

		private string DynamicDetailsTemplate(string strReportName , string strDetailText , DataView dvwReport)
		{
			XMLParser objParser = new XMLParser();
			DataTable dMapping;
			DataView dvwMap;
			int rowIndex = 0;
			string stag = string.Empty;
			string sfield = string.Empty;
			string svalue = string.Empty;
			string stagName = string.Empty;
			string XMLFilePath = string.Empty;
			int iStart = 0;
			int iEnd = 0;
			int pos=0;
			string strBackUpDetailText ;

			StringAlign sAlign =  StringAlign.Left ;


			string text =string.Empty;

			try
			{
				// The untouched detail body is kept so each row starts again from the original
				// tags.
				strBackUpDetailText = strDetailText;
				string strRouteFile = UIUtil.FileName("ABSXML_EU\\Route_" + Config.gvarROUTE_ID + ".xml");
			
				//	Reading template column mapping			
				dMapping = objParser.LoadXML(UIUtil.ApplicationFileName("Templates\\ReportMapping.xml"), "Mapping");
				dvwMap = dMapping.DefaultView;
				

				// An empty view returns an empty string, removing the block; a null view throws
				// here and the catch also returns an empty string.
				for (rowIndex = 0 ; rowIndex < dvwReport.Count ; rowIndex++)
				{
					//Dynamic Area.

					strDetailText = strBackUpDetailText ;
					
					iEnd = 0;

					do
					{
						// Searches for a single "["; -1 + 1 = 0 ends the scan.
						iStart = strDetailText .IndexOf(DETAIL_SEPERATOR_START, iEnd) +1;
						iEnd = strDetailText .IndexOf(DETAIL_SEPERATOR_END , iStart);

						if(iStart <= 0)
						{
							break;
						}
						stag = strDetailText.Substring(iStart-1 , iEnd+1-( iStart-1 ) );
						// A space right after "[" right-aligns the value, e.g. "[ QTY]" prints 3
						// as "     3"; any other tag is left-aligned.
						if(stag.Length > 1 && stag.Substring(1 , 1).ToString () ==" ")
						{
							sAlign =  StringAlign.Right ;
						}
						else
						{
								
							sAlign =  StringAlign.Left;
						}
						// The width is the whole tag with its brackets.
						pos = stag.Length;
						stagName = strDetailText .Substring(iStart , (iEnd-iStart)).Trim();




						// Mappings for this report and the shared "Global" ones both qualify; the
						// first match wins.
						dvwMap.RowFilter = "Report IN ('Global','" + strReportName + "') AND MapName='" + stagName + "'";
						svalue = string.Empty;

						if (dvwMap.Count >0)
						{
							sfield = dvwMap[0]["MapField"].ToString ();
							XMLFilePath = dvwMap[0]["XMLFile"].ToString ();

							// An empty XMLFile means the field is a column of the current row; a
							// column the view lacks leaves the value empty and the tag blanked.
							if(XMLFilePath .Length == 0 && dvwReport .Table .Columns.Contains (sfield))
							{
								svalue = dvwReport[rowIndex][sfield].ToString ();
								if(strReportName == "ProvisionList" && sfield == "QTY" )
								{
									// Example: quantity 3 becomes "((3))", which GetTotal sums per
									// page and GetDetailsStringArray strips before printing.
									svalue = "((" + svalue + "))";
								}
						
								if(svalue.Equals(string.Empty))
								{
									// A single space stands for an existing but empty column and
									// is padded to width like any value.
									svalue = " ";
								}
							}

							// A non-empty XMLFile takes the value from one of these sources
							// instead of the row.
							switch(XMLFilePath)
							{
								case "Config" :
									svalue = dsConfig.Tables[0].Rows[0][sfield].ToString();
									break;
								case "Stop" :
									svalue = dvwStops[0][sfield].ToString();
									break;
								case "Route" :
									svalue = objParser.ReadXML(strRouteFile , "Route",sfield);
									break;
								case "Setting" :
									svalue = objParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml") , "MainSetting",sfield);
									break;					
							}

						}
						else
						{
							// The same built-in names as in the header, without PAGE#.
							switch(stagName)
							{
								case "DATE" :
									svalue = System.DateTime.Now.Date.ToShortDateString();
									break;
								case "TIME"	:
									svalue = System.DateTime.Now.TimeOfDay.ToString();
									break;
								case "WEEK_NO" :
									svalue = Math.Ceiling(Convert.ToDouble(Config.gvarROUTE_DATE.DayOfYear/7)).ToString();
									svalue = Convert.ToInt32(Convert.ToInt32(svalue ) +1).ToString();
									break;
								case "DAYOF_WEEK" :	
								
									string strVal = "lblres" + Config.gvarROUTE_DATE.DayOfWeek ;
									strVal= Config.gvardrResource[strVal].ToString ();
									
									svalue  = strVal;
											
									break;
							}
						}


						if(!svalue.Equals(String.Empty))
						{
							// Detail values always take exactly the tag width: cut when longer,
							// padded with the tag's alignment when shorter.
							if(pos < svalue .Length)
							{
								strDetailText = strDetailText.Replace(stag , svalue.Substring(0 , pos));							

							}
							else
							{
								strDetailText = strDetailText.Replace(stag , StringPad(svalue , pos ,sAlign));							
							}

						}
						else
						{
							strDetailText = strDetailText.Replace(stag , StringPad(svalue , pos , sAlign));							
						}

						// The next search starts after the current tag's opening bracket.
						iEnd = iStart ;
					}
					while(iStart > 0);
					// Filled rows are joined in view order.
					text = text + strDetailText;
				}
				return text;

			}
			catch(Exception ex)
			{
				CustomException objException = new CustomException("PPCApp.PELSANIAReport.DynamicDetailsTemplate",ex.Message , ex.StackTrace , String.Empty);
				return string.Empty;
			}
			finally
			{
				objParser = null;
				dMapping =null;
			
			}

		}

		
		/// <summary>
		/// For dynamic Report detail Templates of the route list, with fields that may combine several columns.
		/// </summary>
		/// <param name="strReportName"></param>
		/// <param name="strDetailText"></param>
		/// <param name="dvwReport"></param>
		/// <returns></returns>

		private string DynamicDetailsTemplateForRouteList(string strReportName , string strDetailText , DataView dvwReport)
		{
			XMLParser objParser = new XMLParser();
			DataTable dMapping;
			DataView dvwMap;
			int rowIndex = 0;
			string stag = string.Empty;
			string sfield = string.Empty;
			string svalue = string.Empty;
			string stagName = string.Empty;
			string XMLFilePath = string.Empty;
			int iStart = 0;
			int iEnd = 0;
			int pos=0;
			string strBackUpDetailText ;

			StringAlign sAlign =  StringAlign.Left ;


			string text =string.Empty;

			try
			{
				// Fills rows the same way as DynamicDetailsTemplate, except that MapField may list
				// several columns.
				strBackUpDetailText = strDetailText;
				string strRouteFile = UIUtil.FileName("ABSXML_EU\\Route_" + Config.gvarROUTE_ID + ".xml");
			
				//	Reading template column mapping			
                dMapping = objParser.LoadXML(UIUtil.ApplicationFileName("Templates\\ReportMapping.xml"), "Mapping");
				dvwMap = dMapping.DefaultView;
				

				for (rowIndex = 0 ; rowIndex < dvwReport.Count ; rowIndex++)
				{
					//Dynamic Area.

					strDetailText = strBackUpDetailText ;
					
					iEnd = 0;

					do
					{
						iStart = strDetailText .IndexOf(DETAIL_SEPERATOR_START, iEnd) +1;
						iEnd = strDetailText .IndexOf(DETAIL_SEPERATOR_END , iStart);

						if(iStart <= 0)
						{
							break;
						}
						stag = strDetailText.Substring(iStart-1 , iEnd+1-( iStart-1 ) );
						if(stag.Length > 1 && stag.Substring(1 , 1).ToString () ==" ")
						{
							sAlign =  StringAlign.Right ;
						}
						else
						{
								
							sAlign =  StringAlign.Left;
						}
						pos = stag.Length;
						stagName = strDetailText .Substring(iStart , (iEnd-iStart)).Trim();




						dvwMap.RowFilter = "Report IN ('Global','" + strReportName + "') AND MapName='" + stagName + "'";
						svalue = string.Empty;

						if (dvwMap.Count >0)
						{
							sfield = dvwMap[0]["MapField"].ToString ();
							XMLFilePath = dvwMap[0]["XMLFile"].ToString ();

							// for Array of field.
							if(sfield.IndexOf(',') > 0)
							{
								// A comma after the first character splits MapField into column
								// names; each column found is appended after a space, so
								// "Addr1,City" with "Main St" and "Lyon" gives " Main St Lyon",
								// which then right-aligns because the value is fitted to the tag.
								string[] arrField=null;
								arrField = sfield.Split(',') ;

								if(arrField != null && arrField.Length > 0)
								{
									for(int i = 0; i < arrField.Length ;  i++)
									{
										// Multi-column fields read only row columns; the XMLFile
										// sources are not consulted for them, and a column the
										// view lacks is skipped.
										if(XMLFilePath .Length == 0 && dvwReport .Table .Columns.Contains (arrField[i]))
										{
											sfield = arrField[i];
											svalue =svalue +  " "  +dvwReport[rowIndex][sfield].ToString ();

											if(strReportName == "ProvisionList" && sfield == "QTY" )
											{
												svalue = "((" + svalue + "))";
											}
											if(svalue.Equals(string.Empty))
											{
												svalue = " ";
											}
										}
									}
								}
							}
							else
							{
								// A single field is handled as in DynamicDetailsTemplate.
								if(XMLFilePath .Length == 0 && dvwReport .Table .Columns.Contains (sfield))
								{
									svalue = dvwReport[rowIndex][sfield].ToString ();
									if(strReportName == "ProvisionList" && sfield == "QTY" )
									{
										svalue = "((" + svalue + "))";
									}
							
									if(svalue.Equals(string.Empty))
									{
										svalue = " ";
									}
								}

								switch(XMLFilePath)
								{
									case "Config" :
										svalue = dsConfig.Tables[0].Rows[0][sfield].ToString();
										break;
									case "Stop" :
										svalue = dvwStops[0][sfield].ToString();
										break;
									case "Route" :
										svalue = objParser.ReadXML(strRouteFile , "Route",sfield);
										break;
									case "Setting" :
										svalue = objParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml") , "MainSetting",sfield);
										break;					
								}
							}

						}
						else
						{
							switch(stagName)
							{
								case "DATE" :
									svalue = System.DateTime.Now.Date.ToShortDateString();
									break;
								case "TIME"	:
									svalue = System.DateTime.Now.TimeOfDay.ToString();
									break;
								case "WEEK_NO" :
									svalue = Math.Ceiling(Convert.ToDouble(Config.gvarROUTE_DATE.DayOfYear/7)).ToString();
									svalue = Convert.ToInt32(Convert.ToInt32(svalue ) +1).ToString();
									break;
								case "DAYOF_WEEK" :	
								
									string strVal = "lblres" + Config.gvarROUTE_DATE.DayOfWeek ;
									strVal= Config.gvardrResource[strVal].ToString ();
									
									svalue  = strVal;
											
									break;
							}
						}


						if(!svalue.Equals(String.Empty))
						{
							if(pos < svalue .Length)
							{
								strDetailText = strDetailText.Replace(stag , svalue.Substring(0 , pos));							

							}
							else
							{
								strDetailText = strDetailText.Replace(stag , StringPad(svalue , pos ,sAlign));							
							}

						}
						else
						{
							strDetailText = strDetailText.Replace(stag , StringPad(svalue , pos , sAlign));							
						}

						iEnd = iStart ;
					}
					while(iStart > 0);
					text = text + strDetailText;
				}
				return text;

			}
			catch(Exception ex)
			{
				CustomException objException = new CustomException("PPCApp.PELSANIAReport.DynamicDetailsTemplate",ex.Message , ex.StackTrace , String.Empty);
				return string.Empty;
			}
			finally
			{
				objParser = null;
				dMapping =null;
			
			}

		}
		/// <summary>
        /// For Generating Report In Local form (Component 60 printer)
		/// </summary>
		/// <param name="FileText"></param>
		/// <returns></returns>
		private string GenerateReport(string FileText)
		{
			int PGLength = 0;
			int TPLines =0;
			int TBlankLines =0;
			int LeftMargin = 0;

			string PGTPLines = string.Empty;
			string PGTPLinesFF = string.Empty;

			string marginLM = string.Empty;

			string HeaderText = string.Empty;
			string FooterText = string.Empty;
			string DetailsText = string.Empty;

			string[] strBufferArr ;

			int HeaderLines = 0;
			int FooterLines = 0;
			int DetailLines ;
			int DetailLinesPerPage;

			// new
			int[] intQtyArr;

			double dPages =0;

			try
			{
				// The text is split into header, detail and footer, the detail lines are cut into
				// pages sized by the printer settings, and each page is wrapped with its header
				// and footer and printed before the next one is built.
				string strFullText = FileText;

				int iHeaderStart = strFullText.IndexOf("{HEADER_START}");
				int iHeaderEnd = strFullText.IndexOf("{HEADER_END}");
				int iFooterStart = strFullText.IndexOf("{FOOTER_START}");
				int iFooterEnd = strFullText.IndexOf("{FOOTER_END}");

				XMLParser objParser = new XMLParser();
				// PageLength, TopLineFeeds, BottomMargin and LeftMargin come from PrinterSetting
				// in Settings.xml; a value that is not numeric leaves its setting at 0.
				string pgLen = objParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml") , "PrinterSetting","PageLength");
				string tpLines = objParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml") , "PrinterSetting","TopLineFeeds");
				string tbLines= objParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml") , "PrinterSetting","BottomMargin");
				string lMarg = objParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml") , "PrinterSetting","LeftMargin");

				if (FormValidator .isNumeric(pgLen))
				{
					PGLength = Convert.ToInt16(pgLen);
				}
				
				if (FormValidator .isNumeric(tpLines))
				{
					TPLines = Convert.ToInt16(tpLines);
				}
				if (FormValidator .isNumeric(tbLines))
				{
					TBlankLines = Convert.ToInt16(tbLines);

				}
				if (FormValidator .isNumeric(lMarg))
				{
					LeftMargin = Convert.ToInt16(lMarg);

				}

				// Top and bottom margins become runs of line feeds, the left margin a run of
				// spaces.
				PGTPLines = GetMargin(TPLines , "\n");
				PGTPLinesFF = GetMargin(TBlankLines , "\n");
				marginLM = GetMargin(LeftMargin , " ");


				// Header and footer are used only when their markers are found after the start of
				// the text; otherwise the whole text is detail. 14 and 12 are the lengths of
				// "{HEADER_START}" or "{FOOTER_START}" and "{HEADER_END}", and text after
				// {FOOTER_END} is dropped.
				if(iHeaderEnd >0 &&  iFooterStart >0 && iFooterEnd >0)
				{
					HeaderText = strFullText.Substring(iHeaderStart +14 , iHeaderEnd - iHeaderStart-14);
					// Line counts come from FindOccurances, which reports 1 for text with no line
					// break.
					HeaderLines = FindOccurances(HeaderText , "\n");

					FooterText = strFullText.Substring(iFooterStart +14 , iFooterEnd - iFooterStart-14);
					FooterLines = FindOccurances(FooterText , "\n");

					DetailsText = strFullText.Substring(iHeaderEnd+12 , iFooterStart-iHeaderEnd-12);
				}
				else
				{
					DetailsText = strFullText;
				}

				DetailLines = FindOccurances(DetailsText , "\n");
				// Example: page length 60, 2 top feeds, 8 header lines, 4 footer lines and 3
				// bottom lines leave 43 detail lines, and 100 detail lines then need ceil(100/43)
				// = 3 pages.
				DetailLinesPerPage = PGLength - (TPLines + HeaderLines + FooterLines + TBlankLines);

				// A page too small for its fixed parts prints nothing and returns empty.
				if(DetailLinesPerPage <= 0)
				{
					CustomException objExc = new 
						CustomException("PPCApp.PELSANIAReport.GenerateReport","Invalid Parameters" ,FileText , "Page Length is less than TopMargin + HeaderLines + FooterLines + BottomMargin" );
					return String.Empty ;
				}

				dPages = Math.Ceiling(Convert.ToDouble(DetailLines)/Convert.ToDouble(DetailLinesPerPage));
				int tPages = (int)dPages ;
				// One quantity total per page, filled by GetDetailsStringArray.
				intQtyArr = new int[tPages];

				strBufferArr = GetDetailsStringArray(DetailsText , DetailLinesPerPage , tPages , ref intQtyArr);
				

				string strBuffer = string.Empty;
				string strValue = string.Empty;
				
				for(int i = 0 ; i < dPages ; i ++)
{
					strBuffer = string.Empty;

					// PAGE# is replaced only in the header, counting from 1.
					strBuffer = strBuffer + PGTPLines + HeaderText.Replace("PAGE#" , Convert.ToString(i+1));
					strBuffer = strBuffer + strBufferArr [i];                                
					// TOTAL# for the quantity total of the page
					if(FooterText.IndexOf("\n") > 0)
					{
						strBuffer = strBuffer +  FooterText.Replace("TOTAL#" , StringPad(intQtyArr [i].ToString() , 7 , StringAlign.Right)) + PGTPLinesFF ;
					}
					else
					{
						// A footer with no line break after its first character gets one added, so
						// the bottom feeds start on a new line.
						strBuffer = strBuffer +  FooterText.Replace("TOTAL#" , StringPad(intQtyArr [i].ToString() , 7 , StringAlign.Right)) + "\n" + PGTPLinesFF ;
					}
					

					// Every break becomes CRLF followed by the left margin, e.g. margin 2 turns
					// "A\nB" into "A\r\n  B"; a page's first line is indented only when it follows
					// a top line feed.
					strBuffer  = strBuffer.Replace("\r\n" , "\n");
					strBuffer = strBuffer.Replace("\n" , "\r\n" + marginLM );

					// Each page is printed as soon as it is built, so an error on a later page
					// leaves earlier pages printed.
					SendToComPort_Init(strBuffer);

					strValue = strValue + strBuffer ;
				}

				// Returns all pages as they were sent.
				return strValue;
				
			}
			catch(Exception ex)
			{
				CustomException objExc = new CustomException("PPCApp.PELSANIAReport.GenerateReport",ex.Message ,ex.StackTrace , String.Empty);
				return String.Empty;
			}
		}
		/// <summary>
		/// For delivery note report
		/// </summary>
		/// <param name="FileText"></param>
		/// <returns></returns>
		private string GenerateDeliveryReport(string FileText)
		{
			int PGLength = 0;
			int TPLines =0;
			int TBlankLines =0;
			int LeftMargin = 0;

			string PGTPLines = string.Empty;
			string PGTPLinesFF = string.Empty;

			string marginLM = string.Empty;

			string HeaderText = string.Empty;
			string FooterText = string.Empty;
			string DetailsText = string.Empty;

			string[] strBufferArr ;

			int HeaderLines = 0;
			int FooterLines = 0;
			int DetailLinesPerPage;


			int[] intQtyArr;

			double dPages =0;

			try
			{
				// Same page setup as GenerateReport, but pages follow {PAGE_END} markers in the
				// detail text instead of a fixed line count.
				string strFullText = FileText;

				int iHeaderStart = strFullText.IndexOf("{HEADER_START}");
				int iHeaderEnd = strFullText.IndexOf("{HEADER_END}");
				int iFooterStart = strFullText.IndexOf("{FOOTER_START}");
				int iFooterEnd = strFullText.IndexOf("{FOOTER_END}");

				XMLParser objParser = new XMLParser();
				string pgLen = objParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml") , "PrinterSetting","PageLength");
				string tpLines = objParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml") , "PrinterSetting","TopLineFeeds");
				string tbLines= objParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml") , "PrinterSetting","BottomMargin");
				string lMarg = objParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml") , "PrinterSetting","LeftMargin");

				if (FormValidator .isNumeric(pgLen))
				{
					PGLength = Convert.ToInt16(pgLen);
				}
				
				if (FormValidator .isNumeric(tpLines))
				{
					TPLines = Convert.ToInt16(tpLines);
				}
				if (FormValidator .isNumeric(tbLines))
				{
					TBlankLines = Convert.ToInt16(tbLines);

				}
				if (FormValidator .isNumeric(lMarg))
				{
					LeftMargin = Convert.ToInt16(lMarg);

				}

				PGTPLines = GetMargin(TPLines , "\n");
				PGTPLinesFF = GetMargin(TBlankLines , "\n");
				marginLM = GetMargin(LeftMargin , " ");


				if(iHeaderEnd >0 &&  iFooterStart >0 && iFooterEnd >0)
				{
					HeaderText = strFullText.Substring(iHeaderStart +14 , iHeaderEnd - iHeaderStart-14);
					HeaderLines = FindOccurances(HeaderText , "\n");

					FooterText = strFullText.Substring(iFooterStart +14 , iFooterEnd - iFooterStart-14);
					FooterLines = FindOccurances(FooterText , "\n");

					DetailsText = strFullText.Substring(iHeaderEnd+12 , iFooterStart-iHeaderEnd-12);
				}
				else
				{
					DetailsText = strFullText;
				}

				int iDetailLines = FindOccurances(DetailsText , "\n");
				DetailLinesPerPage = PGLength - (TPLines + HeaderLines + FooterLines + TBlankLines);

				if(DetailLinesPerPage <= 0)
				{
					// Here an invalid page size is shown on screen rather than recorded.
					System.Windows.Forms.MessageBox.Show("Invalid Parameters");

					return String.Empty ;
				}

				string[]strDeliveryNote;

				strDeliveryNote = SplitByString(DetailsText , "{PAGE_END}");  // Count the number of pages due to multiple delivery note

				// The page count equals the number of markers, so text after the last {PAGE_END}
				// is not printed; "A{PAGE_END}B{PAGE_END}" splits into "A", "B" and "" and prints
				// two pages.
				dPages = Math.Ceiling(Convert.ToDouble(strDeliveryNote.Length - 1));
				int tPages = (int)dPages ;
				// This array is never filled, so the TOTAL# of a single-page note is printed as 0. A
				// split note totals its own pages in intPageQtyArr.
				intQtyArr = new int[tPages];

				string strBuffer1 = string.Empty;
				string strValue = string.Empty;


				for(int i = 0 ; i < dPages ; i ++)
				{
					int count=FindOccurances(strDeliveryNote[i] , "\n");
					// A piece with no more line breaks than the whole page length prints as one
					// page, numbered by its position among the pieces.
					if( count <= PGLength)
					{
						strBuffer1 = string.Empty;

						strBuffer1 = strBuffer1 + PGTPLines + HeaderText.Replace("PAGE#" , Convert.ToString(i+1));
						strBuffer1 = strBuffer1 + strDeliveryNote[i]; 

						// TOTAL# for the quantity total of the page
						if(FooterText.IndexOf("\n") > 0)
						{
							strBuffer1 = strBuffer1 +  FooterText.Replace("TOTAL#" , StringPad(intQtyArr [i].ToString() , 7 , StringAlign.Right)) + PGTPLinesFF ;
						}
						else
						{
							strBuffer1 = strBuffer1 +  FooterText.Replace("TOTAL#" , StringPad(intQtyArr [i].ToString() , 7 , StringAlign.Right)) + PGTPLinesFF ;
						}

						strBuffer1  = strBuffer1.Replace("\r\n" , "\n");
						strBuffer1 = strBuffer1.Replace("\n" , "\r\n" + marginLM );

						SendToComPort_Init(strBuffer1);

						strValue = strValue + strBuffer1 ;
					}
					else
					{
						// split the files into multi pages
					int page = (int)Math.Ceiling(Convert.ToDouble(count)/ DetailLinesPerPage);
					// A longer piece is cut into ceil(count / DetailLinesPerPage) pages, e.g. 90
					// lines at 43 per page give 3, with page numbers restarting at 1 and TOTAL#
					// taken from this piece's own page sums.
					int[] intPageQtyArr = new int[page];
					

						strBufferArr = GetDetailsStringArray (strDeliveryNote[i],DetailLinesPerPage,page, ref intPageQtyArr);

					for(int j=0;j<page;j++)
					{
						strBuffer1 = string.Empty;

						strBuffer1 = strBuffer1 + PGTPLines + HeaderText.Replace("PAGE#" , Convert.ToString(j+1));
						strBuffer1 = strBuffer1 + strBufferArr [j];  
						// TOTAL# for the quantity total of the page
						if(FooterText.IndexOf("\n") > 0)
						{
							strBuffer1 = strBuffer1 +  FooterText.Replace("TOTAL#" , StringPad(intPageQtyArr [j].ToString() , 7 , StringAlign.Right)) + PGTPLinesFF ;
						}
						else
						{
							strBuffer1 = strBuffer1 +  FooterText.Replace("TOTAL#" , StringPad(intPageQtyArr [j].ToString() , 7 , StringAlign.Right)) + PGTPLinesFF ;
						}

						strBuffer1  = strBuffer1.Replace("\r\n" , "\n");
						strBuffer1 = strBuffer1.Replace("\n" , "\r\n" + marginLM );

						// Each page is printed as soon as it is built.
						SendToComPort_Init(strBuffer1);

						strValue = strValue + strBuffer1 ;
					}
					}
				}

				return strValue;
				
			}
			catch(Exception ex)
			{
				CustomException objExc = new CustomException("PPCApp.PELSANIAReport.GenerateReport",ex.Message ,ex.StackTrace , String.Empty);
				return String.Empty;
			}
		}

		/// <summary>
		/// For generate report
		/// </summary>
		/// <param name="testString"></param>
		/// <param name="split"></param>
		/// <returns></returns>

		string[] SplitByString(string testString, string split)
		{
			int count = 0;
			int index = 0;
			int correction = 0;
			int[] marker = new int[((testString.Length) + 1)];

			while (index < testString.Length)
				{
					int tempIndex = testString.IndexOf(split, index);
					if (tempIndex != -1)
					{
						marker[count++] = tempIndex;
						// The search resumes after the whole separator, so matches never overlap.
						index = tempIndex + split.Length;
					}
					else
					{
						index = testString.Length;
					}
				}

			// There is one more piece than separators found: "a|b|" split on "|" gives "a", "b"
			// and "", and text with no separator comes back as a single piece.
			string[] splits = new string[count + 1];

			if (count == 0)
			{
				splits[0] = testString;
			}
			else 
			{
				count--;
				splits[0] = testString.Substring(0 , marker[0]);
				for (correction = 0;correction < count;correction++)
				{
					splits[correction + 1] = 
						testString.Substring((marker[correction]  + split.Length), 
						(marker[correction + 1]  - marker[correction] - split.Length));      
				}

				splits[count + 1] = 
					testString.Substring(marker[count] + split.Length);
			}

			return splits;
		}

		/// <summary>
		/// For sending to port file
		/// </summary>
		/// <param name="strTxt"></param>
		private void SendToComPort(string strTxt)
		{
			SerialPort comPort = new SerialPort();
			
			XMLParser objXMLParser = new XMLParser();

			// Port settings come from PrinterSetting in Settings.xml; the port name is Device
			// followed by a colon.
			comPort.PortName = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml") , "PrinterSetting","Device") + ":";
			string baudRate = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml") , "PrinterSetting","Speed") ;
			string parity = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml") , "PrinterSetting","Parity");
			string stopbits = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml") , "PrinterSetting","Stopbits");
			string timeout = objXMLParser.ReadXML(UIUtil.ApplicationFileName("Config\\Settings.xml") , "PrinterSetting","Timeout");

			// Speed is converted outside the try, so a non-numeric value throws to the caller.
			comPort.BaudRate = Convert.ToInt32(baudRate);
			comPort.DataBits = 8;    

			if(!parity.Trim().Equals(string.Empty))
			{
				// Parity text is matched case-insensitively; unknown or blank text gives no
				// parity.
				switch(parity.ToUpper())
				{

					case "NONE":
						comPort.Parity = Parity.None ;
						break;
					case "EVEN":
						comPort.Parity = Parity. Even ;
						break;
					case "MARK":
						comPort.Parity = Parity.Mark ;
						break;
					case "ODD":
						comPort.Parity = Parity.Odd  ;
						break;
					case "SPACE":
						comPort.Parity = Parity.Space   ;
						break;
					default:
						comPort.Parity = Parity.None ;
						break;

				}
			}
			else
			{
				comPort.Parity = Parity.None ;
			}

			if(!stopbits.Trim().Equals(string.Empty))
			{
				// Stop bits accept "1", "1.5", "2" or "0"; anything else gives one stop bit.
				switch(stopbits.ToUpper())
				{

					case "1":
						comPort.StopBits = StopBits.One ;
						break;
					case "1.5":
						comPort.StopBits = StopBits.OnePointFive ;
						break;
					case "2":
						comPort.StopBits = StopBits.Two ;
						break;
					case "0":
						comPort.StopBits = StopBits.None ;
						break;
					default:
						comPort.StopBits = StopBits.One ;
						break;

				}
			}
			else
			{
				comPort.StopBits = StopBits.One ;
			}
						
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;


				if(!comPort.IsOpen) 
				{
					comPort.Encoding = System.Text.Encoding.Default;
					comPort.Open();

					Byte[] xyz = new Byte[strTxt.Length];
					// The text goes out as bytes in the system default encoding.
					xyz = System.Text.Encoding.Default.GetBytes(strTxt);

					if(!timeout.Trim().Equals(string.Empty))
					{
						if(FormValidator .isAnyNumeric (timeout))
						{
						// Timeout is given in minutes, e.g. 3 gives 180000 ms; a blank or
						// non-numeric value gives 120000 ms, two minutes.
						comPort.WriteTimeout = Convert.ToInt32(timeout) * 60000 ;
						}
						else
						{
						comPort.WriteTimeout =120000 ;
						}
					}
					else
					{
						comPort.WriteTimeout =120000 ;
					}

					comPort.Write(xyz,0 ,xyz.Length);

					// WriteLine adds the port's newline after the data.
					comPort.WriteLine("");
					comPort.Close();
				}

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

			}
			catch(Exception ex)
			{
				// Errors are recorded and not rethrown, and the cursor is restored on both paths.
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				CustomException objExc = new CustomException("PPCApp.PELSANIAReport.SendToComPort",ex.Message ,ex.StackTrace , String.Empty);

			}

		}
		/// <summary>
		/// For sending to comport for testing using zebra printer
		/// </summary>
		/// <param name="strTxt"></param>
		private void SendToComPort_Init(string strTxt)
		{
            // The device is opened, sent the page and byte 12, and closed again for every page;
            // errors are recorded so the report goes on to the next page.
            CommDevice objCommDevice = new CommDevice();
			try
			{
			// Initializing. I primulat se foloseste foarte les, deci il inchid rapid dupa printare
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				objCommDevice.Init();
				objCommDevice.Send(strTxt);

				objCommDevice.Send((byte)12); // print rest of label
				objCommDevice.ClosePort ();

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
			catch(Exception ex)
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				CustomException objExc = new CustomException("PPCApp.PELSANIAReport.SendToComPort_Init",ex.Message ,ex.StackTrace , String.Empty);

			}
			finally
			{
				objCommDevice =null;
			}
		

		}
		/// <summary>
		/// For finding number of occurances
		/// </summary>
		/// <param name="strTxt"></param>
		/// <param name="strChr"></param>
		/// <returns></returns>
		private int FindOccurances(string strTxt , string strChr)
		{
			// Advances one character past each match, so overlapping matches of longer strings all
			// count; for "\n" it counts line breaks and never returns less than 1: "a\nb\n" gives
			// 2 and "abc" gives 1.
			int rvalue=0;
			int occur=0;
			do
			{
				rvalue = strTxt.IndexOf(strChr , rvalue);
				if(rvalue > -1)
				{
					occur++;
					rvalue ++;
				}
			}
			while (rvalue > -1);

			if(occur == 0)
			{
				occur ++;
			}
			return occur;
		}
		/// <summary>
		/// For getting margins
		/// </summary>
		/// <param name="Margin"></param>
		/// <param name="strChr"></param>
		/// <returns></returns>
		private string GetMargin(int Margin , string strChr)
		{
			// Repeats strChr Margin times; zero or a negative count gives an empty string, and 3
			// with "\n" gives three line feeds.
			int i;
			string rvalue = string.Empty ;
			for(i = 0 ; i < Margin ; i++)
			{
				rvalue = rvalue + strChr ;
			}
			return rvalue ;

		}
		/// <summary>
		/// For spliting value
		/// </summary>
		/// <param name="strDetails"></param>
		/// <param name="DetailLinesPerPage"></param>
		/// <param name="TPages"></param>
		/// <param name="intQtyArr"></param>
		/// <returns></returns>
		private string[] GetDetailsStringArray(string strDetails , int DetailLinesPerPage , int TPages , ref int[] intQtyArr)
		{
			// Cuts the detail text into TPages pages of DetailLinesPerPage lines, each keeping its
			// final line break, with the last page taking what is left; totals are read from (( ))
			// markers before they are stripped, and intQtyArr must hold TPages entries.
			string[] strArr = new string[TPages];
			int index , index1;
			int seperatorCount=0;
			int startIndex = 0;
			int idxLength=0;
			int prevIndex=0;
			for(index = 0 ; index < TPages ; index++)
			{
				for(index1 = 0 ; index1 < DetailLinesPerPage; index1++)
				{
					startIndex = strDetails .IndexOf("\n" , startIndex);
					// Running out of line breaks ends the current page early.
					if(startIndex <= 0) break;
					seperatorCount ++ ;
					startIndex ++;
				}
				if(startIndex > 0)
				{
					idxLength = startIndex-prevIndex ;
					strArr [index]=strDetails.Substring(prevIndex , idxLength );
					intQtyArr[index] = GetTotal(strArr [index]);

					prevIndex = startIndex;
				}
				else
				{
					strArr [index] = strDetails.Substring(  prevIndex );
					intQtyArr[index] = GetTotal(strArr [index]);
				}
				// Stripping the markers leaves the number, so "((3))" prints as "3" and that line
				// becomes four characters shorter than its padded tag.
				strArr [index] = strArr [index].Replace("((" , string.Empty);
				strArr [index] = strArr [index].Replace("))" , string.Empty);

			}
			return strArr ;
		}
/// <summary>
/// For getting total.
/// </summary>
/// <param name="strTxt"></param>
/// <returns></returns>
		private int GetTotal(string strTxt)
		{
			// Sums the whole numbers inside each ((...)) pair; empty or non-numeric contents count
			// as 0, so "((3)) ((4)) ((x))" gives 7.
			int rvalue=0;
			int index=0;
			int finalIndex=0;
			int localValue=0;
			int lines=0;
			string quantity=string.Empty;

			do
			{
				// IndexOf gives -1 when no "((" is left, and -1 + 2 = 1 ends the loop.
				index = strTxt.IndexOf("((" , index) + 2;
				finalIndex = strTxt.IndexOf("))" , index);
				if(index > 1)
				{
					quantity = strTxt.Substring(index,finalIndex - index);
					lines++;
					index ++;
					if(quantity.Equals(string.Empty) || !FormValidator.isAnyNumeric (quantity))
					{
						localValue =0;
					}
					else
					{
						localValue = Convert.ToInt32(quantity);
					}
					rvalue = rvalue + localValue ;
				}
			}
			while (index > 1);


			return rvalue;
		}
		#endregion
	}
}
