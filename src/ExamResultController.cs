/*
 * Handles the exam result screen's buttons and uploads study records to the server. SetSendData
 * starts SendStudyData and SetSendData2 starts SendStudyData2. Each coroutine opens the local
 * database, reads one row (or one row per subject) through AppController, serialises it with
 * JsonUtility into a JSON array string, closes the database and posts it as the cmi_list form
 * field. SetSendData2 stores the subject list and count in fields before it starts its coroutine,
 * which reads them back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using SimpleJSON;
using Belvovo;
using Stores.Connect;

/// <summary>
/// JsonUtility serialises this row of study values, and its field names become the JSON keys. Each
/// field is filled from the same position in the cols arrays below.
/// </summary>
public class sendData
{
	public string prg_idx;
	public string unit;
	public string ps_idx;
	public string sec_no;
	public string attend_time;
	public string attend_cnt;
	public string attend_first_date;
	public string attend_last_date;
	public string is_passed;
	public string pass_date;
	public string score;
	public string test_result;
	public string incorrect_word_list;
	public string study_word_cnt;
	public string correct_word_cnt;
	public string correct_word_list;
	public string vocabulary_word_list;
}

[RequireComponent(typeof(ExamResultView))]
public class ExamResultController : MonoBehaviour
{
	[HideInInspector] public ExamResultView cView;
	public ExamResultModel cModel;


	// EventListener - When the confirm button is clciked.
	public void OnConfirm()
	{
		ProcessController.OnExamProcessFinished();
		AppController.TransitionHide(cView);
	}

	// EventListener - When the view missed words button is clciked.
	public void OnViewMissedWords()
	{
		// Passes the shared missed-word list to the overlay. The sentence button below passes the
		// same list under a different key.
		AppController.OverlayView(ViewTypes.MissedWordView, new Belvovo.ObjectMap().SetValue(MapKeys.MissedWord_Words, ProcessModel.I.lcMissedWords));
	}

	// EventListener - When the view missed sentences button is clciked.
	public void OnViewMissedSentences()
	{
		AppController.OverlayView(ViewTypes.MissedSentenceView, new Belvovo.ObjectMap().SetValue(MapKeys.MissedSentence_Words, ProcessModel.I.lcMissedWords));
	}

	/// <summary> Send the learning data </summary>
	IEnumerator SendStudyData()
	{
		// At here, columns are DB name and datas are sending to over server
		string[] cols = new string[]{"prg_idx", "unit", "ps_idx", "sec_no", "attend_time", "attend_cnt", "attend_first_date", "attend_last_date", "is_passed", "pass_date", "score", "test_result", "incorrect_word_list", "study_word_cnt", "correct_word_cnt", "correct_word_list", "vocabulary_word_list" };
		// This array is replaced by UpLoadStudyData's result, which must hold at least 17 values
		// because they are read by position in cols order.
		string[] vals = new string[cols.Length];

		// Prepare to extract datas from DB
		AppController.db.OpenDB(AppController.dbName);

		sendData data = new sendData();
		string Data = null;
		JSONNode test1 = new JSONArray();

		vals = AppController.UpLoadStudyData(cols, AppController.testNum);

		data.prg_idx = vals[0];
		data.unit = vals[1];
		data.ps_idx = vals[2];
		data.sec_no = vals[3];
		data.attend_time = vals[4];
		data.attend_cnt = vals[5];
		data.attend_first_date = vals[6];
		data.attend_last_date = vals[7];
		data.is_passed = vals[8];
		data.pass_date = vals[9];
		data.score = vals[10];
		data.test_result = vals[11];
		data.incorrect_word_list = vals[12];
		data.study_word_cnt = vals[13];
		data.correct_word_cnt = vals[14];
		data.correct_word_list = vals[15];
		data.vocabulary_word_list = vals[16];

		// The brackets make the single object a one-element JSON array, the same shape
		// SendStudyData2 builds.
		Data = ("[" + JsonUtility.ToJson(data) + "]");

		Debug.Log(Data);

		print(JSONNode.Parse(Data));

		// The database is closed before the yield, so it is not held open while the request is
		// pending.
		AppController.db.CloseDB();

		print(test1["cml_list"].Value);

		WWWForm form = new WWWForm();
		form.AddField("proc_flag", "STUDY_SAVE");
		form.AddField("unit_id", SystemInfo.deviceUniqueIdentifier);
		form.AddField("pdt_id", "AP100002");
		form.AddField("user_id", PDLogin.id);
		form.AddField("sess_id", PDLogin.sess_id);
		form.AddField("cmi_list", Data);

		UnityWebRequest request = UnityWebRequest.Post(PDLogin.BASE_URL + "appDataCommService.php", form);
		// The coroutine resumes here once the request finishes, and failures are only logged.
		yield return request.Send();
		if (request.isError)
		{
			Debug.Log(request.error);
		}
		else
		{
			Debug.Log(request.downloadHandler.text);
			JSONNode result = JSON.Parse(request.downloadHandler.text);
			if (result != null)
			{
				print(result["result_message"]);
			}
		}
		request.Dispose();
	}
	/// <summary>
	/// Set by SetSendData2 just before SendStudyData2 starts, and read by it.
	/// </summary>
	private List<string> subject_name;
	private int subject_count;

	/// <summary> Send the learning datas </summary>
	IEnumerator SendStudyData2()
	{

		// At here, columns are DB name and datas are sending to over server
		string[] cols = new string[]{"prg_idx", "unit", "ps_idx", "sec_no", "attend_time", "attend_cnt", "attend_first_date", "attend_last_date", "is_passed", "pass_date", "score", "test_result", "incorrect_word_list", "study_word_cnt", "correct_word_cnt", "correct_word_list" };
		// Only sixteen columns are read here: vocabulary_word_list is not filled, so that field
		// stays null in data.
		string[] vals = new string[16];

		// Prepare to extract datas from DB
		AppController.db.OpenDB(AppController.dbName);

		// One sendData is reused for every subject, and each pass overwrites all the fields it
		// fills before serialising.
		sendData data = new sendData();
		string Data = null;
		JSONNode test1 = new JSONArray();

		for (int i = 0; i < subject_count; i++)
		{
			vals = AppController.UpLoadStudyData2(cols, subject_name[i]);

			data.prg_idx = vals[0];
			data.unit = vals[1];
			data.ps_idx = vals[2];
			data.sec_no = vals[3];
			data.attend_time = vals[4];
			data.attend_cnt = vals[5];
			data.attend_first_date = vals[6];
			data.attend_last_date = vals[7];
			data.is_passed = vals[8];
			data.pass_date = vals[9];
			data.score = vals[10];
			data.test_result = vals[11];
			data.incorrect_word_list = vals[12];
			data.study_word_cnt = vals[13];
			data.correct_word_cnt = vals[14];
			data.correct_word_list = vals[15];

			List<string> incorrect_word = new List<string>();
			foreach (string word in vals[12].Split(',')) {
				incorrect_word.Add(word);
			}
			string[] correct_word = vals[15].Split(',');

			// Drops every incorrect word that also appears in the correct list. The j-- revisits
			// the same index after RemoveAt shifts later items left. Example: incorrect "a,b,c"
			// and correct "b" leave "a,c".
			for(int j=0; j<incorrect_word.Count; ++j)
			{
				if(correct_word.Contains(incorrect_word[j])) {
					Debug.Log(incorrect_word[j]);
					incorrect_word.RemoveAt(j);
					j--;
				}
			}

			// Rejoins the remaining words with commas, and an empty list gives the empty string.
			string final_incorrect_word = string.Empty;

			for(int k=0; k<incorrect_word.Count; ++k)
			{
				if (k == 0)
				{
					final_incorrect_word = incorrect_word[k];
				}
				else
				{
					final_incorrect_word = final_incorrect_word + "," + incorrect_word[k];
				}
			}
			data.incorrect_word_list = final_incorrect_word;

			// The array is built across passes: the first object opens with a bracket, middle ones
			// end with a comma, and the last closes it. Example with three subjects: "[A, " then
			// "[A, B, " then "[A, B, C]".
			if(subject_count == 1)
			{
				Data = ("[" + JsonUtility.ToJson(data) + "]");
			}
			else 
			{
				if (i == 0)
				{
					Data = ("[" + JsonUtility.ToJson(data) + ", ");
				}
				else if (i != (subject_count - 1))
				{
					Data = Data + JsonUtility.ToJson(data) + ", ";
				}
				else 
				{
					Data = Data + JsonUtility.ToJson(data) + "]";
				}
			}

			Debug.Log(Data);

			print(JSONNode.Parse(Data));
		}

		AppController.db.CloseDB();

		print(test1["cml_list"].Value);

		WWWForm form = new WWWForm();
		form.AddField("proc_flag", "STUDY_SAVE");
		form.AddField("unit_id", SystemInfo.deviceUniqueIdentifier);
		form.AddField("pdt_id", "AP100002");
		form.AddField("user_id", PDLogin.id);
		form.AddField("sess_id", PDLogin.sess_id);
		form.AddField("cmi_list", Data);

		print(Data);

		UnityWebRequest request = UnityWebRequest.Post(PDLogin.BASE_URL + "appDataCommService.php", form);
		yield return request.Send();
		if (request.isError)
		{
			Debug.Log(request.error);
		}
		else
		{
			Debug.Log(request.downloadHandler.text);
			JSONNode result = JSON.Parse(request.downloadHandler.text);
			if (result != null)
			{
				print(result["result_message"]);
			}
		}
		request.Dispose();
	}

	public void SetSendData()
	{

		// An upload starts only when data linking is on and the process type is Normal, ShortTerm
		// or LongTerm. The second if is nested in the first.
		if (PlayerData.SettingsDataLink)
		if ((ProcessModel.I.ProcessType == ProcessTypes.Normal) || (ProcessModel.I.ProcessType == ProcessTypes.ShortTerm) || (ProcessModel.I.ProcessType == ProcessTypes.LongTerm))
		{
			StartCoroutine("SendStudyData");
		}
	}

	/// <summary>
	/// Saves the subject list and count for SendStudyData2 and starts it only when the count is
	/// positive, so an empty list sends nothing.
	/// </summary>
	public void SetSendData2(List<string> _subject, int _subject_count)
	{
		if (PlayerData.SettingsDataLink)
		{
			subject_name = _subject;
			subject_count = _subject_count;

			if (subject_count > 0)
				StartCoroutine("SendStudyData2");
		}
	}

	/// <summary>
	/// ExamResultView.Awake calls this so the controller can reach its view and model.
	/// </summary>
	public void LinkGroup(ExamResultView view, ExamResultModel model)
	{
		cView = view;
		cModel = model;
	}
}
