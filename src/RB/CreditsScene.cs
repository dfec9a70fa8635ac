/*
 * Plays the looping credits scene: Loading shows the loading screen while Init builds the map,
 * loads and starts the scene sounds, and calls InitUI. InitUI hides both logos and all Pages, then
 * starts BlinkText. BlinkText fades the developer logo up and down, then steps through Pages under
 * the special-thanks logo. When BlinkText ends it sets Reset, and Update uses that flag to start
 * it again, so the sequence repeats until PrevScene returns to the lobby.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine.UI;
using UnityEngine;

namespace RB
{
    public class CreditsScene : RBBaseScene
    {
        public Button NextSceneButton;
        public Renderer LogoDevelopers;
        public Renderer LogoSpecialThanks;

        /// <summary>
        /// Each animator is played by FadeState name, and its controller's clip list supplies the
        /// fade lengths used in BlinkText.
        /// </summary>
        public Animator AnimDeveloper;
        public Animator AnimSpecialThanks;
        /// <summary>
        /// Shown one at a time, in array order, by BlinkText.
        /// </summary>
        public GameObject[] Pages;

        /// <summary>
        /// Each pause in BlinkText is Timer * 4.0f, so 4 with Timer at 1.
        /// </summary>
        public const int Timer = 1;

        /// <summary>
        /// Set at the end of BlinkText; Update clears it and starts BlinkText again. Setting it
        /// from elsewhere also starts another run.
        /// </summary>
        public bool Reset;

        public Transform MapRoot;

        protected override void PreAwake()
        {
            AnalyticsMgr.LogScreen("CreditsScene");
        }

        protected override void PostAwake()
        {}

        public override string GetSceneType()
        {
            // The same string keys the SceneData lookup in Init.
            return SceneType.CreditsScene.ToString();
        }

        public override IEnumerator Loading()
        {
            Persistent.LoadingMgr.StartLoading();
            yield return StartCoroutine(Init());
            Persistent.LoadingMgr.EndLoading();
        }

        private IEnumerator Init()
        {
            // 맵 만들기
            {
                DataClass.MapData mapData = GameMgr.DataMgr.MapDataMgr.GetData(GameMgr.ClientConfigData.DefaultMapIds[2]);
                yield return CreateMap(mapData);
            }

            // 씬에 걸린 사운드 로딩 (로딩화면 종료 후 Rapsody_A 가 Play되는 지연 문제해결)
            DataClass.SceneData sceneData = GameMgr.DataMgr.SceneDataMgr.GetData(GetSceneType());
            // Each sound is loaded and awaited in turn, and the first key then plays as BGM. A
            // null or empty list plays nothing.
            if (sceneData.SoundKeys != null)
            {
                for (int i = 0; i < sceneData.SoundKeys.Length; i++)
                {
                    yield return StartCoroutine(Persistent.SoundMgr.Load(sceneData.SoundKeys[i]));
                }

                if (0 < sceneData.SoundKeys.Length)
                {
                    Persistent.SoundMgr.PlayBgm(sceneData.SoundKeys[0]);
                }
            }

            // InitUI starts BlinkText here, before Loading ends the loading screen.
            InitUI();
        }

        private void Update()
        {
            // Managed objects are updated every frame from this scene's Update.
            RabbitObjectMgr.ManagedUpdate();

            if (Reset)
            {
                Reset = false;
                StartCoroutine(BlinkText());
            }

        }

        public override void PrevScene()
        {
            GameMgr.SetGameState(GameMgr.GameState.None);
            // The move to the lobby is passed to EndTransition as its callback.
            EndTransition(() =>
            {
                Persistent.SceneMgr.MoveScene(SceneType.LobbyScene.ToString(), Common.SceneChangeType.Normal);
            });
        }

        private void InitUI()
        {
            // Only alpha is set to 0 and rgb is kept, so both logos start invisible.
            Color color = LogoDevelopers.material.color;
            LogoDevelopers.material.color = new Color(color.r, color.g, color.b, 0.0f);
            color = LogoSpecialThanks.material.color;
            LogoSpecialThanks.material.color = new Color(color.r, color.g, color.b, 0.0f);
            for (int i = 0; i < Pages.Length; i++)
            {
                Pages[i].SetActive(false);
            }
            StartCoroutine(BlinkText());
        }

        private void ActivePage(int page)
        {
            for (int i = 0; i < Pages.Length; i++)
            {
                // Only the page at the given index is active; an index outside the array switches
                // every page off.
                Pages[i].SetActive(i == page);
            }
        }

        private IEnumerator BlinkText()
        {

            // One frame is yielded after each Play, before the clip length is read and the fade
            // starts.
            AnimDeveloper.Play(FadeState.FadeOut.ToString());
            yield return null;

            // FadeOut
            {
                // The clip at index 2 gives the length, and alpha is elapsedTime / fadeOut. For
                // example, it is 0.5 at 1 into a clip of length 2 and reaches 1 at the end. The
                // FadeIn step below runs the other way, as 1 - elapsedTime / fadeIn.
                float fadeOut = AnimDeveloper.runtimeAnimatorController.animationClips[2].length;
                yield return CoroutineMgr.While(fadeOut, (elapsedTime) =>
                {
                    Color color = LogoDevelopers.material.color;
                    LogoDevelopers.material.color = new Color(color.r, color.g, color.b, elapsedTime / fadeOut);
                });
            }

            // 일시 정지
            yield return CoroutineMgr.While(Timer * 4.0f, null);

            // FadeIn
            {
                AnimDeveloper.Play(FadeState.FadeIn.ToString());
                yield return null;

                float fadeIn = AnimDeveloper.runtimeAnimatorController.animationClips[1].length;
                yield return CoroutineMgr.While(fadeIn, (elapsedTime) =>
                {
                    Color color = LogoDevelopers.material.color;
                    LogoDevelopers.material.color = new Color(color.r, color.g, color.b, 1.0f - elapsedTime / fadeIn);
                });
            }

            // With no Pages this loop is skipped, and Reset is set right after the developer logo.
            for (int i = 0; i < Pages.Length; i++)
            {
                ActivePage(i);

                AnimSpecialThanks.Play(FadeState.FadeOut.ToString());
                yield return null;

                // FadeOut
                {
                    float fadeOut = AnimSpecialThanks.runtimeAnimatorController.animationClips[2].length;
                    yield return CoroutineMgr.While(fadeOut, (elapsedTime) =>
                    {
                        // The special-thanks logo is faded up only on the first page and down only
                        // on the last, so it stays at full alpha between pages; with one page both
                        // happen. Each lambda reads i while its own iteration is still waiting on
                        // it.
                        if (i == 0)
                        {
                            Color color = LogoSpecialThanks.material.color;
                            LogoSpecialThanks.material.color = new Color(color.r, color.g, color.b, elapsedTime / fadeOut);
                        }
                    });
                }

                // 일시 정지
                yield return CoroutineMgr.While(Timer * 4.0f, null);

                // FadeIn
                {
                    AnimSpecialThanks.Play(FadeState.FadeIn.ToString());
                    yield return null;

                    float fadeIn = AnimSpecialThanks.runtimeAnimatorController.animationClips[1].length;
                    yield return CoroutineMgr.While(fadeIn, (elapsedTime) =>
                    {
                        if (i == Pages.Length - 1)
                        {
                            Color color = LogoSpecialThanks.material.color;
                            LogoSpecialThanks.material.color = new Color(color.r, color.g, color.b, 1.0f - elapsedTime / fadeIn);
                        }
                    });
                }
            }

            Reset = true;
        }

        public void OnClickLink()
        {
            try
            {
                // Any exception from reading the URL or opening it is caught and dropped, so the
                // click does nothing.
                string url = Persistent.BuildConfigData.CompanyURL;
                Application.OpenURL(url);
            }
            catch (Exception)
            {
            }
        }

        private IEnumerator CreateMap(DataClass.MapData mapData)
        {
            // MapRoot must be set before CreateMap runs. The callback hides start-point objects,
            // and Mediator.Play runs once the map is built.
            RabbitObjectMgr.MapRoot = MapRoot;
            yield return RabbitObjectMgr.CreateMap(mapData,
              (baseObj) =>
              {
                  if (baseObj.GetSubType() == StaticObject.StaticType.StartPoint.ToString())
                  {
                      baseObj.GameObject.SetActive(false);
                  }
              });
            Mediator.Play();
        }

        /// <summary>
        /// The names are passed to Animator.Play, so they must match state names in both animators.
        /// </summary>
        public enum FadeState
        {
            Init,
            FadeIn,
            FadeOut
        }
    }
}
