/*
 * On the first frame of Game Start, it initialises game events and then loads Start Story or Main
 * Menu without a fade.
 */
using UnityEngine;

public class GameStartManager : MonoBehaviour
{
    void Start()
    {
        GameEventManager.Init();

        if (StartStoryManager.CanLoadStory())
        {
            SceneLoader.Load("Start Story", false);
        }
        else
        {
            SceneLoader.Load("Main Menu", false);
        }
    }
}
