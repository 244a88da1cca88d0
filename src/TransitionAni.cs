/*
 * Runs slide-and-fade transitions between two views. Create makes a singleton host GameObject on
 * first use and adds a Session. Update advances every session each frame and drops the finished
 * ones, and Stop ends one early. A session fades the old panel out while moving it sideways and
 * brings the new one in from 800 units away, the direction set by the reverse flag, then runs its
 * callback once.
 */
using UnityEngine;
using System.Collections.Generic;

public class TransitionAni : MonoBehaviour
{
	public delegate void DG_OnEnd ();

	static TransitionAni I;
	const float cfDuration = 0.5f;

	List<Session> lcSessions;

	void Awake ()
	{
		this.lcSessions = new List<Session>();
	}

	void Update ()
	{
		// Iterates from the end so removing a finished session keeps indices valid.
		for (int i = this.lcSessions.Count - 1; i >= 0; i--)
		{
			Session session = this.lcSessions[i];
			if (session.UpdateSession()) continue;
			//here ends a session
			this.lcSessions.RemoveAt(i);
		}
	}

	public static Session Create (GameObject oldView, GameObject newView, bool reverse, DG_OnEnd callback)
	{
		if (I == null)
		{
			I = new GameObject("_TransitionAni").AddComponent<TransitionAni>();
		}

		Session session = new Session(oldView, newView, reverse, callback);
		I.lcSessions.Add(session);

		return session;
	}

	public static void Stop (Session session)
	{
		// Relies on Create having set I; unknown sessions are left untouched.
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
		bool bReverse;

		public Session (GameObject oldView, GameObject newView, bool reverse, DG_OnEnd callback)
		{
			this.fCurTime = cfDuration;
			this.bReverse = reverse;

			if (oldView != null)
			{
				this.upOld = oldView.GetComponent<UIPanel>();
				this.tmOld = oldView.transform;
			}

			if (newView != null)
			{
				this.upNew = newView.GetComponent<UIPanel>();
				this.tmNew = newView.transform;
				// The new view is hidden until the first UpdateSession raises its alpha.
				this.upNew.alpha = 0;
			}

			cEndCallback = callback;
		}

		public void SetFinished ()
		{
			this.fCurTime = -1;
			// The callback is dropped after its first call, so a later SetFinished does not run it
			// again.
			if (cEndCallback == null) return;
			cEndCallback();
			cEndCallback = null;
		}

		public bool UpdateSession ()
		{
			// Counts down at double speed; the 0.5 duration lasts about 0.25 seconds.
			this.fCurTime -= Time.deltaTime * 2;

			float fPercent = Mathf.InverseLerp(cfDuration, 0, this.fCurTime);
			float fAlpha = Belvovo.Easing.SineEaseOut(fPercent, 1, -1, 0);

			Vector3 v3NewPos = new Vector3();
			// The old view's eased offset uses 800 when reversed and -800 otherwise, driven by
			// fPercent from 0 to 1.
			v3NewPos.x = Belvovo.Easing.SineEaseOut(fPercent, 0, (bReverse) ? 800f : -800f, 0);

			if (this.tmOld != null)
			{
				this.upOld.alpha = fAlpha;
				this.tmOld.localPosition = v3NewPos;
			}

			if (this.tmNew != null)
			{
				// The new view stays 800 units from the old one: when not reversed and the old
				// view is at -200, the new one is at 600.
				v3NewPos.x = ((bReverse) ? -800f : 800f) + v3NewPos.x;
				this.upNew.alpha = 1f - fAlpha;
				this.tmNew.localPosition = v3NewPos;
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
