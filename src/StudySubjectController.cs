/*
 * Turns a tapped subject cell or review cell into the parameters for a study run, then opens
 * ProcessView. Review cells (iType 1 or 2) get a mode, their term and a shuffled word list built
 * from missed words. Plain cells get Normal mode, a copy of the subject's words and the subject
 * itself.
 */
#region

using System;
using System.Collections.Generic;
using Belvovo;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

/// <summary>
/// 선택창
/// </summary>
[RequireComponent (typeof(StudySubjectView))]
public class StudySubjectController : MonoBehaviour
{

	[HideInInspector]
	public StudySubjectView cView;
	public StudySubjectModel cModel;


	public void OnSelectedCell (StudySubjectGroup.StudySubjectCell cell)
	{

		// mapParameter is the same map the view received, not a copy, so every key set below is
		// written into the previous parameters.
		ObjectMap prevParameters = cModel.cPrevParameters;


		/// 진행 Parameters 등록
        
		ObjectMap mapParameter = prevParameters;
		if (cell.iType > 0) {
			mapParameter.SetValue ("cur_process_mode", cell.iType == 1 ? ProcessTypes.ShortTerm : ProcessTypes.LongTerm);
			mapParameter.SetValue ("cur_process_term", cell.cTerm);
        
			List<Subject> subjects = cell.cTerm.lcSubjects;
			List<Word> lcWordsResult = new List<Word> ();
			if (cell.cTerm.emCategory == Categories.Standard || cell.cTerm.emCategory == Categories.Irregular) {
				// Standard terms read missed words from PDMissedWords and Irregular terms from
				// PDSpecialMissWords; the missed words of every subject in the term are appended
				// in order.
				Func<Subject,List<Word>> getMissedWordFunc = (cell.cTerm.emCategory == Categories.Standard) ? PDMissedWords.GetFromSubject : (Func<Subject, List<Word>>)PDSpecialMissWords.GetFromSubject;
            
				for (int i = 0; i < subjects.Count; i++) {
					List<Word> missedWords = getMissedWordFunc (subjects [i]);
					Extensions.AddList (lcWordsResult, missedWords);
				}

				// Standard and Irregular reviews end with this many words, or all of the term's
				// words when it holds fewer.
				const int cMaximumWordsPerTypeA = 20;
            
				// Too few missed words: random words that were not missed are added until the
				// total is 20 or none are left. Duplicates are skipped by the Contains check.
				if (lcWordsResult.Count < cMaximumWordsPerTypeA) {
					List<Word> allWords = new List<Word>();
	            


				for (int i = 0; i < subjects.Count; i++) {
                    for (int j = 0; j < subjects[i].lcWords.Count; j++)
                    {
                        Word _word = subjects[i].lcWords[j];

                        // allWords holds only words that were not missed. A word listed under two
                        // subjects can still enter it twice, and the Contains check in the loop
                        // below absorbs that.
                        if (!lcWordsResult.Contains(_word))
                        {
                            allWords.Add(subjects[i].lcWords[j]);
                        }
                    }
				}
            
				while (lcWordsResult.Count < cMaximumWordsPerTypeA && allWords.Count > 0) {
					Word random = allWords.GetRandom ();
					allWords.Remove (random);
					if (!lcWordsResult.Contains (random)) {
						lcWordsResult.Add (random);
					}
				}
				} else {
					// With more than 20 missed words, random ones are dropped until exactly 20
					// remain; for example, 27 missed words lose 7.
					while (lcWordsResult.Count > cMaximumWordsPerTypeA) {
						lcWordsResult.RemoveAt (lcWordsResult.GetRandomIndex ());
					}
				}



			} else if (cell.cTerm.emCategory == Categories.Phrasal) {
				// Phrasal terms take every word of every subject, with no cap.
				for (int i = 0; i < subjects.Count; i++) {
					List<Word> words = subjects [i].lcWords;
					for (int j = 0; j < words.Count; j++) {
						lcWordsResult.Add (words [j]);
					}
				}
			} 
			// Every review list is shuffled before it is stored.
			lcWordsResult.Randomize ();
			mapParameter.SetValue ("cur_process_words", lcWordsResult);
		} else {
			mapParameter.SetValue ("cur_process_mode", ProcessTypes.Normal);
        

			List<Word> words = null;
			// A new list is built, so the run gets its own list rather than the subject's lcWords.
			words = new List<Word> (cell.cSubject.lcWords);
			mapParameter.SetValue ("cur_process_words", words);


			mapParameter.SetValue ("cur_process_subject", cell.cSubject);
		}

		/// 화면 전환
		AppController.TransitionView (cView, ViewTypes.ProcessView, false, mapParameter);



	}

	/// Models & Controllers
	
	public void LinkGroup (StudySubjectView view, StudySubjectModel model)
	{
		cView = view;
		cModel = model;
	}
}
