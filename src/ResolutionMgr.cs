/*
 * Fits the main camera's viewport to a fixed width-to-height ratio and sizes UI bars to cover the
 * leftover screen. Init stores the ratio and computes the viewport rect and border type. It then
 * sets the persistent canvas's reference resolution and, one frame later, reads the canvas size
 * into UISize. AdjustResolution applies the shared rect to a camera, computing it from the stored
 * ratio (9:16 until Init runs) if nothing has been computed yet. SetBorderTexture sizes the
 * top/bottom or left/right bars from the same rect. All state is static, so every caller sees the
 * last calculation.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// LetterBox means bars above and below, because the screen is narrower than the target ratio;
/// PillarBox means bars left and right.
/// </summary>
public enum ScreenBorderType
{
    None,
    /// <summary>
    /// 가로로 박스
    /// </summary>
    LetterBox,
    /// <summary>
    /// 세로로 박스
    /// </summary>
    PillarBox,
}

/// <summary>
/// 해상도를 조정하는 매니저
/// 중앙 Camera를 기준으로 Camera의 Aspect Ratio를 조정해줌
/// CanvasScaler의 UI Scale Mode는 Reference Resolution으로 설정하고 사용
/// </summary>
public static class ResolutionMgr
{
    /// <summary>
    /// Window aspect divided by target aspect. Below 1 the screen is narrower than the target; 1 or
    /// more selects PillarBox.
    /// </summary>
    public static float ScaleHeight = 0f;
    /// <summary>
    /// Set twice: first to the full canvas size a frame after Init, then by SetBorderTexture to the
    /// part of the canvas that the camera viewport covers.
    /// </summary>
    public static Vector2 UISize = Vector2.zero;
    public static ScreenBorderType BorderType = ScreenBorderType.None;
    private static float CameraWidthRatio = 9;
    private static float CameraHeightRatio = 16;
    private static float _aspectRatioCamera = 0;
    private static float _aspectRatioWindow = 0;
    /// <summary>
    /// Computed on the first SetPixelOffset call and never reset, so it keeps the border type in
    /// force at that moment.
    /// </summary>
    private static Vector2? _pixelOffset = null;
    /// <summary>
    /// Normalized viewport rect (0 to 1) shared by AdjustResolution, SetBorderTexture and
    /// SetPixelOffset.
    /// </summary>
    private static Rect _rectMainCamera;
    /// <summary>
    /// Set only by CalculateAspect and never cleared.
    /// </summary>
    private static bool _initialized = false;

    /// <summary>
    /// Camera의 Aspect Ratio
    /// </summary>
    public static float AspectRatioCamera => _aspectRatioCamera;
    /// <summary>
    /// Window에 맞춰 재설정한 Camera의 Aspect Ratio
    /// </summary>
    public static float AspectRatioWindow => _aspectRatioWindow;

    /// <summary>
    /// 설정된 해상도 비율로 해상도 셋팅
    /// </summary>
    public static void Init(float widthRatio, float heightRatio)
    {
        CalculateAspect(widthRatio, heightRatio);

        // The ratio values themselves become the reference resolution, so Init(9, 16) gives a 9x16
        // reference.
        CanvasScaler canvasScaler = Persistent.Instance.PersistentCanvas.GetComponent<CanvasScaler>();
        canvasScaler.referenceResolution = new Vector2(widthRatio, heightRatio);
        // A static class cannot run coroutines, so the persistent instance hosts it.
        Persistent.Instance.StartCoroutine(SetUISize());
    }
    private static IEnumerator SetUISize()
    {
        // Waits one frame so the canvas size reflects the new reference resolution before it is
        // read.
        yield return null;
        UISize = Persistent.Instance.PersistentCanvas.GetComponent<RectTransform>().sizeDelta;
    }

    /// <summary>
    /// 해상도에 맞춰 Aspect Ratio 계산
    /// </summary>
    /// <param name="widthRatio">Base Resolution Width</param>
    /// <param name="heightRatio">Base Resolution Height</param>
    private static void CalculateAspect(float? widthRatio = null, float? heightRatio = null)
    {
        // A null argument keeps the previous value, so the parameterless call from
        // AdjustResolution reuses 9:16 or whatever Init last set.
        CameraWidthRatio = widthRatio != null ? widthRatio.Value : CameraWidthRatio;
        CameraHeightRatio = heightRatio != null ? heightRatio.Value : CameraHeightRatio;

        _aspectRatioCamera = CameraWidthRatio / CameraHeightRatio;
        // Both ratios are rounded to two decimals so near matches compare equal. For example, 9/16
        // and 1080/1920 both become 0.56, giving ScaleHeight exactly 1.
        _aspectRatioCamera = (float)Math.Round(_aspectRatioCamera, 2);
        _aspectRatioWindow = (float)Screen.width / (float)Screen.height;
        _aspectRatioWindow = (float)Math.Round(_aspectRatioWindow, 2);

        // 설정된 화면 크기를 중앙필터의 비율로 나눔
        ScaleHeight = _aspectRatioWindow / _aspectRatioCamera;

        // Example: a 1080x2340 window gives 0.46, and 0.46/0.56 = 0.82, so the viewport height is
        // 0.82 and it is centred at y ≈ 0.089.
        if (ScaleHeight < 1f)
        {
            BorderType = ScreenBorderType.LetterBox;
            _rectMainCamera.width = 1f;
            _rectMainCamera.height = ScaleHeight;
            _rectMainCamera.x = 0f;
            _rectMainCamera.y = (1f - ScaleHeight) * 0.5f;
        }
        else
        {
            // Equal ratios also land here, with scaleWidth 1 and x 0, giving a full-screen
            // viewport. Example: a 1536x2048 window gives 0.75/0.56 = 1.34, so width is 0.75 and x
            // is 0.125.
            BorderType = ScreenBorderType.PillarBox;
            float scaleWidth = 1f / ScaleHeight;
            scaleWidth = (float)Math.Round(scaleWidth, 2);
            _rectMainCamera.width = scaleWidth;
            _rectMainCamera.height = 1f;
            _rectMainCamera.x = (1f - scaleWidth) * 0.5f;
            _rectMainCamera.y = 0f;
        }

        _initialized = true;
    }

    /// <summary>
    /// Serializable so the bar objects can be assigned in the Inspector.
    /// </summary>
    [Serializable]
    public struct BorderBoxContainer
    {
        public GameObject LetterBoxRoot; //가로로 박스
        public RectTransform TopLetterBox;
        public RectTransform BottomLetterBox;
        public GameObject PillarBoxRoot; //세로로 박스
        public RectTransform LeftPillarBox;
        public RectTransform RightPillarBox;
    }

    /// <summary>
    /// BorderMgr을 UI 아래 만들어주지 않아도 알아서 처리
    /// </summary>
    public static void SetBorderTexture(BorderBoxContainer borderBoxObjects)
    {
        // Both roots are hidden first so that only the pair matching BorderType is shown; None
        // shows neither.
        borderBoxObjects.LetterBoxRoot.SetActive(false);
        borderBoxObjects.PillarBoxRoot.SetActive(false);
        
        RectTransform rtrsUIRoot = Persistent.Instance.PersistentCanvas.GetComponent<RectTransform>();
        // Relies on _rectMainCamera having been computed by Init or AdjustResolution. Values are
        // in canvas units.
        UISize.x = _rectMainCamera.width * rtrsUIRoot.sizeDelta.x;
        UISize.y = _rectMainCamera.height * rtrsUIRoot.sizeDelta.y;
        Vector2 boxSize = Vector2.zero;

        switch (BorderType)
        {
            case ScreenBorderType.LetterBox:
                borderBoxObjects.LetterBoxRoot.SetActive(true);

                // Each bar is half the leftover height: with a canvas height of 1000 and a
                // viewport height of 0.82, UISize.y is 820 and each bar is 90.
                boxSize = new Vector2(0f, (rtrsUIRoot.sizeDelta.y - UISize.y) * 0.5f);
                borderBoxObjects.TopLetterBox.sizeDelta = boxSize;
                borderBoxObjects.BottomLetterBox.sizeDelta = boxSize;
                break;
            case ScreenBorderType.PillarBox:
                float scaleWidth = 1f / ScaleHeight;
                scaleWidth = (float)Math.Round(scaleWidth, 2);

                // Bars are shown only when the rounded width differs from 1, so a matching screen
                // shows none.
                if (scaleWidth.CompareTo(1f) != 0)
                {
                    borderBoxObjects.PillarBoxRoot.SetActive(true);

                    boxSize = new Vector2((rtrsUIRoot.sizeDelta.x - UISize.x) * 0.5f, 0f);
                    borderBoxObjects.LeftPillarBox.sizeDelta = boxSize;
                    borderBoxObjects.RightPillarBox.sizeDelta = boxSize;
                }
                break;
        }
    }

    /// <summary>
    /// Camera의 Aspect Ratio를 원하는 Ratio로 재설정하는 함수
    /// MainCamera에 사용
    /// </summary>
    public static void AdjustResolution(Camera cameraMain)
    {
        //초기화가 안 됐을 경우 자동으로 계산하도록 함
        if (!_initialized)
            CalculateAspect();

        // Overwrites the camera's rect on every call.
        cameraMain.rect = _rectMainCamera;
    }

    /// <summary>
    /// Camera의 Aspect Ratio가 맞지 않아 생긴 BorderBox의 크기를 구해서 offset을 계산
    /// </summary>
    public static void SetAllPixelOffset()
    {
        //특정 Scene의 대기중이 아닌 모든 UI들의 오프셋을 셋팅하는 방식
        RectTransform[] anchors = UnityEngine.Object.FindObjectsOfType<RectTransform>();

        // Visits every active RectTransform that FindObjectsOfType returns.
        for (int i = 0; i < anchors.Length; i++)
            SetPixelOffset(anchors[i]);
    }

    /// <summary>
    /// Camera의 Aspect Ratio가 맞지 않아 생긴 BorderBox의 크기를 구해서 offset을 계산
    /// </summary>
    public static void SetPixelOffset(RectTransform anchor)
    {
        if (anchor == null)
            return;

        // After the first call the stored offset is reused for every anchor. Example: in letterbox
        // mode with a screen height of 2340 and a viewport height of 0.82, the offset is about 209
        // px.
        if (_pixelOffset == null)
        {
            switch (BorderType)
            {
                case ScreenBorderType.LetterBox:
                    _pixelOffset = new Vector2(0f, (Screen.height - Screen.height * _rectMainCamera.height) * 0.5f);
                    break;
                case ScreenBorderType.PillarBox:
                    _pixelOffset = new Vector2((Screen.width - Screen.width * _rectMainCamera.width) * 0.5f, 0f);
                    break;
                default:
                    _pixelOffset = new Vector2(0f, 0f);
                    break;
            }
        }
    }
}
