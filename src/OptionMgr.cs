/*
 * Holds the player's options in static fields, loads them from PlayerPrefsMgr in Init and applies
 * them to the frame rate, the quality level and, per toggle, the sound volumes. Each toggle flips
 * or cycles its field and saves it, using the OptionType name as the key. It then applies the
 * value, shows a toast when IsShowToaster is set and logs a "Change" analytics event. Init logs
 * the loaded values as "State" events. Init must run before the toggles, because it sets the
 * Everyplay support flag they check.
 */
using System;
using Common;
using DataClass;
using UnityEngine;

public static class OptionMgr
{
    public enum OptionType
    {
        Language,
        EveryplayRec,
        BgmPlay,
        FxSoundPlay,
        Shadow,
        PadType,
        FpsType,
    }

    // 조이스틱 종류
    public enum PadType
    {
        PlusPad,
        XPad
    }
    
    public enum ShadowType
    {
        None,
        Low,
        High
    }

    public static bool IsShowToaster;
    public static bool IsEveryplayRec;            // Everyplay 녹화
    public static bool IsBgmPlaying;            // 배경음 플레이
    public static bool IsFxSoundPlaying;        // 효과음 플레이
    public static bool IsFpsEco;                // Fps 
    public static int ShadowFlag;               // 그림자 사용 여부
    public static int ActionPadFlag;            // 조이스틱 타입
    public static string CountryCode;           // 언어

    // Everyplay 지원 여부.
    static bool _supportEveryPlay;

    public static void Init()
    {
        // Everyplay 지원여부.
        _supportEveryPlay = Everyplay.IsRecordingSupported();

        // Without support the saved choice is ignored, the option stays off and
        // ToggleEveryplayRec does nothing.
        if (_supportEveryPlay)
            IsEveryplayRec = PlayerPrefsMgr.GetBool(OptionType.EveryplayRec.ToString(), false);
        else
            IsEveryplayRec = false;
        
        // 배경음
        IsBgmPlaying = PlayerPrefsMgr.GetBool(OptionType.BgmPlay.ToString(), true);
        
        // 효과음
        IsFxSoundPlaying = PlayerPrefsMgr.GetBool(OptionType.FxSoundPlay.ToString(), true);

        // Fps
        IsFpsEco = PlayerPrefsMgr.GetBool(OptionType.FpsType.ToString(), false);
        SetCurrentFps();

        // 그림자
        ShadowFlag = PlayerPrefsMgr.GetInt(OptionType.Shadow.ToString(), (int)ShadowType.High);
        // The shadow setting is used directly as the quality level index, so High (2) selects
        // quality level 2.
        QualitySettings.SetQualityLevel(ShadowFlag);

        // 패드
        ActionPadFlag = PlayerPrefsMgr.GetInt(OptionType.PadType.ToString(), (int)PadType.XPad);

        // 언어
        CountryCode = PlayerPrefsMgr.GetString(OptionType.Language.ToString(), Persistent.CommonConfigData.DefaultCountryCode.ToString());

        AnalyticsMgr.LogEvent("Option", "State", "EveryPlay", IsEveryplayRec ? 1 : 0);
        AnalyticsMgr.LogEvent("Option", "State", "Bgm", IsBgmPlaying ? 1 : 0);
        AnalyticsMgr.LogEvent("Option", "State", "Fx", IsFxSoundPlaying ? 1 : 0);
        AnalyticsMgr.LogEvent("Option", "State", "FpsEco", IsFpsEco ? 1 : 0);
        AnalyticsMgr.LogEvent("Option", "State", "Shadow", ShadowFlag);
        AnalyticsMgr.LogEvent("Option", "State", "ActionPad", ActionPadFlag);
    }

    public static void ToggleEveryplayRec()
    {
        if (!_supportEveryPlay) return;
        
        IsEveryplayRec = !IsEveryplayRec;
        PlayerPrefsMgr.SetBool(OptionType.EveryplayRec.ToString(), IsEveryplayRec);

        // Turning the option off also stops a recording in progress; turning it on does not start
        // one.
        if (!IsEveryplayRec && Everyplay.IsRecording())
            Everyplay.StopRecording();

        if (IsShowToaster)
            Toaster.Toast(IsEveryplayRec ? "UI_ReplayOn" : "UI_ReplayOff");

        AnalyticsMgr.LogEvent("Option", "Change", "EveryPlay", IsEveryplayRec ? 1 : 0);
    }

