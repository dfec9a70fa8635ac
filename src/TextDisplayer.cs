/*
 * Scrolls a label back and forth inside its container when the text is wider than the container,
 * pausing at each end. SetText sets the text and then realigns Mover once layout has caught up.
 * Update counts down each pause using Timer, then slides Mover 15 units per second. It turns
 * around and pauses again whenever Mover passes either limit.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextDisplayer : MonoBehaviour
{
    public RectTransform Owner;
    public RectTransform Mover;
    public Text Text;

    [Header("Options")]
    public AlignType Align;

    public float Margin;
    public float Timer = 1.0f;

    private float _elapsedTime;
    private Vector2 _direction = Vector2.left;
    private bool _wait;

    public enum AlignType
    {
        Center,
        Left
    }

    public void SetText(string text)
    {
        Text.text = text;

        // The coroutine is owned by Persistent.Instance, so it does not depend on this object
        // being active.
        Persistent.Instance.StartCoroutine(Resize());
    }

    private System.Collections.IEnumerator Resize()
    {
        // Waiting until the end of the frame lets layout resize Mover for the new text before the
        // widths are compared.
        yield return new WaitForEndOfFrame();

        if (Owner.rect.width >= Mover.rect.width)
        {
            Mover.pivot = new Vector2(0.5f, Mover.anchorMax.y);
            Mover.anchoredPosition = new Vector2(0, Mover.anchoredPosition.y);
        }
        else
        {
            Mover.pivot = new Vector2(0.0f, Mover.anchorMax.y);
            Mover.anchoredPosition = new Vector2(Margin / 2.0f, Mover.anchoredPosition.y);
        }

        _wait = true;
    }

    private void Update()
    {
        // While paused, nothing moves until Timer seconds have accumulated.
        if (_wait)
        {
            _elapsedTime += Time.deltaTime;

            if (Timer <= _elapsedTime)
            {
                _elapsedTime = 0.0f;
                _wait = false;
            }

            return;
        }

        // Text that fits inside Owner never scrolls.
        if (Owner.rect.width >= Mover.rect.width)
        {
            return;
        }

        // The limits are Margin/2 on the right and Margin/2 - leftEdgeDistance on the left. For
        // example, widths 300 and 200 with Margin 20 give limits 10 and -110.
        float leftEdgeDistance = Mover.rect.width - Owner.rect.width + Margin;
        Vector2 target = Mover.anchoredPosition + _direction * 15f * Time.deltaTime;

        if (_direction == Vector2.left)
        {
            // The target is still applied below, so the label ends one step past the limit before
            // it reverses.
            if (target.x < Margin * 0.5f - leftEdgeDistance)
            {
                _direction = Vector2.right;
                _wait = true;
            }
        }
        else if (_direction == Vector2.right)
        {
            if (Margin * 0.5f < target.x)
            {
                _direction = Vector2.left;
                _wait = true;
            }
        }

        Mover.anchoredPosition = target;
    }
}
