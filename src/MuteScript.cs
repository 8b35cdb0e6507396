/*
 * Keeps a sound on/off choice in PlayerPrefs under AudioStatus, where a missing key counts as ON.
 * It applies the choice by setting the global AudioListener.volume to 1 or 0 and swapping the
 * button sprite.
 */
using UnityEngine;
using UnityEngine.UI;
public class MuteScript : MonoBehaviour
{
    public Sprite imageOffSprite, imageOnSprite;
    public Image muteButtonImage;
    
    /// <summary>
    /// Reapplies the saved choice each time the object is enabled, so the volume and the icon match
    /// it.
    /// </summary>
    void OnEnable(){
        setImages();
    }

	public void audioONOFF(){
		if(PlayerPrefs.GetString("AudioStatus","ON") == "ON"){
			PlayerPrefs.SetString("AudioStatus","OFF");
			muteButtonImage.sprite = imageOffSprite;
			muteEverything();
		}else{
			PlayerPrefs.SetString("AudioStatus","ON");
			muteButtonImage.sprite = imageOnSprite;
			unMuteEverything();
		}
		
	}
	
	public void setImages(){
		if(PlayerPrefs.GetString("AudioStatus","ON") == "ON"){
			unMuteEverything();
			muteButtonImage.sprite = imageOnSprite;
        }else{
			muteEverything();
			muteButtonImage.sprite = imageOffSprite;
        }
	}

	void unMuteEverything(){
		AudioListener.volume = 1;
	}

	void muteEverything(){
		AudioListener.volume = 0;
	}
}
