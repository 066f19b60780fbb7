/*
 * Fires callbacks after a set time, once or repeatedly. A single SaTimerMgr behaviour drives them,
 * and its Update advances every registered timer by the frame's delta time. A timer counts only
 * after it is passed to AddTimer; Invalid clears its callback and unregisters it. The manager also
 * starts and stops coroutines on itself, returning null when no manager exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public delegate void OnTimeOut(SaTimer t);

public class SaTimer
{
	public float interval;
	public bool repeated = true;
	private float duration;
	public OnTimeOut timeoutDelegate;

	public SaTimer(float interval, OnTimeOut timeout, bool repeated = true)
	{
		this.interval = interval;
		this.repeated = repeated;
		this.timeoutDelegate = timeout;
    }

	public void Invalid()
	{
		this.timeoutDelegate = null;
		SaTimerMgr.Current.RemoveTimer(this);
	}

	/// <summary>
	/// Fires at most once per call. A repeating timer subtracts one interval, so a long frame
	/// leaves the surplus for later frames: with interval 1 and dt 2.5, it fires now and again on
	/// the next call.
	/// </summary>
	public void Update(float dt)
	{
		duration += dt;
		if (duration >= interval)
		{
			if (timeoutDelegate != null)
			{
				timeoutDelegate(this);
			}
			if (repeated)
			{
				duration -= interval;
			}
			else
			{
				this.Invalid();
			}
        }
	}
}

public class SaTimerMgr : MonoBehaviour
{
	static SaTimerMgr current = null;
	public static SaTimerMgr Current
	{
		get
		{
			return current;
		}
	}

	public static Coroutine RunCoroutine(IEnumerator routine)
	{
		if (null != current)
		{
			return current.StartCoroutine(routine);
		}
		return null;
	}

	public static Coroutine RunCoroutine(string methodName)
	{
        return RunCoroutine(methodName, null);
    }

	public static Coroutine RunCoroutine(string methodName, System.Object value)
	{
		if (null != current)
		{
			return current.StartCoroutine(methodName, value);
		}
		return null;
    }

	public static void QuitCoroutine(IEnumerator routine)
	{
		if (null != current)
		{
			current.StopCoroutine(routine);
		}
    }

	public static void QuitCoroutine(Coroutine routine)
	{
        if (null != current)
        {
            current.StopCoroutine(routine);
        }
    }

	private List<SaTimer> timers = new List<SaTimer>();
	public void AddTimer(SaTimer timer)
	{
		timers.Add(timer);
	}

	public void RemoveTimer(SaTimer timer)
	{
		timers.Remove(timer);
    }

	void Awake()
	{
		current = this;
	}
	
	void OnDestroy()
	{
		current = null;
	}
	
	// Update is called once per frame
	void Update()
	{
		var dt = Time.deltaTime;
		// Walks backwards so that a timer removing itself during its Update does not shift the
		// timers still to be visited.
		for (int i = timers.Count - 1; i >= 0; --i)
		{
			timers[i].Update(dt);
		}
	}
}
