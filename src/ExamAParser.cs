/*
 * Reads tab-separated exam files into ExamA records appended to PackManager.ExamsA. The category
 * picks which PackManager lookup turns each row's index into its Word. The first line of each file
 * is read and dropped. Columns are index, day, question, three selections and answer number.
 */
using UnityEngine;
using System;

public static class ExamAParser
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
				// Returning here rather than continuing means no later file in the list is read.
				return;
			}
			lineReader.Read(false);

			string szLine = null;

			while ((szLine = lineReader.Read(false, true)) != null)
			{
				ExamA aData = new ExamA();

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

				PackManager.ExamsA.Add(aData);
			}
		}
	}
}
