/*
 * Advances UIManager's VIP benefit index once per enable. After 2 seconds, or 3 when the index is
 * a multiple of four, it increments the index and refreshes the panel glow.
 */
using UnityEngine;

public class VipAccessScroll : MonoBehaviour
{
    float curTime;
    bool isAutoScroll;

    void OnEnable () {
        ResetAutoScroll ();
    }

    void Update()
    {
        if(!isAutoScroll) {
            curTime += Time.deltaTime;

            int timeAuto = 2;

            if(UIManager.instance.curBenefitVipAccess % 4 == 0) {
                timeAuto = 3;
            }

            if(curTime >= timeAuto) {
                // Setting the flag first stops further counting until ResetAutoScroll or the next
                // OnEnable.
                isAutoScroll = true;
                AutoScroll();
            }
        }
    }

    public void AutoScroll () {
        UIManager.instance.curBenefitVipAccess++;
        UIManager.instance.SetOuterGlowVipAccessPanel (false, true);
    }

    public void ResetAutoScroll () {
        curTime = 0;
        isAutoScroll = false;
    }
}
