/*
 * Plays a Spine skeleton as a preview. OnStart moves its mesh onto the UI sorting layer and queues
 * a looping idle. While isRun is set, Update plays an attack every four seconds. OnEnd moves the
 * mesh to the Default layer at order -2 and plays idle02 once. SetSkinAndWeapon builds skin and
 * attachment names from numeric ids.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

public class SkeletonAnimController : MonoBehaviour {
    float curTime = 0;
    public bool isRun;
    SkeletonAnimation anim;
    MeshRenderer mesh;
    SkeletonGraphic skeletonGraphic;

    // Slots we want to change the skin for
    [SerializeField]
    protected List<SlotRegionPair> attachments = new List<SlotRegionPair>();


    void Awake () {
        anim = GetComponent<SkeletonAnimation> ();
        mesh = GetComponent<MeshRenderer> ();
    }

    // Use this for initialization
    void Start () {

    }

    public void OnStart (int sortingLayer) {
        mesh.sortingOrder = sortingLayer;
        mesh.sortingLayerName = "UI";
        isRun = true;
        curTime = 0;
        anim.state.AddAnimation (0, "idle01", true, 0);
    }

    // Update is called once per frame
    void Update () {

        if (isRun) {
            curTime += Time.deltaTime;
            // At 60 fps, about 240 frames pass before the attack plays; the timer then resets to
            // 0.
            if (curTime > 4) {
                anim.state.SetAnimation (0, "attack", false);
                // A delay above 0 makes the looping idle start 1.5 s after the attack starts, not
                // after the attack ends.
                anim.state.AddAnimation (0, "idle01", true, 1.5f);
                curTime = 0;
            }
        }

    }

    public void OnEnd () {
        mesh.sortingOrder = -2;
        mesh.sortingLayerName = "Default";
        isRun = false;
        anim.state.SetAnimation (0, "idle02", false);
    }

    public void SetSkinAndWeapon(int idOutfit, int idBow) {
        string skin= "1";
        string arrow = "1";
        string bow = "1";
        // Ids below 10 are zero-padded: 7 gives "set07", while 12 gives "set12".
        if(idOutfit < 10) {
            skin = "set0" + idOutfit;
        } else {
            skin = "set" + idOutfit;
        }

        // Bow id 30 uses the VIP names; any other id is inserted directly, so 5 gives "arrow/5"
        // and "bowl/bow5".
        if(idBow == 30) {
            arrow = "arrow/VIP";
            bow = "bowl/bowVIP";
        } else {
            arrow = "arrow/" + idBow;
            bow = "bowl/bow" + idBow;
        }

        anim.Skeleton.SetSkin(skin);
        anim.Skeleton.SetAttachment(attachments [0].slot, arrow);
        anim.Skeleton.SetAttachment(attachments [1].slot, bow);
    }
}
