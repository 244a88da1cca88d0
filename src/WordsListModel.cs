/*
 * Holds the words shown on the list screen as items with a selected flag. LinkParameters stores
 * the screen's parameters and rebuilds the list, so it must run before ViewMode is read. The view
 * mode picks favorites, missed words or all pack words, and iFilterMode then narrows them to one
 * grade. Selection changes update labels on WordsListView, and removing selected words also
 * rewrites each affected subject's stored word list in the database.
 */
using UnityEngine;
using System.Collections.Generic;
using WordsListGroup;
using Belvovo;

public class WordsListModel
{
	public class Item
	{
		public Word cWord;
		public bool bIsSelected;

		public Item(Word word)
		{
			cWord = word;
			bIsSelected = false;
		}
	}

	/// <summary>
	/// Built from PDFavWords in modes 0 and 2, then filtered by grade.
	/// </summary>
	public List<Item> lcWords;
	public ObjectMap cPrevParameters;

	public int iFilterMode;

	public WordsListModel()
	{
		lcWords = new List<Item>();
	}
	/// <summary>
	/// Read from the key "words_list_modes", defaulting to 0 when the key is absent.
	/// </summary>
	public int ViewMode { get { return cPrevParameters.GetValue<int>("words_list_modes", 0); } }

	public void LinkParameters(ObjectMap parameters)
	{
		cPrevParameters = parameters;
		DetermineWordsList();
	}

	public void SetupTopMenu()
	{
		TopMenuController.SetInterfaceTypes(TopMenuLeft.BackButton, TopMenuRight.None, TopMenuTitle.TextTitle);
		TopMenuController.SetBackButtonCallback(WordsListView.I.cController.OnBackButton);

		// Modes 0 and 2 share one title; any other mode leaves the title unset here.
		switch (ViewMode)
		{
			case 0: TopMenuController.SetTextTitle("나만의 단어장 듣기"); break;
			case 1: TopMenuController.SetTextTitle("틀린 단어 듣기"); break;
			case 2: TopMenuController.SetTextTitle("나만의 단어장 듣기"); break;
		}
	}

	public void DetermineWordsList()
	{
		lcWords.Clear();
		if (ViewMode == 0 || ViewMode == 2)
		{
			for (int i = 0; i < PDFavWords.Count(); i++)
			{
                lcWords.Add(new Item(PDFavWords.Get(i)));
            }
		}
		else if (ViewMode == 1)
		{
			for (int i = 0; i < PDMissedWords.Count(); i++)
				lcWords.Add(new Item(PDMissedWords.Get(i)));
		}
		else
		{
			// Any mode other than 0, 1 and 2 lists every word in the loaded pack.
			for (int i = 0; i < PackManager.Words.Count; i++)
				lcWords.Add(new Item(PackManager.Words[i]));
		}

		FilterWords();
	}

	void FilterWords()
	{
		// Filtering runs on every rebuild, so a change to iFilterMode takes effect at the next
		// DetermineWordsList.
		if (iFilterMode == 0)
			return;

		Grade g = null;
		switch (iFilterMode)
		{
			// Modes 1 to 4 pick grade index 0 to 3. When the pack has fewer grades, or the mode is
			// above 4, g stays null and only words whose cGrade is null survive.
			case 1: g = PackManager.Grades.Count > 0 ? PackManager.Grades[0] : null; break;
			case 2: g = PackManager.Grades.Count > 1 ? PackManager.Grades[1] : null; break;
			case 3: g = PackManager.Grades.Count > 2 ? PackManager.Grades[2] : null; break;
			case 4: g = PackManager.Grades.Count > 3 ? PackManager.Grades[3] : null; break;
		}

		for (int i = lcWords.Count - 1; i >= 0; i--)
		{
			if (lcWords[i].cWord.cGrade != g)
				lcWords.RemoveAt(i);
		}
	}

