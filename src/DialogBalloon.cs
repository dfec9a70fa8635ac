/*
 * Shows a short speech balloon whose rotation follows the main camera each frame. Dialog stops any
 * running balloon, sets the text, and starts a coroutine that grows the balloon from zero to its
 * fixed scale over 0.15 s, holds it for the given time, then hides it. Init must run first to
 * cache the object, transform and camera.
 */
using System.Collections;
using Common;
using RB;
using UnityEngine;
using UnityEngine.UI;

public class DialogBalloon : MonoBehaviour
{
    public StretchCanvas DialogStertchCanvas;
    public Text DialogText;

    private GameObject _gameObject;
    private Transform _transform;
    private Transform _camera;
    private Coroutine _process = null;

    private readonly Vector3 _scale = new Vector3(0.01f, 0.01f, 1.00f);

    public void Init()
    {
        _gameObject = gameObject;
        _transform = transform;

        if (Camera.main)
            _camera = Camera.main.transform;

        _gameObject.SetActive(false);
    }

    private void LateUpdate()
    {
        _transform.rotation = _camera.rotation;
    }

    public void Stop()
    {
        if (_process != null)
        {
            StopCoroutine(_process);
            _process = null;
        }

        _gameObject.SetActive(false);
    }

    public void Dialog(Emotion emotion, bool defaultSound = true, float time = 1.5f)
    {
        // The emotion's integer value is used as a text id; zero means no message, and nothing is
        // shown.
        if ((int) emotion != 0)
        {
            Dialog(TextLoader.GetText((int) emotion), defaultSound, time);
        }
    }

    public void Dialog(string message, bool defaultSound = true, float time = 1.5f)
    {
        Stop();

        _transform.localScale = Vector3.zero;
        DialogText.text = message;
        _gameObject.SetActive(true);
        _process = StartCoroutine(DialogProcess(time));

        //NOTE: 기본으로 지원되는 나레이션 팝업 소리.
        if (defaultSound)
            Persistent.SoundMgr.Play3D("UI_Popup", _transform.position);
    }

    private IEnumerator DialogProcess(float showTime = 1.5f)
    {
        DialogStertchCanvas.SetDirty();

        float elapsedTime = 0.0f;
        // Growth uses game time. For example, at 0.075 s the lerp factor is 0.5, giving a scale of
        // (0.005, 0.005, 0.5).
        while (elapsedTime < 0.15f)
        {
            elapsedTime += TimeMgr.GetTimeDelta();
            _transform.localScale = Vector3.Lerp(Vector3.zero,
                                                 _scale, elapsedTime / 0.15f);
            yield return null;
        }

        elapsedTime = 0.0f;
        while (elapsedTime < showTime)
        {
            elapsedTime += TimeMgr.GetTimeDelta();
            yield return null;
        }

        gameObject.SetActive(false);
    }
}
