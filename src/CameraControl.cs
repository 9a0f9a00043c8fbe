/*
 * Keeps the camera at its starting offset from Player, reapplied in LateUpdate after that frame's
 * movement.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
    public GameObject Player;     

    private Vector3 plumberOffset;         

    private void Start () {       
        plumberOffset = transform.position - Player.transform.position;
    }


    private void LateUpdate () {
            transform.position = Player.transform.position + plumberOffset;
    }
}
