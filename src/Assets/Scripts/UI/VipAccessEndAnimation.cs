/*
 * EndAnimation has an empty body, so calling it has no effect.
 */
using UnityEngine;

public class VipAccessEndAnimation : MonoBehaviour
{
    public void EndAnimation()
    {
    }
}
