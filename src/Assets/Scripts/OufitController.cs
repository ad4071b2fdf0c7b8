/*
 * Attaches a set of outfit pieces to a stick man's body bones, recolours its skin, and can
 * register a helmet or add hp. Each OutfitPart pairs a piece's transform and sprite with a
 * BodyPart_StickMan value that indexes the body array of the stick man's AddOutfitStickMan.
 * stickMan is hidden from the Inspector, so code must assign it before any method here is called.
 * SetOutfit and SetOutfitUI parent the pieces to bones, ReleaseOutfit returns them to the stick
 * man root, and DestroyOutfit removes them along with this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class OufitController : MonoBehaviour
{
    public GameObject outfitUI;
    public string idAnim;
    public List<OutfitPart> outfitParts;
    public Color skin;

    public const string LAYER_NAME = "UI";

    [HideInInspector]
    public Transform stickMan;

    public string nameOutfit;
    public int hpAdded;
    public float hpUpgraded;
    public int costUpgrade;

    public void SetOutfit()
    {
        for(int i = 0; i < outfitParts.Count; i++)
        {
            // The enum value is cast to an int and used as an array index, so the enum's numeric
            // order must match the order of the body array.
            outfitParts[i].bodyPart.parent = stickMan.GetComponent<AddOutfitStickMan>().body[(int)outfitParts[i].bodyPart_StickMan].transform;           
        }
        SetSkinStickMan();
    }

    public void SetOutfitUI(int sortingLayer)
    {
        AddOutfitStickMan temp = stickMan.GetComponent<AddOutfitStickMan>();
        for (int i = 0; i < outfitParts.Count; i++)
        {
            outfitParts[i].bodyPart.parent = temp.body[(int)outfitParts[i].bodyPart_StickMan].transform;
            outfitParts[i].sprite.sortingLayerName = LAYER_NAME;
            // The offset is added to the current sortingOrder, so it builds up over calls: an
            // order of 3 with sortingLayer 10 becomes 13, and 23 after a second call.
            outfitParts[i].sprite.sortingOrder = outfitParts[i].sprite.sortingOrder + sortingLayer;
        }
    }

    public void DeactiveOutfitUI()
    {
        for (int i = 0; i < outfitParts.Count; i++)
        {
            outfitParts[i].bodyPart.gameObject.SetActive(false);
        }
    }

    public void DestroyOutfit()
    {
        for(int i = 0; i < outfitParts.Count; i++)
        {
            // Parts are destroyed one by one because, once parented to the stick man's bones, they
            // are no longer children of this object, and Destroy(gameObject) would not reach them.
            Destroy(outfitParts[i].bodyPart.gameObject);
        }
        Destroy(gameObject);
    }

    public void ReleaseOutfit()
    {
        for (int i = 0; i < outfitParts.Count; i++)
        {
            outfitParts[i].bodyPart.parent = stickMan;
        }
    }

    public void AddHelmet()
    {
        for (int i = 0; i < outfitParts.Count; i++)
        {
            // Only a Head part that has a Rigidbody2D counts as the helmet, and the break stops at
            // the first match; that part also needs a Helmet component.
            if(outfitParts[i].bodyPart_StickMan == BodyPart_StickMan.Head && outfitParts[i].bodyPart.GetComponent<Rigidbody2D>())
            {
                stickMan.GetComponent<StickMan>().helmet = outfitParts[i].bodyPart.gameObject;
                outfitParts[i].bodyPart.GetComponent<Helmet>().stickMan = stickMan.GetComponent<StickMan>();
                break;
            }
        }
    }

    public void AddHp()
    {
        // hpAdded is added again on every call.
        stickMan.GetComponent<StickMan>().hp += hpAdded;
    }

    public void SetSkinStickMan()
    {
        stickMan.GetComponent<AddOutfitStickMan>().SetSkinStickMan(skin);
    }
}


[System.Serializable]
public class OutfitPart
{
    public BodyPart_StickMan bodyPart_StickMan;
    public Transform bodyPart;
    public SpriteRenderer sprite;
}
