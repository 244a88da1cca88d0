/*
 * Loads saved login details and course entries from PlayerPrefs into static fields, then decides
 * whether to mark the user as logged in. The four lists run in parallel: entry i of lec_code
 * belongs with entry i of al_idx, study_sdate and study_edate, and each list is read from a
 * comma-separated string. CouponCheck calls GetLoginInfo first, so it always works from the values
 * currently stored.
 */
using UnityEngine;
using Belvovo;
using SimpleJSON;
using System.Collections.Generic;
using System;

public class PDLogin : MonoBehaviour {
	public static string deviceID = null;
	public static string id = string.Empty;
	public static string pwd = string.Empty;

	public static string BASE_URL = "https://www.vocabapp.example/app/";

	public static string sess_id = string.Empty;
	public static int login_cnt = 0;
    public static string user_name;

	public static List<string> lec_code = new List<string>();
	public static List<string> al_idx = new List<string>();	
	public static List<string> study_sdate = new List<string>();
	public static List<string> study_edate = new List<string>();

	public static bool isLogin = false;

	public static void GetLoginInfo()
	{
		print("GetLoginInfo");
		// The lists are read again from the stored values, not added to.
		lec_code.Clear();
		al_idx.Clear();
		study_sdate.Clear();
		study_edate.Clear();
		if(PlayerPrefs.HasKey("user_id"))
		{
			PDLogin.id = PlayerPrefs.GetString("user_id");
		}

		if(PlayerPrefs.HasKey("user_pw"))
		{
			PDLogin.pwd = PlayerPrefs.GetString("user_pw");
		}

		if(PlayerPrefs.HasKey("lec_code"))
		{
			// Split always returns at least one element, so a key that is present but empty adds
			// one empty string.
			string[] codes = PlayerPrefs.GetString("lec_code").Split(',');
			for (int i = 0; i < codes.Length; i++) {
				lec_code.Add(codes[i]);
			}
		}

		if(PlayerPrefs.HasKey("al_idx"))
		{
			string[] idxs = PlayerPrefs.GetString("al_idx").Split(',');
			for (int i = 0; i < idxs.Length; i++) {
				al_idx.Add(idxs[i]);
			}
		}

		if(PlayerPrefs.HasKey("study_sdate"))
		{
			string[] sdate = PlayerPrefs.GetString("study_sdate").Split(',');
			for (int i = 0; i < sdate.Length; i++) {
				study_sdate.Add(sdate[i]);
			}
		}

		if(PlayerPrefs.HasKey("study_edate"))
		{
			string[] edate = PlayerPrefs.GetString("study_edate").Split(',');
			for (int i = 0; i < edate.Length; i++) {
				study_edate.Add(edate[i]);
			}
		}

		// A missing key leaves the field at whatever value it already had.
		if(PlayerPrefs.HasKey("login_cnt"))
		{
			PDLogin.login_cnt = PlayerPrefs.GetInt("login_cnt");
		}

        if (PlayerPrefs.HasKey("user_name"))
        {
            PDLogin.user_name = PlayerPrefs.GetString("user_name");
        }
    }

	/// <summary>
	/// Looks for entries whose code equals "VOC01" and checks how much time is left before their
	/// end date.
	/// </summary>
	public static void CouponCheck()
	{
		GetLoginInfo ();

		DateTime dtNow = DateTime.Now;

		if (lec_code != null) {
            Debug.Log(1);
			for (int i = 0; i < lec_code.Count; i++) {
                Debug.Log(2);
                if (lec_code[i] == "VOC01") {
					// Reads study_edate at the same index i, so that list must be at least as long
					// as lec_code; DateTime.Parse throws on text it cannot read.
					DateTime dtStudyEdate = System.DateTime.Parse (study_edate [i]);
					TimeSpan ts = dtStudyEdate - dtNow;
                    Debug.Log(ts);

                    // TimeSpan.Days truncates toward zero, so 2 days 5 hours left gives 2, while
                    // 23 hours left gives 0 and does not log in.
                    if (ts.Days > 0)
                    {
                        isLogin = true;
                        // Runs once for every matching entry that has time left, so two such
                        // entries call SetupView twice.
                        MainView.I.SetupView();
                    }
                    
                    print (ts.Days);
				}
			}
		}

	}
}
