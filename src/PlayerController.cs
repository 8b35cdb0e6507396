/*
 * Controls the player body. A tap launches it along direction, and while limitVelocity is set
 * FixedUpdate caps its horizontal speed. When contact with a platform ends, the platform breaks,
 * leaves GameController.allPlatforms and awards points through GenerateTextMesh, which forwards
 * the score to ButtonCanvas. Triggers handle bonuses, colour changers, out-of-bounds loss and the
 * finish. Collecting bonusLimit bonuses calls SlowmotionJump, which slows time, raises the speed
 * cap and arms highJumpPlatformBurst so the next JumpOver platform shatters; Update then eases
 * time back. Platform children are addressed by index (0, 1, 2, 6, 7), so the prefab's child order
 * must stay fixed.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// pressed blocks further taps until the player leaves a platform; slowmotionJump stays true
    /// while time is being eased back to normal.
    /// </summary>
    public bool pressed, limitVelocity, slowmotionJump, highJumpPlatformBurst;
    public float speed = 5f, maxVelLimit = 6f;
    public Vector2 direction;
    public GameObject scoreMesh, smokePuff, dustOnHit, confetti, highJumpOverParticles,
    bonusImpactParticles, bonusFinalImpactParticles, rockDebris;
    public int bonusLimit = 3, currentBonus;
    public Vector2 bonusForce;
    /// <summary>
    /// Added to every award; it grows by one per bonus hit and resets to 0 when leaving a platform
    /// whose child 1 is still active.
    /// </summary>
    private int extraBonusPoints;

    Rigidbody2D rb;
    ButtonCanvas bc;
    GameController gc;

    [HideInInspector]
    public Vector2 startingPos;

    public Material[] skins;

    // Start is called before the first frame update
    public void Start()
    {
        startingPos = transform.position;
        rb = GetComponent<Rigidbody2D>();

        rb.isKinematic = false;
        // Gravity stays off until the first tap, so the body does not fall before play starts.
        rb.gravityScale = 0f;

        bc = GameObject.FindWithTag("ButtonCanvas").GetComponent<ButtonCanvas>();
        gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();

        //BONUS LIMIT LOGIC
        if (PlayerPrefs.GetInt("BonusLimit") == 0)
        {
            PlayerPrefs.SetInt("BonusLimit", bonusLimit);
        }
        else
        {
            bonusLimit = PlayerPrefs.GetInt("BonusLimit");
        }

        // The stored "Skin" index (0 when absent) must be a valid index into skins.
        transform.GetChild(0).GetComponent<MeshRenderer>().material = skins[PlayerPrefs.GetInt("Skin")];
    }

    // Update is called once per frame
    void Update()
    {
        // A tap counts only while not already launched and before a win.
        if (Input.GetMouseButtonDown(0) && !pressed && !bc.win)
        {
            maxVelLimit = 6;
            //enable gravity once pressed
            rb.gravityScale = 1f;
            limitVelocity = false;
            pressed = true;

            // Horizontal speed is halved: with speed 5 and direction (1, 1) the velocity is (2.5,
            // 5).
            rb.velocity = new Vector2(direction.x * speed / 2, direction.y * speed);
            Destroy(Instantiate(smokePuff, transform.position, Quaternion.identity), 1f);
        }

        if (slowmotionJump && !bc.win)
        {
            // timeScale rises by 0.3 per real second, so from e.g. 0.1 it reaches 1 in 3 seconds;
            // a tap ends slow motion at once.
            Time.timeScale += (0.3f * Time.unscaledDeltaTime);
            Time.timeScale = Mathf.Clamp(Time.timeScale, 0f, 1f);

            if (Time.timeScale == 1f || Input.GetMouseButtonDown(0))
            {
                Time.timeScale = 1f;
                // Restores the default physics step that SlowmotionJump scaled down.
                Time.fixedDeltaTime = 0.02f;
                slowmotionJump = false;
            }
        }
    }

    private void FixedUpdate()
    {
        // Only positive x speed above the cap is clamped.
        if (rb.velocity.x > maxVelLimit && limitVelocity)
        {
            rb.velocity = new Vector2(maxVelLimit, rb.velocity.y);
        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        // A platform is processed when contact ends: it becomes a non-kinematic trigger so it
        // falls through the player, and its visual children are hidden.
        if (other.gameObject.tag == "Platform")
        {
            SoundManager.instance.PlayPlayerHitSound();

            limitVelocity = true;
            pressed = false;

            gc.allPlatforms.Remove(other.gameObject);
            other.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
            other.gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
            other.transform.GetChild(0).gameObject.SetActive(false);

            if (other.transform.GetChild(1).gameObject.activeSelf)
            {
                //hit bonus
                other.transform.GetChild(1).gameObject.SetActive(false);
                extraBonusPoints = 0;
            }

            other.transform.GetChild(2).gameObject.SetActive(false);
            other.transform.GetChild(7).gameObject.SetActive(false);

            GameObject gObj = Instantiate(rockDebris, other.transform.position, Quaternion.identity);
            gObj.GetComponent<ParticleSystemRenderer>().material = GameObject.FindWithTag("MainCamera").gameObject.transform.GetComponent<ColorManager>().getCurrentMaterial();
            Destroy(gObj, 1f);

            // Child 6 holds 3D rigidbody pieces, which are released and spun to look like debris.
            Rigidbody[] allRbs = other.transform.GetChild(6).gameObject.GetComponentsInChildren<Rigidbody>();
            for (int i = 0; i < allRbs.Length; i++)
            {
                allRbs[i].isKinematic = false;
                allRbs[i].AddTorque(Vector3.up * 250f);
                allRbs[i].AddTorque(-Vector3.right * 500f);
            }

            // Regular points are awarded only if no bonus or colour changer on this platform was
            // hit, since those award their own points on trigger.
            if (!other.gameObject.GetComponent<PlatformController>().bonusHit && !other.gameObject.GetComponent<PlatformController>().colorChangerHit)
            {
                GenerateTextMesh("+ " + (gc.normalPoints + extraBonusPoints).ToString(), (gc.normalPoints + extraBonusPoints), other.transform.position);
            }

            if (slowmotionJump)
            {
                // During slow motion every platform exit adds bonusForce on top of the current
                // velocity.
                rb.velocity = new Vector3(rb.velocity.x + bonusForce.x, rb.velocity.y + bonusForce.y);
            }

            // The burst is kept only while slow motion lasts.
            if (!slowmotionJump && highJumpPlatformBurst)
            {
                highJumpPlatformBurst = false;
            }

            Destroy(Instantiate(dustOnHit, other.transform.position, Quaternion.identity), 2f);

        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Bonus")
        {
            other.gameObject.GetComponentInParent<PlatformController>().bonusHit = true;
            other.gameObject.SetActive(false);
            currentBonus++;
            extraBonusPoints++;
            // currentBonus is reset in SlowmotionJump, so every bonusLimit hits trigger another
            // slow-motion jump.
            if (currentBonus == bonusLimit)
            {
                SlowmotionJump();

                SoundManager.instance.PlayBonusFinalHitSound();
                Instantiate(bonusFinalImpactParticles, other.transform.position, Quaternion.identity);
            }
            else
            {
                SoundManager.instance.PlayBonusHitSound();
                Instantiate(bonusImpactParticles, other.transform.position, Quaternion.identity);
            }
            // Range(0, 3) returns 0, 1 or 2, and only the caption differs: with bonusPoints 10 and
            // two bonuses in a row the award is "+ 12".
            int randomPoint = Random.Range(0, 3);
            if (randomPoint == 0)
            {
                GenerateTextMesh("FANTASTIC \n+ " + (gc.bonusPoints + extraBonusPoints).ToString(), (gc.bonusPoints + extraBonusPoints), other.transform.parent.transform.position);
            }
            else if (randomPoint == 1)
            {
                GenerateTextMesh("PERFECT \n+ " + (gc.bonusPoints + extraBonusPoints).ToString(), (gc.bonusPoints + extraBonusPoints), other.transform.parent.transform.position);
            }
            else if (randomPoint == 2)
            {
                GenerateTextMesh("AWESOME \n+ " + (gc.bonusPoints + extraBonusPoints).ToString(), (gc.bonusPoints + extraBonusPoints), other.transform.parent.transform.position);
            }
        }

        // Losing restores normal time before disabling the player, so the slow-motion state cannot
        // persist.
        if (other.gameObject.tag == "Boundary" && !bc.win)
        {
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            bc.Lose();
            rb.isKinematic = true;
            rb.velocity = Vector3.zero;
            gameObject.SetActive(false);
        }

        if (other.gameObject.tag == "BGColorChange")
        {
            SoundManager.instance.PlayBonusHitSound();
            GenerateTextMesh("IMPRESSIVE \n+ " + (gc.maxPoints + extraBonusPoints).ToString(), (gc.maxPoints + extraBonusPoints), other.transform.parent.transform.position);
            other.gameObject.GetComponentInParent<PlatformController>().colorChangerHit = true;
            other.gameObject.SetActive(false);
            EZCameraShake.CameraShaker.Instance.ShakeOnce(2f, 3f, 0f, 0.8f);
        }

        // Confetti appears on entering the finish; the win itself is triggered when the player
        // exits it.
        if (other.gameObject.tag == "Finish" && !bc.lose)
        {
            Instantiate(confetti, transform.position, Quaternion.identity);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "JumpOver")
        {
            // The JumpOver trigger is a child, so the platform is reached through its parent.
            other.transform.parent.GetChild(0).gameObject.SetActive(false);
            other.transform.parent.GetChild(1).gameObject.SetActive(false);

            gc.allPlatforms.Remove(other.transform.parent.gameObject);

            if (highJumpPlatformBurst)
            {
                SoundManager.instance.PlayFireworksSound();

                other.transform.parent.GetChild(2).gameObject.SetActive(false);

                GameObject gObj = Instantiate(rockDebris, other.transform.position, Quaternion.identity);
                gObj.GetComponent<ParticleSystemRenderer>().material = GameObject.FindWithTag("MainCamera").gameObject.transform.GetComponent<ColorManager>().getCurrentMaterial();
                Destroy(gObj, 1f);

                Rigidbody[] allRbs = other.transform.parent.GetChild(6).gameObject.GetComponentsInChildren<Rigidbody>();
                for (int i = 0; i < allRbs.Length; i++)
                {
                    allRbs[i].isKinematic = false;
                    allRbs[i].AddTorque(Vector3.up * 250f);
                    allRbs[i].AddTorque(-Vector3.right * 500f);
                }

                Destroy(Instantiate(highJumpOverParticles, other.transform.parent.position, Quaternion.identity), 2f);

                Destroy(Instantiate(dustOnHit, other.transform.parent.position, Quaternion.identity), 2f);
            }

            // The parent body is released whether or not the burst was armed.
            other.gameObject.GetComponentInParent<Rigidbody2D>().isKinematic = false;
        }

        if (other.gameObject.tag == "Finish" && !bc.lose)
        {
            bc.Win();
        }
    }

    /// <summary>
    /// Spawns the floating text, adds scoreToAdd to the canvas score, and removes the text after 2
    /// seconds.
    /// </summary>
    private void GenerateTextMesh(string textString, int scoreToAdd, Vector3 startPos)
    {
        GameObject textMesh = Instantiate(scoreMesh, startPos, Quaternion.identity);
        textMesh.transform.GetChild(0).GetComponent<TextMesh>().text = textString;

        bc.AddScore(scoreToAdd);

        Destroy(textMesh, 2f);
    }

    private void SlowmotionJump()
    {
        // Doubles the speed cap until the next tap resets it to 6.
        maxVelLimit = 12;

        highJumpPlatformBurst = true;
        Time.timeScale = bc.slowDownFactor;
        // Scales the physics step with time, e.g. a timeScale of 0.2 gives a step of 0.004, so
        // physics stays smooth in slow motion.
        Time.fixedDeltaTime = Time.timeScale * 0.02f;

        PlayerPrefs.SetInt("BonusLimit", PlayerPrefs.GetInt("BonusLimit"));
        bonusLimit = PlayerPrefs.GetInt("BonusLimit");

        // Restarts the count toward the next bonusLimit.
        currentBonus = 0;

        slowmotionJump = true;
    }
}
