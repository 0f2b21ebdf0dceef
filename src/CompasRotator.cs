using UnityEngine;

/// <summary>
/// Eases its local Z rotation toward -tiltAngle or +tiltAngle while a move flag is set; the left
/// swing uses twice the rate of the right.
/// </summary>
public class CompasRotator : MonoBehaviour {
    private float tiltAngle = 60.0f;
    private float smooth = 5.0f;
    public bool rightMove, leftMove;

    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        if (rightMove) {
            transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(0, 0, tiltAngle * -1), Time.deltaTime * smooth);
        }
        if (leftMove) {
            transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(0, 0, tiltAngle), Time.deltaTime * smooth * 2);
        }
    }
}
