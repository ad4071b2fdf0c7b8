using System.Collections;
using UnityEngine;

public class EffectGoldGift : MonoBehaviour
{
    [SerializeField]
    float timeEffect = 1.5f;
    int effectCount;

    // Each gift shows its "+N" and plays the gold effect; each is credited once, timeEffect later.
    void Update()
    {
        if (UIManager.instance.effectGoldGoldGift.isPlaying)
        {
            UIManager.instance.effectGoldGoldGift.Stop();
            StartCoroutine(CreditGold(int.Parse(UIManager.instance.goldAddEffectGoldGift.text)));
        }
    }

    IEnumerator CreditGold(int gold)
    {
        effectCount++;
        yield return new WaitForSeconds(timeEffect);
        UIManager.instance.RunEffectGold(gold, true);
        effectCount--;
        if (effectCount == 0)
        {
            gameObject.SetActive(false);
        }
    }
}
