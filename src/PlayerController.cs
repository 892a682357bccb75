/*
 * Drives the player along one of two axes, -X or +Z, switching axis on each tap from
 * GameManager.OnTap or on the Space key. Update ramps actualSpeed and handles falls. FixedUpdate
 * moves the transform by actualSpeed per tick while the player is on the track, and switches to
 * physics forces once the player drops below y -0.5. Reset must run before each run to reload
 * speed from DataManager and clear the motion state.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{

    private bool rollingLeft;
    private bool fallingDown;
    private Rigidbody rigidBody;

    public float speed = 2f;

    /// <summary>
    /// actualSpeed is the speed in use, while speed is the cruising value it climbs toward and then
    /// slowly past.
    /// </summary>
    private float actualSpeed = 1f;
    private float initSpeed;
    private UnityEngine.UI.Text speedText;

    void Start()
    {
        rigidBody = this.gameObject.GetComponent<Rigidbody>();

        GameManager.Instance.OnTap += Tap;
    }

    public void Reset()
    {
        // Fetching the Rigidbody here lets Reset work even if it runs before Start.
        rigidBody = this.gameObject.GetComponent<Rigidbody>();
        rollingLeft = true;
        fallingDown = false;
        speed = DataManager.Instance.playerSpeed;
        rigidBody.velocity = Vector3.zero;
        rigidBody.angularVelocity = Vector3.zero;
        initSpeed = 0f;
        actualSpeed = 1f;
    }

    void Update ()
    {
        // Runs in any game state, so a player below y -10 ends the game and is hidden even outside
        // play.
        if (transform.position.y < -10)
        {
            GameManager.Instance.gameOver();
            gameObject.SetActive(false);
        }

        if (GameManager.Instance.inGame())
        {
            // Below speed, actualSpeed climbs at 0.2 per second, for example from 1 to a speed of
            // 2 in about 5 seconds. Above speed the rate falls by band, from 0.007 per second up
            // to speed+0.5 down to 0.001, and growth stops at speed+3.
            if (actualSpeed >= speed)
            {
                if (actualSpeed < (speed + 0.5f))
                    actualSpeed += 0.007f * Time.deltaTime;
                else if (actualSpeed < (speed + 1.5f))
                    actualSpeed += 0.0035f * Time.deltaTime;
                else if (actualSpeed < (speed + 2.5f))
                    actualSpeed += 0.002f * Time.deltaTime;
                else if (actualSpeed < (speed + 3f))
                    actualSpeed += 0.001f * Time.deltaTime;
            }
            else
            {
                actualSpeed += 0.2f * Time.deltaTime;
            }

            DataManager.Instance.actualSpeed = actualSpeed;

            if (speedText != null)
            {
                speedText.text = actualSpeed.ToString();
            }

            // Same toggle as Tap, for the keyboard; both ignore input once the player is below y
            // -0.5.
            if (Input.GetKeyDown(KeyCode.Space) && transform.position.y > -0.5)
            {
                DataManager.Instance.tapCounter++;
                rollingLeft = !rollingLeft;
                if (rollingLeft)
                {
                    transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                else
                {
                    transform.rotation = Quaternion.Euler(0, 90, 0);
                }
            }

            if (transform.position.y < -10)
            {
                GameManager.Instance.gameOver();
                gameObject.SetActive(false);
            }

            // fallingDown makes this run once per fall: it starts the pre-game-over coroutine,
            // slows time to 0.6, plays the fall sound and saves data. Reset clears the flag.
            if (!fallingDown && transform.position.y < -0.5f)
            {
                fallingDown = true;
                StartCoroutine(GameManager.Instance.preGameOver());
                Time.timeScale = 0.6f;
                SoundManager.Instance.playFallingSound();
                DataManager.Instance.Save();
            }
        }
    }

    public void Tap()
    {
        if (GameManager.Instance.inGame())
        {
            if (transform.position.y > -0.5)
            {
                DataManager.Instance.tapCounter++;
                rollingLeft = !rollingLeft;
                if (rollingLeft)
                {
                    transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                else
                {
                    transform.rotation = Quaternion.Euler(0, 90, 0);
                }
            }
        }
        else if (GameManager.Instance.inMenu())
        {
            AnalyticsManager.Instance.TapToPlay();
            GameManager.Instance.playGame();
        }
    }

    void FixedUpdate()
    {
        if (GameManager.Instance.inGame())
        {
            if (rollingLeft)
            {
                // Off the track, the player is pushed by a constant acceleration of 50 along its
                // current direction instead of being translated, so it keeps moving as it falls.
                if (transform.position.y < -0.5)
                {
                    rigidBody.AddForce(new Vector3(-50f, 0, 0), ForceMode.Acceleration);
                }
                else
                {
                    gameObject.transform.position = new Vector3(transform.position.x - actualSpeed * Time.deltaTime, transform.position.y, transform.position.z);
                }
            }
            else
            {
                if (transform.position.y < -0.5)
                {
                    rigidBody.AddForce(new Vector3(0f, 0, 50f), ForceMode.Acceleration);
                }
                else
                {
                    gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + actualSpeed * Time.deltaTime);
                }
            }
        }
    }

    void ResetRotation()
    {
        if (GameManager.Instance.inGame())
        {
            if (rollingLeft)
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, 90, 0);
            }
        }
    }
}
