/*
 * Groups subjects and terms under a grade index. AddSubject and AddTerm set the item's owner to
 * this grade before listing it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Grade
{
	public int iGradeIndex;
	public List<Subject> lcSubjects;
	public List<Term> lcTerms;

	public Grade (int index)
	{
		this.iGradeIndex = index;
		this.lcSubjects = new List<Subject>();
		this.lcTerms = new List<Term>();
	}

	public void AddSubject (Subject subject)
	{
		subject.cOwner = this;
		this.lcSubjects.Add(subject);
	}

	public void AddTerm (Term term)
	{
		term.cOwner = this;
		this.lcTerms.Add(term);
	}
}
