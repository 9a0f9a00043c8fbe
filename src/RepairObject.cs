/*
 * Tracks repair progress for one object as completed, rising toward 1 at repairAmount per second
 * while isBeingRepaired is set, and mirrors it on a slider made from a prefab and kept over the
 * object's screen position. canRepair follows whether an object tagged PlumberPlayer is inside
 * this trigger, and Repair and StopRepair only act while it holds. At 1 it stops its audio, hides
 * Water and reports once to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;


public class RepairObject : MonoBehaviour
{
    public float completed;
    public float repairAmount;
    public bool isBeingRepaired;
    public bool canRepair;

    //GO
    private GameObject SliderUIObject;
    public GameObject SliderUIPrefab;

    //SCRIPT
    private Slider SliderUI;

    //CAMERA
    private Camera plumberCamera;

    //CANVAS
    private Canvas mainCanvas;

    //BOOL
    private bool done;

    //AUDIO
    AudioSource audioSource;

    //WATER
    public GameObject Water;

    public void Repair()
    {
        if (canRepair)
            isBeingRepaired = true;
    }

    public void StopRepair()
    {
        if (canRepair)
            isBeingRepaired = false;
    }

        /// <summary>
        /// Projects worldPos through the Plumber Camera to screen space, then into the canvas
        /// rectangle's local space using the canvas's worldCamera, and returns that point in world
        /// space.
        /// </summary>
        public Vector3 worldToUI(Canvas parent, Vector3 worldPos)
    {
        // convert the world position into a screen position in the canvas
        Vector3 screenPos = plumberCamera.WorldToScreenPoint(worldPos);
        Vector2 uiPos;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(parent.transform as RectTransform,
            screenPos, parent.worldCamera, out uiPos);

        // convert the new canvas position into a world position
        return parent.transform.TransformPoint(uiPos);
    }


    /// <summary>
    /// Created in Awake so the slider exists before Start parents it to the canvas.
    /// </summary>
    private void Awake()
    {
        //SET UI OBJECT VALUES
        SliderUIObject = Instantiate(SliderUIPrefab);
    }

    // Start is called before the first frame update
    void Start()
    {
        //CAMERA
        plumberCamera = GameObject.Find("Plumber Camera").GetComponent<Camera>();

        //CANVAS reset
        mainCanvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        SliderUIObject.transform.SetParent(mainCanvas.transform);
        SliderUIObject.transform.SetPositionAndRotation(Vector3.zero, mainCanvas.transform.rotation);

        //SCRIPT
        SliderUI = SliderUIObject.GetComponent<Slider>();
        SliderUI.value = completed;

        //AUDIO LOAD
        audioSource = GetComponent<AudioSource>();

        //WATER
        Water = transform.Find("ESC.FX.averia").gameObject;
        
    }

    // Update is called once per frame
    void Update()
    {
        SliderUIObject.transform.position = worldToUI(mainCanvas, transform.position);
        if (!done)
        {
            if (isBeingRepaired && completed < 1)
            {
                // With repairAmount 0.25, about four seconds of holding fills 0 to 1; the last
                // frame may overshoot 1.
                completed += repairAmount * Time.deltaTime;
                SliderUI.value = completed;
            }


            if (completed >= 1)
            {
                audioSource.Stop();
                Water.SetActive(false);
                GameManager.GetInstance().RepairFinished(this);
                // Setting done stops all further progress, so RepairFinished is called once per
                // object.
                done = true;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("PlumberPlayer"))
        {
            canRepair = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals("PlumberPlayer"))
        {
            canRepair = false;
            // Cleared here too, because StopRepair is ignored once canRepair is false.
            isBeingRepaired = false;
        }
    }
}
