using UnityEngine;

namespace Belvovo
{
    /// <summary>
    /// The UI's virtual screen size. The width is fixed; the height follows the device's screen when
    /// fitToScreen is set, and the given width-to-height ratio otherwise.
    /// </summary>
    public static class Resolutions
    {
        public static float Width { get; private set; }
        public static float Height { get; private set; }

        public static void Initialize(bool fitToScreen, float desiredWidth, float screenRatio)
        {
            Width = desiredWidth;
            Height = fitToScreen ? desiredWidth * Screen.height / Screen.width : desiredWidth / screenRatio;
        }
    }
}
