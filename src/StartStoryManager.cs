/*
 * Plays the opening story animation at half speed. Holding the left mouse button runs it at triple
 * speed, and the right button skips it. When the animation stops or is skipped, the scene fades it
 * out, marks "TitleStory" as passed in Saver and loads the main menu. CanLoadStory tells callers
 * whether the story is still unseen.
 */
using UnityEngine;
using System.Collections;

public class StartStoryManager : MonoBehaviour {
    public SpriteAnimationControl mAnimationCtr;

    bool mIsLoading;
    bool mIsInit;
    // Use this for initialization
	void Start () 
    {
        Time.timeScale = 0.5f;
	}

    // Update is called once per frame
    void Update()
    {
        // The animation starts on the first frame of Update rather than in Start.
        if (!mIsInit)
        {
            mIsInit = true;
            mAnimationCtr.Play("story_manhua_Clip");
        }

        if (!mIsLoading)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Time.timeScale = 3;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                Time.timeScale = 0.5f;
            }
            else if (Input.GetMouseButtonDown(1))
            {
                LoadNextLevel();
            }
        }

        // Reaching the end of the animation triggers the same load as a skip. The mIsLoading flag
        // keeps LoadNextLevel from running twice.
        if (!mIsLoading)
        {
            if (!mAnimationCtr.IsPlaying())
            {
                LoadNextLevel();
            }
        }
    }

    public void LoadNextLevel()
    {
        mIsLoading = true;

        // Time.timeScale is global and persists across scenes, so it is reset before leaving. This
        // also makes the one-second wait below last one real second.
        Time.timeScale = 1;
        TweenAlphaForEmObject.Begin(mAnimationCtr.gameObject, 1, 0f);
        StartCoroutine(StartLoadNextLevel());
    }

    IEnumerator StartLoadNextLevel()
    {
        yield return new WaitForSeconds(1.0f);
		Saver.Instance.AddNewTutorial("TitleStory");

        SceneLoader.Load("Main Menu", false);
    }

    public static bool CanLoadStory()
    {
        if (!Saver.Instance.HasPassedTutorial("TitleStory"))
        {
            return true;
        }
        return false;
    }
}
