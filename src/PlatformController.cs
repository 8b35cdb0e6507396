/*
 * Deactivates the platform when it enters a trigger tagged Boundary.
 */
using UnityEngine;

public class PlatformController : MonoBehaviour
{
    [HideInInspector]
    public bool bonusHit;
    
    [HideInInspector]
    public bool colorChangerHit;

    //-----------------------------FUNCTIONS---------------------------------//

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Boundary")
        {
            gameObject.SetActive(false);
        }
    }
}
