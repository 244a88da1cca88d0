// Stand-in for Unity's Camera: the one conversion the app's code calls, over the fixed screen size.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }
}
