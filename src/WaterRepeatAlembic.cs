using UnityEngine;

/// <summary>
/// Empty behaviour; attaching it changes nothing at runtime.
/// </summary>
public class WaterRepeatAlembic : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
