/*
 * Base for view components: each instance takes a view ID from AppController.NextViewID when it is
 * created. CallLateAwake sizes any attached UIPanel to the screen and starts a coroutine. That
 * coroutine waits two frames, resets the listed scroll views and then runs LateAwake, which by
 * default tints the listed widgets with the current theme colour.
 */
using UnityEngine;
using System.Collections;

public abstract class BaseView : MonoBehaviour
{
	public UIWidget[] auwAutoThemedUIs;
	public UIScrollView[] ausvAutoResetPosition;

	public abstract ViewTypes GetViewType ();

	public readonly int iViewID = AppController.NextViewID;

	public virtual void Awake ()
	{

	}

	/// <summary>
	/// Entry point for late setup; LateAwake only runs through here, two frames after this call.
	/// </summary>
	public void CallLateAwake (Belvovo.ObjectMap param)
	{
		UIPanel up = this.GetComponent<UIPanel>();
		if (up != null)
		{
			up.SetRect(0, 0, Belvovo.Resolutions.Width, Belvovo.Resolutions.Height);
		}

		StartCoroutine(LateAwakeDelayer(param));
	}

	IEnumerator LateAwakeDelayer (Belvovo.ObjectMap param)
	{
		yield return null;
		yield return null;

		for (int i = 0; i < ausvAutoResetPosition.Length; i++)
		{
			this.ausvAutoResetPosition[i].ResetPosition();
		}

		LateAwake(param);
	}

	public virtual void LateAwake (Belvovo.ObjectMap parameters)
	{
		ApplyThemeColor(Themes.Current);
	}

	/// <summary>
	/// Stops the pending LateAwake coroutine if the view goes away within those two frames.
	/// </summary>
	public virtual void OnDestroy ()
	{
		StopAllCoroutines();
	}

	public virtual void ApplyThemeColor (Themes.BaseTheme theme)
	{
		for (int i = 0; i < auwAutoThemedUIs.Length; i++)
		{
			this.auwAutoThemedUIs[i].color = theme.color;
		}
	}
}
