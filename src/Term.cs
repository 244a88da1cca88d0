/*
 * Groups subjects under one category for a review or test, with an index range that grows by one
 * for each subject added. IsAvailable and IncompleteSubjects check each subject through
 * PDSubjects.IsSubjectComplete. TermTitle and TermIcon pick a title and a theme icon by category
 * and the short-term flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class Term
{
	public Categories emCategory;
	public int iMinInx, iMaxInx;
	public bool bIsShortTerm;
	public List<Subject> lcSubjects;
	public Grade cOwner;

	public Term (int startInx, bool isShortTerm, Categories category)
	{
		this.emCategory = category;
		this.bIsShortTerm = isShortTerm;
		this.iMinInx = startInx;
		this.iMaxInx = startInx;
		this.lcSubjects = new List<Subject>();
	}

	public bool IsAvailable
	{
		get
		{
			// True only when every subject is complete; a term with no subjects counts as
			// available.
			for (int i = 0; i < this.lcSubjects.Count; i++)
			{
				if (!PDSubjects.IsSubjectComplete(this.lcSubjects[i]))
				{
					return false;
				}
			}
			return true;
		}
	}

	public List<Subject> IncompleteSubjects
	{
		get
		{
			// Builds a new list on each read, so changes to it do not touch the term.
			List<Subject> lcSubs = new List<Subject>();
			for (int i = 0; i < this.lcSubjects.Count; i++)
			{
				if (!PDSubjects.IsSubjectComplete(this.lcSubjects[i]))
				{
					lcSubs.Add(this.lcSubjects[i]);
				}
			}
			return lcSubs;
		}
	}

	public string TermTitle
	{
		get
		{
			switch (this.emCategory)
			{
			case Categories.Standard:
				{
					return (this.bIsShortTerm) ? "Weekly Review" : "Long-Term Review";
				}
					
			case Categories.Irregular:
				{
					return "Irregular Verb Test";
				}
					
			case Categories.Phrasal:
				{
					return "Phrasal Verb Test";
				}
			}
			
			// Any other category gives an empty title.
			return string.Empty;
		}
	}

	public string TermIcon
	{
		get
		{
			switch (this.emCategory)
			{
			case Categories.Standard:
				{
					return (this.bIsShortTerm) ? Themes.Current.listShortTermIcon : Themes.Current.listLongTermIcon;
				}

			case Categories.Irregular:
				{
					return Themes.Current.listIrregularTermIcon;
				}
					
			case Categories.Phrasal:
				{
					return Themes.Current.listPhrasalTermIcon;
				}
			}

			return string.Empty;
		}
	}

	public void AddSubject (Subject subject)
	{
		// Each call adds one, so a term started at 5 with three subjects spans 5 to 8.
		this.iMaxInx++;
		this.lcSubjects.Add(subject);
	}
}
