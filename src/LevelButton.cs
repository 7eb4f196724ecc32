/*
 * Shows a level-select button as known, unknown or next, tinting its label with the world colour
 * from GameControl. Known and next buttons get a click that loads that level's scene by build
 * index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour
{
    public int levelId;
    int levelToLoad;

    public void Start()
    {
        gameObject.SetActive(true);
        gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowAsKnown(int level, int world)
    {
        gameObject.SetActive(true);
        Color newColor = GameControl.control.getColorForWorld(world);
        // Half transparency marks a known level, while unknown levels use 0.2 and the next level
        // keeps the world colour's own alpha.
        newColor.a = 0.5f;
        gameObject.GetComponentInChildren<Text>().color = newColor;
        SetClick(level);
    }

    public void ShowAsUnkown(int level, int world)
    {
        gameObject.SetActive(true);
        Color newColor = GameControl.control.getColorForWorld(world);
        newColor.a = 0.2f;
        gameObject.GetComponentInChildren<Text>().color = newColor;
    }

    public void ShowAsNext(int level, int world)
    {
        gameObject.SetActive(true);
        gameObject.GetComponentInChildren<Text>().color = GameControl.control.getColorForWorld(world);
        SetClick(level);
    }

    public void SetClick(int level)
    {
        levelToLoad = level;
        // Each call adds another listener, but every listener reads the single levelToLoad field,
        // so a click loads the level from the latest call.
        gameObject.GetComponent<Button>().onClick.AddListener(Startlevel);
    }

    private void Startlevel()
    {
        SceneManager.LoadScene(levelToLoad);
    }
}
