using UnityEngine;

namespace RB
{
    /// <summary>
    /// A UI element shown or hidden by flipping its active state (the in-game HUD icons and panel).
    /// </summary>
    public class ActiveStateToggler : MonoBehaviour
    {
        public void ToggleActive()
        {
            gameObject.SetActive(!gameObject.activeSelf);
        }
    }
}
