/*
 * Shows floating "+amount" reward labels using a fixed set of Text children reused in turn.
 * ShowReward starts a coroutine that waits, picks the next slot, sizes and places the label,
 * formats the amount with a unit suffix and plays its scale and rise tweens. After the scale tween
 * stops, it hides the label by scaling it to zero. Start fills the three parallel lists from the
 * same children, so index i refers to one label in each list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PoolRewardGold : MonoBehaviour
{
    /// <summary>
    /// Global access point set in Awake; the last instance to wake wins.
    /// </summary>
    public static PoolRewardGold instance;

    [SerializeField]
    private List<Text> listTextReward;

    [SerializeField]
    private List<TweenPosition> listTwpReward;

    [SerializeField]
    private List<TweenScale> listTwsReward;

    /// <summary>
    /// Next slot to use; it wraps to 0 when it reaches the list length.
    /// </summary>
    private int index;
    private int _length;
    private decimal score_float;
    private string donvi = String.Empty;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Children of the first RectTransform found by GetComponentInChildren, which can be this
        // object itself. They are appended after any entries assigned in the inspector.
        int _length = gameObject.GetComponentInChildren(typeof(RectTransform)).transform.childCount;
        for (int i = 0; i < _length; i++)
        {
            listTextReward.Add(gameObject.GetComponentInChildren(typeof(RectTransform)).transform.GetChild(i).gameObject.GetComponent<Text>());
            listTwpReward.Add(gameObject.GetComponentInChildren(typeof(RectTransform)).transform.GetChild(i).gameObject.GetComponent<TweenPosition>());
            listTwsReward.Add(gameObject.GetComponentInChildren(typeof(RectTransform)).transform.GetChild(i).gameObject.GetComponent<TweenScale>());
        }
    }

    /// <summary>
    /// Returns at once; overlapping calls each take the next slot in turn.
    /// </summary>
    public void ShowReward(decimal _score, Transform trsf, float timeDelay, Vector3 scale)
    {
        StartCoroutine(Delay(_score, trsf, timeDelay, scale));
    }

    private IEnumerator Delay(decimal _score, Transform trsf, float timeDelay, Vector3 scale)
    {
        yield return new WaitForSeconds(timeDelay);

        // Wrap check before use; with 5 labels, successive rewards use slots 0, 1, 2, 3, 4, 0.
        if (index >= listTextReward.Count)
        {
            index = 0;
        }
        int i = index;
        // scale.x above 2 gives a 60-point font and a 250-unit rise; otherwise 40 points and 100
        // units.
        if (scale.x > 2f)
        {
            listTextReward[i].fontSize = 60;
        }
        else
        {
            listTextReward[i].fontSize = 40;
        }
        // The target's world position times 128 is used as the label's local position.
        listTextReward[i].gameObject.transform.localPosition = trsf.position * 128;
        HthiReward(_score, listTextReward[i]);

        listTwsReward[i].from = Vector3.one;
        listTwsReward[i].PlayForward();
        listTwsReward[i].ResetToBeginning();

        listTwpReward[i].from = trsf.position * 128;
        listTwpReward[i].to = trsf.position * 128 + Vector3.up * (scale.x > 2f ? 250 : 100);
        listTwpReward[i].PlayForward();
        listTwpReward[i].ResetToBeginning();

        index++;
        // i is captured, so later calls that advance index don't change which label is hidden
        // here.
        yield return new WaitWhile(() => listTwsReward[i].isActiveAndEnabled);
        listTwsReward[i].transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Rounds to a whole number and counts its characters. Amounts of 4 or more characters are
    /// divided by a power of 1000 and given a suffix (K, M, B, T, G, aa, ab, ac); the result is
    /// shown to 3 decimals with ".000" removed. Example: 1234567 has 7 characters, giving 1.234567,
    /// then "+1.235M"; 999 shows as "+999".
    /// </summary>
    public void HthiReward(decimal _score, Text label)
    {
        _score = Math.Round(_score, 0);

        this._length = _score.ToString().Length;
        if (this._length < 4)
        {
            donvi = string.Empty;
            score_float = _score;
        }
        else if (this._length < 7)
        {
            donvi = "K";
            this.score_float = _score / (ulong)Math.Pow(10, 3);
        }
        else if (_length < 10)
        {
            donvi = "M";
            score_float = _score / (ulong)Math.Pow(10, 6);
        }
        else if (_length < 13)
        {
            donvi = "B";
            score_float = _score / (ulong)Math.Pow(10, 9);
        }
        else if (_length < 16)
        {
            donvi = "T";
            score_float = (decimal)_score / (ulong)Math.Pow(10, 12);
        }
        else if (_length < 19)
        {
            donvi = "G";
            score_float = _score / (ulong)Math.Pow(10, 15);
        }
        else if (_length < 22)
        {
            donvi = "aa";
            score_float = _score / (ulong)Math.Pow(10, 18);
        }
        else if (_length < 25)
        {
            donvi = "ab";
            score_float = _score / (decimal)Math.Pow(10, 21);
        }
        else if (_length < 28)
        {
            donvi = "ac";
            score_float = _score / (decimal)Math.Pow(10, 24);
        }

        label.text = "+" + (Math.Round(score_float, 3) + donvi);
        label.text = label.text.Replace(".000", string.Empty);
    }
}
