/*
 * Central entry point for saved player state in PlayerPrefs. Initialize first records today's
 * visit in a rolling access log, then loads each PD* store, and sets IsInitialized only after all
 * of them have loaded. Save has each store write its values and then calls PlayerPrefs.Save; Reset
 * empties every store and then saves. Data-pack versions and user settings are properties that
 * read and write PlayerPrefs directly, and each has its own default for a missing key.
 */
using Belvovo;
using UnityEngine;
using UnityEngine.Purchasing;

public static class PlayerData {
	const string KEY_AUDIO_DATA_VERSION = "audioDataVersion";
	const string KEY_IMAGE_DATA_VERSION = "imageDataVersion";
	const string KEY_TEXT_DATA_VERSION = "textDataVersion";
	const string KEY_LAST_TIME = "lastAccessTime";
	const string KEY_ACCESS_COUNT = "appAccessCount";

	const string KEY_AUDIO_REPEAT_COUNT = "audioRepeatCount";
	const string KEY_AUDIO_PLAY_TYPE = "audioPlayType";
	const string KEY_SETTINGS_SFX = "settingsUseSFX";
	const string KEY_SETTINGS_PUSH = "settingsUsePush";
	const string KEY_SETTINGS_DATALINK = "settingsUsedatalink";
	const string KEY_LANGUAGE_TYPE = "languageType";
	
	public static bool IsInitialized = false;

	public static void Initialize()
	{
		SetAccessCount();

		PDFavWords.Initialize();
		PDMissedWords.Initialize();
		PDSubjects.Initialize();
		PDTerms.Initialize();
		PDCompletedWords.Initialize ();
		PDSentenceExamWords.Initialize();
		PDLongTermWords.Initialize();
		PDSpecialMissWords.Initialize();

		IsInitialized = true;
	}
	public static void Save()
	{
		PDFavWords.Save();
		PDMissedWords.Save();
		PDSubjects.Save();
		PDTerms.Save();
		PDCompletedWords.Save();
		PDSentenceExamWords.Save();
		PDLongTermWords.Save();
		PDSpecialMissWords.Save();

		// The stores only call SetString, and this call writes their values out.
		PlayerPrefs.Save();
	}
	public static void Reset()
	{
		PDFavWords.Reset();
		PDMissedWords.Reset();
		PDSubjects.Reset();
		PDTerms.Reset();
		PDCompletedWords.Reset();
		PDSentenceExamWords.Reset();
		PDLongTermWords.Reset();
		PDSpecialMissWords.Reset();
		// Saves the cleared stores; a store's own Reset only clears memory.
		Save();
	}
	
