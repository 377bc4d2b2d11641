/*
 * Shows a tutorial panel, and on the next left click marks that tutorial as passed in the save and
 * hides the panel.
 */
using UnityEngine;

public class PanelTutorialsManager : MonoBehaviour
{
    string mTutorialName;

    public void ShowTutorial(string tutorialName)
    {
        mTutorialName = tutorialName;
        // Update runs only while the object is active, so activating it starts listening for the
        // click.
        gameObject.SetActive(true);
    }

    // The next tap passes the tutorial.
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Saver.Instance.AddNewTutorial(mTutorialName);
            gameObject.SetActive(false);
        }
    }
}
