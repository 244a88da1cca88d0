using UnityEngine;
using System.IO;
using Belvovo;

public static class IrregularWordParser
{
	public static void Parse (params string[] filePaths)
	{
		// A single short term and a new grade hold every irregular subject from these files.
		Term cTerm = new Term(0, true, Categories.Irregular);
		PackManager.Terms.Add(cTerm);
		
		Grade cGrade = new Grade(PackManager.Grades.Count);
		PackManager.Grades.Add(cGrade);
		
		cGrade.AddTerm(cTerm);

		for (int i = 0; i < filePaths.Length; i++)
		{
			string szFilePath = filePaths[i];

			// A missing file is skipped, and later files are still read.
			if (!File.Exists(szFilePath))
			{
				continue;
			}

			string szSubject = null;
			TextLineReader lineReader = new TextLineReader(szFilePath);

			if (!lineReader.IsReady)
			{
				continue;
			}
			lineReader.Read(false);

			string szLine = null;

			while ((szLine = lineReader.Read(false)) != null)
			{
				Word cNewWord = new Word(Categories.Irregular);

				string[] aszSplit = szLine.Split('\t');
				cNewWord.iInx = int.Parse(aszSplit[0].Trim());
				cNewWord.SetDay(aszSplit[1].Trim());
				cNewWord.szSubject = aszSplit[2].Trim();
				cNewWord.szImageFile = aszSplit[3].Trim() + ".png";
				cNewWord.szWordAudioFile = aszSplit[4].Trim() + ".mp3";
				cNewWord.szWord = aszSplit[5].Trim();
				cNewWord.szPastWord = aszSplit[6].Trim();
				cNewWord.szContWord = aszSplit[7].Trim();
				cNewWord.szDefinition = aszSplit[8].Trim();
				// Irregular verbs come with no example sentence.
				cNewWord.szSentence = cNewWord.szSentenceTrans = string.Empty;
				cNewWord.cGrade = cGrade;

				PackManager.IrregularWords.Add(cNewWord);

				// A new subject is made only when the subject name changes and no subject of that
				// name exists yet.
				if (szSubject != cNewWord.szSubject)
				{
					szSubject = cNewWord.szSubject;

					if (PackManager.FindSubject(cNewWord.szSubject) == null)
					{
						Subject cSubject = new Subject(cNewWord.szSubject, Categories.Irregular);
						PackManager.Subjects.Add(cSubject);
						cGrade.AddSubject(cSubject);

						cNewWord.cSubject = cSubject;
						cTerm.AddSubject(cSubject);
					}
				}
				// Each word goes to the subject of its name, wherever its row stands.
				Subject cWordSubject = PackManager.FindSubject(cNewWord.szSubject);
				cNewWord.cSubject = cWordSubject;
				cWordSubject.AddWord(cNewWord);
			}
		}
	}
}
