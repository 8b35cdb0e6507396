using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class RateUsManager : MonoBehaviour
{
    public string SUPPORT_EMAIL = "support@studio.example";
    public string APP_NAME = "YOUR_APP_NAME";

    public int NumberOfLevelPlayedToShowRateUs;

    #region public links
    public string iOSGameLink;
    public string AndroidGameLink;
    #endregion
    #region public varaibles

    public List<Button> buttonsOutletList;

    public Sprite goldStar;
    public Sprite grayStar;

    public GameObject thanksPanel;
    public GameObject under3ThanksPanel;
    public GameObject reviewPanel;
    public GameObject ratePanel;
    public GameObject mainPanel;

    public Text pleaseRateText;
    private int chosenNumberOfStars;
    #endregion
    public Text SendButton;
    public Text ReviewTextButton;
    public Text labelToUpdate;
    public static RateUsManager instance;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this; DontDestroyOnLoad(this.gameObject);

        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }



    void Update()
    {
        if (ReviewTextButton.text == "")
        {
            SendButton.text = "OK";
        }
        else
        {
            SendButton.text = "Send";
        }
    }


    /// <summary>
    ///Method to call whenever you want to prompt the Rate Us Popup
    /// </summary>
    public void RateTheGame()
    {
        if (PlayerPrefs.GetInt("CurrentLevel") > 5) CheckIfPromptRateDialogue();


    }


    public void StarClicked()
    {
        EventSystem myEventSystem = EventSystem.current;
        if (myEventSystem == null) return;
        GameObject currentButtonObj = myEventSystem.currentSelectedGameObject;
        if (currentButtonObj == null) return;
        string name = myEventSystem.currentSelectedGameObject.name;


        switch (name)
        {
            case ("1"):
                showNumberofStars(1);
                setStars(1);
                break;
            case ("2"):
                showNumberofStars(2);
                setStars(2);
                break;
            case ("3"):
                showNumberofStars(3);
                setStars(3);
                break;
            case ("4"):
                showNumberofStars(4);
                setStars(4);
                break;
            case ("5"):
                showNumberofStars(5);
                setStars(5);
                break;
            default:
                break;
        }



    }


    private void setStars(int star)
    {
        PlayerPrefs.SetInt("NumberOfStarsGiven", star);
    }



    #region PlayerPref Methods
    private bool hasUserAlreadyRated()
    {
        if (PlayerPrefs.GetInt("userAlreadyRated", 0) != 0) return true;
        return false;
    }

    private void setItRated()
    {
        PlayerPrefs.SetInt("userAlreadyRated", 1);
    }
    #endregion

    #region UI

    private void showNumberofStars(int numberOfStarsToShow)
    {
        chosenNumberOfStars = numberOfStarsToShow;
        numberOfStarsToShow--;
        for (int i = 0; i < buttonsOutletList.Count; i++)
        {

            if (i <= numberOfStarsToShow)
                buttonsOutletList[i].transform.GetComponent<Image>().sprite = goldStar;
            else buttonsOutletList[i].transform.GetComponent<Image>().sprite = grayStar;

        }

    }




    //Called when user click on OK
    public void OKRateNowButtonClicked()
    {
        if (chosenNumberOfStars == 0) { pleaseRateText.text = "Please select number of stars"; return; }
        else if (chosenNumberOfStars > 0 && chosenNumberOfStars < 4)
        {
            Under3StarClick();
        }
        else
        {

            Over3StarClick();

        }

    }

    public void hidePanels()
    {
        mainPanel.SetActive(false);
        ratePanel.SetActive(false);
        reviewPanel.SetActive(false);
        thanksPanel.SetActive(false);
    }


    public void OkButtonOnReview()
    {

        reviewPanel.SetActive(false);
        under3ThanksPanel.SetActive(true);

    }

    public void Under3StarClick()
    {

        Debug.Log("UNDER 3 STARS CLICKED");
        ratePanel.SetActive(false);
        reviewPanel.SetActive(true);
        setItRated();

    }

    public void Over3StarClick()
    {

        Debug.Log("OVER 3 STARS CLICKED");
        #if UNITY_IOS
        Application.OpenURL(iOSGameLink);
        #else
        Application.OpenURL(AndroidGameLink);
        #endif
        ratePanel.SetActive(false);
        Invoke("waitForThanks", 1);
        setItRated();

    }
    public void waitForThanks()
    {

        thanksPanel.SetActive(true);
        int e = PlayerPrefs.GetInt("Revive");
        e += 30;
        PlayerPrefs.SetInt("Revive", e);

    }


    void PromptPopup()
    {
        mainPanel.SetActive(true);
        ratePanel.SetActive(true);
    }
    #endregion






    /// <summary>
    ///this should be called at the splash screen, right before going to the main menu
    /// </summary>
    public void CheckIfPromptRateDialogue()
    {

        //se ja tiver clicado no botao rate, me retorna
        if (hasUserAlreadyRated()) { hidePanels(); return; }

        int numberOfTimesOpen = PlayerPrefs.GetInt("NumberOfLevelPlayedToShowRateUs", 0); // se nao existir o valor, returna 0
        numberOfTimesOpen++;

        if (numberOfTimesOpen > NumberOfLevelPlayedToShowRateUs)
        {
            PromptPopup(); // OPEN RATE DIALOG
        }
        else
        {
            hidePanels();
            PlayerPrefs.SetInt("NumberOfLevelPlayedToShowRateUs", numberOfTimesOpen);
            PlayerPrefs.Save();
        }

    }

    #region Contact Us

    public void ContactUs()
    {
        hidePanels();
        string platform = "Android";
        #if UNITY_IOS
                platform = "iOS";
        #endif
        string email = SUPPORT_EMAIL;
        string subject = EscapeURL(APP_NAME + " - " + platform + " Support " + Application.version);
        string body = EscapeURL("");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    public string EscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void RateAppInStore()
    {
        Debug.Log("Rate App In Store");

        #if UNITY_IOS
        Application.OpenURL(iOSGameLink);
        #else
        Application.OpenURL(AndroidGameLink);
        #endif
    }
    #endregion
}
