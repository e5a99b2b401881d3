/*
 * A PlayerBase subclass whose only addition is a private direction vector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainPlayer : PlayerBase
{
    #region function
    private Vector2 direction;
    #endregion

}
