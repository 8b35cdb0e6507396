using UnityEngine;

public class CloudBoundary : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Clouds reaching this trigger are turned off rather than destroyed.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Cloud")
        {
            collision.gameObject.SetActive(false);
        }
    }
}
