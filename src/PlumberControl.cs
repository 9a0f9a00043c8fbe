/*
 * Moves the first player's Rigidbody from the J1 axes, rotated -45 degrees about the vertical
 * axis, unless a repair is in progress. Entering a RepairObject trigger sets nearObjectToRepair;
 * holding J1Fire1 starts repairing it, stopping movement and showing fixSprite and sound, while
 * releasing the button or leaving the trigger stops it. A collision with an object tagged
 * MadamePlayer reports the loss to GameManager and disables this component.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PlumberControl : MonoBehaviour
{
    Rigidbody plumberRigidbody;
    public RepairObject nearObjectToRepair;
    public float movementSpeed;
    public bool isRepairing;
    Vector2 inputMovement;
    private Animator plumberAnimator;
    public GameObject fixSprite;

    public AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {

        plumberRigidbody = GetComponent<Rigidbody>();
        plumberAnimator = GetComponentInChildren<Animator>();
        fixSprite.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // While repairing, no input is read and velocity is not set here; OnRepair zeroed it.
        if (!isRepairing)
        {
            plumberRigidbody.angularVelocity = Vector3.zero;
            inputMovement.x = Input.GetAxis("J1Horizontal");
            inputMovement.y = Input.GetAxis("J1Vertical");
            var inputDir = Quaternion.AngleAxis(-45f, Vector3.up) * new Vector3(inputMovement.x, 0, inputMovement.y);



            plumberRigidbody.velocity = inputDir.normalized * movementSpeed;

            if (inputDir.magnitude >= 0.5f)
            {
                transform.rotation = Quaternion.LookRotation(inputDir);
                plumberAnimator.SetFloat("move", inputDir.magnitude);
                // The animator's object sits one unit lower while moving and returns to the origin
                // when idle.
                plumberAnimator.transform.localPosition = new Vector3(0, -1, 0);

            }
            else
            {
                plumberAnimator.SetFloat("move", 0);
                plumberAnimator.transform.localPosition = new Vector3(0, 0, 0);
            }

        }
        // GetButton is true on every held frame, so OnRepair runs repeatedly; audio is only
        // restarted if it has stopped.
        if (Input.GetButton("J1Fire1"))
        {
            OnRepair();
        }

        if (Input.GetButtonUp("J1Fire1"))
        {
            OnStopRepair();
        }
    }



    private void OnRepair()
    {
        if (nearObjectToRepair)
        {
            if(!audioSource.isPlaying)
                audioSource.Play();
            plumberAnimator.SetBool("repair", true);
            nearObjectToRepair.Repair();
            isRepairing = true;
            plumberRigidbody.velocity = Vector3.zero;
            fixSprite.SetActive(true);

        }
    }


    private void OnStopRepair()
    {
        if (nearObjectToRepair)
        {
            plumberAnimator.SetBool("repair", false);
            nearObjectToRepair.StopRepair();
            isRepairing = false;
            fixSprite.SetActive(false);
            audioSource.Stop();
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Unity still sends collision messages to a disabled MonoBehaviour, so checking enabled
        // makes the loss report fire once.
        if (enabled && collision.gameObject.tag.Equals("MadamePlayer"))
        {
            GameManager.GetInstance().MadameTouched();
            // Stops the repair before disabling, because Update, which would catch the button
            // release, no longer runs afterwards.
            OnStopRepair();
            enabled = false;
        }
    }

    private void OnTriggerEnter(Collider collision)
    {
        RepairObject ro = collision.gameObject.GetComponent<RepairObject>();
        if (ro)
        {
            nearObjectToRepair = ro;
        }
    }

    private void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject.GetComponent<RepairObject>())
        {
            // Called while nearObjectToRepair is still set, since OnStopRepair does nothing when
            // it is null.
            OnStopRepair();
            nearObjectToRepair = null;
            isRepairing = false;
        }
    }

}
