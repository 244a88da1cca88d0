/*
 * Builds standard words from tab-separated files, making one new Grade for each file that exists,
 * and groups each grade's subjects into Terms as they appear. A row with a value in column 0 is a
 * main word: it is added to PackManager.Words and to its Subject. A row whose column 0 is empty is
 * an alternative form and is added to the previous main word's lcAlternatives. Terms are created
 * each time a grade's subject count reaches a multiple of 5.
 */
using UnityEngine;
using Belvovo;
using System.IO;

public static class StandardWordParser {

	public static void Parse(params string[] filePaths)
	{
		for (int f = 0; f < filePaths.Length; f++)
		{
			string path = filePaths[f];
			if (!File.Exists(path))
				continue;

			Grade gr = new Grade(PackManager.Grades.Count);
			PackManager.Grades.Add(gr);

			string prevSubject = null;
			TextLineReader reader = new TextLineReader(path);
			if (!reader.IsReady)
			{
				// Taking the unreadable grade back out keeps each Grade's index equal to its
				// position in Grades.
				PackManager.Grades.Remove(gr);
				continue;
			}
			reader.Read();
			string line = null;
			Word prev = null;

			int cnt = 0;
			int group = 0;
			while ((line = reader.Read()) != null)
			{

				Word word = new Word(Categories.Standard);
				
				string[] atts = line.Split('\t');
				if (!string.IsNullOrEmpty(atts[0]))
				{
					// cnt restarts at every main word, so the main word gets 0 and its
					// alternatives get 1, 2, and so on.
					cnt = 0;
					word.iInx = int.Parse(atts[0].Trim());

					word.SetDay(atts[1].Trim());
					word.szSubject = atts[2].Trim();

					word.szImageFile = atts[4].Trim() + ".png";
					word.szWordAudioFile = atts[5].Trim() + ".mp3";
					word.szSentenceAudioFile = atts[6].Trim() + ".mp3";

					word.szWord = atts[8].Trim();
					word.SetWordType(atts[9].Trim());
					word.szDefinition = atts[10].Trim();
					word.szRelType = atts[11].Trim();
					word.szRelWord = atts[12].Trim();
					word.szSentence = atts[13].Trim();
					word.szSentenceTrans = atts[14].Trim();

					word.szSubjectKorean = atts[3].Trim();

                    word.wordCount = cnt;
                    cnt++;

					prev = word;
					word.cGrade = gr;
					PackManager.Words.Add(word);

					if (prevSubject != word.szSubject)
					{
						prevSubject = word.szSubject;
						if (PackManager.FindSubject(word.szSubject) == null)
						{
							Subject subject = new Subject(word.szSubject, word.szSubjectKorean, Categories.Standard);
							PackManager.Subjects.Add(subject);
							gr.AddSubject(subject);
							word.cSubject = subject;
							
							// The subject count modulo 10 is 0 or 5 only at counts 5, 10, 15 and
							// so on, so the blocks below run only at those counts.
							int subj = gr.lcSubjects.Count % 10;

							// At counts 5, 10, 15 and so on, this adds a Term flagged true whose
							// start is count - 5: 0 at count 5, then 5 at count 10.
							if (subj == 5 || (subj == 0 && gr.lcSubjects.Count >= 5))
							{
								Term te = new Term(gr.lcSubjects.Count - 5, true, Categories.Standard);
								Debug.Log("term startIDX : " + (gr.lcSubjects.Count - 5));
								for(int a = 0; a < 5; a++)
									te.AddSubject(gr.lcSubjects[te.iMaxInx]);
								gr.AddTerm(te);
								PackManager.Terms.Add(te);
							}

							// Runs from count 10 onward, and group goes up by one each time, so
							// the start is always 0. For example, 10 - (10 + 0) = 0, 15 - (10 + 5)
							// = 0, and 20 - (10 + 10) = 0, giving terms over the first 10, 15 and
							// 20 subjects.
							if ((subj == 0 && gr.lcSubjects.Count >= 6) || (subj == 5 && gr.lcSubjects.Count >= 6))
							{
								Term te = new Term(gr.lcSubjects.Count - (10 + group * 5), false, Categories.Standard);
								for (int a = 0; a < 10 + group *5; a++)
									te.AddSubject(gr.lcSubjects[te.iMaxInx]);
								gr.AddTerm(te);
								PackManager.Terms.Add(te);
								group++;
							}
						}	
					}

					word.cSubject = PackManager.FindSubject(word.szSubject);
					word.cSubject.AddWord(word);
				}
				else
				{
					// Alternative rows read only columns 8 to 13 and get no index, subject, grade
					// or media file names; they are not added to Words.
					prev.lcAlternatives.Add(word);
					word.szWord = atts[8].Trim();
					word.SetWordType(atts[9].Trim());
					word.szDefinition = atts[10].Trim();
					word.szRelType = atts[11].Trim();
					word.szRelWord = atts[12].Trim();
					word.szSentence = atts[13].Trim();
                    // Post-increment gives this row the current cnt and then moves cnt on for the
                    // next alternative.
                    word.wordCount = cnt++;
				}
			}
		}
	}
}
