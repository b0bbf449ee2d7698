using System.Globalization;
using UnityEngine;

/// <summary>
/// Table of strings loaded from comma-separated text. The first line fixes the column count for
/// every row.
/// </summary>
public sealed class scCSV
{
	private string[] arHeader;
	private string[,] arData;
	private int iRowCount, iColCount;
	private bool bHeaderIsLoaded;
	
	public scCSV()
	{
	}
	
	public void LoadCSVFromResource(string sName, bool bHasHeader = true)
	{
		TextAsset ta = (TextAsset)Resources.Load(sName, typeof(TextAsset));
		LoadCSVFromString(ta.text, bHasHeader);
		Resources.UnloadAsset(ta);
	}
	
	
	public void LoadCSVFromString(string sRawData, bool bHasHeader = true)
	{
		// Splits on '\n' only. A trailing '\r' is cut from each data line and trimmed from the header names.
		string[] asLines = sRawData.Split("\n"[0]);
		string[] asCells = asLines[0].Split(","[0]);
		arHeader = new string[asCells.Length];
		iRowCount = asLines.Length;
		iColCount = asCells.Length;
		
		string[,] arBuffer = new string[iRowCount,iColCount];	// over allocate then trim to fit.
		int iLineStart = bHasHeader?1:0;
		int iRow = 0;

		if(bHasHeader)
		{
			bHeaderIsLoaded = true;
			for(int xx=0;xx<iColCount;xx++)
			{
				arHeader[xx] = asCells[xx].Trim().ToLower();
			}
		}
		
		for(int xx=iLineStart;xx<iRowCount;xx++)
		{
			// Every data row needs at least as many cells as the first line, or the copy below
			// throws. Extra cells are ignored.
			asCells = asLines[xx].TrimEnd("\r"[0]).Split( ","[0] );	
			
			// Rows whose first cell is empty are dropped, which covers blank lines and a trailing
			// newline.
			if(string.Empty != asCells[0] && null != asCells[0])
			{
				for(int yy=0;yy<iColCount;yy++)
				{
					// Order of steps: double quotes are stripped first, then the literal \n
					// becomes a newline, /c becomes a comma and /q becomes a single quote. For
					// example, Hi/c there/q becomes Hi, there'.
					arBuffer[iRow,yy] = asCells[yy].Replace("\"", string.Empty);		// oops. Can't use literal quotes as the string that they are meant to be
					arBuffer[iRow,yy] = arBuffer[iRow,yy].Replace("\\n","\n");			// so use esc chars	or place hold characters as the imported sting
					arBuffer[iRow,yy] = arBuffer[iRow,yy].Replace("/c",",");			// for literal commas in text
					arBuffer[iRow,yy] = arBuffer[iRow,yy].Replace("/q","'");			// and single quotes. use the '/q' version. case sensitive
					arBuffer[iRow,yy] = arBuffer[iRow,yy].Trim();
				}
				iRow++;
			}
		}
		
		arData = new string[iRow,iColCount];
		
		for(int xx=0;xx<iRow;xx++)
		{
			for(int yy=0;yy<iColCount;yy++)
			{
				arData[xx,yy] = arBuffer[xx,yy];
			}
		}
		
		// From here on, the row count excludes the header and any skipped rows.
		iRowCount = iRow;
	}
	
	public int Find(string sKey)	// find first instance of the string in col 0, return -1 if not found
	{
		int iReturn = -1;
		sKey = sKey.ToLower();
		for(int xx=0;xx<iRowCount;xx++)
		{
			// Compares case-insensitively against column 0, and the first match wins.
			if(sKey == arData[xx,0].ToLower())	// case insensitive compare
			{
				iReturn = xx;
				break;
			}
		}
		return iReturn;
	}
	
	//get the string via indexes
	public string Get(int iRow, int iCol)			// returns empty string if invalid row or col is requested
	{
		string sRet = string.Empty;
		
		if((iRowCount > iRow && iColCount > iCol) && (-1 < iRow && -1 < iCol))
		{
			sRet = arData[iRow,iCol];
		}
		
		return sRet;
	}
	
	public int GetInt(int iRow, int iCol)
	{
		// An out-of-range cell comes back empty, which int.Parse rejects with a FormatException.
		// float.Parse reads the data's dots whatever the device culture.
		return int.Parse( Get (iRow, iCol) );	
	}
	
	public float GetFloat(int iRow, int iCol)
	{
		return float.Parse( Get (iRow, iCol), CultureInfo.InvariantCulture );
	}
	
	public bool GetBool(int iRow, int iCol)
	{
		bool bRet = false;
		string sTemp = Get(iRow,iCol);
		// "1", "true" and "yes" are true, with the latter two matched case-insensitively. Anything
		// else, including an empty cell, is false.
		if("1" == sTemp || "true" == sTemp.ToLower() || "yes" == sTemp.ToLower())
		{
			bRet = true;
		}
		
		return bRet;
	}
	

	//get the string via row index and col name	
	public string Get(int iRow, string sColName)
	{
		string sRet = string.Empty;

		if(iRowCount > iRow && -1 < iRow)
		{
			string sSearchTerm = sColName.ToLower();
			
			// Column names were lowercased at load. Without a header row, this lookup never
			// matches and returns an empty string.
			for(int xx=0;xx<iColCount;xx++)
			{
				if(sSearchTerm == arHeader[xx])
				{
					sRet = arData[iRow,xx];
					break;
				}
			}
		}
		return sRet;	
	}
	
	public int GetInt(int iRow, string sColName)
	{
		return int.Parse( Get(iRow, sColName));
	}
	
	public float GetFloat(int iRow, string sColName)
	{
		return float.Parse( Get (iRow, sColName), CultureInfo.InvariantCulture );
	}
	
	public bool GetBool(int iRow, string sColName)
	{
		bool bRet = false;
		string sTemp = Get(iRow,sColName);
		if("1" == sTemp || "true" == sTemp.ToLower() || "yes" == sTemp.ToLower())
		{
			bRet = true;
		}
		return bRet;
	}
	
	public int Length()	// row count
	{
		return iRowCount;
	}
	
	public int Width()	// col count
	{
		return iColCount;
	}
	
	public bool HasHeader()
	{
		return bHeaderIsLoaded;
	}
}
