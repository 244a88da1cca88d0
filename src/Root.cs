/*
 * Caches the GameObject found at "UI Root/_Root", searching again whenever the cached one is null
 * or destroyed.
 */
using UnityEngine;
public static class Root
{
    static private GameObject _Object;
    static public GameObject Object 
    { 
        get 
        {
            if (_Object == null)
            {
                _Object = GameObject.Find("UI Root/_Root");
            }
            return _Object;
        }
    }
}
