/*
 * Base MonoBehaviour for each scene. On Awake it runs the PreAwake hook and clears the mouse-event
 * masks of the scene's cameras. It then fits the listed cameras to the screen through
 * ResolutionMgr, widens their field of view on short screens, hides the start-hidden objects and
 * registers itself as the current scene. Next it starts Loading, runs PostAwake and starts the
 * entry transition, which ends in OnSceneStartFinish. Subclasses change behaviour only through the
 * virtual hooks, so this order stays fixed. On destroy it clears the resource cache before calling
 * the Terminate hook.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Common
{
    public class BaseScene : MonoBehaviour
	{
		#region Resolution Adjust
		[Header("Resolution Adjust")]
		public Camera[] CamerasForResolution;
		#endregion

		#region Fov Adjust
		[Header("Fov Adjust")] 
		public Camera[] CamerasForFov;
		public float DefaultFov = 60.0f;
		#endregion

		#region GameObject State
		[Header("GameObject State")] 
		public GameObject[] HideAtStartGameObjects;
		#endregion

		#region Scene Camera
		[Header("Scene Camera")] 
		public Camera Main3DCamera;
		public Camera MainUICamera;
		#endregion

		#region Scene Canvas
		[Header("Scene Canvas")] 
		public Canvas MainSceneUICanvas;
		#endregion

		private void Awake()
        {
			PreAwake();
			{
				var cameras = FindObjectsOfType(typeof(Camera)) as Camera[];
				if (cameras != null)
				{
					foreach (var camera in cameras)
					{
						// An event mask of 0 stops this camera from sending mouse events to
						// objects on any layer.
						camera.eventMask = 0;	
					}
				}
				
				if (CamerasForResolution != null)
				{
					for (int i = 0; i < CamerasForResolution.Length; ++i)
					{
						ResolutionMgr.AdjustResolution(CamerasForResolution[i]);
					}

					// Pixel offsets are applied once, after every listed camera has been adjusted.
					ResolutionMgr.SetAllPixelOffset();
				}

				if (CamerasForFov != null)
				{
					for (int i = 0; i < CamerasForFov.Length; ++i)
					{
						if (ResolutionMgr.ScaleHeight < 1.0f)
						{
							// A lower ScaleHeight widens the view: DefaultFov 60 with ScaleHeight
							// 0.8 gives 60 + (60 - 48) = 72, while at 1.0 or above the default is
							// kept.
							CamerasForFov[i].fieldOfView = DefaultFov + (DefaultFov - (DefaultFov * ResolutionMgr.ScaleHeight));
						}
						else
						{
							CamerasForFov[i].fieldOfView = DefaultFov;
						}
					}
				}

				if (HideAtStartGameObjects != null)
				{
					for (int i = 0; i < HideAtStartGameObjects.Length; ++i)
					{
						HideAtStartGameObjects[i].SetActive(false);
					}
				}
				
				if (Persistent.Instance)
				{
					// Registration is skipped when Persistent.Instance is not set.
					Persistent.SceneMgr.CurrentScene = this;
				}

				// Loading runs up to its first yield here, before PostAwake is called.
				StartCoroutine(Loading());
			}
			PostAwake();
			
			// Unity 2019.4.2f1 "Shaders Take Too Long To Warm Up After Loading Unity Scenes In Built Games" Bug
			Shader.WarmupAllShaders();
			StartCoroutine(StartTransition(OnSceneStartFinish));
        }

        public virtual void OnDestroy()
        {
            ResourceMgr.ClearCache();
            Terminate();
        }

        protected virtual void Terminate()
        {
        }

        public virtual string GetSceneType()
        {
            return "BaseScene";
        }

        protected virtual void PreAwake()
        {
            // If it needs, override this method
        }

		protected virtual void PostAwake()
        {
            // If it needs, override this method
        }

        public virtual IEnumerator Loading()
        {
	        // If it needs, override this method
            yield break;
        }

        /// <summary>
        /// While the loading manager still reports loading, this waits one frame at a time and then
        /// calls onFinish itself; otherwise it hands onFinish to the loading manager's own
        /// transition.
        /// </summary>
        protected virtual IEnumerator StartTransition(Action onFinish)
        {
	        // If it needs, override this method
            if (LoadingMgr.IsLoading)
            {
                while (LoadingMgr.IsLoading)
                {
                    yield return null;
                }

                onFinish?.Invoke();
            }
            else
            {
                Persistent.LoadingMgr.StartTransition(onFinish);
            }
        }

        protected virtual void OnSceneStartFinish()
        {
        }

        protected void EndTransition(Action onFinish)
        {
            // Sound is stopped before the exit transition begins.
            Persistent.SoundMgr.Stop();
            Persistent.LoadingMgr.EndTransition(onFinish);
        }

        public virtual void PrevScene()
        {
            if (Persistent.Instance)
            {
                // Goes through MoveScene with loading enabled, so the move passes through the
                // loading scene.
                Persistent.SceneMgr.MoveToPrevScene();
            }
        }
	
        public virtual void NextScene()
        {
            // If it needs, override this method (in derived scene)
        }
    }
}
