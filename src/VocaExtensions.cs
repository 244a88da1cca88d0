/*
 * Gives a UIButton the same color for its hover and default states.
 */
using UnityEngine;

public static class VocaExtensions
{
    public static void SetDefaultAndHoverColor(this UIButton button, Color color)
    {
        button.hover = color;
        button.defaultColor = color;
    }
}
