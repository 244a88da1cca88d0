/*
 * Parses tab-separated files into ExamB records appended to PackManager.ExamsB. The Word lookup is
 * chosen by category before any file is opened. Each file's first line is dropped. The seven
 * columns per row are index, day, question, three selections and the answer number.
 */
using UnityEngine;
using System;

public static class ExamBParser
{
	public static void Parse (Categories category, params string[] filePaths)
	{
		Func<int, Word> fnFindWord = null;

		switch (category)
		{
		case Categories.Standard: fnFindWord = PackManager.FindWord; break;
		case Categories.Irregular: fnFindWord = PackManager.FindIrregularWord; break;
		case Categories.Phrasal: fnFindWord = PackManager.FindPhrasalWord; break;
		}

		for (int i = 0; i < filePaths.Length; i++)
		{
			string szFilePath = filePaths[i];
			TextLineReader lineReader = new TextLineReader(szFilePath);
			
			if (!lineReader.IsReady)
			{
				// A file that is not ready ends the whole call, so files after it are not read.
				return;
			}
			lineReader.Read(false);
			
			string szLine = null;
			
			while ((szLine = lineReader.Read(false, true)) != null)
			{
				ExamB aData = new ExamB();

				string[] aszSplit = szLine.Split('\t');
				aData.iInx = int.Parse(aszSplit[0].Trim());
				aData.szDay = aszSplit[1].Trim();
				aData.szQuestion= aszSplit[2].Trim();
				aData.aszSelections = new string[]
				{
					aszSplit[3].Trim(),
					aszSplit[4].Trim(),
					aszSplit[5].Trim()
				};
				aData.iAnswer = int.Parse(aszSplit[6].Trim());
				aData.cWord = fnFindWord(aData.iInx);
				
				PackManager.ExamsB.Add(aData);
			}
		}
	}
}
