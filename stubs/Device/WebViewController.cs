// Stand-in for the in-app web view plug-in: it loads its URL through the network stand-in and keeps
// the page's text, so that the screen can show it.
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

public class WebViewController : MonoBehaviour
{
    public string url;
    public int left, right, top, bottom;

    /// <summary>The page's text without its tags, once loaded.</summary>
    public string PageText { get; private set; } = string.Empty;

    public void StartWebView(int top, int bottom, int left, int right)
    {
        this.top = top;
        this.bottom = bottom;
        this.left = left;
        this.right = right;
        StartCoroutine(Load());
    }

    IEnumerator Load()
    {
        WWW www = new WWW(url);
        yield return www;
        string html = www.error ?? www.text;
        PageText = Regex.Replace(Regex.Replace(html, "<[^>]*>", " "), "\\s+", " ").Trim();
    }
}
