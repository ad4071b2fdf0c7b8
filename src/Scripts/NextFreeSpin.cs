/*
 * Keeps up to three free spins in PlayerPrefs and refills one every 8 hours. Start parses the
 * stored start time, works out the elapsed seconds, grants whole 8-hour periods, and rewrites the
 * start time so the leftover seconds carry over before the countdown coroutine starts. The
 * coroutine ticks once per real second, shows the remaining time, and grants a spin at zero.
 * SetNumFreeSpin saves the count, updates the label and shows or hides the countdown object.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class NextFreeSpin : MonoBehaviour
{
    public static NextFreeSpin instance;
    [SerializeField] private GameObject ObjNextFreeSpin;
    [SerializeField] private UILabel UILabelNextFreeSpin;
    [SerializeField] private UILabel UILabelNumFreeSpin;
    /// <summary>
    /// 28800 seconds, one 8-hour refill period.
    /// </summary>
    int countDownValue = 3600 * 8;

    /// <summary>
    /// The same format and invariant culture are used for writing and parsing "time", so the stored
    /// string round-trips.
    /// </summary>
    string format = "dd/MM/yyyy HH:mm:ss";
    public static string time;
    public static int numFreeSpin;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        int value = PlayerPrefs.GetInt("numFreeSpin");
        SetNumFreeSpin(value);
        if (PlayerPrefs.GetString("time") != null && PlayerPrefs.GetString("time") != string.Empty)
        {
            Debug.Log(DateTime.ParseExact(PlayerPrefs.GetString("time"), format, CultureInfo.InvariantCulture));
            Debug.Log(DateTime.Now);
            DateTime time_ = DateTime.ParseExact(PlayerPrefs.GetString("time"), format, CultureInfo.InvariantCulture);
            DateTime curent = DateTime.Now;
            // A negative result means the stored time is earlier than now; a future time grants
            // nothing.
            int result = DateTime.Compare(time_, curent);
            Debug.Log(result);
            TimeSpan timeSpan = curent.Subtract(time_);
            Debug.Log("Seconds: " + (int)timeSpan.TotalSeconds);
            if (value < 3 && result < 0)
            {
                int seconds = (int)timeSpan.TotalSeconds;
                // 24 hours or more refills all three. Between 16 and 24 hours adds two: for 20 h =
                // 72000 s, the remainder 72000 − 57600 = 14400 makes the new start 4 h ago and the
                // countdown 28800 − 14400 = 14400.
                if (seconds >= 24 * 3600)
                {
                    SetNumFreeSpin(3);
                }
                else if (seconds >= 2 * 8 * 3600)
                {
                    value += 2;
                    if(value > 3)
                    {
                        value = 3;
                    }
                    SetNumFreeSpin(value);
                    SetNewTimeline(seconds - 2 * 8 * 3600);
                    countDownValue = 3600 * 8 - (seconds - 2 * 8 * 3600);
                    StartCoroutine(CountDownNextFreeSpin());
                }
                else if (seconds >= 3600 * 8)
                {
                    value++;
                    if (value > 3)
                    {
                        value = 3;
                    }
                    SetNumFreeSpin(value);
                    SetNewTimeline(seconds - 3600 * 8);
                    countDownValue = 3600 * 8 - (seconds - 3600 * 8);
                    StartCoroutine(CountDownNextFreeSpin());
                }
                else if (seconds > 0)
                {
                    countDownValue = 3600 * 8 - seconds;
                    StartCoroutine(CountDownNextFreeSpin());
                }
            }
        }
            // Caps a stored count above three and hides the countdown.
            if (value >= 3)
            {
                SetNumFreeSpin(3);
            }
    }

    /// <summary>
    /// Stores now minus temp seconds as the new start time, so temp seconds count as already
    /// elapsed; for example, 3725 becomes 1 h 2 min 5 s.
    /// </summary>
    private void SetNewTimeline(int temp)
    {
        int hours = temp / 3600;
        temp = temp - hours * 3600;
        int minutes = temp / 60;
        temp = temp - minutes * 60;
        int seconds = temp;

        TimeSpan timeSpan = new TimeSpan(0, hours, minutes, seconds);
        PlayerPrefs.SetString("time", DateTime.Now.Subtract(timeSpan).ToString(format, CultureInfo.InvariantCulture));
    }

    IEnumerator CountDownNextFreeSpin()
    {
        ObjNextFreeSpin.SetActive(true);
        while (true)
        {
            // Realtime waits keep counting while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(1);
            countDownValue--;
            if (countDownValue > -1)
            {
                Hthi(countDownValue, UILabelNextFreeSpin);
            }
            else
            {
                // The count is read back from PlayerPrefs, so spins used in the meantime are
                // counted; below three, the countdown restarts and the current moment becomes the
                // new start.
                int value_ = PlayerPrefs.GetInt("numFreeSpin");
                value_++;
                if(value_ >= 3)
                {
                    value_ = 3;
                    ObjNextFreeSpin.SetActive(false);
                    SetNumFreeSpin(value_);
                    countDownValue = 3600 * 8;
                    break;
                }
                else
                {
                    countDownValue = 3600 * 8;
                    SetNumFreeSpin(value_);
                    SetNewTimeline(0);
                }
            }
        }
    }

    /// <summary>
    /// Formats seconds as zero-padded HH:MM:SS, so 3725 shows "NEXT FREE SPIN 01:02:05".
    /// </summary>
    private void Hthi(int value, UILabel label)
    {
        int hours = 0;
        int minutes = 0;
        int seconds = 0;
        hours = value / 3600;
        value = value - hours * 3600;
        minutes = value / 60;
        value = value - minutes * 60;
        seconds = value;
        label.text = "NEXT FREE SPIN " + (hours >= 10 ? string.Empty : "0") + hours + ":" + (minutes >= 10 ? string.Empty : "0") + minutes + ":"
            + (seconds >= 10 ? string.Empty : "0") + seconds;
    }
    /// <summary>
    /// Starts the countdown from the current countDownValue.
    /// </summary>
    public void ActiveCountDownNextFreeSpin()
    {
        StartCoroutine(CountDownNextFreeSpin());
    }

    /// <summary>
    /// Saves the count, shows it as "[n/3]", and hides the countdown object at three or more.
    /// </summary>
    public void SetNumFreeSpin(int value)
    {
        PlayerPrefs.SetInt("numFreeSpin", value);
        UILabelNumFreeSpin.text = "[" + value + "/3]";
        if(value >= 3)
        {
            ObjNextFreeSpin.SetActive(false);
        }
        else
        {
            ObjNextFreeSpin.SetActive(true);
        }
    }
}
