/*
 * Carries a BossController reference and has no behaviour of its own.
 */
using UnityEngine;

public class CheckTeleport : MonoBehaviour
{
    public BossController boss;
}
