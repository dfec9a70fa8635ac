/*
 * Opens a URL on click; any exception from the call is swallowed.
 */
using System;
using UnityEngine;

public class LinkButton : MonoBehaviour
{
    public void OnClickLink(string url)
    {
        try
        {
            Application.OpenURL(url);
        }
        catch (Exception)
        {}
    }
}
