/*
 * Keeps a login button's look in step with the account state. Start applies the logged-in or
 * logged-out state once, and while the component is enabled the login and logout events from
 * SaGameData reapply it. Each state sets its ButtonState, localized label and icon sprite, and
 * each path sets the same 350 by 133 size.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;


public class FBButton : MonoBehaviour
{
	public GameObject fbButton;
	private Button button;
	public ButtonState stateLogin;
	public ButtonState stateLogout;

	public GameObject gameIcon;
	public Text text;
	public GameObject moneyLogo;

	void Awake()
	{
		// The button is cached from fbButton here and used by every state change, so fbButton must
		// carry a Button.
		if (null == button)
		{
			button = fbButton.GetComponent<Button>();
		}
	}
	void OnLogin(bool success)
	{
		// A failed login changes nothing and leaves the logged-out look.
		if (success)
		{
			stateLogin.SetButtonState(button);
			fbButton.GetComponent<RectTransform>().sizeDelta = new Vector2(350, 133);
			text.text = I2.Loc.LocalizationManager.GetTranslation("Log Out");
			gameIcon.transform.GetComponent<Image>().sprite = (Resources.Load ("UI/Sprites/singleMain/ui_fm_0_1", typeof(Sprite)) as Sprite);
		}
	}

	void OnLogout()
	{
		stateLogout.SetButtonState(button);
		fbButton.GetComponent<RectTransform>().sizeDelta = new Vector2(350, 133);
		text.text = I2.Loc.LocalizationManager.GetTranslation("Connect");
		gameIcon.transform.GetComponent<Image>().sprite = (Resources.Load ("UI/Sprites/singleMain/ui_fm_0", typeof(Sprite)) as Sprite);
	}
	
	void OnEnable()
	{
		SaGameData.ShareInstance.eventLoginAccount += OnLogin;	
		SaGameData.ShareInstance.eventLogoutAccount += OnLogout;	
	}
	
	void OnDisable()
	{
		SaGameData.ShareInstance.eventLoginAccount -= OnLogin;
		SaGameData.ShareInstance.eventLogoutAccount -= OnLogout;
	}
	
	void Start ()
	{
		if (SaGameData.ShareInstance.IsLogin())
		{
			stateLogin.SetButtonState(button);
			text.text = I2.Loc.LocalizationManager.GetTranslation("Log Out");
			gameIcon.transform.GetComponent<Image>().sprite = (Resources.Load ("UI/Sprites/singleMain/ui_fm_0_1", typeof(Sprite)) as Sprite);
			// moneyLogo is hidden only here at start; OnLogin and OnLogout leave it untouched.
			moneyLogo.SetActive(false);
		}
		else
		{
			stateLogout.SetButtonState(button);
			text.text = I2.Loc.LocalizationManager.GetTranslation("Connect");
			gameIcon.transform.GetComponent<Image>().sprite = (Resources.Load ("UI/Sprites/singleMain/ui_fm_0", typeof(Sprite)) as Sprite);
			moneyLogo.GetComponent<ScaleAction>().times = -1;
		}
		fbButton.GetComponent<RectTransform>().sizeDelta = new Vector2(350, 133);
	}
}
