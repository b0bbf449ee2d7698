using UnityEngine;

/// <summary>
/// Fisheye image effect on the game camera (the magnifying glass view).
/// </summary>
public class Fisheye : MonoBehaviour
{
}
