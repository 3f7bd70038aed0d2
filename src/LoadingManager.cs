/*
 * Loads the scene named LevelName in the background while showing one random fact and the load
 * progress on a slider. Once progress passes 0.8, the new scene is allowed to switch in.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour
{
    public string LevelName;
    public Slider loadingSlider;
    AsyncOperation asyncOper;

    public GameObject Fact1;
    public GameObject Fact2;
    public GameObject Fact3;
    public GameObject Fact4;
    public GameObject Fact5;

    // Use this for initialization
    void Start()
    {
        Fact1.SetActive(false);
        Fact2.SetActive(false);
        Fact3.SetActive(false);
        Fact4.SetActive(false);
        Fact5.SetActive(false);
        startLoading();
        FactsShowing();
    }

    public void startLoading()
    {
        StartCoroutine(load());
    }

    public void FactsShowing()
    {
       // The integer form of Random.Range excludes the upper bound, so num is 0 to 4 and exactly
       // one fact is shown.
       int  num = Random.Range(0, 5);
        if (num == 0)
        {
            Fact1.SetActive(true);
        }
        if (num == 1)
        {
            Fact2.SetActive(true);
        }
        if (num == 2)
        {
            Fact3.SetActive(true);
        }
        if (num == 3)
        {
            Fact4.SetActive(true);
        }
        if (num == 4)
        {
            Fact5.SetActive(true);
        }


    }

    
    IEnumerator load()
    {
        asyncOper = Application.LoadLevelAsync(LevelName);
        // While activation is held back, Unity stops progress at 0.9 until allowSceneActivation is
        // set, which Update does once progress passes 0.8.
        asyncOper.allowSceneActivation = false;
        yield return asyncOper;
    }

    public void ActivateScene()
    {
        asyncOper.allowSceneActivation = true;
    }

    // Update is called once per frame
    void Update()
    {
        // asyncOper is already assigned when Update first runs, because StartCoroutine runs load
        // up to its first yield inside Start.
        loadingSlider.value = asyncOper.progress;
        if (asyncOper.progress > 0.8f)
        {
            ActivateScene();
        }
    }
}
