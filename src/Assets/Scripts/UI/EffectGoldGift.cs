using System.Collections;
using UnityEngine;

public class EffectGoldGift : MonoBehaviour
{
    [SerializeField]
    float timeEffect = 1.5f;

    void OnEnable()
    {
        StartCoroutine(CreditGold());
    }

    IEnumerator CreditGold()
    {
        yield return new WaitForSeconds(timeEffect);
        UIManager.instance.RunEffectGold(int.Parse(UIManager.instance.goldAddEffectGoldGift.text), true);
        gameObject.SetActive(false);
    }
}
