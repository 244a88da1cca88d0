/*
 * Builds the on-device paths for downloaded data. Everything is rooted at a Data folder inside
 * Unity's persistent data path, with AudioData, ImageData, TextData and Temp beneath it. The
 * per-word methods pick a day folder under the audio or image root and append the file name stored
 * on the word. Flushing Temp clears its contents but keeps the folder itself.
 */
using System.IO;
using System;
using UnityEngine;

public static class AppPath
{
	public static string GetAudioPath(Word word)
	{
        // Tries the unpadded folder first, e.g. Day7. When it is absent and the day is below 10,
        // the two-digit form Day07 is used instead, without checking that it exists either. Days
        // of 10 or more never get this fallback.
        string p = AudioBasePath(string.Format("Day{0}", word.iDay));

        if (!Directory.Exists(p) && word.iDay < 10)
        {
            Debug.LogWarning("AppPath.GetAudioPath - Preceding 0 required for day: " + word.iDay);
            p = AudioBasePath(string.Format("Day{0:00}", word.iDay));
        }

        return Path.Combine(p, word.szWordAudioFile);
    }

    public static string GetSentenceAudioPath(Word word)
    {
        // Uses the same day-folder lookup as GetAudioPath, also under AudioData, but appends the
        // sentence file name.
        string p = AudioBasePath(string.Format("Day{0}", word.iDay));

        if (!Directory.Exists(p) && word.iDay < 10)
        {
            Debug.LogWarning("AppPath.GetSentenceAudioPath - Preceding 0 required for day: " + word.iDay);
            p = AudioBasePath(string.Format("Day{0:00}", word.iDay));
        }

        return Path.Combine(p, word.szSentenceAudioFile);
    }

    public static string GetImagePath(Word word)
    {
        // Uses the same day-folder lookup, rooted at ImageData.
        string p = ImageBasePath(string.Format("Day{0}", word.iDay));

        if (!Directory.Exists(p) && word.iDay < 10)
        {
            Debug.LogWarning("AppPath.GetImagePath - Preceding 0 required for day: " + word.iDay);
            p = ImageBasePath(string.Format("Day{0:00}", word.iDay));
        }

        return Path.Combine(p, word.szImageFile);
    }

    public static string[] GetAllTextData()
    {
        // Returns the full paths of the files directly inside TextData; subfolders are not
        // searched.
        return Directory.GetFiles(TextBasePath());
    }

    public static bool IsDataExist()
    {
        // Only the Data root is checked, not any of its subfolders.
        return Directory.Exists(BasePath());
    }

	public static string BasePath(string addition = null)
	{
        // A null or empty addition yields the folder itself, so BasePath() returns the Data root.
        if (string.IsNullOrEmpty(addition))
            return Path.Combine(Application.persistentDataPath, "Data");
		return Path.Combine(Path.Combine(Application.persistentDataPath, "Data"), addition);
	}

    public static string AudioBasePath(string addition = null)
    {
        if (string.IsNullOrEmpty(addition))
            return Path.Combine(BasePath(), "AudioData");
        return Path.Combine(Path.Combine(BasePath(), "AudioData"), addition);
    }

    public static string ImageBasePath(string addition = null)
    {
        if (string.IsNullOrEmpty(addition))
            return Path.Combine(BasePath(), "ImageData");
        return Path.Combine(Path.Combine(BasePath(), "ImageData"), addition);
    }

    public static string TextBasePath(string addition = null)
    {
        if (string.IsNullOrEmpty(addition))
            return Path.Combine(BasePath(), "TextData");
        return Path.Combine(Path.Combine(BasePath(), "TextData"), addition);
    }

    public static string TempPath(string addition = null)
    {
        if (string.IsNullOrEmpty(addition))
            return Path.Combine(BasePath(), "Temp");
        return Path.Combine(Path.Combine(BasePath(), "Temp"), addition);
    }

    /// <summary>
    /// Deletes everything under Temp, folders with their contents, and keeps going past failures,
    /// logging each one.
    /// </summary>
    public static void FlushTempDirectory()
    {
        // Both listings run outside the try blocks, so a missing Temp folder throws here; only the
        // individual deletes are caught.
        string[] files = Directory.GetFiles(TempPath());
        string[] folders = Directory.GetDirectories(TempPath());

        for (int i = 0; i < files.Length; i++)
        {
            try
            {
                File.Delete(files[i]);
            }
            catch (Exception e)
            {
                Debug.LogWarning("AppPath.FlushTempDirectory - " + e.Message + "\n" + e.StackTrace);
            }
        }

        for (int i = 0; i < folders.Length; i++)
        {
            try
            {
                // The true flag deletes each subfolder together with everything in it.
                Directory.Delete(folders[i], true);
            }
            catch (Exception e)
            {
                Debug.LogWarning("AppPath.FlushTempDirectory - " + e.Message + "\n" + e.StackTrace);
            }
        }
    }
}
