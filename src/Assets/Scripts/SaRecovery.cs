/*
 * Regenerates a capped counter by one unit every recorveySecs seconds up to maxTimes, and keeps it
 * in step with SaGameData. timeStamp holds the time the next unit arrives. While below the cap,
 * UpdateTimes runs once a second, adds every unit already due and moves timeStamp on. The Times
 * and TimeStamp setters call back into each other until timeStamp lies in the future. On pause or
 * quit the state is saved and a local notification is set for when the counter will be full; start
 * and resume cancel it.
 */
using System;
using UnityEngine;

public delegate double GetNowTimeStamp();
public delegate int GetTimes();
public delegate double GetNextTimeStamp();
public delegate void OnTimesChanged(int times);
public delegate void OnNextTimeStampChanged(double timeStamp);

public class SaRecovery : MonoBehaviour
{
    public GetTimes timesDelegate;
    public GetNextTimeStamp nextTimeStampDelegate;
    public GetNowTimeStamp nowTimeStampDelegate;
    public event OnTimesChanged eventTimesChanged;
    public event OnNextTimeStampChanged eventNextTimeStampChanged;

    public int maxTimes = 25;
    public int recorveySecs = 300; // 合回一个体力需用的秒

    public static SaRecovery Current
    {
        get { return current; }
    }

    private double timeStamp;
    /// <summary>
    /// A value more than recorveySecs ahead is cut back to now plus recorveySecs. A real change
    /// reruns UpdateTimes, which counts any units already due, and then notifies listeners.
    /// </summary>
    public double TimeStamp
    {
        set
        {
            double nowStamp = GetNowTimeStamp();
            if (value > nowStamp + recorveySecs)
            {
                value = nowStamp + recorveySecs; //最大间距不大于recorveySecs
            }
            if (value != timeStamp)
            {
                timeStamp = value;
                UpdateTimes();
                if (eventNextTimeStampChanged != null)
                {
                    eventNextTimeStampChanged(timeStamp);
                }
            }
        }
        get
        {
            return timeStamp;
        }
    }

    private double GetNowTimeStamp()
    {
        if (nowTimeStampDelegate != null)
        {
            return nowTimeStampDelegate();
        }
        else
        {
            return Utils.ConvertToUnixTimestamp(DateTime.Now);
        }
    }

    private int times;
    /// <summary>
    /// Only negatives are clamped; values above maxTimes are kept. Leaving the cap restarts the
    /// next-unit time from now. With times at 25 of 25, MinusOne sets TimeStamp to now while still
    /// full, so UpdateTimes does nothing. StartCountDown then moves the time to now plus 300.
    /// </summary>
    public int Times
    {
        set
        {
            if (value < 0)
            {
                value = 0;
            }
            if (value != times)
            {
                if (times >= maxTimes)
                {
                    this.TimeStamp = GetNowTimeStamp();
                }
                times = value;
                if (eventTimesChanged != null)
                {
                    eventTimesChanged(times);
                }
            }
            // Runs even when the value is unchanged, so any assignment brings the countdown in
            // line with the cap.
            if (times < maxTimes)
            {
                this.StartCountDown();
            }
            else
            {
                this.StopCountDown();
            }
        }
        get
        {
            return times;
        }
    }

    /// <summary>
    /// The time the last missing unit arrives, or 0 when full. For example, with max 25, times 22
    /// and timeStamp T, unit 23 comes at T and unit 24 at T+300, so the counter is full at T + 2 *
    /// 300.
    /// </summary>
    public double FullTimeStamp
    {
        get
        {
            if (!this.IsFull())
            {
                return timeStamp + (maxTimes - times - 1) * recorveySecs;
            }
            return 0;
        }
    }

    private float duration;
    private bool bCountdown;
    static SaRecovery current = null;

    void Awake()
    {
        // Must run before Start, which calls timesDelegate and nextTimeStampDelegate.
        current = this;
        // the hearts live in SaGameData
        SaGameData data = SaGameData.ShareInstance;
        timesDelegate = data.GetTimes;
        nextTimeStampDelegate = data.GetNextTimeStamp;
        eventTimesChanged += data.OnTimesChanged;
        eventNextTimeStampChanged += data.OnNextTimeStampChanged;
        // the clock goes on with the frames: the wall clock at start plus the real time since
        double start = Utils.ConvertToUnixTimestamp(DateTime.Now) - Time.realtimeSinceStartup;
        // The wall clock is read only once here, so later changes of the device clock do not move
        // this clock.
        nowTimeStampDelegate = () => start + Time.realtimeSinceStartup;
    }
    