	public static bool DataPackExists
	{
		// A missing key reads as version 0, so all three versions must have been set to positive
		// values.
		get { return AudioDataVersion > 0 && ImageDataVersion > 0 && TextDataVersion > 0; }
	}
	public static int AudioDataVersion
	{
		get { return PlayerPrefs.GetInt(KEY_AUDIO_DATA_VERSION, 0); }
		set { PlayerPrefs.SetInt(KEY_AUDIO_DATA_VERSION, value); }
	}
	public static int ImageDataVersion
	{
		get { return PlayerPrefs.GetInt(KEY_IMAGE_DATA_VERSION, 0); }
		set { PlayerPrefs.SetInt(KEY_IMAGE_DATA_VERSION, value); }
	}
	public static int TextDataVersion
	{
		get { return PlayerPrefs.GetInt(KEY_TEXT_DATA_VERSION, 0); }
		set { PlayerPrefs.SetInt(KEY_TEXT_DATA_VERSION, value); }
	}
	public static string GetLastTime()
	{
		// Returns "N/A" when no time has been stored.
		return PlayerPrefs.GetString(KEY_LAST_TIME, "N/A");
	}
	public static void SetLastTime()
	{
		System.DateTime currentTime = System.DateTime.Now;
		// Uses a 12-hour clock; for example, hour 14 and minute 5 give "02:05 (PM)", and hour 0
		// shows as 12 with AM.
		PlayerPrefs.SetString(KEY_LAST_TIME, string.Format("{0:00}.{1:00}.{2:00} {3:00}:{4:00} ({5})",
			currentTime.Year % 100, currentTime.Month, currentTime.Day, currentTime.Hour % 12 == 0 ? 12 : currentTime.Hour % 12,
			currentTime.Minute, currentTime.Hour >= 12 ? "PM" : "AM"));
	}
	/// <summary>
	/// Counts the entries kept by SetAccessCount: at most one per day, covering today and up to 30
	/// earlier days. Returns 0 when nothing is stored.
	/// </summary>
	public static int GetAccessCount()
	{
		string json = PlayerPrefs.GetString(KEY_ACCESS_COUNT, string.Empty);
		if (string.IsNullOrEmpty(json))
			return 0;

		SimpleJSON.JSONArray array = SimpleJSON.JSON.Parse(json).AsArray;
		return array.Count;
	}
	/// <summary>
	/// Rebuilds the stored array rather than adding to it. Each entry holds only a year, month and
	/// day, so the DateTime built from it is midnight of that day. At 10:00, an entry for yesterday
	/// is 1.42 days old and is kept; an entry for today is 0.42 days old and is dropped, then added
	/// back once below; an entry from 31 days ago is 31.42 days old and is dropped. This way,
	/// repeated launches on the same day count as one.
	/// </summary>
	public static void SetAccessCount()
	{
		string json = PlayerPrefs.GetString(KEY_ACCESS_COUNT, string.Empty);
		System.DateTime currentTime = System.DateTime.Now;

		JSONify.Array writeArray = JSONify.CreateRootArray();

		if (!string.IsNullOrEmpty(json))
		{
			SimpleJSON.JSONArray readArray = SimpleJSON.JSON.Parse(json).AsArray;
			for(int a = 0; a < readArray.Count; a++)
			{
				SimpleJSON.JSONNode node = readArray[a];
				int year = node["year"].AsInt;
				int month = node["month"].AsInt;
				int day = node["day"].AsInt;

				System.DateTime time = new System.DateTime(year, month, day);
				var timeDiff = currentTime - time;
				if (timeDiff.TotalDays < 31d)
				{
					if (timeDiff.TotalDays < 1d)
					{
						continue;
					}
					JSONify.Node wNode = writeArray.CreateNode();
					wNode.CreateKeyValue("year", year);
					wNode.CreateKeyValue("month", month);
					wNode.CreateKeyValue("day", day);
				}
			}
		}

		JSONify.Node newNode = writeArray.CreateNode();
		newNode.CreateKeyValue("year", currentTime.Year);
		newNode.CreateKeyValue("month", currentTime.Month);
		newNode.CreateKeyValue("day", currentTime.Day);

		PlayerPrefs.SetString(KEY_ACCESS_COUNT, writeArray.ToString());
	}
	public static int AudioRepeatCount
	{
		get
		{
			// Defaults to 1 when the value was never set.
			return PlayerPrefs.GetInt(KEY_AUDIO_REPEAT_COUNT, 1);
		}
		set
		{
			PlayerPrefs.SetInt(KEY_AUDIO_REPEAT_COUNT, value);
		}
	}
	public static bool AudioWordOnly
	{
		get
		{
			// Stored as 0 for word-only playback and 1 otherwise; a missing key means word-only.
			return PlayerPrefs.GetInt(KEY_AUDIO_PLAY_TYPE, 0) == 0;
		}
		set
		{
			PlayerPrefs.SetInt(KEY_AUDIO_PLAY_TYPE, value ? 0 : 1);
		}
	}
	public static bool SettingsSFX
	{
		get
		{
			// A missing key reads as on for the SFX, push and data-link settings.
			return PlayerPrefs.GetInt(KEY_SETTINGS_SFX, 1) == 1;
		}
		set
		{
			PlayerPrefs.SetInt(KEY_SETTINGS_SFX, value ? 1 : 0);
		}
	}
	public static bool SettingsPush
	{
		get
		{
			return PlayerPrefs.GetInt(KEY_SETTINGS_PUSH, 1) == 1;
		}
		set
		{
			PlayerPrefs.SetInt(KEY_SETTINGS_PUSH, value ? 1 : 0);
		}
	}
	public static bool SettingsDataLink
	{
		get
		{
			return PlayerPrefs.GetInt(KEY_SETTINGS_DATALINK, 1) == 1;
		}
		set
		{
			PlayerPrefs.SetInt(KEY_SETTINGS_DATALINK, value ? 1 : 0);
		}
	}
	public static int SettingsLanguage
	{
		get
		{
			// GetInt without a default returns 0 for a missing key.
			return PlayerPrefs.GetInt(KEY_LANGUAGE_TYPE);
		}
		set
		{
			PlayerPrefs.SetInt(KEY_LANGUAGE_TYPE, value);
		}
	}
    /// <summary>
    /// Compile-time switches, all set to false.
    /// </summary>
    public const bool TEST_SUBSCRIPTION = false;
    public const bool TEST_STUDY_LESS_WORDS = false;
    public const bool TEST_TERM_LESS_WORDS = false;
    public const bool TEST_CARD_GAME_LESS_TIME = false;
    public const bool TEST_USE_DEV_DATA_PACK = false;
}
