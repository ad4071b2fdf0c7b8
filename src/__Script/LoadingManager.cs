/*
 * Runs at startup to cap the frame rate, shrink large screens and write default save data on first
 * launch. Start then loads scene 1 asynchronously while filling a progress image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour
{
    public Image loadingImg;

    private void Awake()
    {
        Application.targetFrameRate = 60;

        //Giữ cho tỉ lệ màn hình không quá lớn
        if (Screen.currentResolution.width > 1280)
        {
            // Keeps the aspect ratio while fixing the height at 720: a 2400x1080 screen gives a
            // ratio of about 2.22, so the width becomes 1600.
            float aspetcRatio = (float)Screen.width / Screen.height;
            Screen.SetResolution(Mathf.RoundToInt(720f * aspetcRatio), 720, true);
        }

        // A missing key reads as 0, so this block runs only until IsFirstPlay is set to 1 below.
        if (PlayerPrefs.GetInt("IsFirstPlay") == 0)
        {
            // Bow id 0 starts unlocked, matching CurBow 0 further down.
            List<int> ids = new List<int> { 0 };
            PlayerPrefsX.SetIntArray("BowUnlocked", ids.ToArray());
            PlayerPrefs.SetInt("IsFirstPlay", 1);
            PlayerPrefs.SetInt("Day", 0);
            // Uses the invariant culture so the stored date string does not depend on the device
            // locale.
            PlayerPrefs.SetString("LastOpenDay", System.DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture));
            PlayerPrefs.SetInt("Sound", 1);
            PlayerPrefs.SetInt("Audio", 1);
            PlayerPrefs.SetInt("Level", 1);
            PlayerPrefs.SetInt("BestScore", 0);
            // Gold is written through the ObscuredPrefs API, unlike the other keys.
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Gold", 0);
            PlayerPrefs.SetInt("IsVipAccess", 0);

            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                PlayerPrefs.SetInt("Language", 1);
            }
            else if (Application.systemLanguage == SystemLanguage.German)
            {
                PlayerPrefs.SetInt("Language", 2);
            }
            else
            {
                PlayerPrefs.SetInt("Language", 0);
            }
            PlayerPrefs.SetInt("MaxLevel", 20);
            PlayerPrefs.SetInt("Heal", 0);
            PlayerPrefs.SetInt("Shield", 0);
            PlayerPrefs.SetInt("TimeOfGift", 5);

            PlayerPrefs.SetInt("TrippleArrow", 0);
            PlayerPrefs.SetInt("FireArrow", 0);
            PlayerPrefs.SetInt("IceArrow", 0);
            PlayerPrefs.SetInt("BombArrow", 0);
            PlayerPrefs.SetInt("CurBow", 0);
            PlayerPrefs.SetInt("CurOutfit", -1);
        }
    }

    private void Start()
    {
        LoadLevel(1);
    }

    public void LoadLevel(int scene)
    {
        StartCoroutine(LoadAsyncGame(scene));
    }

    IEnumerator LoadAsyncGame(int scene)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(scene);
        // While activation is held back, progress stops at 0.9, which is why the loop waits for
        // exactly that value before filling the bar and allowing the switch.
        operation.allowSceneActivation = false;
        while (!operation.isDone)
        {
            float progress = operation.progress;
            loadingImg.fillAmount = progress;

            if(progress == 0.9f)
            {
                loadingImg.fillAmount = 1;
                operation.allowSceneActivation = true;
            }
            yield return null;
        }
    }
}
