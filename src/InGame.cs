using UnityEngine;

/// <summary>
/// The in-game progress bar: one mark lights for each sub-level cleared.
/// </summary>
public class InGame : MonoBehaviour
{
    public GameObject[] progressMarks;

    int completedSubLevels;

    public void CompletedSubLevel()
    {
        progressMarks[completedSubLevels].SetActive(true);
        completedSubLevels++;
    }
}
