/*
 * Runs delayed and per-frame callbacks as coroutines on a single hidden Timer component, created
 * on a "_Timer" GameObject on first use. Each start method returns the Coroutine, which Stop takes
 * to cancel it.
 */
using System.Collections;
using System;
using UnityEngine;

namespace Belvovo
{
    public class Timer : MonoBehaviour
    {
		public static float OneFrame = 0;
		
		private static Timer m_Instance;

		public Timer() : base()
		{
			
		}
		private static Timer Instance
		{
			get
			{
				// Unity's null check is also true after the object is destroyed, so a new one is
				// made then.
				if(m_Instance == null)
				{
					m_Instance = new GameObject("_Timer").AddComponent<Timer>();
				}
				return m_Instance;
			}
		}

		public static void Stop(Coroutine coroutine)
		{
			if(coroutine != null)
			{
				Instance.StopCoroutine(coroutine);
			}
		}


		#region basic extension

		/// <summary>
		/// 這個函數只會呼叫一次callBack，但因為是個coroutine，遊戲中使用時請注意狀況. 
		/// </summary>
		/// <param name="delay">Delay.</param>
		/// <param name="callBack">Call back.</param>
		public static Coroutine CallDelay(float delay, Action callBack)
		{
			if(callBack == null)
			{
				return null;
			}
			// WaitForSeconds uses scaled time, so the delay stretches with Time.timeScale.
			return Instance.StartCoroutine(Instance.CallDelay_Process(delay, callBack));
		}
		IEnumerator CallDelay_Process(float delay, Action callBack)
		{
			yield return new WaitForSeconds(delay);
			callBack();
		}

		/// <summary>
		/// 這個函數 receiveRatio 若是 true，則在 onUpdate 中會回傳目前進度次數 / 總進度次數
		/// 若是 false 則回傳目前進度次數與上一次的差值。
		/// </summary>
		/// <param name="duration">Duration.</param>
		/// <param name="receiveRatio">If set to <c>true</c> receive ratio.</param>
		/// <param name="onUpdate">On update.</param>
		/// <param name="onEnd">On end.</param>
		public static Coroutine DoUpdate(float duration, bool receiveRatio, Action<float> onUpdate, Action onEnd)
		{
			if(onUpdate == null)
			{
				return null;
			}

			return Instance.StartCoroutine(Instance.DoUpdate_Process(duration, receiveRatio, onUpdate, onEnd));
		}
		IEnumerator DoUpdate_Process(float duration, bool receiveRatio, Action<float> onUpdate, Action onEnd)
		{
			float curT = 0f;
			float lastTime = 0;
			// The first update runs inside the start call, before the first yield. A duration of 0
			// or less skips the loop and calls onEnd at once.
			while(curT < duration)
			{
				lastTime = curT;
				curT += Time.deltaTime;
				// Clamping makes the last ratio exactly 1 and makes the deltas sum to duration.
				// With duration 1 and frames of 0.4, the ratios are 0.4, 0.8 and 1, and the deltas
				// are 0.4, 0.4 and 0.2.
				if(curT >= duration)
				{
					curT = duration;
				}
				if(receiveRatio)
				{
					onUpdate(curT / duration);
				}else{
					onUpdate(curT - lastTime);
				}
				yield return null;
			}

			if(onEnd != null)
			{
				onEnd();
			}
		}

		#endregion
    }        
}
