using UnityEngine;

/// <summary>
/// Spins its object about the z axis.
/// </summary>
public class RotatePiece : MonoBehaviour {
    private Transform trans;
    // Use this for initialization
    void Start() {
        trans = gameObject.transform;
    }

    // Update is called once per frame
    void Update() {
        // Four degrees per frame, so spin speed depends on frame rate.
        trans.Rotate(new Vector3(0, 0, 4));
    }
}
