/*
 * Runs a two-step scene switch: LoadScene stores the target name in a static field and opens the
 * loading-screen scene, whose Start then loads the target additively in a coroutine. The coroutine
 * fills a bar from load progress, lets the scene activate once loading reaches 0.9, makes it the
 * active scene and unloads the loading screen. The static field is the only link between the
 * caller and the loading scene's instance.
 */
using GlobalData;
using Misc.GUI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LoadingScreen
{
    public class LoadingSceneManager : MonoBehaviour
    {
        [Header("Binding")]
        public static string LoadingScreenSceneName = "LoadingScreen";
        protected static string _sceneToLoad = "Game";

        [Header("GameObjects")]
        public Text LoadingText;
        public CanvasGroup LoadingProgressBar;

        [Header("Time")]
        public float StartFadeDuration = 0.2f;
        public float ProgressBarSpeed = 2f;
        public float ExitFadeDuration = 0.2f;
        public float LoadCompleteDelay = 0.5f;

        protected float _fadeDuration = 0.5f;

        protected AsyncOperation _asyncOperation;
        protected float _fillTarget;
        protected string _loadingTextValue;

        /// <summary>
        /// Must run before the loading scene opens, since Start reads _sceneToLoad; a null
        /// LoadingScreenSceneName stores the name but loads nothing.
        /// </summary>
        public static void LoadScene(string sceneToLoad)
        {
            _sceneToLoad = sceneToLoad;
            Application.backgroundLoadingPriority = ThreadPriority.High;

            if (LoadingScreenSceneName != null)
            {
                SceneManager.LoadScene(LoadingScreenSceneName);
            }
        }

        protected virtual void Start()
        {
            if (LoadingText != null)
            {
                _loadingTextValue = LoadingText.text;
            }

            // An empty name skips loading and leaves the loading screen up.
            if (_sceneToLoad != "")
            {
                StartCoroutine(LoadAsynchronously());
            }
        }

        protected virtual IEnumerator LoadAsynchronously()
        {
            LoadingSetup();

            _asyncOperation = SceneManager.LoadSceneAsync(_sceneToLoad, LoadSceneMode.Additive);
            // While activation is held, Unity keeps progress at 0.9 at most, so the bar updates
            // before the new scene takes over.
            _asyncOperation.allowSceneActivation = false;

            while (!_asyncOperation.isDone)
            {
                // Scales progress to a full bar: 0.45 gives 0.5, and 0.9 or more gives 1.
                float loadProgress = Mathf.Clamp01(_asyncOperation.progress / 0.9f);

                if (LoadingProgressBar != null)
                {
                    LoadingProgressBar.GetComponent<Image>().fillAmount = loadProgress;
                }

                if (_asyncOperation.progress >= 0.9f)
                {
                    _asyncOperation.allowSceneActivation = true;
                }

                yield return null;
            }

            // The newly loaded scene is found by name, whatever other scenes are open; the loading
            // screen is unloaded by its build index, 1.
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(_sceneToLoad));

            // Waits one frame after switching the active scene before unloading.
            yield return null;

            SceneManager.UnloadSceneAsync(1);
        }

        protected virtual void LoadingSetup()
        {
            Singleton<GUIFadeManager>.Instance.fader.gameObject.SetActive(true);
            // The fader starts fully opaque black before FaderOn is called with false and the exit
            // duration.
            Singleton<GUIFadeManager>.Instance.fader.GetComponent<Image>().color = new Color(0,0,0,1);
            Singleton<GUIFadeManager>.Instance.FaderOn(false, ExitFadeDuration);

            if (LoadingProgressBar != null)
            {
                LoadingProgressBar.GetComponent<Image>().fillAmount = 0.0f;
            }

            if (LoadingText != null)
            {
                LoadingText.text = _loadingTextValue;
            }
        }
    }
}
