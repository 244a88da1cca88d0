using UnityEngine;

/// <summary>
/// Blocks input over the whole UI while anything holds it. Show and Close come in pairs, and they
/// may overlap (several card flips at once), so the blocker stays until the last pair closes.
/// </summary>
public static class Blocker
{
    private static int iCount;
    private static GameObject objBlocker;

    public static bool IsOpened { get { return iCount > 0; } }

    public static void Show()
    {
        iCount++;
        Refresh();
    }

    public static void Close()
    {
        if (iCount > 0)
            iCount--;
        Refresh();
    }

    private static void Refresh()
    {
        if (objBlocker == null)
        {
            objBlocker = new GameObject("Blocker");
            objBlocker.transform.SetParent(Root.Object.transform);
        }
        objBlocker.SetActive(IsOpened);
    }
}
