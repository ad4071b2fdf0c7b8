/*
 * Enums for stick-man state, firing direction and hit body part. Small components link a body
 * part, helmet or health bar back to its StickMan and tint skin sprites or UI images.
 */
using UnityEngine;

public enum StateStickMan
{
    Idle,
    Shooting
}

public enum DirectionFire
{
    Left,
    Right
}

public enum BodyPart_StickMan
{
    Head,
    Torso
}

public class BodyPart : MonoBehaviour
{
    public StickMan stickMan;
}

public class Helmet : MonoBehaviour
{
    public StickMan stickMan;
    public int countBlockArrow;
}

public class HeathBar : MonoBehaviour
{
    public StickMan stickMan;

    /// <summary>
    /// LateUpdate runs after every Update call, so the bar follows movement made in Update this
    /// frame.
    /// </summary>
    void LateUpdate()
    {
        if (stickMan != null)
        {
            stickMan.SetPostionHealthBar(gameObject);
        }
    }
}

public class AddOutfitStickMan : MonoBehaviour
{
    public GameObject[] body;
    public SpriteRenderer[] skinParts;
    public UnityEngine.UI.Image[] skinPartsUI;

    public void SetSkinStickMan(Color skin)
    {
        for (int i = 0; i < skinParts.Length; i++)
        {
            skinParts[i].color = skin;
        }
    }

    public void SetSkinStickManUI(Color skin)
    {
        for (int i = 0; i < skinPartsUI.Length; i++)
        {
            skinPartsUI[i].color = skin;
        }
    }
}
