using UnityEngine;
using System.Collections;

public class SceneLoader
{
    // With isFade, the scene mask fades in first; GlobalModule hides it when the scene has loaded.
    public static void Load(string sceneName, bool isFade)
    {
        if (isFade)
        {
            GlobalModule.Instance.FadeMask();
            GlobalModule.Instance.StartCoroutine(StartLoad(sceneName));
        }
        else
        {
            Application.LoadLevel(sceneName);
        }
    }

    static IEnumerator StartLoad(string sceneName)
    {
        yield return new WaitForSeconds(2);
        Application.LoadLevel(sceneName);
    }
}
