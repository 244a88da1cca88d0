/*
 * Slides this object along its local x to follow a scrollbar: every frame x becomes startpos +
 * value * max, so value 0.5 with startpos -100 and max 200 gives x = 0, while y and z stay as they
 * are.
 */
using UnityEngine;


	public class DotPosition : MonoBehaviour
{

    public UIScrollBar scrollbar;
    private Transform dot;
    public float startpos;
    public float max;
    // Use this for initialization
    void Start()
    {
        dot = transform;
    }

    void Update()
    {
        dot.localPosition = new Vector3(startpos + scrollbar.value * max,
                                        dot.localPosition.y,
                                        dot.localPosition.z);
    }

}
