/*
 * A gift pays a random amount of gold when it bursts. If it is not burst, it lies on the ground
 * for timeOnGround seconds and then returns to the pool. OnStart resets it to a still, dynamic
 * body before reuse. isOnGround keeps NoelManager.OnGiftOnGround from being called by both the
 * landing and a later burst.
 */
using System.Collections;
using UnityEngine;

public class GiftNoel : MonoBehaviour
{
    [SerializeField]
    int minGold = 35;

    [SerializeField]
    int maxGold = 50;

    [SerializeField]
    float timeOnGround = 3f;

    bool isOnGround;

    public void OnStart()
    {
        isOnGround = false;
        Rigidbody2D rigid = GetComponent<Rigidbody2D>();
        rigid.velocity = Vector2.zero;
        rigid.bodyType = RigidbodyType2D.Dynamic;
    }

    public void OnGiftExplosion()
    {
        NoelManager.instance.prefabEffectGift.Spawn(Manager.instance.poolTF, transform.position);
        // Int Random.Range excludes its upper bound, so 35 and 50 give 35 to 49. EffectGoldGift
        // later reads this "+N" text back with int.Parse.
        UIManager.instance.goldAddEffectGoldGift.text = "+" + Random.Range(minGold, maxGold);
        UIManager.instance.EffectGoldGiftPanel.SetActive(true);
        UIManager.instance.effectGoldGoldGift.Play();
        if (!isOnGround)
        {
            NoelManager.instance.OnGiftOnGround();
        }
        gameObject.Recycle();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!isOnGround && collision.CompareTag("Ground"))
        {
            isOnGround = true;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            NoelManager.instance.OnGiftOnGround();
            StartCoroutine(Disappear());
        }
    }

    IEnumerator Disappear()
    {
        yield return new WaitForSeconds(timeOnGround);
        gameObject.Recycle();
    }
}
