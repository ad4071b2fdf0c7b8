/*
 * Keeps one static instance that times a shop window and watches a shared arrow count. OnStartShop
 * sets a random 3 to 5 second timer, and Update fires it once. OnStartGame picks a threshold from
 * 10 to 29, since the integer Range excludes its max. OnFireArrow checks that threshold against
 * GameController's running count.
 */
using UnityEngine;

public class JalvenorCoiLamCCGiKoBiet : MonoBehaviour
{
    public static JalvenorCoiLamCCGiKoBiet instance;

    public bool isOpenShop;
    public float curTime;
    public float timeShop;

    public int arrowFire;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Update()
    {
        if (isOpenShop)
        {
            curTime += Time.deltaTime;

            if (curTime > timeShop)
            {
                LaiConDemThoiGianVaoShopNua();
                isOpenShop = false;
            }
        }
    }

    public void DemCungBanRaLamCCAk()
    {
        Debug.Log("ban Du Cung");
    }

    public void LaiConDemThoiGianVaoShopNua()
    {
        Debug.Log("Vao Shop du thoi gian");
    }

    public void NayThiAnNoThanks()
    {
        Debug.Log("An NoThanks");
    }

    public void NayThiAnReward()
    {
        Debug.Log("An Reward");
    }

    public void OnStartShop()
    {
        curTime = 0;
        timeShop = UnityEngine.Random.Range(3f, 5f);
        isOpenShop = true;
    }

    public void OnStartGame()
    {
        arrowFire = UnityEngine.Random.Range(10, 30);
    }

    public void OnFireArrow(int countArrowFire)
    {
        GameController.instance.countArrow += countArrowFire;

        // Passes only on the volley that crosses the threshold: with arrowFire 12, a count going
        // from 10 to 13 logs once, and a later 13 to 15 does not.
        if (GameController.instance.countArrow >= arrowFire && GameController.instance.countArrow - countArrowFire < arrowFire)
        {
            DemCungBanRaLamCCAk();
        }
    }
}
