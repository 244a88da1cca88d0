using System.Collections;
using UnityEngine;

/// <summary>
/// A short message over the UI. With autoClose it goes away by itself after the duration;
/// otherwise it stays until Close.
/// </summary>
public class FastMessage : MonoBehaviour
{
    private static FastMessage I;

    public UILabel ulMessage;

    public static bool IsOpened { get { return I != null && I.gameObject.activeSelf; } }

    public static void Show(string message, bool autoClose = true, float duration = 1f)
    {
        if (I == null)
        {
            GameObject obj = new GameObject("FastMessage");
            obj.transform.SetParent(Root.Object.transform);
            I = obj.AddComponent<FastMessage>();
            I.ulMessage = obj.AddComponent<UILabel>();
        }
        I.gameObject.SetActive(true);
        I.ulMessage.text = message;
        I.StopAllCoroutines();
        if (autoClose)
            I.StartCoroutine(I.CloseLater(duration));
    }

    public static void Close()
    {
        if (IsOpened)
            I.gameObject.SetActive(false);
    }

    private IEnumerator CloseLater(float duration)
    {
        yield return new WaitForSeconds(duration);
        Close();
    }
}
