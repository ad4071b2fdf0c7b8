/*
 * Drives a horizontally paged shop scroll for either outfits or bows, chosen by isOutfit. In
 * Update, a release within 20 pixels of the press counts as a tap and goes to UIManager, while a
 * drag snaps the page through AutoScroll. curContent is the current page index: it selects the
 * price in valueAccessory, the highlighted indicator, and which locked items SetValueContentScroll
 * gathers. A paid unlock runs in order through PressedUnlockBowBtn, UnlockBow, Update stepping a
 * highlight every 0.1 seconds, and EndRandomBowCompleteBlackList, which hands the landed item to
 * UIManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class SuperScrollUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    /// <summary>
    /// Screen x recorded by OnValueScrollChanged on the first scroll movement of a drag; AutoScroll
    /// compares the release x against it to pick the direction.
    /// </summary>
    [SerializeField]
    float startPosXScroll;

    /// <summary>
    /// Page width in anchored units; AutoScroll gets the page index as |x| / sizeX.
    /// </summary>
    [SerializeField]
    int sizeX; // kích cổ 1 ô

    [SerializeField]
    Vector2 sizeBox;

    /// <summary>
    /// Press position from OnPointerDown; Update treats a release under 20 pixels away as a tap.
    /// </summary>
    Vector3 mousePos;

    bool isClick; // có giữ scroll để kéo

    [SerializeField]
    GameObject infoObj;

    /// <summary>
    /// Set when the press hits an Info-tagged object, so the next tap opens info instead of the
    /// item; a drag release clears it.
    /// </summary>
    bool isInfoObjActive;

    [SerializeField]
    bool isOutfit;

    bool isClickBtn;

    [SerializeField]
    RectTransform contentScroll;

    [SerializeField]
    Color notContent;

    [SerializeField]
    Color isContent;

    /// <summary>
    /// Index of the current page, also used to index valueAccessory and scrollHorizontal.
    /// </summary>
    int curContent;

    [SerializeField]
    Image[] scrollHorizontal;

    /// <summary>
    /// Parent RectTransform of the last item pressed; curUIOfInfo is copied from it on an item tap
    /// and scaled later when Info is pressed.
    /// </summary>
    RectTransform curUiClicked;
    RectTransform curUIOfInfo;

    public ScrollRect scroll;

    [SerializeField]
    public int[] valueAccessory;

    [SerializeField]
    GameObject unlock;

    /// <summary>
    /// Rebuilt by SetValueContentScroll with the current page's locked items; the spin cycles over
    /// this list.
    /// </summary>
    [SerializeField]
    List<GameObject> listAccessoryLockeds = new List<GameObject>();

    [SerializeField]
    Text valueUnlock;

    public GameObject randomSpin;

    /// <summary>
    /// Seconds since the last spin step; rdAccessory is the last step index and curAccessory counts
    /// steps done.
    /// </summary>
    float curTime;
    bool isRandomAccessory;
    int rdAccessory;
    int curAccessory;

    void OnEnable () {
        isClick = false;
        isClickBtn = false;
        curTime = 0;
        rdAccessory = 0;
        curAccessory = 0;
    }

    // Update is called once per frame
    void Update () {

        // Example: press at (100,200) and release at (110,210) gives a distance of about 14.1, so
        // this counts as a tap.
        if (Input.GetMouseButtonUp (0)) { // thả tay ra khỏi scroll
            if (Vector3.Distance (mousePos, Input.mousePosition) < 20) {
                if (isClickBtn) {
                    if (isInfoObjActive) {
                        if (isOutfit) {
                            UIManager.instance.PressedInfoBtnOutfitPanel ();
                        } else {
                            UIManager.instance.PressedInfoBtnBowStorePanel ();
                        }
                        isInfoObjActive = false;
                    } else {
                        // Remembered so a later Info press can scale this item.
                        curUIOfInfo = curUiClicked;
                        if (isOutfit) {
                            UIManager.instance.PressedOutfitBtnOutfitPanel (curUiClicked.GetComponent<AccessoryUI> ());
                        } else {
                            UIManager.instance.PressedBowBtnBowStorePanel (curUiClicked.GetComponent<BowUI> ());
                        }

                    }
                }
            } else {
                isInfoObjActive = false;
            }

            // isClick is true only if the scroll moved during this press, so a plain tap never
            // snaps.
            if (isClick) {
                AutoScroll (Input.mousePosition.x);
            }
        }
        // Checked after the release branch, so each new press clears the drag flag left by the
        // previous one.
        if (Input.GetMouseButtonDown (0)) {
            isClick = false;
        }

        if (isRandomAccessory) {
            // Steps run while curAccessory <= rdAccessory, which gives rdAccessory + 1 moves. With
            // 4 items and rdAccessory 9, the last move lands on index 9 % 4 = 1, the same index
            // the end coroutine awards.
            if (curAccessory <= rdAccessory) {
                curTime += Time.deltaTime;
                if (curTime > 0.1f) {
                    randomSpin.transform.position = listAccessoryLockeds [curAccessory % listAccessoryLockeds.Count].transform.position;
                    randomSpin.SetActive (true);
                    curTime = 0;
                    curAccessory++;
                    SoundAndAudioManager.instance.SetAudioOther (SoundAndAudioManager.instance.spin);
                }

            } else {
                // The coroutine clears isRandomAccessory at once, so it starts only once.
                StartCoroutine (EndRandomBowCompleteBlackList ());
            }
        }
    }
    public IEnumerator EndRandomBowCompleteBlackList () {
        isRandomAccessory = false;
        curAccessory = 0;
        yield return new WaitForSeconds (0.25f);
        // Starts the 1.2 second flash; the 1.5 second wait that follows lets it finish before the
        // highlight hides.
        randomSpin.GetComponent<TweenUI> ().OnStartTweenColor ();
        yield return new WaitForSeconds (1.5f);
        randomSpin.SetActive (false);

        if (!isOutfit) {
            UIManager.instance.GetBowUnlockBowStorePanel (listAccessoryLockeds [rdAccessory % listAccessoryLockeds.Count].GetComponent<BowUI> ());
            listAccessoryLockeds [rdAccessory % listAccessoryLockeds.Count].GetComponent<BowUI> ().SetInfoBow ();
        } else {
            UIManager.instance.GetOutfitUnlockOutfitPanel (listAccessoryLockeds [rdAccessory % listAccessoryLockeds.Count].GetComponent<AccessoryUI> ());
            listAccessoryLockeds [rdAccessory % listAccessoryLockeds.Count].GetComponent<AccessoryUI> ().SetLevelOutfit ();
        }

        // Runs after isRandomAccessory was cleared above; while that flag is set,
        // SetValueContentScroll does nothing.
        SetValueContentScroll ();

        if (!isOutfit) {
            for (int i = 0; i < listAccessoryLockeds.Count; i++) {
                listAccessoryLockeds [i].GetComponent<BowUI> ().SetColorBow ();
            }
        }

        scroll.enabled = true;

    }
    public void PressedUnlockBowBtn () {
        // The price deduction is shown through UIManager's coin effect with a negative amount.
        if (GameController.instance.gold >= valueAccessory [curContent]) { // có đủ tiền mới cho mở khóa

            infoObj.SetActive (false);

            StartCoroutine (UIManager.instance.EffectCoinMoneyPanel (-valueAccessory [curContent], false));

            if (listAccessoryLockeds.Count > 1) {
                // The int overload excludes the maximum. With 3 items this gives 6 to 8, which is
                // two to three full laps before stopping.
                rdAccessory = UnityEngine.Random.Range (listAccessoryLockeds.Count * 2, listAccessoryLockeds.Count * 3);
            } else {
                rdAccessory = 0;
            }

            // Disabled for the spin and re-enabled at the end of EndRandomBowCompleteBlackList.
            scroll.enabled = false;

            unlock.SetActive (false);

            if (!isOutfit) {
                for (int i = 0; i < listAccessoryLockeds.Count; i++) {
                    listAccessoryLockeds [i].GetComponent<BowUI> ().SetColorBeforeRandom ();
                }
            }

            // Kills any running tween on the highlight and resets it to white, so the next flash
            // starts from full colour.
            randomSpin.GetComponent<Image> ().DOKill ();

            randomSpin.GetComponent<Image> ().color = Color.white;

            StartCoroutine (UnlockBow ());

        }
    }

    public IEnumerator UnlockBow () {
        yield return new WaitForSeconds (0.3f);
        // Update starts stepping the highlight only after this 0.3 second delay.
        isRandomAccessory = true;
    }

    public void AutoScroll (float posMouseUpX) {
        // Runs only when x <= 0 or x >= sizeX * 5. Later pages sit at negative x, so both the
        // remainder and the index use |x|.
        if (contentScroll.anchoredPosition.x >= sizeX * 5 || contentScroll.anchoredPosition.x <= 0) {
            // Example: sizeX 300 and x -350 give heSo 50 and curContent 1.
            int heSo = (int) (Mathf.Abs (contentScroll.anchoredPosition.x) % sizeX);

            curContent = (int) (Mathf.Abs (contentScroll.anchoredPosition.x) / sizeX);

            if (posMouseUpX - startPosXScroll < 0) {

                // Dragging left moves on to the next page once one eighth of a page is passed. In
                // the example, 50 >= 37.5, so the content goes to page 2 at -600 over 0.5 * 250 /
                // 150 ≈ 0.83 seconds.
                if (heSo >= sizeX * 0.125f) {

                    // Stops at the last indicator and returns before the indicator colours are
                    // updated.
                    if (curContent >= scrollHorizontal.Length - 1) {
                        return;
                    }
                    curContent++;

                    contentScroll.DOAnchorPos (new Vector2 ((-curContent) * sizeX, contentScroll.anchoredPosition.y), 0.5f * (Mathf.Abs (sizeX - heSo) / (sizeX / 2f))).SetEase (Ease.Linear);
                    SetValueContentScroll ();
                } else {
                    contentScroll.DOAnchorPos (new Vector2 ((-curContent) * sizeX, contentScroll.anchoredPosition.y), 0.5f * (heSo / (sizeX / 2f))).SetEase (Ease.Linear);
                }
            } else {
                // Dragging right only advances if seven eighths of the page are passed; otherwise
                // the content eases back to the page boundary.
                if (heSo >= sizeX * 0.875f) {
                    curContent++;

                    contentScroll.DOAnchorPos (new Vector2 ((-curContent) * sizeX, contentScroll.anchoredPosition.y), 0.5f * (Mathf.Abs (sizeX - heSo) / (sizeX / 2f))).SetEase (Ease.Linear);

                } else {

                    contentScroll.DOAnchorPos (new Vector2 ((-curContent) * sizeX, contentScroll.anchoredPosition.y), 0.5f * (heSo / (sizeX / 2f))).SetEase (Ease.Linear);
                    SetValueContentScroll ();
                }
            }
            // Highlights only the indicator matching curContent.
            for (int i = 0; i < scrollHorizontal.Length; i++) {
                if (i == curContent) {
                    scrollHorizontal [i].color = isContent;
                } else {
                    scrollHorizontal [i].color = notContent;
                }
            }
        }
    }

    public void SetValueContentScroll () {

        // Skipped while a spin runs, so the list being cycled is not rebuilt.
        if (!isRandomAccessory) { // nếu không phải là đang random
            if (!isOutfit) {
                listAccessoryLockeds.Clear ();
                int count = 0;
                // A bow page holds IDs curContent*6 to curContent*6+5 (page 1: 6 to 11). The break
                // at the first higher ID assumes bowUI is sorted by ID.
                for (int i = 0; i < UIManager.instance.bowUI.Count; i++) {
                    if (UIManager.instance.bowUI [i].ID >= curContent * 6) {
                        if (UIManager.instance.bowUI [i].ID < (curContent + 1) * 6) {

                            listAccessoryLockeds.Add (UIManager.instance.bowUI [i].gameObject);
                            count++;

                        } else { break; }
                    }
                }

                if (count > 0) {
                    unlock.SetActive (true);
                    valueUnlock.text = "" + valueAccessory [curContent];
                } else {
                    unlock.SetActive (false);
                }
            } else {
                listAccessoryLockeds.Clear ();
                int count = 0;
                for (int i = 0; i < UIManager.instance.outfitLockeds.Count; i++) {
                    // An outfit page holds IDs curContent*6+1 to (curContent+1)*6 (page 1: 7 to
                    // 12), with the same sorted-order assumption.
                    if (UIManager.instance.outfitLockeds [i].ID > curContent * 6) {
                        if (UIManager.instance.outfitLockeds [i].ID <= (curContent + 1) * 6) {

                            listAccessoryLockeds.Add (UIManager.instance.outfitLockeds [i].gameObject);
                            count++;

                        } else { break; }
                    }
                }

                if (count > 0) {
                    unlock.SetActive (true);
                    valueUnlock.text = "" + valueAccessory [curContent];
                } else {
                    unlock.SetActive (false);
                }
            }
            SetUnlockBtn ();
        }
    }

    public void SetUnlockBtn () {
        // A price of 0 hides the button. Otherwise it is faded and made unclickable when gold is
        // short, or made white, clickable and animated from the start.
        if (valueAccessory [curContent] == 0) {

            unlock.gameObject.SetActive (false);

        } else if (GameController.instance.gold < valueAccessory [curContent]) {
            unlock.transform.localScale = new Vector3 (1, 0.8f, 1);
            unlock.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.15f);
            unlock.GetComponent<Image> ().raycastTarget = false;
            unlock.GetComponent<Animator> ().enabled = false;
        } else {
            unlock.transform.localScale = new Vector3 (1, 0.8f, 1);
            unlock.GetComponent<Image> ().color = Color.white;
            unlock.GetComponent<Image> ().raycastTarget = true;
            unlock.GetComponent<Animator> ().enabled = true;
            unlock.GetComponent<Animator> ().Play (0, 0, 0);

        }
    }

    /// <summary>
    /// The first change of a drag plays the sound and records the start x. isClick then stays true
    /// until the next mouse press.
    /// </summary>
    public void OnValueScrollChanged () {
        if (!isClick) {
            SoundAndAudioManager.instance.SetAudioOther (SoundAndAudioManager.instance.scroll);
            startPosXScroll = Input.mousePosition.x;
        }
        isClick = true;

    }
    public void OnPointerDown (PointerEventData eventData) {
        mousePos = eventData.position;

        RaycastResult raycastResult = eventData.pointerCurrentRaycast;
        if (raycastResult.gameObject != null) {

            GameObject cur = eventData.pointerCurrentRaycast.gameObject;
            if (cur.tag.Equals ("HetTenDep")) { // vậy mới tính khi click vào scroll
                isClickBtn = true;

                // The hit object's parent is the item; its 0.9 press scale is undone in
                // OnPointerUp.
                curUiClicked = cur.transform.parent.GetComponent<RectTransform> ();
                curUiClicked.localScale = new Vector3 (0.9f, 0.9f, 1);

                SoundAndAudioManager.instance.SetAudioOther (SoundAndAudioManager.instance.clickButtonInfoScroll);
            } else if (cur.tag.Equals ("Info")) {
                isClickBtn = true;
                cur.transform.localScale = new Vector3 (0.9f, 0.9f, 1);

                // Relies on curUIOfInfo having been set by an earlier item tap.
                curUIOfInfo.localScale = new Vector3 (0.9f, 0.9f, 1);

                isInfoObjActive = true;
                SoundAndAudioManager.instance.SetAudioOther (SoundAndAudioManager.instance.scroll);
            } else {
                // Any other hit clears isClickBtn, so the release fires no handler.
                isClickBtn = false;
            }

        }
    }

    public void OnPointerUp (PointerEventData eventData) {
        if (curUiClicked != null) {
            curUiClicked.localScale = Vector3.one;
        }

        if (isInfoObjActive) {

            infoObj.transform.localScale = Vector3.one;

            curUIOfInfo.localScale = Vector3.one;

        }
    }

}
