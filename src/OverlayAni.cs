/*
 * Runs cross-fade and scale transitions between two views. Create makes a singleton host
 * GameObject on first use and adds a Session to its list. Update advances every session each frame
 * and drops those that finish, and Stop ends one early. A session fades the old panel out while
 * shrinking it and fades the new one in while its scale settles to normal, then runs its callback
 * once.
 */
using UnityEngine;
using System.Collections.Generic;

public class OverlayAni : MonoBehaviour
{
	public delegate void DG_OnEnd ();

	static OverlayAni I;
	const float cfDuration = 0.5f;

	List<Session> lcSessions;

	void Awake ()
	{
		this.lcSessions = new List<Session>();
	}

	void Update ()
	{
		// Walks backwards so RemoveAt does not skip the next session.
		for (int i = this.lcSessions.Count - 1; i >= 0; i--)
		{
			Session session = this.lcSessions[i];
			if (session.UpdateSession()) continue;
			//here ends a session
			this.lcSessions.RemoveAt(i);
		}
	}

	public static Session Create (GameObject oldView, GameObject newView, DG_OnEnd callback)
	{
		if (I == null)
		{
			I = new GameObject("_OverlayAni").AddComponent<OverlayAni>();
		}

		Session session = new Session(oldView, newView, callback);
		I.lcSessions.Add(session);

		return session;
	}

	public static void Stop (Session session)
	{
		for (int i = I.lcSessions.Count - 1; i >= 0; i--)
		{
			Session forcheck = I.lcSessions[i];
			if (forcheck == session)
			{
				forcheck.SetFinished();
				I.lcSessions.RemoveAt(i);
				return;
			}
		}
	}

	public class Session
	{
		UIPanel upOld;
		Transform tmOld;
		UIPanel upNew;
		Transform tmNew;
		DG_OnEnd cEndCallback;

		float fCurTime;

		public Session (GameObject oldView, GameObject newView, DG_OnEnd callback)
		{
			this.fCurTime = cfDuration;

			if (oldView != null)
			{
				this.upOld = oldView.GetComponent<UIPanel>();
				this.tmOld = oldView.transform;
			}

			if (newView != null)
			{
				this.upNew = newView.GetComponent<UIPanel>();
				this.tmNew = newView.transform;
				// The new view starts invisible until the first UpdateSession raises its alpha.
				this.upNew.alpha = 0;
			}

			cEndCallback = callback;
		}

		public void SetFinished ()
		{
			this.fCurTime = -1;
			// Clearing the callback after one call makes any later SetFinished a no-op beyond
			// resetting time.
			if (cEndCallback == null) return;
			cEndCallback();
			cEndCallback = null;
		}

		public bool UpdateSession ()
		{
			// Time counts down at double speed, so the 0.5 duration lasts about 0.25 seconds.
			this.fCurTime -= Time.deltaTime * 2;

			// fPercent goes from 0 at the start to 1 once fCurTime reaches 0.
			float fPercent = Mathf.InverseLerp(cfDuration, 0, this.fCurTime);
			float fAlpha = Belvovo.Easing.SineEaseOut(fPercent, 1, -1, 0);

			Vector3 v3NewScale = new Vector3 ();
			v3NewScale.z = 1;
			v3NewScale.x = v3NewScale.y = Belvovo.Easing.SineEaseOut(fPercent, 1, -0.5f, 0);

			if (this.tmOld != null)
			{
				this.upOld.alpha = fAlpha;
				this.tmOld.localScale = v3NewScale;
			}

			if (this.tmNew != null)
			{
				// The new view's scale mirrors the old one's about 0.75: if the old is at s, the
				// new is at 1.5 - s.
				v3NewScale.x = v3NewScale.y = (1.5f - v3NewScale.y);
				this.upNew.alpha = 1f - fAlpha;
				this.tmNew.localScale = v3NewScale;
			}

			if (this.fCurTime <= 0)
			{
				SetFinished();
				return false;
			}
			return true;
		}
	}
}
