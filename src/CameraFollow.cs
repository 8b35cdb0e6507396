/*
 * Moves and zooms the main camera according to ButtonCanvas's start, lose and win flags. During
 * play it trails the player horizontally and widens the view when the player climbs. After a win
 * it closes in on the player and turns toward it; after a loss it stops moving. Position and
 * rotation run in LateUpdate, after the frame's Update calls; zoom runs in Update.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform player;
    public float damp;
    float offset;
    ButtonCanvas bc;
    float startingSize;

    void Start()
    {
        bc = GameObject.FindWithTag("ButtonCanvas").GetComponent<ButtonCanvas>();
        // The horizontal gap at start is kept during play; height and depth are not followed.
        offset = transform.position.x - player.position.x;
        startingSize = Camera.main.orthographicSize;
    }

    void LateUpdate()
    {
        if (bc.start == true)
        {
            if(bc.lose == false && bc.win == false)
            {
                Vector3 targetPos = new Vector3(player.position.x + offset, transform.position.y, transform.position.z);
                //hor
                transform.position =  Vector3.Lerp(transform.position, targetPos, Time.deltaTime * damp);
            }
            else if(bc.win == true)
            {
                //target position
                Vector3 targetPos = new Vector3(player.position.x, player.position.y, transform.position.z);
                transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * damp);
                //look at the player
                Quaternion rot = Quaternion.LookRotation(player.position - transform.position);
                // Rotation uses unscaled time because Win slows timeScale, while the position step
                // above still uses scaled time.
                transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.unscaledDeltaTime);
            }
        }
    }

    private void Update()
    {
        if (bc.start == true)
        {
            if (bc.lose == false && bc.win == false)
            {
                // Above height 8 the view grows toward y + 3; at y = 10 the size approaches 13.
                if (player.position.y > 8)
                {
                    Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, player.position.y + 3, Time.deltaTime * 5f);
                }
                else
                {
                    Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, startingSize, Time.deltaTime * 5f);
                }
            }
            else if (bc.win == true)
            {
                // Zooms to size 4 on real time, so the slowed timeScale does not stall it.
                Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 4 , Time.unscaledDeltaTime * 0.5f);
            }

        }
    }
}
