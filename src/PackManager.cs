/*
 * Holds all content loaded from the text data pack in shared static lists and offers lookups over
 * them. Initialize creates every list fresh and then runs the parsers in a fixed order; the word
 * parsers add to Grades, Subjects and Terms as they go. The order matters: PhrasalWordParser
 * attaches its term to Grades.GetLast(), so the standard grades must already exist when it runs.
 * Every Find method scans from the start and returns the first match, or null if there is none, so
 * lookups take time in proportion to the list size and a repeated key resolves to the earliest
 * entry.
 */
using Belvovo;
using System.Collections.Generic;

public static class PackManager {
	public static List<Word> Words;
    public static List<Word> IrregularWords;
	public static List<Word> PhrasalWords;
	public static List<ExamA> ExamsA;
	public static List<ExamB> ExamsB;
	public static List<ExamC> ExamsC;
	public static List<ExamD> ExamsD;
    public static List<ExamE> ExamsE_Session0;
    public static List<ExamE> ExamsE_Session1;
    public static List<ExamE> ExamsE_Session2;
    public static List<Grade> Grades;
	public static List<Term> Terms;
	public static List<Subject> Subjects;

	/// <summary>
	/// Calling this again swaps in new empty lists, so any reference held to an old list still
	/// points at the old contents.
	/// </summary>
	public static void Initialize() {
		Words = new List<Word>();
		IrregularWords = new List<Word>();
		PhrasalWords = new List<Word>();
		ExamsA = new List<ExamA>();
		ExamsB = new List<ExamB>();
		ExamsC = new List<ExamC>();
		ExamsD = new List<ExamD>();
        ExamsE_Session0 = new List<ExamE>();
        ExamsE_Session1 = new List<ExamE>();
        ExamsE_Session2 = new List<ExamE>();
        Grades = new List<Grade>();
		Terms = new List<Term>();
		Subjects = new List<Subject>();
		
		// parse texts
		ParseWords();
		ParseExamsA();
		ParseExamsB();
		ParseExamsC();
		ParseExamsD();
		ParseExamsE();
	}
	static void ParseWords() {
		// StandardWordParser makes one Grade for each of these files that exists, in the order
		// given.
		StandardWordParser.Parse(AppPath.TextBasePath("GradeA.txt"), AppPath.TextBasePath("GradeB.txt"), AppPath.TextBasePath("GradeC.txt"));
		IrregularWordParser.Parse(AppPath.TextBasePath("GradeD.txt"));
		PhrasalWordParser.Parse(AppPath.TextBasePath("GradeE.txt"));
	}
	static void ParseExamsA() {
		ExamAParser.Parse(Categories.Standard, AppPath.TextBasePath("GradeAExamA.txt"), AppPath.TextBasePath("GradeBExamA.txt"), AppPath.TextBasePath("GradeCExamA.txt"));
		// Standard exams come from the three grade files and phrasal exams from a separate file;
		// each pass is tagged with its category.
		ExamAParser.Parse(Categories.Phrasal, AppPath.TextBasePath("GradeEExamA.txt"));
	}
	static void ParseExamsB() {
		ExamBParser.Parse(Categories.Standard, AppPath.TextBasePath("GradeAExamB.txt"), AppPath.TextBasePath("GradeBExamB.txt"), AppPath.TextBasePath("GradeCExamB.txt"));
		ExamBParser.Parse(Categories.Phrasal, AppPath.TextBasePath("GradeEExamB.txt"));
	}
	static void ParseExamsC() {
		ExamCParser.Parse(AppPath.TextBasePath("GradeEExamC.txt"));
	}
	static void ParseExamsD() {
		ExamDParser.Parse(Categories.Standard, AppPath.TextBasePath("GradeAExamD.txt"), AppPath.TextBasePath("GradeBExamD.txt"), AppPath.TextBasePath("GradeCExamD.txt"));
		ExamDParser.Parse(Categories.Phrasal, AppPath.TextBasePath("GradeEExamD.txt"));
	}
	static void ParseExamsE() {
        // Each session file fills its own list, and FindExamE later picks the list by session
        // number.
        ExamEParser.Parse(ExamsE_Session0, AppPath.TextBasePath("GradeDExamE0.txt"));
        ExamEParser.Parse(ExamsE_Session1, AppPath.TextBasePath("GradeDExamE1.txt"));
        ExamEParser.Parse(ExamsE_Session2, AppPath.TextBasePath("GradeDExamE2.txt"));
    }
	/// <summary>
	/// Searches Words only; irregular and phrasal entries have their own finders.
	/// </summary>
	public static Word FindWord(int inx) {
		for (int i = 0; i < Words.Count; i++)
		{
			if (Words[i].iInx == inx)
				return Words[i];
		}
		return null;
	}
    /// <summary>
    /// Uses string ==, which is ordinal and case-sensitive. Alternative forms are kept in a word's
    /// lcAlternatives rather than in Words, so they never match.
    /// </summary>
    public static Word FindStandardWord2(string wordName)
    {
        for (int i = 0; i < Words.Count; i++)
        {
            if (Words[i].szWord == wordName)
                return Words[i];
        }
        return null;
    }
	public static Word FindIrregularWord(int inx) {
		for (int i = 0; i < IrregularWords.Count; i++)
		{
			if (IrregularWords[i].iInx == inx)
				return IrregularWords[i];
		}
		return null;
	}
	public static Word FindPhrasalWord(int inx) {
		for (int i = 0; i < PhrasalWords.Count; i++)
		{
			if (PhrasalWords[i].iInx == inx)
				return PhrasalWords[i];
		}
		return null;
	}
	/// <summary>
	/// Each exam finder returns the first exam whose cWord equals the given word.
	/// </summary>
	public static ExamA FindExamA(Word word) {
		for (int i = 0; i < ExamsA.Count; i++)
		{
			if (ExamsA[i].cWord == word)
				return ExamsA[i];
		}
		return null;
	}
	public static ExamB FindExamB(Word word) {
		for (int i = 0; i < ExamsB.Count; i++)
		{
			if (ExamsB[i].cWord == word)
				return ExamsB[i];
		}
		return null;
	}
	public static ExamC FindExamC(Word word) {
		for (int i = 0; i < ExamsC.Count; i++)
		{
			if (ExamsC[i].cWord == word)
				return ExamsC[i];
		}
		return null;
	}
	public static ExamD FindExamD(Word word) {
		for (int i = 0; i < ExamsD.Count; i++)
		{
			if (ExamsD[i].cWord == word)
				return ExamsD[i];
		}
		return null;
	}
	/// <summary>
	/// Any session other than 0 or 1, negative numbers included, uses the session 2 list.
	/// </summary>
	public static ExamE FindExamE(int session, Word word) {
        List<ExamE> lcExams = null;
        if (session == 0)
            lcExams = ExamsE_Session0;
        else if (session == 1)
            lcExams = ExamsE_Session1;
        else
            lcExams = ExamsE_Session2;

        for (int i = 0; i < lcExams.Count; i++)
		{
            if (lcExams[i].cWord == word)
				return lcExams[i];
		}
		return null;
	}
	public static Subject FindSubject(string subject) {
		for (int i = 0; i < Subjects.Count; i++)
		{
			if (Subjects[i].szSubject.Equals(subject))
				return Subjects[i];
		}
		return null;
	}
	/// <summary>
	/// A term matches only if the owner and both index bounds all match exactly.
	/// </summary>
	public static Term FindTerm(Grade grade, int minInx, int maxInx) {
		for (int i = 0; i < Terms.Count; i++)
		{
			Term term = Terms[i];
			if (term.cOwner == grade && term.iMinInx == minInx && term.iMaxInx == maxInx)
				return term;
		}
		return null;
	}
	/// <summary>
	/// Matches the owner by its iGradeIndex number instead of by the Grade object.
	/// </summary>
	public static Term FindTerm(int gradeInx, int minInx, int maxInx) {
		for (int i = 0; i < Terms.Count; i++)
		{
			Term term = Terms[i];
			if (term.cOwner.iGradeIndex == gradeInx && term.iMinInx == minInx && term.iMaxInx == maxInx)
				return term;
		}
		return null;
	}
}
