/*
 * Builds the level when the scene starts. It spawns platforms in a row from random prefabs with
 * random horizontal gaps and heights, then moves the finish line to the next spawn position and
 * sets up ButtonCanvas's progress slider. The platform count comes from the LevelLength key, which
 * ButtonCanvas.NextLevel raises each level. Once spawning ends, Update keeps only the first four
 * collected platforms active every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GameController : MonoBehaviour
{
    public GameObject[] platforms;
    public GameObject finishLine;
    public Vector2 firstPos;
    public Vector2 offsetXRange;
    public Vector2 offsetYRange;
    public int levelLength;
    public int morePlatformsEachLevel = 20;
    public int normalPoints;
    public int bonusPoints;
    public int jumpOverPoints;
    public int maxPoints;

    [HideInInspector]
    public GameObject platformParent;

    ButtonCanvas bc;

    int endOfPlatform;

    bool startHideShow;

    public List<GameObject> allPlatforms;

    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 60;
        bc = GameObject.FindGameObjectWithTag("ButtonCanvas").GetComponent<ButtonCanvas>();


        // A fresh save reads 0 and takes the inspector value.
        if (PlayerPrefs.GetInt("LevelLength") == 0)
            PlayerPrefs.SetInt("LevelLength", levelLength);
        else
            levelLength = PlayerPrefs.GetInt("LevelLength");

        platformParent = new GameObject("PlatformParent");
        // The <= bound spawns levelLength + 1 platforms; the last spawn places the finish line.
        for (int i = 0; i <= levelLength; i++)
        {
            PlatformSpawn();
        }
    }

    private void Update()
    {
        if (startHideShow)
            HideShowAllPlatforms();
    }


    //----------------------------------FUNCTIONS--------------------------------------//
    void PlatformSpawn()
    {
        GameObject plat = Instantiate(platforms[Random.Range(0, platforms.Length)], firstPos, Quaternion.identity);
        plat.transform.parent = platformParent.transform;

        float offsetX = Random.Range(offsetXRange.x, offsetXRange.y);
        float offsetY = Random.Range(offsetYRange.x, offsetYRange.y);

        // x accumulates but y is replaced, so each platform's height is drawn fresh rather than
        // drifting.
        firstPos = new Vector2(firstPos.x + offsetX, offsetY);

        int randCheckPoint = Random.Range(0, 6);
        int randBonusPoint = Random.Range(0, 30);

        // Child 1 appears on a 1-in-6 roll; otherwise child 7 appears on a 1-in-30 roll, and only
        // when levelLength is 30 or more. Each prefab therefore needs at least eight children.
        if (randCheckPoint == 0)
            plat.transform.GetChild(1).gameObject.SetActive(true);
        else if (randBonusPoint == 0 && levelLength >= 30)
            plat.transform.GetChild(7).gameObject.SetActive(true);

        endOfPlatform++;

        // With LevelLength 20, the 21st call sees 21 > 20, moves the finish to the next spawn
        // position and collects the Platform-tagged objects.
        if(endOfPlatform > PlayerPrefs.GetInt("LevelLength"))
        {
            finishLine = GameObject.FindGameObjectWithTag("Finish").transform.parent.gameObject;
            finishLine.transform.position = firstPos;
            bc.InitializeSlider();
            startHideShow = true;
            GameObject[] allObj = GameObject.FindGameObjectsWithTag("Platform");
            allPlatforms = allObj.ToList();
        }
    }

    void HideShowAllPlatforms()
    {
        for(int i = 0; i < allPlatforms.Count; i++)
        {

            if(i >= 0 && i < 4)
            {
                if(allPlatforms[i] != null)
                    allPlatforms[i].SetActive(true);
            }
            else
            {
                // Unity's null check skips destroyed entries.
                if (allPlatforms[i] != null)
                    allPlatforms[i].SetActive(false);
            }
        }
    }
}
