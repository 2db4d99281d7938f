using UnityEngine;

public class UI : MonoBehaviour
{
    public GameObject startPanel;
    public GameObject levelCompletedPanel;

    /// <summary>
    /// The start button's handler: hides the start panel and sets the game going.
    /// </summary>
    public void StartGame()
    {
        startPanel.SetActive(false);
        FindObjectOfType<GameManager>().startGame = true;
    }

    public void LevelCompleted()
    {
        levelCompletedPanel.SetActive(true);
    }
}
