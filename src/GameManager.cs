using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks the player through subLevels in list order, one sub-level at a time.
/// </summary>
public class GameManager : MonoBehaviour
{
    //----------SINGLETON--------------

    public static GameManager instance;

    //----------------SUBLEVELS---------------

    public List<GameObject> subLevels = new List<GameObject>();
    public GameObject[] checkPoints;
    public GameObject currentSubLevelGO;
    public GameObject player;

    public int currentSubLevel;
    public bool startGame;
    public bool lastSubLevel;
    private int count;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // subLevels must hold an entry at currentSubLevel.
        currentSubLevelGO = subLevels[currentSubLevel]; //Set the first sublevel to current.
        lastSubLevel = currentSubLevel == subLevels.Count - 1;
    }

    // Update is called once per frame
    void Update()
    {
        // Before startGame is set, the completion check runs as well.
        if (startGame && !lastSubLevel)
        {
            CheckSubLevel();
        }
        else
        {
            CheckLevelCompleted();
        }
    }
    private void CheckSubLevel()
    {
        if (currentSubLevelGO.GetComponent<SubLevels>().subLevelFinished)
        {
            currentSubLevel++;
            currentSubLevelGO = subLevels[currentSubLevel];
            player.GetComponent<CharacterController>().StartCoroutine("RunToCheckPoint"); //Run to the new checkpoint.

            // With three sub-levels, reaching index 2 sets this, so later frames check completion
            // instead of advancing.
            if (currentSubLevel == subLevels.Count - 1) //Is this the last subLevel ?
            {
                lastSubLevel = true;
            }
            currentSubLevelGO.SetActive(true);
        }
    }
    void CheckLevelCompleted()
    {
        if (currentSubLevelGO.GetComponent<SubLevels>().subLevelFinished)
        {
            // count makes LevelCompleted run once, on the first frame the sub-level is finished.
            count++;
            if (count == 1)
            {
                FindObjectOfType<UI>().LevelCompleted();
            }
        }
    }
    public void RemoveEnemyFromSubLevel(GameObject enemie)
    {
        // Only the current sub-level's list is changed, and an enemy not in it is ignored.
        currentSubLevelGO.GetComponent<SubLevels>().enemies.Remove(enemie);
    }
}
