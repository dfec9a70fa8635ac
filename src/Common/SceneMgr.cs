/*
 * Tracks the current and previous scene type names and loads scenes by name. A Normal load with
 * loading enabled is redirected through the loading scene, whose Start then calls MoveSceneAsync
 * for the real target, so a full transition takes two calls. Async loads run as coroutines on the
 * Persistent instance because this class is not a MonoBehaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

namespace Common
{

public class SceneMgr
{
	public string CurrentSceneType { get; private set; }
	public string PrevSceneType { get; private set; }
	public BaseScene CurrentScene { get; set; }
	
	public AsyncOperation Async { get; private set; }

	public SceneMgr()
	{
		CurrentSceneType = string.Empty;
		PrevSceneType = string.Empty;
		Async = null;
	}

	public void MoveToPrevScene()
	{
		MoveScene(PrevSceneType, SceneChangeType.Normal, true);
	}

	public void MoveSceneAsync(string sceneType, SceneChangeType changeType)
	{
		Persistent.Instance.StartCoroutine(MoveSceneAsyncCoroutine(sceneType, changeType));
	}

	public void MoveScene(string sceneType, SceneChangeType changeType, bool loading = true)
	{
		bool isLoadingScene = false;
		
		switch (changeType)
		{
			case SceneChangeType.Normal:
				// When redirected, sceneType now names the loading scene and the real target sits
				// in LoadingScene.NextSceneType.
				isLoadingScene = SetLoadingScene(ref sceneType, loading);
				SceneManager.LoadScene(sceneType, LoadSceneMode.Single);
			break;
			
			case SceneChangeType.Addtive:
				SceneManager.LoadScene(sceneType, LoadSceneMode.Additive);
			break;
			
			default:
				break;
		}

		PrevSceneType = CurrentSceneType;
		// A redirect leaves CurrentSceneType unchanged: moving from Title to Game sets Prev to
		// Title, and Current stays Title until the async load finishes.
		CurrentSceneType = isLoadingScene ? CurrentSceneType : sceneType;
	}

	private bool SetLoadingScene(ref string sceneType, bool loading)
	{
		if (!loading)
		{
			return false;
		}
		
		// No redirect happens when loading is off, when the target is the loading scene itself, or
		// when the current scene is the loading scene.
		if (sceneType == CommonSceneType.LoadingScene.ToString())
		{
			return false;
		}

		if (CurrentSceneType == CommonSceneType.LoadingScene.ToString())
		{
			return false;
		}
		
		LoadingScene.NextSceneType = sceneType;
		sceneType = CommonSceneType.LoadingScene.ToString();

		return true;
	}

	private IEnumerator MoveSceneAsyncCoroutine(string sceneType, SceneChangeType changeType)
	{
		switch (changeType)
		{
			case SceneChangeType.Normal:
				Async = SceneManager.LoadSceneAsync(sceneType, LoadSceneMode.Single);
				break;
			
			case SceneChangeType.Addtive:
				Async = SceneManager.LoadSceneAsync(sceneType, LoadSceneMode.Additive);
				break;
		}

		// With activation held back, the yield below does not finish until allowSceneActivation is
		// set true; Async is a public property, so code outside this class can release it.
		Async.allowSceneActivation = false;
		Persistent.LoadingMgr.StartAsyncLoading();
		
		yield return Async;

		PrevSceneType = CurrentSceneType;
		CurrentSceneType = sceneType;
	}
}

}
