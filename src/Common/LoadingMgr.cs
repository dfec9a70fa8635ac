/*
 * Drives the shared loading cover, a canvas group faded by coroutines that shows either a
 * percentage bar tied to the scene manager's async load or a spinning image. StartLoading and
 * StartAsyncLoading set static flags and start one UpdateUI coroutine, which refreshes the view
 * every frame until both flags clear. AsyncLoading waits for the async load to reach 0.9 and then
 * lets the scene activate. The network panel has its own spinner loop, which runs until
 * StopNetworkLoading clears its boolean.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DataClass;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Common
{
    public class LoadingMgr : MonoBehaviour
    {
        public enum ViewType
        {
            None,
            Bar,
            Spinner
        }

        public ViewType LoadingViewType;
        public CanvasGroup LoadingCanvasGroup;

        public GameObject LoadingBarRoot;
        public Scrollbar LoadingBar;
        public Text PercentageText;

        public GameObject SpinnerRoot;
        public Image SpinnerImage;

        public LocalizeText SpinnerTextLoader;
        public float Angle;
        /// <summary>
        /// Set while an UpdateUI coroutine runs, so a second call exits at once instead of driving
        /// the view twice per frame.
        /// </summary>
        bool _updateUI;

        /// <summary>
        /// Unity's async scene load stops reporting progress at 0.9 while scene activation is held
        /// back, so this value counts as fully loaded.
        /// </summary>
        public const float MaxAsyncProgress = 0.9f;

        public GameObject NetworkLoadingPanel;
        public Image NetworkSpinnerImage;
        bool _updateNetworkLoadingUI;

        public void ShowLoadingUI(ViewType viewType)
        {
            LoadingViewType = viewType;
            ProgressBar(0f);

            LoadingBarRoot.SetActive(LoadingViewType == ViewType.Bar);
            SpinnerRoot.SetActive(LoadingViewType == ViewType.Spinner);
        }

        public void SetAlpha(float alpha)
        {
            LoadingCanvasGroup.alpha = alpha;
        }

        /// <summary>
        /// Passing true both enables the group and makes it swallow raycasts, so touches can't
        /// reach the scene under the cover.
        /// </summary>
        public void TouchBlock(bool block)
        {
            LoadingCanvasGroup.interactable = block;
            LoadingCanvasGroup.blocksRaycasts = block;
        }

        public IEnumerator FadeIn(Action onFinish)
        {
            TouchBlock(true);

            SetAlpha(0f);
            yield return null;

            // Alpha climbs by five per second, so the fade takes about 0.2 seconds; at 60 fps each
            // frame adds about 0.083. The clamp lands it on exactly 1 so the loop ends.
            while (LoadingCanvasGroup.alpha < 1f)
            {
                LoadingCanvasGroup.alpha += Time.deltaTime * 5f;
                LoadingCanvasGroup.alpha = Mathf.Min(LoadingCanvasGroup.alpha, 1f);

                yield return null;
            }

            if (null != onFinish) onFinish();
        }

        public IEnumerator FadeOut(Action onFinish)
        {
            TouchBlock(true);

            SetAlpha(1f);
            yield return null;

            while (0f < LoadingCanvasGroup.alpha)
            {
                LoadingCanvasGroup.alpha -= Time.deltaTime * 5f;
                LoadingCanvasGroup.alpha = Mathf.Max(LoadingCanvasGroup.alpha, 0f);

                yield return null;
            }

            // Touch blocking is lifted only once the cover is fully transparent. FadeIn leaves it
            // on because the cover stays visible.
            TouchBlock(false);

            if (null != onFinish) onFinish();
        }

        /// <summary>
        /// Starts FadeOut, which hides the cover; EndTransition does the reverse with FadeIn.
        /// Callbacks run after the fade's last frame.
        /// </summary>
        public void StartTransition(Action onFinish)
        {
            StartCoroutine(FadeOut(onFinish));
        }

        public void EndTransition(Action onFinish)
        {
            StartCoroutine(FadeIn(onFinish));
        }

        void ProgressBar(float percentageRatio)
        {
            LoadingBar.size = percentageRatio;
            // The value is truncated, so a ratio of 0.999 shows 99% and the text reads 100% only
            // at a full bar.
            PercentageText.text = ((int)(LoadingBar.size * 100)) + "%";
        }

        void ProgressSpinner(Image spinnerImage, float angleBySec)
        {
            // With angleBySec at 360 this gives one full turn per second; a 0.016 s frame steps
            // -5.76 degrees.
            Angle = -angleBySec * Time.deltaTime;
            spinnerImage.transform.Rotate(Vector3.forward, Angle);
        }

        public void UpdateProgress()
        {
            switch (Persistent.LoadingMgr.LoadingViewType)
            {
                case LoadingMgr.ViewType.Bar:
                    {
                        // Dividing by 0.9 makes the bar fill as loading finishes; for example,
                        // progress 0.45 becomes 0.5 and shows 50%. This path needs SceneMgr.Async
                        // to be set.
                        var progress = Persistent.SceneMgr.Async.progress / MaxAsyncProgress;
                        ProgressBar(progress);
                        break;
                    }
                case LoadingMgr.ViewType.Spinner:
                    {
                        ProgressSpinner(SpinnerImage, 360f);
                        break;
                    }
            }
        }

        IEnumerator UpdateUI()
        {
            if (_updateUI) yield break;
            _updateUI = true;

            // Runs while either flag is set, so overlapping plain and async loads share this one
            // loop.
            while (IsLoading || IsAsyncLoading)
            {
                Persistent.LoadingMgr.UpdateProgress();

                yield return null;
            }

            _updateUI = false;
        }

        public void SetSpinnerText(string text)
        {
            SpinnerTextLoader.Text.text = text;
        }

        public static bool IsLoading { get; private set; }
        public static bool IsAsyncLoading { get; private set; }

        public void StartLoading()
        {
            IsLoading = true;
            ShowLoadingUI(ViewType.Spinner);

            StartCoroutine(UpdateUI());
        }

        public void EndLoading()
        {
            IsLoading = false;
            ShowLoadingUI(ViewType.None);

            StartTransition(() =>
                {
                });
        }

        public bool IsAsyncDone()
        {
            // Before any async load has started there is nothing to wait on, so this reports not
            // done.
            if (null == Persistent.SceneMgr.Async) return false;

            return (MaxAsyncProgress <= Persistent.SceneMgr.Async.progress);
        }

        public void StartAsyncLoading()
        {
            ShowLoadingUI(ViewType.Bar);

            IsAsyncLoading = true;
            StartCoroutine(UpdateUI());

            StartCoroutine(AsyncLoading());
        }

        IEnumerator AsyncLoading()
        {
            while (!Persistent.LoadingMgr.IsAsyncDone())
            {
                yield return null;
            }

            IsAsyncLoading = false;

            yield return new WaitForEndOfFrame();

            ShowLoadingUI(ViewType.None);
            Persistent.SceneMgr.Async.allowSceneActivation = true;
        }

        public IEnumerator UpdateNetworkSpinner()
        {
            // Returns early when a spinner loop already runs, so repeated StartNetworkLoading
            // calls don't stack rotations.
            if (_updateNetworkLoadingUI) yield break;
            NetworkLoadingPanel.SetActive(true);

            _updateNetworkLoadingUI = true;
            while (_updateNetworkLoadingUI)
            {
                ProgressSpinner(NetworkSpinnerImage, 360f);
                yield return null;
            }
        }

        public void StartNetworkLoading()
        {
            StartCoroutine(UpdateNetworkSpinner());
        }

        public void StopNetworkLoading()
        {
            NetworkLoadingPanel.SetActive(false);
            _updateNetworkLoadingUI = false;
        }
    }
}
