/*
 * Reads tab-separated files into ExamE records added to the caller's list, linking each Word
 * through FindIrregularWord. After index and day come three references, the question, three
 * selections and a one-based answer number.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class ExamEParser
{
	public static void Parse (List<ExamE> session, params string[] filePaths)
	{
		for (int i = 0; i < filePaths.Length; i++)
		{
			string szFilePath = filePaths[i];
			TextLineReader lineReader = new TextLineReader(szFilePath);
			
			if (!lineReader.IsReady)
			{
				// Returns, so a file that is not ready also stops every later file.
				return;
			}
			lineReader.Read(false);
			
			string szLine = null;
			
			while ((szLine = lineReader.Read(false, true)) != null)
			{
				ExamE aData = new ExamE();
				
				string[] aszSplit = szLine.Split('\t');
				aData.iInx = int.Parse(aszSplit[0].Trim());
				aData.szDay = aszSplit[1].Trim();
				aData.aszReferences = new string[]
				{
					aszSplit[2].Trim(),
					aszSplit[3].Trim(),
					aszSplit[4].Trim()
				};
				aData.szQuestion= aszSplit[5].Trim();
				aData.SetupSelections(aszSplit[6].Trim(), aszSplit[7].Trim(), aszSplit[8].Trim());
				aData.iAnswer = int.Parse(aszSplit[9].Trim());
				// The answer number is one-based: 2 picks aszSelections[1].
				aData.szAnswer = aData.aszSelections[aData.iAnswer - 1];
				// Runs after SetupSelections and the references are set, since it reads both.
				aData.DetermineFills();
				aData.cWord = PackManager.FindIrregularWord(aData.iInx);

				session.Add(aData);
			}
		}
	}
}
