/*
 * Loading-scene bar. On start it stops music and sound effects, hides the HTTP loading indicator
 * and starts SceneLoader's LoadScene coroutine by name. Each frame it shows the loader's async
 * progress on the slider.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadSlider : MonoBehaviour
{
    Slider slider;

    private void Awake()
    {
        slider = GetComponent<Slider>();
    }

    private void Start()
    {
        //現在流れているBGMを止める
        Singleton<AudioManager>.Instance.StopBGM();
        //現在流れているSEを止める
        Singleton<AudioManager>.Instance.StopSE();
        Singleton<HttpManager>.Instance.HideLoading();
        Singleton<SceneLoader>.Instance.StartCoroutine("LoadScene");
    }

    private void Update()
    {
        slider.value = Singleton<SceneLoader>.Instance.GetProgress();
    }
}