    // Use this for initialization
    void Start()
    {
        // Set on the field directly to skip the setter's events and countdown handling. The
        // TimeStamp assignment below then credits units earned while the game was closed.
        times = timesDelegate();
        TimeStamp = nextTimeStampDelegate();
        // A stored value below 1 means no time was saved, so the next unit is counted from now.
        if (TimeStamp < 1D)
        {
            TimeStamp = GetNowTimeStamp();
        }
        UpdateTimes();
        if (!this.IsFull())
        {
            this.StartCountDown();
        }

        DDJni.CancelNotification(1000);
    }

    void OnDestroy()
    {
        current = null;
        this.timesDelegate = null;
        this.nextTimeStampDelegate = null;
        this.nowTimeStampDelegate = null;
        eventTimesChanged = null;
        eventNextTimeStampChanged = null;
    }
    
    /// <summary>
    /// Once timeStamp has passed, one unit is due at it and one more for each full recorveySecs
    /// since. For example, with timeStamp 1000 and now 1650, the 650 seconds give num 2. Times then
    /// grows by 3, capped at maxTimes, and the next unit moves to 1900.
    /// </summary>
    private void UpdateTimes()
    {
        if (!this.IsFull())
        {
            double nowTimeStamp = GetNowTimeStamp();
            if (nowTimeStamp >= timeStamp)
            {
                float secs = (float)(nowTimeStamp - TimeStamp);
                int num = Mathf.FloorToInt(secs / recorveySecs);
                this.Times = Mathf.Min(times + 1 + num, maxTimes);
                this.MoveToNextTimeStamp();
            }
        }
    }

    /// <summary>
    /// Moves timeStamp to the first step after now: from 1000 at now 1650 it goes to 1000 + 2 * 300
    /// = 1600, plus one more step, giving 1900. It does nothing when full, so timeStamp stays
    /// behind until Times drops below the cap.
    /// </summary>
    private void MoveToNextTimeStamp()
    {
        if (!this.IsFull())
        {
            double nowTimeStamp = GetNowTimeStamp();
            float secs = (float)(nowTimeStamp - TimeStamp);
            if (secs > 0 || Mathf.Approximately(secs, 0))
            {
                int num = Mathf.FloorToInt(secs / recorveySecs);
                double newTimeStamp = TimeStamp + recorveySecs * num;
                
                secs = (float)(nowTimeStamp - TimeStamp);
                if (secs > 0 || Mathf.Approximately(secs, 0))
                {
                    newTimeStamp += recorveySecs;
                }
                
                this.TimeStamp = newTimeStamp;
            }
        }
    }

    private void StartCountDown()
    {
        // The flag keeps repeated Times assignments from resetting the one-second tick or moving
        // the timestamp again.
        if (!bCountdown)
        {
            this.duration = 0.0F;
            bCountdown = true;
            MoveToNextTimeStamp();
        }
    }

    private void StopCountDown()
    {
        if (bCountdown)
        {
            this.duration = 0.0F;
            bCountdown = false;
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        if (bCountdown)
        {
            duration += Time.deltaTime;
            // Checks once per accumulated second and keeps the leftover fraction for the next
            // check.
            if (duration >= 1)
            {
                duration -= 1;
                UpdateTimes();
            }
        }
    }

    public bool IsFull()
    {
        return times >= maxTimes;
    }

    public int GetCountDown()
    {
        if (!this.IsFull())
        {
            double nowTimeStamp = GetNowTimeStamp();
            if (timeStamp > nowTimeStamp)
            {
                int secs = (int)(timeStamp - nowTimeStamp);
                // timeStamp is never more than recorveySecs ahead of now, so the remainder only
                // turns an exact 300 into 0.
                return secs % recorveySecs;
            }
        }
        return 0;
    }

    public void PlusOne()
    {
        this.Times = times + 1;
    }
    public void MinusOne()
    {
        this.Times = times - 1;
    }
    public void SetFull()
    {
        this.Times = maxTimes;
    }

    private void SetFullNotification()
    {
        if (!IsFull())
        {
            double nowTimeStamp = GetNowTimeStamp();
            double fullTimeStamp = FullTimeStamp;
            if (fullTimeStamp > nowTimeStamp)
            {
                // Uses id 1000, the same id that Start, resume and quit cancel.
                DDJni.SetNotification("Come back and help the dentist cure the patients now!", "Your energy is full", (int)(fullTimeStamp - nowTimeStamp), 1000);
            }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // Saves first, then schedules the full notification from the current times and
            // timeStamp.
            SaGameData.ShareInstance.SaveOnLocal();
            SetFullNotification();
        }
        else
        {
            DDJni.CancelNotification(1000);
        }
    }

    void OnApplicationQuit()
    {
        DDJni.CancelNotification(1000);
        SaGameData.ShareInstance.SaveOnLocal();
        SetFullNotification();
    }
}
