/*
 * Drives the second player's Rigidbody from the J2 axes, with input rotated 135 degrees about the
 * vertical axis, and faces the body along that direction and feeds the animator's move value when
 * the input is strong enough.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class MadameControl : MonoBehaviour
{
    Rigidbody madameRigidbody;
    public float movementSpeed;
    Vector2 inputMovement;
    Animator madameAnimator;

    // Start is called before the first frame update
    void Start()
    {
        madameRigidbody = GetComponent<Rigidbody>();
        madameAnimator = GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        madameRigidbody.angularVelocity = Vector3.zero;
        inputMovement.x = Input.GetAxis("J2Horizontal");
        inputMovement.y = Input.GetAxis("J2Vertical");
        var inputDir = Quaternion.AngleAxis(135f, Vector3.up) * new Vector3(inputMovement.x, 0, inputMovement.y);

        // Normalizing makes any nonzero tilt move at full movementSpeed; only facing and animation
        // use the raw magnitude.
        madameRigidbody.velocity = inputDir.normalized * movementSpeed;

        if (inputDir.magnitude >= 0.5f)
        {
            madameAnimator.SetFloat("move", inputDir.magnitude);
            madameRigidbody.rotation = Quaternion.LookRotation(inputDir);


        }
        else
            madameAnimator.SetFloat("move", 0);
    }
}
