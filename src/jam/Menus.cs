/*
 * One menu script shared by several scenes. The inspector flags choose which dropdowns to sync
 * with the current settings on Start. The button methods load scenes by name. The static
 * difficulty value outlives scene loads and is read by every Enemy each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menus : MonoBehaviour {
    public Dropdown Quadd, Difdd;
    public Canvas pMenu;
    public bool paused;
    public bool qualityDD, difficultyDD;
    public static int difficulty;

    void Start()
    {
        if (qualityDD)
        {
            paused = false;
            // The dropdown indices are used directly as the quality level and difficulty, so their
            // option order must match.
            Quadd.value = QualitySettings.GetQualityLevel();
        }
        if (difficultyDD)
        {
            paused = false;
            Difdd.value = difficulty;
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape shows or hides the pause canvas; this only toggles the UI, and Player handles
            // the time scale.
            pMenu.gameObject.SetActive(!paused);
            paused = !paused;
        }
    }
    //<-------Buttons------>
    public void Play(string levelName)
    {
        Application.LoadLevel(levelName);
    }
    public void Credits()
    {
        Application.LoadLevel("credits");
    }
    public void MainMenu()
    {
        // Pausing and death change the time scale, so it is reset before going back to the menu.
        Time.timeScale = 1;
        Application.LoadLevel("menu");
    }
    public void Options()
    {
        Application.LoadLevel("options");
    }
    //<--------Dropdowns------->
    public void QualityChange()
    {
        QualitySettings.SetQualityLevel(Quadd.value, true);
    }
    public void DifficultyChange()
    {
        difficulty = Difdd.value;
    }
    public void Quit()
    {
        Application.Quit();
    }
    public void ChangeLog()
    {
        Application.LoadLevel("changelog");
    }
    public void LevelSelect()
    {
        Application.LoadLevel("levelselect");
    }
}
