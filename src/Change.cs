using UnityEngine;
using UnityEngine.SceneManagement;

public class Change : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

        /// <summary>
        /// Loads a scene by its build index; GameManager passes 0 to return to the menu.
        /// </summary>
        public void ChangeScreen(int number)
    {
            SceneManager.LoadScene(number);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
