/*
 * Counts the objects tagged Pipe at start and counts how many RepairObject reports of a finished
 * repair arrive; when all have arrived it shows the winner image, and when MadameTouched is called
 * it shows the loser image. Either outcome schedules End seven seconds later, which loads scene 0
 * through the Change component on this same object. Awake keeps one instance reachable through
 * GetInstance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    private List<RepairObject> ObjectsToRepair;
    private int totalObjects;
    private int repairedNumber;
    private bool plumberWins;
    private bool madameWins;
    public Image WinnerText;
    public Image LoserText;

    private static GameManager instance;
    public static GameManager GetInstance()
    {
        return instance;
    }


    void Awake()
    {
        // A second GameManager destroys its own object, so GetInstance keeps returning the first
        // one.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    void Start()
    {
        GameObject[] objectsToRepair = GameObject.FindGameObjectsWithTag("Pipe");
        ObjectsToRepair = new List<RepairObject>();

        foreach (GameObject rep in objectsToRepair)
        {
            ObjectsToRepair.Add(rep.GetComponent<RepairObject>());
            totalObjects++;
        }

        plumberWins = false;
        madameWins = false;
        WinnerText.gameObject.SetActive(false);
        LoserText.gameObject.SetActive(false);

    }

    public void RepairFinished(RepairObject ro)
    {
        repairedNumber++;
        // Equality fires the win on exactly the last report; with 3 pipes, the third call.
        if (repairedNumber == totalObjects)
        {
            
            plumberWins = true;
            WinnerText.gameObject.SetActive(true);
            Invoke("End", 7f);
        }
    }

    public void MadameTouched()
    {
        madameWins = true;
        LoserText.gameObject.SetActive(true);
        Invoke("End", 7f);
    }

    void End()
    {
        GetComponent<Change>().ChangeScreen(0);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
