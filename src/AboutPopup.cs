/*
 * Fills the about popup's labels on start, building two of them from differently coloured
 * fragments and one from localized text. Button clicks are routed by the clicked object's name,
 * either to closing the popup or to opening an external page in the system browser.
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutPopup : GenericPopup {

    [SerializeField] Text privacyPolicyText, selvonexTextText, youtubeText;

    public override void Start()
    {
        base.Start();

        // Channel values are divided by 255 because Unity's Color takes components in the 0 to 1
        // range. The fragments are joined so that each one keeps its own colour.
        youtubeText.text = GeneralFunctions.ColoredText("YOU", new Color(1, 1, 1, 1)) + GeneralFunctions.ColoredText("TUBE", new Color(231/255.0f, 46/255.0f, 25/255.0f, 1));
        privacyPolicyText.text = TextLoaderManager.GetText(TextIds.PrivacyPolicy.ToString(), true);
        selvonexTextText.text = GeneralFunctions.ColoredText("EXAMPLE", new Color(231 / 255.0f, 46 / 255.0f, 25 / 255.0f, 1)) + GeneralFunctions.ColoredText("STUDIO", new Color(210 / 255.0f, 219 / 255.0f, 227 / 255.0f, 1));
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        // These are separate ifs rather than else-if, so a button name matching none of them does
        // nothing beyond the base handling.
        if (button.name == "CloseButton")
        {
            ClosePopup(true);
        }
        if (button.name == "SelvonexButton")
        {
            Application.OpenURL("http://www.studio.example/");
        }
        if (button.name == "FacebookButton")
        {
            Application.OpenURL("https://fb.com/examplestudio");
        }
        if (button.name == "InstagramButton")
        {
            Application.OpenURL("https://www.instagram.com/examplestudio/");
        }
        if (button.name == "YoutubeButton")
        {
			Application.OpenURL("https://www.youtube.com/user/examplestudiochannel");
        }
		if (button.name == "PrivacyPolicyButton")
		{
			Application.OpenURL("http://www.studio.example/privacy-policy/");
		}
    }
}
