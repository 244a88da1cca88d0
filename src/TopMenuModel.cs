/*
 * Holds the back button callback that TopMenuController sets and invokes.
 */
using System;

public class TopMenuModel
{
    public System.Action aBackButtonCallback;

    public TopMenuModel()
    {
    }
}