	/// <summary>
	/// Returns true when nothing is selected and false as soon as a selected item is found. In both
	/// cases it sets each active bottom bar's label to match.
	/// </summary>
	public bool CheckSelection()
	{
		for (int i = 0; i < lcWords.Count; i++)
		{
			if (lcWords[i].bIsSelected)
			{
				if (WordsListView.I.bottomView1.activeSelf)
					WordsListView.I.selectAll1.text = "선택해제";
				if (WordsListView.I.bottomView2.activeSelf)
					WordsListView.I.selectAll2.text = "선택해제";

				return false;
			}
		}

		if (WordsListView.I.bottomView1.activeSelf)
			WordsListView.I.selectAll1.text = "전체선택";
		if (WordsListView.I.bottomView2.activeSelf)
			WordsListView.I.selectAll2.text = "전체선택";
		return true;
	}

	public void SetSelectionAll(bool selected)
	{
		for (int i = 0; i < lcWords.Count; i++)
			lcWords[i].bIsSelected = selected;
		WordsListView.I.udpHolder.RefreshCells();
	}

	static string EscapeSqlValue(string value)
	{
		// Doubles each single quote so the value can sit inside quotes in SQL: it's becomes it''s.
		return value == null ? null : value.Replace("'", "''");
	}

	public void RemoveSelectedWords()
	{
		List<string> lcremoveWords = new List<string>();
		List<string> lcsubject = new List<string>();
		List<string> lcWordList = new List<string>();

		string[] itemarr = null;
		string[] scripts = new string[1];

		// Backwards walk keeps index i valid as rows are removed.
		for (int i = lcWords.Count - 1; i >= 0; i--)
		{
			if (lcWords[i].bIsSelected)
			{
				lcremoveWords.Add(lcWords[i].cWord.szWord);
				if (!lcsubject.Contains(lcWords[i].cWord.szSubject))
				{
					lcsubject.Add(lcWords[i].cWord.szSubject);
				}

				PDFavWords.RemoveWord(lcWords[i].cWord);
				lcWords.RemoveAt(i);
			}
		}
		for (int i = 0; i < lcsubject.Count; i++)
		{
			lcWordList.Clear();
			// Each subject row holds one comma-separated word list; the first result is split on
			// commas into entries.
			string name = AppController.db.SingleSelectWhere("Voca1StudyList", "vocabulary_word_list", "subject_name", "=", "'" + EscapeSqlValue(lcsubject[i]) + "'")[0];
			Debug.Log(name);
			scripts = AppController.db.SingleSelectWhere("Voca1StudyList", "vocabulary_word_list", "subject_name", "=", "'" + EscapeSqlValue(lcsubject[i]) + "'");
			itemarr = scripts[0].Split(new char[] { ',' });

			for (int j = 0; j < itemarr.Length; j++)
			{
				lcWordList.Add(itemarr[j]);
			}
			// The removal set spans every subject, so a word removed under one subject also leaves
			// any other affected subject's list that holds it. List.Remove drops only the first
			// copy. For example, "apple,banana,cherry" minus banana saves apple and cherry.
			for (int j = 0; j < lcremoveWords.Count; j++)
			{
				if (lcWordList.Contains(lcremoveWords[j]))
				{
					lcWordList.Remove(lcremoveWords[j]);
				}
			}
			AppController.SaveFavWordListFromSubject(lcWordList, lcsubject[i]);
		}

		WordsListView v = WordsListView.I;
		// After saving, the controller's coroutine sends the affected subjects, and the cells are
		// rebuilt from the shortened list.
		v.cController.StartCoroutine(v.cController.SendStudyData(lcsubject));
		v.udpHolder.ResetPosition();
		v.CreateCells();
		v.udpHolder.RefreshCells();
	}

	public List<Word> GetSelectedWords()
	{
		List<Word> lcResult = new List<Word>();
		for (int i = 0; i < lcWords.Count; i++)
		{
			if (lcWords[i].bIsSelected)
				lcResult.Add(lcWords[i].cWord);
		}
		return lcResult;
	}

	public bool HasSelectedWord()
	{
		for (int i = 0; i < lcWords.Count; i++)
		{
			if (lcWords[i].bIsSelected)
				return true;
		}
		return false;
	}
}
