/*
 * Applies the bgColorIndex saved by ButtonCanvas to both the camera background and the platform
 * material, so each list needs an entry for every index in use. Testing forces testingIndex
 * instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorManager : MonoBehaviour
{
    public Camera mainCam;
    
    public List<Color> bgColors;

    public int MaxLevels = 1000;

    public bool testing;
    public int testingIndex;

    public List<Material> platformMaterials;
    // Start is called before the first frame update
    void Start()
    {
        mainCam.backgroundColor = bgColors[PlayerPrefs.GetInt("bgColorIndex", 0)];


        if (testing)
        {
            mainCam.backgroundColor = bgColors[testingIndex];
        }
    }

    public Material getCurrentMaterial()
    {
        if (testing)
        {
            return platformMaterials[testingIndex];
        }

        return platformMaterials[PlayerPrefs.GetInt("bgColorIndex", 0)];
    }
}
