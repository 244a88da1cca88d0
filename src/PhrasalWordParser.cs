/*
 * Reads tab-separated phrasal-word files into PackManager. All of these words go under one new
 * phrasal Term and the most recently added Grade. A Subject is created the first time its name
 * appears, and it is registered with PackManager.Subjects, the grade and the term. Grades must
 * already contain a grade before this runs.
 */
using Belvovo;
using System.IO;

public static class PhrasalWordParser {

	public static void Parse(params string[] filePaths)
	{
		Term te = new Term(0, false, Categories.Phrasal);
		PackManager.Terms.Add(te);

		Grade gr = PackManager.Grades.GetLast();
		gr.AddTerm(te);
		
		for(int f = 0; f < filePaths.Length; f++)
		{
			string path = filePaths[f];
			if (!File.Exists(path))
				continue;
			
			string prevSubject = null;
			TextLineReader reader = new TextLineReader(path);
			if (!reader.IsReady)
				continue;
			// Throws away the first line before the data loop starts.
			reader.Read();
			string line = null;
			while ((line = reader.Read()) != null)
			{
				Word word = new Word(Categories.Phrasal);

				string[] atts = line.Split('\t');
				// Reads columns 0 to 11 by fixed position: a line with fewer fields throws
				// IndexOutOfRangeException, and a non-numeric first column makes int.Parse throw.
				word.iInx = int.Parse(atts[0].Trim());
				word.SetDay(atts[1].Trim());
				word.szSubject = atts[2].Trim();
				word.szImageFile = atts[3].Trim() + ".png";
				word.szWordAudioFile = atts[4].Trim() + ".mp3";
				word.szSentenceAudioFile = atts[5].Trim() + ".mp3";
				word.szWord = atts[6].Trim();
				word.szDefinition = atts[7].Trim();
				word.szRelType = atts[8].Trim();
				word.szRelWord = atts[9].Trim();
				word.szSentence = atts[10].Trim();
				word.szSentenceTrans = atts[11].Trim();
				
				word.cGrade = gr;
				PackManager.PhrasalWords.Add(word);

				// The name-change test skips the lookup for consecutive rows of the same subject;
				// FindSubject still stops a name that comes back later from creating a second
				// Subject.
				if (prevSubject != word.szSubject)
				{
					prevSubject = word.szSubject;
					if (PackManager.FindSubject(word.szSubject) == null)
					{
						Subject subject = new Subject(word.szSubject, Categories.Phrasal);
						PackManager.Subjects.Add(subject);
						gr.AddSubject(subject);
						word.cSubject = subject;
						te.AddSubject(subject);
					}
				}

				// Looks the subject up again so every word gets the single shared Subject for its
				// name, whether or not it was just created.
				word.cSubject = PackManager.FindSubject(word.szSubject);
				word.cSubject.AddWord(word);
			}
		}
	}
}
