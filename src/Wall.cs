#pragma warning disable 0649

using UnityEngine;

/// <summary>
/// Holds no behaviour; it only marks wall objects.
/// </summary>
public class Wall : MonoBehaviour {
    // Use this for initialization
    private void Awake () {
        
    }
}
