/*
 * Unlocks each skin button whose starsRequired entry is at most the stored TotalStars and hides
 * its child 1 when present. Child 0 marks the button whose index equals the stored "Skin".
 * starsRequired must be at least as long as buttons. Update repeats only the unlock check, so
 * stars earned on this screen unlock buttons immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopController : MonoBehaviour
{
    public Button[] buttons;
    public int[] starsRequired;
    // Start is called before the first frame update
    public void Start()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (PlayerPrefs.GetInt("TotalStars") >= starsRequired[i])
            {
                buttons[i].interactable = true;
                // Child 1 is only touched when a button has more than one child.
                if (buttons[i].transform.childCount > 1)
                {
                    buttons[i].transform.GetChild(1).gameObject.SetActive(false);
                }
            }

            // showing if selected
            if (PlayerPrefs.GetInt("Skin") == i)
            {
                buttons[i].transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                buttons[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    private void Update()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (PlayerPrefs.GetInt("TotalStars") >= starsRequired[i])
            {
                buttons[i].interactable = true;
                if (buttons[i].transform.childCount > 1)
                {
                    buttons[i].transform.GetChild(1).gameObject.SetActive(false);
                }
            }
        }

        // Holding U adds 10 stars on every frame.
        if (Input.GetKey(KeyCode.U))
        {
            PlayerPrefs.SetInt("TotalStars", PlayerPrefs.GetInt("TotalStars") + 10);
        }
    }
}
