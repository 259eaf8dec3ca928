using UnityEngine;

/// <summary>
/// The game's button. NoButtonFlag marks the button the back key presses.
/// </summary>
[RequireComponent(typeof(UIButton))]
public class HDButton : MonoBehaviour
{
    public bool NoButtonFlag;
}
