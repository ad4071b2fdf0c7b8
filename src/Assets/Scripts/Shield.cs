/*
 * Unity component whose public StickMan field is set in the Inspector.
 */
using DG.Tweening;
using UnityEngine;

public class Shield : MonoBehaviour
{
    public StickMan stickMan;
}
