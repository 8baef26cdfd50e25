/*
 * Runs the title screen. On start it matches the sound toggle to the saved setting and applies it,
 * and on non-Japanese systems it swaps in English tutorial sprites. It also shows or hides the
 * tutorial panel, saves toggle changes and plays button sounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleGUIController : MonoBehaviour {

	public Toggle SoundToggle;
	public GameObject TutorialPanel;
	public Image TutorialImage1;
	public Image TutorialImage2;
	public Image TutorialImage3;
	public Image TutorialImage4;
	public Sprite ENTutorial1;
	public Sprite ENTutorial2;
	public Sprite ENTutorial3;
	public Sprite ENTutorial4;

	void Start () {
		// A toggle that is on means sound is on, the inverse of AppManager's isSoundOff.
		SoundToggle.isOn = (AppManager.Instance.isSoundOff)?false:true;
		SoundManager.Instance.ChangeSoundOnOff(SoundToggle.isOn);

		if (Application.systemLanguage != SystemLanguage.Japanese) {
			TutorialImage1.sprite = ENTutorial1;
			TutorialImage2.sprite = ENTutorial2;
			TutorialImage3.sprite = ENTutorial3;
			TutorialImage4.sprite = ENTutorial4;
		}
	}
	

	void Update () {
	
	}

	public void OnClickTutorialPanelVisible() {
		TutorialPanel.SetActive(true);
	}
	public void OnClickTutorialPanelIInvisible() {
		TutorialPanel.SetActive(false);
	}

	public void SetSoundSettings() {
		// The toggle state is inverted for saving, then applied to SoundManager at once so the
		// change is heard immediately.
		bool isSoundOff = (SoundToggle.isOn)?false:true;
		AppManager.Instance.SaveSoundSettings(isSoundOff);
		SoundManager.Instance.ChangeSoundOnOff(SoundToggle.isOn);

	}

	public void ButtonMoveSE() {
		// SEID values are cast to int because PlaySE takes an index into the SE clip array.
		SoundManager.Instance.PlaySE((int)SoundManager.SEID.BUTTONMOVE);
	}
	
	public void ButtonReturnSE() {
		SoundManager.Instance.PlaySE((int)SoundManager.SEID.BUTTONRETURN);
	}

}
