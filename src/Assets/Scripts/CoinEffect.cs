/*
 * A coin falls under physics for timeDrop seconds. Physics is then switched off and the coin
 * tweens to the gold panel over timeFly. On arrival its gold is credited through UIManager and the
 * coin returns to the pool.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CoinEffect : MonoBehaviour
{
    [SerializeField]
    float timeDrop = 0.5f;

    [SerializeField]
    float timeFly = 0.5f;

    public void OnStartInGame(int goldAdded)
    {
        GetComponent<Rigidbody2D>().simulated = true;
        StartCoroutine(FlyToGold(goldAdded));
    }

    IEnumerator FlyToGold(int goldAdded)
    {
        yield return new WaitForSeconds(timeDrop);
        Rigidbody2D rigid = GetComponent<Rigidbody2D>();
        rigid.velocity = Vector2.zero;
        rigid.simulated = false;
        transform.DOMove(UIManager.instance.goldPanel.transform.position, timeFly);
        yield return new WaitForSeconds(timeFly);
        UIManager.instance.RunEffectGold(goldAdded, true);
        gameObject.Recycle();
    }
}
