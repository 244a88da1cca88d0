/*
 * Reads tab-separated files into ExamD records appended to PackManager.ExamsD, with the Word
 * lookup chosen by category. A row's field count picks its layout: exactly ten fields is read as a
 * non-standard row that passes over field 3, and any other count uses the shorter standard layout.
 * After the fields are read, the Word is looked up and DetermineReplaceLine runs on it.
 */
using UnityEngine;
using System;

public static class ExamDParser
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
				// Stops the whole parse on a file that is not ready, not just this one.
				return;
			}
			lineReader.Read(false);
			
			string szLine = null;
			
			while ((szLine = lineReader.Read(false, true)) != null)
			{
				ExamD aData = new ExamD();
				
				string[] aszSplit = szLine.Split('\t');

				// Example: a 10-field row takes the answer from field 4 and the answer number from
				// field 9. A 9-field row takes them from fields 3 and 8.
				if (aszSplit.Length == 10)
				{
					aData.iInx = int.Parse(aszSplit[0].Trim());
					aData.szDay = aszSplit[1].Trim();
					aData.szQuestion= aszSplit[2].Trim();
					aData.szAnswer = aszSplit[4].Trim();
					aData.szDefinition = aszSplit[5].Trim();
					aData.aszSelections = new string[]
					{
						aszSplit[6].Trim(),
						aszSplit[7].Trim(),
						aszSplit[8].Trim()
					};
					aData.iAnswer = int.Parse(aszSplit[9].Trim());
					aData.isStandard = false;
				}
				else
				{
					aData.iInx = int.Parse(aszSplit[0].Trim());
					aData.szDay = aszSplit[1].Trim();
					aData.szQuestion= aszSplit[2].Trim();
					aData.szAnswer = aszSplit[3].Trim();
					aData.szDefinition = aszSplit[4].Trim();
					aData.aszSelections = new string[]
					{
						aszSplit[5].Trim(),
						aszSplit[6].Trim(),
						aszSplit[7].Trim()
					};
					aData.iAnswer = int.Parse(aszSplit[8].Trim());
					aData.isStandard = true;
				}

				// Must come before DetermineReplaceLine, which reads cWord.emCategory.
				aData.cWord = fnFindWord(aData.iInx);
				aData.DetermineReplaceLine();
				
				PackManager.ExamsD.Add(aData);
			}
		}
	}
}
