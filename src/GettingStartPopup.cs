/*
 * Start-up popup where the player either starts new or enters a data link code. The choice is left
 * in StartState, and for a code the formatted value is left in DataLinkCode.
 */
using Common;
using RB;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class GettingStartPopup : BasePopup
{
    public enum State
    {
        Init,
        StartNew,
        UseDataLinkCode,
    }

    public GameObject BlindShade;
    public GameObject DataLinkCodeUseInputFields;

    public InputField InputField;

    public string DataLinkCode;
    public State StartState;

    public void Init()
    {
        ToggleDataLinkCodeUse(false);
        this.InitToCanvas(Persistent.Instance.SceneUICanvas, 3);
    }

    public void ToggleDataLinkCodeUse(bool showInputFields)
    {
        if (BlindShade)
            BlindShade.SetActive(showInputFields);

        if (DataLinkCodeUseInputFields)
            DataLinkCodeUseInputFields.SetActive(showInputFields);
    }

    public void Open()
    {
        PopUp();
    }

    public void Close()
    {
        PopDown();
    }

    public void OnStartNew()
    {
        StartState = State.StartNew;
        Close();
    }

    public void OnOkDataLinkCodeUse()
    {
        if (InputField == null)
            return;

        // StartState is set before validation, so it reads UseDataLinkCode even when the code is
        // rejected and the popup stays open.
        StartState = State.UseDataLinkCode;
        if (IsValidCode(InputField.text))
        {
            // Normalises to upper case in groups of four: "abcd1234efgh5678" becomes
            // "ABCD1234EFGH5678", then "ABCD-1234-EFGH-5678-", and the trailing hyphen is cut.
            DataLinkCode = InputField.text.ToUpperInvariant();
            DataLinkCode = Regex.Replace(DataLinkCode, ".{4}", "$0-");
            DataLinkCode = DataLinkCode.Substring(0, DataLinkCode.Length - 1);
            Close();
        }
        else
        {
            Toaster.Toast("UI_DataLinkCodeInvalid", 1.5f);
        }
    }

    /// <summary>
    /// Accepts exactly 16 ASCII letters or digits and nothing else.
    /// </summary>
    public bool IsValidCode(string code)
    {
        if (Regex.IsMatch(code, @"^[a-zA-Z0-9]{16}$"))
            return true;

        return false;
    }
}
