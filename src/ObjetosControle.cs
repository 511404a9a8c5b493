using UnityEngine;

/// <summary>
/// Switched on by AbrirCenas once its additive scene has loaded.
/// </summary>
public class ObjetosControle : MonoBehaviour {
}
