/*
 * Shows a map's localized name and plays the Animator's "FadeIn" and "FadeOut" states. A nonzero
 * delay waits through CoroutineMgr.While before fading in.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Common;

public class MapTitle : MonoBehaviour {
  public Text MapName;

  public Animator Controller;

  public string GetMapName() {
    return MapName.text;
  }

  public void SetMapName(DataClass.MapData mapData) {
    MapName.text = TextLoader.GetText(mapData.NameId);
  }

  public void FadeIn(int delay = 0) {
    // Only exactly 0 plays at once; any other value, negative included, goes through the
    // coroutine.
    if(delay == 0) {
      Controller.Play("FadeIn");
    } else {
      StartCoroutine(DelayedFadeIn(delay));
    }
  }

  public void FadeOut() {
    Controller.Play("FadeOut");
  }

	private IEnumerator DelayedFadeIn(float delay) {
    yield return CoroutineMgr.While(delay);
    Controller.Play("FadeIn");
	}
}
