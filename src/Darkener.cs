using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Dims the whole UI, for example while the app waits on the network. Without immediate it fades in
/// or out over the duration, and the callback runs when the fade ends.
/// </summary>
public class Darkener : MonoBehaviour
{
    private static Darkener I;

    public UISprite usDark;

    public static bool IsOpened { get { return I != null && I.gameObject.activeSelf; } }

    public static void Show(bool immediate = true, float duration = 0.3f, Action onComplete = null)
    {
        if (I == null)
        {
            GameObject obj = new GameObject("Darkener");
            obj.transform.SetParent(Root.Object.transform);
            I = obj.AddComponent<Darkener>();
            I.usDark = obj.AddComponent<UISprite>();
        }
        I.gameObject.SetActive(true);
        I.StopAllCoroutines();
        I.StartCoroutine(I.Fade(immediate ? 0f : duration, 1f, onComplete));
    }

    public static void Close(bool immediate = true, float duration = 0.3f, Action onComplete = null)
    {
        if (!IsOpened)
        {
            if (onComplete != null) onComplete();
            return;
        }
        I.StopAllCoroutines();
        I.StartCoroutine(I.Fade(immediate ? 0f : duration, 0f, onComplete));
    }

    private IEnumerator Fade(float duration, float alpha, Action onComplete)
    {
        float from = usDark.alpha;
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            usDark.alpha = Mathf.Lerp(from, alpha, t / duration);
            yield return null;
        }
        usDark.alpha = alpha;

        if (alpha <= 0f)
            gameObject.SetActive(false);
        if (onComplete != null)
            onComplete();
    }
}
