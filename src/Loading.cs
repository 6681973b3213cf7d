/*
 * Loads the Lobby scene in the background behind a progress bar. The bar rises by one percent per
 * frame. The scene is held back until the bar reaches 100, then activated, and the scene names are
 * updated.
 */
using DG.Tweening;
using QFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    private Slider slider;
    private Text sliderProgessTxt;
    
    AsyncOperation async;
    uint nowProcess = 0;

    void Start()
    {
        RunTimeData.Instance.SceneData.NextScenes = "Lobby";
        slider = GetComponentInChildren<Slider>();
        sliderProgessTxt = slider.transform.Find("sliderProgessTxt").GetComponent<Text>();

        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        async = SceneManager.LoadSceneAsync(RunTimeData.Instance.SceneData.NextScenes);
        // With activation held back, Unity stops reported progress at 0.9. Update maps that to
        // 100.
        async.allowSceneActivation = false;
        yield return async;
    }

    private void Update()
    {
        if (async == null)
        {
            return;
        }

        uint value;
        if (async.progress < 0.9f)
        {
            // Progress below 0.9 becomes a whole percentage. For example, 0.45 gives 45.
            value = (uint)(async.progress * 100);
        }
        else
        {
            value = 100;
        }
        if (nowProcess < value)
        {
            // The shown value climbs one step per frame toward the target, so the bar takes at
            // least 100 frames.
            nowProcess++;
        }

        slider.value = nowProcess/100f;
        sliderProgessTxt.text = $"{nowProcess} %";

        if (nowProcess == 100)
        {
            async.allowSceneActivation = true;
            var sceneD = RunTimeData.Instance.SceneData;
            sceneD.CurScene = sceneD.NextScenes;
            sceneD.NextScenes = "";
            // Clearing async stops Update after activation, so the scene switch runs only once.
            async = null;
        }
    }
}
