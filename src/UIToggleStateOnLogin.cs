/*
 * Enables the control while the player is logged in and disables it otherwise: Start reads the
 * current state, then login and logout events keep it in step while enabled.
 */
using UnityEngine;

public class UIToggleStateOnLogin : MonoBehaviour
{
    public dfControl control;

    private void Reset()
    {
        this.GetComponent(out control);
    }

    private void Start()
    {
        control.IsEnabled = SocialNetwork.current.IsLoggedIn();
    }

    private void OnEnable()
    {
        SocialNetwork.LoggedIn += control.Enable;
        SocialNetwork.LoggedOut += control.Disable;
    }

    private void OnDisable()
    {
        SocialNetwork.LoggedIn -= control.Enable;
        SocialNetwork.LoggedOut -= control.Disable;
    }

}
