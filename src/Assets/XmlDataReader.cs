/*
 * Reads rows from an Excel SpreadsheetML XML file and passes their cells to data objects. OpenFile
 * loads the file and selects a worksheet, and CloseFile clears that state. FillObject is then
 * called repeatedly to send the next data row's cells, by column number, to an object's
 * OnSetValue. The first two rows of the sheet are skipped.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class XmlDataReader : MonoBehaviour
{	
	public int rowCount = 0;
	private int mCurRow = 0;
	XmlDocument doc = null;
	XmlNamespaceManager nsmgr = null;
	XmlNodeList rows = null;
	XmlNodeList sheets = null;
	
	public void OpenFile(string filename, AssetBundle assetBundle)
	{		
		// Opening a file again drops the previous document and resets the row cursor.
		if(doc!=null) 
		{
			CloseFile();
		}
		string xSheetName = string.Empty;
		string xFileName = string.Empty;
		// A name of the form sheet@file selects the worksheet named before the @; without an @,
		// the first worksheet is used.
		if (filename.Contains("@"))
		{
			int pos = filename.IndexOf("@");
			xSheetName = filename.Substring(0, pos);
			xFileName = filename.Substring(pos + 1);
		}
		else
		{
			xFileName = filename;
		}
		doc = new XmlDocument();
		doc.XmlResolver = null;
		// Only this project-relative path is tried. If the file is absent, the document stays
		// empty, no sheets match, and rowCount becomes 0 with a warning.
		if (File.Exists("Assets/_UpdateAssets/Xml/" + xFileName))
		{
			doc.Load("Assets/_UpdateAssets/Xml/" + xFileName);
		}
		
		nsmgr = new XmlNamespaceManager(doc.NameTable);
		// SpreadsheetML elements live in this namespace, so the XPath queries need the prefix
		// mapped.
		nsmgr.AddNamespace("default", "urn:schemas-microsoft-com:office:spreadsheet");		
		sheets = doc.SelectNodes("//default:Workbook/default:Worksheet", nsmgr);
		if (xSheetName.Length > 0)
		{
			for (int i = 0; i < sheets.Count; ++i)
			{
				XmlAttribute xAtt = sheets[i].Attributes["ss:Name"];
				if (xAtt != null)
				{
					if (xAtt.InnerText == xSheetName)
					{
						rows = sheets[i].SelectNodes("default:Table/default:Row", nsmgr);
						break;
					}
				}
			}
		}
		else if (sheets.Count > 0)
		{
			rows = sheets[0].SelectNodes("default:Table/default:Row", nsmgr);
		}
		
		// Two rows are left out of the count, so a sheet with 10 Row elements gives rowCount 8.
		rowCount = rows == null ? 0 : rows.Count - 2;
		if( rowCount <= 0 ) Debug.LogWarning("No data or reading error for:" + filename);
	}
	
	public void CloseFile()
	{
		rowCount = 0;
		mCurRow = 0;
		doc = null;
		rows = null;
	}
	
	public bool FillObject( BaseDataObject obj )
	{
		// mCurRow counts data rows, so it is offset past the two skipped rows.
		int xRealRow = mCurRow + 2;
		if (xRealRow < rows.Count)
		{
			XmlNodeList xNodeList = rows[xRealRow].SelectNodes("default:Cell", nsmgr);
			int xCell = 1;
			for (int i = 0; i < xNodeList.Count; ++i)
			{
				XmlNode xNode = xNodeList[i].SelectSingleNode("default:Data", nsmgr);
				// ss:Index marks a jump over empty cells, and later cells keep counting from that
				// index.
				XmlAttribute xAtt = xNodeList[i].Attributes["ss:Index"];
				if (xAtt != null)
				{
					int xNewCell = int.Parse(xAtt.InnerText);
					// A row whose first cell is missing, blank or skipped by ss:Index returns
					// false without advancing mCurRow.
					if (xCell == 1 && xNewCell > 1)
					{
						return false;
					}
					xCell = xNewCell;
				}
				if( xNode != null )
				{
			 		if(  xCell == 1 && xNode.InnerText.Length <= 0 )
						return false;
					obj.OnSetValue(xCell, xNode.InnerText);
				}
				else{
					if( xCell == 1 )
						return false;
				}
					
				xCell++;
			}
			// The cursor advances only after a full row has been passed. Once past the last row,
			// the method still returns true but sets nothing.
			mCurRow++;
		}
		return true;
	}
}
