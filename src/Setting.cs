using UnityEngine;

public class Setting : MonoBehaviour
{
	public GameObject SoundOn;
	public GameObject SoundOf;
	public GameObject WhiteButtons;
	public GameObject GreenButtons;
	public GameObject WhiteTilt;
	public GameObject GreenTilt;
	public GameObject WhiteSterring;
	public GameObject GreenSterring;
	// Use this for initialization
	void Start()
	{
		// "Controls" is shared with MainMenu: 0 is steering, 1 tilt and 2 buttons; a missing key
		// reads 0, and other values change nothing.
		if (PlayerPrefs.GetInt ("Controls") == 2) {
			OnclickButtons ();
		}else if (PlayerPrefs.GetInt ("Controls") == 1) {
			OnclickTilt ();
		}else if (PlayerPrefs.GetInt ("Controls") == 0) {
			OnclickSterring ();
		}
		// "Sound" is 1 for on, as in MainMenu; a missing key reads as on.
		if (PlayerPrefs.GetInt ("Sound", 1)==1) {
			OnClickSoundOn ();
		}else {
			OnClickSoundOf ();
		}
	}

	// Update is called once per frame
	void Update()
	{

	}
	public void OnclickCloseSetting(GameObject Target)
	{
		Target.SetActive(false);
	}
	public void OnClickSoundOn()
	{
		SoundOf.SetActive(true);
		SoundOn.SetActive(false);
		PlayerPrefs.SetInt("Sound", 1);
		AudioListener.volume = 1;
	}
	public void OnClickSoundOf()
	{
		SoundOf.SetActive(false);
		SoundOn.SetActive(true);
		PlayerPrefs.SetInt("Sound", 0);
		AudioListener.volume = 0;
	}
	public void OnclickSterring()
	{
		// Only the green highlight objects are toggled; the white ones stay as placed.
		GreenSterring.SetActive(true);
		GreenButtons.SetActive(false);
		GreenTilt.SetActive(false);
		PlayerPrefs.SetInt("Controls", 0);
	}
	public void OnclickTilt()
	{
		GreenSterring.SetActive(false);
		GreenButtons.SetActive(false);
		GreenTilt.SetActive(true);
		PlayerPrefs.SetInt("Controls", 1);
	}
	public void OnclickButtons()
	{
		GreenSterring.SetActive(false);
		GreenButtons.SetActive(true);
		GreenTilt.SetActive(false);
		PlayerPrefs.SetInt("Controls", 2);
	}
}
