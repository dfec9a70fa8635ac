/*
 * Shows a short localized notice. The static Toast looks up the text through TextLoader, restarts
 * the "FadeOut" animator state, marks the canvas dirty, and starts a CoroutineMgr.While coroutine
 * that is given the duration and a callback that plays "FadeIn".
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    public class Toaster : MonoBehaviour
    {
        public Text ToastText;
        public StretchCanvas StretchCanvas;
        public Animator Controller;

        private Coroutine _fadeIn;

        public static void Toast(string textKey, float duration = 1.5f)
        {
            Persistent.Instance.Toaster.ToastInternal(textKey, duration);
        }

        private void ToastInternal(string textKey, float duration = 1.5f)
        {
            // Stopping the pending coroutine keeps an earlier toast's callback from firing during
            // a newer toast.
            if (_fadeIn != null)
            {
                StopCoroutine(_fadeIn);
                _fadeIn = null;
            }

            Controller.Play("FadeOut", -1, 0.0f);
            ToastText.text = TextLoader.GetText(textKey);
            StretchCanvas.SetDirty();

            _fadeIn =
                StartCoroutine(CoroutineMgr.While(duration, null, () =>
                {
                    Controller.Play("FadeIn");
                }, null, false));
        }
    }
}
