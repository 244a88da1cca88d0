using System;
using UnityEngine;

public class ExamSentenceModel
{
	public ExamSentenceView cView;
	public ExamSentenceController cController;

	public Belvovo.ObjectMap cPrevParameters;

	// Serveral properties are defined here.
	public ExamCheatSentence Reference
	{
		get { return cPrevParameters.GetValue<ExamCheatSentence>("exam_types_word"); }
	}

	public void LinkParameters(Belvovo.ObjectMap parameters)
	{
		cPrevParameters = parameters;
	}
		
	// Determine what to do when the user inserted the selected words.
	public static int count;

	/// <summary>
	/// Read when the model is created, so ExamContainerView.I must already exist.
	/// </summary>
	private ExamContainerModel examModel = ExamContainerView.I.cModel;
	public void CheckWordToSentence()
	{
		count = 0;

		// Get the examination sentence object.
		ExamCheatSentence o = Reference;
		bool bAllCorrect = true;

		// When the current sentence is fully filled with words ...
		for(int i = 0; i < o.acCurSentence.Length; i++)
		{
			if(o.acCurSentence[i] == null)
			{
				count++;
			}
		}

		if(count == 0)
		{
			// ... check whether they are properly composed as a sentence.
			bAllCorrect = true;
			for(int i = 0; i < o.acOriginal.Length; i++)
			{
				if(o.acOriginal[i] != null)
				{
					Debug.Log(o.acOriginal[i].szWord);
					Debug.Log(o.acCurSentence[i].szWord);
					// Compared with case, unlike IsCorrect; slots whose acOriginal entry is null
					// are skipped.
					if(!((o.acOriginal[i].szWord).Equals(o.acCurSentence[i].szWord)))
					{
						bAllCorrect = false;
					}
				}
			}
			// isInit skips scoring on the check that runs when the view opens, so a sentence that
			// is already full is not scored again.
			if(cView.isInit == false)
			{
				if(bAllCorrect == false)
				{
					examModel.writingCount[examModel.iCurPageInx]++;
				}

				if(bAllCorrect == true)
				{
					if(examModel.writingComplete[examModel.iCurPageInx] == false)
					{
						// Counts as right only if solved before 3 wrong full attempts; after that
						// the page is closed and marked wrong.
						if(examModel.writingCount[examModel.iCurPageInx] < 3)
						{
							examModel.writingOX[examModel.iCurPageInx] = true;
							examModel.writingComplete[examModel.iCurPageInx] = true;	
						}
						else
						{
							examModel.writingComplete[examModel.iCurPageInx] = true;
						}
					}

					cView.correct.SetTrigger("Play");
					cView.audioSource.clip = cView.correct_clip;
					cView.audioSource.Play();
				}
				else
				{
					if(examModel.writingComplete[examModel.iCurPageInx] == false)
					{
						if(examModel.writingCount[examModel.iCurPageInx] < 3)
						{
							examModel.writingOX[examModel.iCurPageInx] = false;
						}
						else
						{
							examModel.writingComplete[examModel.iCurPageInx] = true;
						}
					}

					cView.sorry.SetTrigger("Play");
					cView.audioSource.clip = cView.sorry_clip;
					cView.audioSource.Play();
				}
			}
			else
			{
				cView.isInit = false;
			}
			Debug.Log(examModel.writingOX[examModel.iCurPageInx]);
			cView.allPress = true;
		}
		else
		{
			cView.isInit = false;
		}
		Debug.Log(count);
	}

	// When a users clicked the keypad ...
	public void AddWordToSentence(int index)
	{
		// ... get the examination sentence object.
		ExamCheatSentence o = Reference;
		
		// Insert the correspond selection to current sentence.
		for(int i = 0; i < o.acCurSentence.Length; i++)
		{
			if(o.acCurSentence[i] == null)
			{
				o.acCurSentence[i] = o.acWords[index];
				break;
			}
		}
		
		cView.SetupSelections();
	}

	/// <summary>
	/// Fills every slot with the answer order, showing the correct sentence.
	/// </summary>
	public void CompleteSentence()
	{
		ExamCheatSentence o = Reference;		
		for(int i = 0; i < o.acCurSentence.Length; i++)
		{
			o.acCurSentence[i] = o.acOriginal[i];
		}
		cView.SetupSelections();
	}

	// When a users clicked the word in sentence ...
	public void RemoveWordFromSentence(int index)
	{
		// ... get the examination sentence object.
		ExamCheatSentence o = Reference;
		bool isFound = false;

		// Remove the correspond selection to current sentence.
		for(int i = 0; i < o.acCurSentence.Length; i++)
		{
			// After the word is found, each later slot moves one place left, so filled slots stay
			// together at the front.
			if(isFound)
			{
				o.acCurSentence[i - 1] = o.acCurSentence[i];
				o.acCurSentence[i] = null;
			}
			else
			{
				if(o.acCurSentence[i] != null && o.acCurSentence[i].iInx == index)
				{
					o.acCurSentence[i] = null;
					isFound = true;
				}
			}
		}

		cView.SetupSelections();
	}

	// When a users clicked the reset button ...
	public void RemoveAllWords()
	{
		// ... get the examination sentence object.
		ExamCheatSentence o = Reference;

		// Reset every selection.
		for(int i = 0; i < o.acCurSentence.Length; i++)
		{
			o.acCurSentence[i] = null;
		}

		cView.SetupSelections();
	}

	public void LinkGroup(ExamSentenceView view, ExamSentenceController controller)
	{
		cView = view;
		cController = controller;
	}
}
