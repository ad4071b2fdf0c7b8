/*
 * Empty component declaring no fields, methods or behaviour at all.
 */
using UnityEngine;

public class MakeScriptableObjectMission : MonoBehaviour
{
}
