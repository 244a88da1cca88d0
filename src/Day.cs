/*
 * An empty MonoBehaviour with empty Start and Update.
 */
using UnityEngine;

public class Day : MonoBehaviour
{
	public Day ()
	{
	}

	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
