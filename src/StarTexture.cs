using UnityEngine;

/// <summary>
/// The texture of the stars; only its type is used.
/// </summary>
public class StarTexture : MonoBehaviour
{
}
