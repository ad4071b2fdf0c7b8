/*
 * Cycles a SpriteRenderer through a list of frames forever, showing each frame for delay seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartFbF : MonoBehaviour
{

    [SerializeField]
    SpriteRenderer SprR;
    [SerializeField]
    List<Sprite> ListSpriteStart;
    public float delay;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(_Startff());
    }

    IEnumerator _Startff()
    {
        // A delay left at zero in the inspector becomes 0.2 seconds, so the loop always waits
        // between frames.
        if (delay == 0)
        {
            delay = 0.2f;
        }
        while (true)
        {
            for (int i = 0; i < ListSpriteStart.Count; i++)
            {
                SprR.sprite = ListSpriteStart[i];
                yield return new WaitForSeconds(delay);
            }
        }
    }
}
