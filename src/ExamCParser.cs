/*
 * Reads tab-separated files into ExamC records added to PackManager.ExamsC, always linking the
 * Word through FindPhrasalWord. The first line of each file is skipped, and the columns are index,
 * day, question, definition and answer.
 */
using UnityEngine;

public static class ExamCParser
{
	public static void Parse (params string[] filePaths)
	{
		for (int i = 0; i < filePaths.Length; i++)
		{
			string szFilePath = filePaths[i];
			TextLineReader lineReader = new TextLineReader(szFilePath);
			
			if (!lineReader.IsReady)
			{
				// Returns rather than skipping, so a file that is not ready stops later files too.
				return;
			}
			lineReader.Read(false);
			
			string szLine = null;
			
			while ((szLine = lineReader.Read(false, true)) != null)
			{
				ExamC aData = new ExamC();

				string[] aszSplit = szLine.Split('\t');
				aData.iInx = int.Parse(aszSplit[0].Trim());
				aData.szDay = aszSplit[1].Trim();
				aData.szQuestion = aszSplit[2].Trim();
				aData.szDefinition = aszSplit[3].Trim();
				aData.szAnswer = aszSplit[4].Trim();
				aData.cWord = PackManager.FindPhrasalWord(aData.iInx);

				PackManager.ExamsC.Add(aData);
			}
		}
	}
}
