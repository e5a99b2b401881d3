/*
 * An empty MonoBehaviour with only a parameterless constructor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class TrailBase : MonoBehaviour
{
    public TrailBase()
    { }
}
