/*
 * Button handlers open the privacy policy or terms of service page through Application.OpenURL.
 */
using UnityEngine;

public class SubscriptionPrivilegeDialog : Dialog
{

	public void OpenPrivacyPilicyUrl()
    {
        Application.OpenURL("https://puzzlegame.example/privacy");
    }

    public void OpenTermsOfServiceUrl()
    {
        Application.OpenURL("https://puzzlegame.example/terms");
    }
}
