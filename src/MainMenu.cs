/*
 * Restores the saved sound and control choices in Start by calling the same click handlers the
 * buttons use, so the buttons, audio volume and RCC_Settings flags match the stored values. Ads
 * are initialized only once a "UserConsent" value is stored; until then Start opens the privacy
 * popup, and SetUserConsent stores the choice, initializes ads and closes the popup. The other
 * handlers open or close panels, open store or social pages, or quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
	public GameObject settingsPanel,exitPanel,levelSelectionPanel, soundOnButton,soundOffButton,privacyPopup;
	public Image steeringImage,tiltImage,buttonsImage;


	void Start () {
		
		// Sets the time scale back to 1 so the menu runs at normal speed even if an earlier scene
		// changed it.
		Time.timeScale = 1;
		// Defaults to 1, so a missing key reads as sound on.
		int sound = PlayerPrefs.GetInt ("Sound", 1);
		if (sound == 1) {
			OnClickSoundOn ();
		} else {
			OnClickSoundOff ();
		}
		// Without a stored consent value, ads are not initialized here; SetUserConsent does it
		// after the player answers the popup.
		if (PlayerPrefs.HasKey ("UserConsent")) {
			int consent = PlayerPrefs.GetInt ("UserConsent");
			if(consent==0){
				ConsoliAds.Instance.initialize (true);
			}else{
				ConsoliAds.Instance.initialize (false);
			}
		} else {
			privacyPopup.SetActive (true);
		}
		// With no default given, a missing key reads 0 and selects steering; any value other than
		// 0 or 1 selects buttons.
		int controls = PlayerPrefs.GetInt ("Controls");
		if (controls == 0) {
			OnClickSteering ();
		} else if (controls == 1) {
			OnClickTilt ();
		} else {
			OnClickButtons ();
		}
	}
	public void OnClickPlay(){
		ConsoliAds.Instance.ShowInterstitial (2);
		levelSelectionPanel.SetActive (true);
		// Deactivates the menu's own object, so only the level selection panel stays visible.
		gameObject.SetActive (false);

	}
	public void OnClickSettings(){
		settingsPanel.SetActive (true);
	}
	public void OnClickMoreApps(){
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Games");
	}
	public void OnClickRateUs(){
		// Builds the store link from the running app's identifier.
		Application.OpenURL ("market://details?id="+Application.identifier);
	}
	public void OnClickSoundOn(){
		soundOffButton.SetActive (true);
		soundOnButton.SetActive (false);
		PlayerPrefs.SetInt ("Sound", 1);
		AudioListener.volume = 1.0f;
	}
	public void OnClickSoundOff(){
		soundOffButton.SetActive (false);
		soundOnButton.SetActive (true);
		PlayerPrefs.SetInt ("Sound", 0);
		AudioListener.volume = 0f;
	}
	public void OnClickSteering(){
		// The chosen control's image gets alpha 1 and the other two get 0.5, which marks the
		// selection; this pattern repeats in OnClickTilt and OnClickButtons.
		Color color = new Color ();
		color.a = 1;
		steeringImage.color = color;
		color.a = 0.5f;
		tiltImage.color = color;
		buttonsImage.color = color;
		PlayerPrefs.SetInt ("Controls", 0);
		// Steering enables the wheel, tilt enables the accelerometer, and buttons turns both flags
		// off.
		RCC_Settings.Instance.useAccelerometerForSteering = false;
		RCC_Settings.Instance.useSteeringWheelForSteering = true;
	}
	public void OnClickTilt(){
		Color color = new Color ();
		color.a = 1;
		tiltImage.color = color;
		color.a = 0.5f;
		steeringImage.color = color;
		buttonsImage.color = color;
		PlayerPrefs.SetInt ("Controls", 1);
		RCC_Settings.Instance.useAccelerometerForSteering = true;
		RCC_Settings.Instance.useSteeringWheelForSteering = false;
	}
	public void OnClickButtons(){
		Color color = new Color ();
		color.a = 1;
		buttonsImage.color = color;
		color.a = 0.5f;
		steeringImage.color = color;
		tiltImage.color = color;
		PlayerPrefs.SetInt ("Controls", 2);
		RCC_Settings.Instance.useAccelerometerForSteering = false;
		RCC_Settings.Instance.useSteeringWheelForSteering = false;
	}
	public void OnClickSettingsBack(){
		settingsPanel.SetActive (false);
	}
	public void OnClickExit(){
		exitPanel.SetActive (true);
	}
	public void OnClickFacebook(){
		Application.OpenURL ("https://www.facebook.com/examplegames/");
	}
	public void OnClickExitYes(){
		Application.Quit ();
	}
	public void OnClickExitNo(){
		exitPanel.SetActive (false);
	}

	/// <summary>
	/// Uses the same mapping as Start: 0 passes true to initialize and any other value passes
	/// false, so stored and fresh answers behave alike.
	/// </summary>
	public void SetUserConsent(int consent){
		PlayerPrefs.SetInt ("UserConsent", consent);
		if (consent==0) {
			ConsoliAds.Instance.initialize (true);
		} else {
			ConsoliAds.Instance.initialize (false);
		}
		privacyPopup.SetActive (false);
	}
}