    public static void ToggleBgm()
    {
        IsBgmPlaying = !IsBgmPlaying;
        PlayerPrefsMgr.SetBool(OptionType.BgmPlay.ToString(), IsBgmPlaying);
        
        // Volume is set to either full (1) or silent (0).
        Persistent.SoundMgr.SetVolume(SoundType.BGM, (IsBgmPlaying ? 1 : 0));

        if (IsShowToaster)
            Toaster.Toast(IsBgmPlaying ? "UI_BgmOn" : "UI_BgmOff");

        AnalyticsMgr.LogEvent("Option", "Change", "Bgm", IsBgmPlaying ? 1 : 0);
    }

    public static void ToggleFxSound()
    {
        IsFxSoundPlaying = !IsFxSoundPlaying;
        PlayerPrefsMgr.SetBool(OptionType.FxSoundPlay.ToString(), IsFxSoundPlaying);

        Persistent.SoundMgr.SetVolume(SoundType.FX, (IsFxSoundPlaying ? 1 : 0));

        if (IsShowToaster)
            Toaster.Toast(IsFxSoundPlaying ? "UI_FxOn" : "UI_FxOff");

        AnalyticsMgr.LogEvent("Option", "Change", "Fx", IsFxSoundPlaying ? 1 : 0);
    }

    public static void ToggleShadow()
    {
        ShadowFlag++;
        // Cycles None, Low, High and back again; from High (2), 3 % 3 gives 0.
        ShadowFlag %= 3;

        PlayerPrefsMgr.SetInt(OptionType.Shadow.ToString(), ShadowFlag);
        QualitySettings.SetQualityLevel(ShadowFlag);

        if (IsShowToaster)
        {
            switch (ShadowFlag)
            {
                case (int)ShadowType.None:
                    Toaster.Toast("UI_ShadowOff");
                    break;
                case (int)ShadowType.Low:
                    Toaster.Toast("UI_ShadowLow");
                    break;
                case (int)ShadowType.High:
                    Toaster.Toast("UI_ShadowHigh");
                    break;
            }
        }

        AnalyticsMgr.LogEvent("Option", "Change", "Shadow", ShadowFlag);
    }

    public static void ToggleFpsEco()
    {
        IsFpsEco = !IsFpsEco;
        PlayerPrefsMgr.SetBool(OptionType.FpsType.ToString(), IsFpsEco);

        SetCurrentFps();

        if (IsShowToaster)
            Toaster.Toast(IsFpsEco ? "UI_FpsEcoOn" : "UI_FpsEcoOff");

        AnalyticsMgr.LogEvent("Option", "Change", "FpsEco", IsFpsEco ? 1 : 0);
    }

    public static void SetCurrentFps()
    {
        // A saved "/fps" value overrides the default of 40 in eco mode or 60 otherwise, and the
        // eco toggle never writes that key.
        Application.targetFrameRate = PlayerPrefsMgr.GetInt("/fps", IsFpsEco ? 40 : 60);
    }
    
    public static void SetCountryCode(string countryCode)
    {
        // Enum.Parse throws ArgumentException for a name not in CountryCode. Because it runs
        // first, nothing is saved or dispatched in that case.
        Persistent.CountryCode = (DataClass.CountryCode)Enum.Parse(typeof(DataClass.CountryCode), countryCode);
        PlayerPrefsMgr.SetString(OptionType.Language.ToString(), countryCode);

        // Listeners of ChangeLanguage receive a null payload.
        SystemEventMgr.DispatchMessage(MessageType.ChangeLanguage.ToString(), null);
    }

    public static void ToggleActionPad()
    {
        ActionPadFlag++;
        // Alternates between PlusPad (0) and XPad (1).
        ActionPadFlag %= 2;

        if (IsShowToaster)
        {
            switch (ActionPadFlag)
            {
                case (int)PadType.PlusPad:
                    Toaster.Toast("UI_PadPlus");
                    break;
                case (int)PadType.XPad:
                    Toaster.Toast("UI_PadX");
                    break;
            }
        }

        PlayerPrefsMgr.SetInt(OptionType.PadType.ToString(), ActionPadFlag);

        AnalyticsMgr.LogEvent("Option", "Change", "ActionPad", ActionPadFlag);
    }
}
