/*
 * Loads a whole text file into memory and hands it out line by line. A missing file only logs a
 * warning and leaves IsReady false with no reader.
 */
using System.IO;
using UnityEngine;

public class TextLineReader : System.IDisposable
{
    private StringReader cReader;
    private string szFilePath;

    public TextLineReader(string filePath)
    {
        IsReady = false;

        if (!File.Exists(filePath))
        {
            Debug.LogWarning("TextLineReader Error: " + filePath + " doesn't exist!");
            return;
        }

        SetPath(filePath);
        SetupReader();
    }

    public bool IsReady { get; private set; }

    void SetupReader()
    {
        // The file is read once here, so later changes on disk are seen only after Reset.
        cReader = new StringReader(File.ReadAllText(szFilePath));
        IsReady = true;
    }

    public void SetPath(string path)
    {
        szFilePath = path;
    }

    public void Dispose()
    {
        IsReady = false;
        if (cReader == null)
            return;
        cReader.Close();
        cReader.Dispose();
    }

    public string Read(bool trimStart = false, bool trimEnd = false)
    {
        string sLine = cReader.ReadLine();

        if (sLine == null)
            return null;

        if (trimStart)
            sLine = sLine.TrimStart();

        if (trimEnd)
            sLine = sLine.TrimEnd();

        // A blank line, including one emptied by trimming, returns null just like end of file, so
        // a caller looping until null stops at the first blank line.
        if (string.IsNullOrEmpty(sLine))
            return null;

        return sLine;
    }

    public void Reset()
    {
        Dispose();
        SetupReader();
    }

}
