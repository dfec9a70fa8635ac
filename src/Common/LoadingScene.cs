/*
 * Intermediate scene that frees memory and then asynchronously loads the scene named in the static
 * NextSceneType, which SceneMgr fills in before redirecting here; its Start triggers that load at
 * once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DataClass;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Common
{
    public class LoadingScene : BaseScene
    {
	    public static string NextSceneType = string.Empty;

        protected override void PreAwake()
        {
            // Network loading is stopped and a generation-0 collection runs, waiting for
            // finalizers, before the base Awake steps run.
            Persistent.LoadingMgr.StopNetworkLoading();
            GC.Collect(0, GCCollectionMode.Optimized);
            GC.WaitForPendingFinalizers();
        }

		protected override void PostAwake()
		{
		}

		public override string GetSceneType()
        {
            return CommonSceneType.LoadingScene.ToString();
        }

        protected override IEnumerator StartTransition(Action onFinish)
        {
	        // There is no fade-in here: touch stays blocked, the overlay is set fully opaque and
	        // onFinish runs at once.
	        Persistent.LoadingMgr.TouchBlock(true);
	        Persistent.LoadingMgr.SetAlpha(1.0f);
	        onFinish?.Invoke();
            yield break;
        }

        private void Start()
        {
            NextScene();
        }

        public override void NextScene()
        {
            Persistent.SceneMgr.MoveSceneAsync(NextSceneType, SceneChangeType.Normal);
        }
    }
}
