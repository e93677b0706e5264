using UnityEngine;

/// <summary>
/// One stand of the board: a cat sits as a child of CatSit, a box as a child of BoxSit. The stand
/// is empty when both have no children.
/// </summary>
public class CatStand : MonoBehaviour
{
    public Transform CatSit;

    public Transform BoxSit;
}
