/*
 * Drives a player cannon: it aims by copying the rotation of a linked CompasRotator while a left
 * or right button is held, fires pooled projectiles behind a reload gauge, and shows a counted red
 * bonus and a timed blue bonus. Button handlers set the move flags and the shared state
 * (cannonStarhitcount, and blueTimeStarted through BlueAnim). Update reads that state each frame
 * to refresh the text, the signs, the animator bools and the shoot button. ShootBtn draws
 * projectiles from the pool built in Awake, and ReturnObjToPool is the way back into it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Cannon : MonoBehaviour
{
    public Camera cam;
    public Text redStarText;
    public GameObject panimation;
    public Transform actualShipPos;
    public GameObject bulletPrefab;
    public Transform muzzlePrefab;
    public float bulletSpeed;
    public Transform arrowhead;
    Vector3 bulletPos;
    public bool rightMove;
    public bool leftMove;
    public float shootingSpeed;
    public Image greenBrnImg;
    public Button shootBtn;
    public CompasRotator compasRot;
    public int cannonStarhitcount;
    int starHitIndex;
    public float fillamnt;
    float blueTime;
    float blueSeconds;
    public bool blueTimeStarted;
    public Transform blueImgSign;
    public AudioSource pressedAudio;
    public GameObject blueSign, redSign;

    private float tiltAngle = 60.0f;
    private float smooth = 5.0f;
    private float btnspeed = 1.0f;

    private List<GameObject> cannonList;
    public int poolSize;
    private float audioValue;
    /// <summary>
    /// Static handle to the first Cannon to wake. InitPool runs before the check, so every instance
    /// builds its own pool.
    /// </summary>
    public static Cannon cnn;

    private void Awake() {
        InitPool();
        if(cnn == null) {
            cnn = this;
        }else if(cnn != this) {
            Destroy(cnn);
        }
    }
    void Start() {
        audioValue = PlayerPrefs.GetFloat("Sound", .5f);
        pressedAudio.volume = audioValue;
        shootingSpeed = 3.0f;
        blueTimeStarted = false;

        blueSign.SetActive(false);
        redSign.SetActive(false);

        blueTime = 0;
        // The gauge starts full, so the first shot is available at once.
        fillamnt = greenBrnImg.GetComponent<Image>().fillAmount = 1f;
        shootBtn.interactable = true;
        bulletPos = new Vector3(0, 0, -1);
        transform.rotation = Quaternion.Euler(0f, 0f, 0f);
    }

    void Update() {
        if (blueTimeStarted) {
            blueTime = blueTime - Time.deltaTime;
            blueSeconds = blueTime;
            blueSign.SetActive(true);
            // blueTime counts down from the 200 set in BlueAnim, and the bar's x scale is blueTime
            // / 200: 1 at the start, 0.5 after 100 seconds.
            blueImgSign.localScale = new Vector3(blueTime / 200, blueImgSign.localScale.y, blueImgSign.localScale.z);
            if (blueTime <= 0) {
                blueTimeStarted = false;
                panimation.GetComponent<Animator>().SetBool("GotBlue", false);
                blueSign.SetActive(false);
            }
        }
        redStarText.text = cannonStarhitcount.ToString();
        // With zero charges, GotRed is cleared and the red sign is hidden every frame.
        if(cannonStarhitcount == 0) {
            redStarText.text = "0";
          panimation.GetComponent<Animator>().SetBool("GotRed", false);
            redSign.SetActive(false);
        }else {
            redSign.SetActive(true);
        }
       
        panimation.transform.position = actualShipPos.position;
        // Both flags copy the compass rotation, so the cannon follows whatever CompasRotator has
        // turned to. When neither flag is set, the cannon keeps its last angle.
        if (rightMove) {
            transform.localEulerAngles = new Vector3(compasRot.transform.localEulerAngles.x, compasRot.transform.localEulerAngles.y, compasRot.transform.localEulerAngles.z);
        }
        if (leftMove) {
            transform.localEulerAngles = new Vector3(compasRot.transform.localEulerAngles.x, compasRot.transform.localEulerAngles.y, compasRot.transform.localEulerAngles.z);
        }
        // Reload example: with shootingSpeed 3 at 60 fps, t is about 0.05 per frame. From 0, the
        // remaining gap shrinks by 5% each frame, so the gauge reaches 0.99 after about 90 frames
        // (about 1.5 s).
        fillamnt = Mathf.Lerp(fillamnt, 1f, shootingSpeed * Time.deltaTime);
        // Lerp only approaches 1, so readiness is decided by a threshold rather than by equality.
        if (fillamnt >= .99f) {
            shootBtn.interactable = true;
            shootBtn.GetComponentInChildren<Text>().text = "Shoot";
        } else {
            shootBtn.interactable = false;
            shootBtn.GetComponentInChildren<Text>().text = "Loading..";
        }
    }

    private void FixedUpdate() {
        // The gauge is computed in Update but drawn here, so the fill can lag by a physics step.
        greenBrnImg.GetComponent<Image>().fillAmount = fillamnt;
    }
    /// <summary>
    /// Calling this again resets the countdown to the full 200 rather than adding to it.
    /// </summary>
    public void BlueAnim() {
        blueTime = 200f;
        blueTimeStarted = true;
        panimation.GetComponent<Animator>().SetBool("GotBlue", true);
    }
    /// <summary>
    /// A shot that spends a red charge fires at 5000 and leaves the gauge alone. A plain shot fires
    /// at 1500 and empties the gauge, which starts the reload. The game clock is started even when
    /// the game is over.
    /// </summary>
    public void ShootBtn() {
        GameManager.inst.timeStarted = true;
        if (!GameManager.inst.isGameOver) {
            if (cannonStarhitcount > 0) {
                bulletSpeed = 5000;
                cannonStarhitcount--;
            } else {
                bulletSpeed = 1500;
                fillamnt = 0;
                panimation.GetComponent<Animator>().SetBool("GotRed", false);
            }
            if (cannonStarhitcount == 0) {
                panimation.GetComponent<Animator>().SetBool("GotRed", false);
            }
            // The flash is parented to the arrowhead so it follows the aim, and it is destroyed
            // after 0.2 s.
            Transform muzzleFlash = Instantiate(muzzlePrefab, arrowhead.position, arrowhead.rotation);
            muzzleFlash.SetParent(arrowhead);
            muzzleFlash.localScale = new Vector3(-.8f, .15f, 1f);
            Destroy(muzzleFlash.gameObject, .2F);

            GameObject cannonBall = GetCannonFromPool(transform.position + bulletPos, transform.rotation);
            if (!GameManager.inst.isGameOver) {
                AudioManager.audioInstance.PlaySound("Hit");
            }
            // The projectile is launched with a single force along the cannon's right axis, set
            // after it is placed at the muzzle offset.
            cannonBall.GetComponent<Rigidbody2D>().AddForce(transform.right * bulletSpeed);
        }
    }
    public void RightBtnPressed() {
        if (!GameManager.inst.isGameOver) {
            
            rightMove = true;
            compasRot.rightMove = true;
            pressedAudio.Play();
            pressedAudio.loop = true;
           

        }
        
    }
    /// <summary>
    /// The release handlers are not guarded by game over, so releasing a button always stops the
    /// movement and the looping sound.
    /// </summary>
    public void RightBtnReleased() {
        rightMove = false;
        compasRot.rightMove = false;
        pressedAudio.Stop();
        pressedAudio.loop = false;
      
    }
    public void LefttBtnPressed() {
        if (!GameManager.inst.isGameOver) {
            
            leftMove = true;
            compasRot.leftMove = true;
            pressedAudio.Play();
            pressedAudio.loop = true;

        }
    }
    public void LefttBtnReleased() {
        leftMove = false;
        compasRot.leftMove = false;
        pressedAudio.Stop();
        pressedAudio.loop = false;

    }
    /// <summary>
    /// poolSize must be set before Awake, because the clones are created there, inactive.
    /// </summary>
    private void InitPool() {
        cannonList = new List<GameObject>();
        for (var i = 0; i < poolSize; i++) {
            GameObject cannonClone = Instantiate(bulletPrefab);
            cannonList.Add(cannonClone);
            cannonClone.SetActive(false);
        }
    }
    /// <summary>
    /// Objects are taken from the end of the list. An empty list gets one new clone first, so this
    /// never runs dry.
    /// </summary>
    public GameObject GetCannonFromPool(Vector3 pos, Quaternion rot) {
        if (cannonList.Count <= 0) {
            GameObject cannonClone = Instantiate(bulletPrefab);
            cannonList.Add(cannonClone);
        }
        GameObject cannon = cannonList[cannonList.Count - 1];
        cannon.SetActive(true);
        cannon.transform.position = pos;
        cannon.transform.rotation = rot;
        cannonList.Remove(cannon);
        return cannon;
    }
    public void ReturnObjToPool(GameObject go) {
        // Clearing the trail keeps a reused projectile from drawing a streak from its old
        // position.
        go.GetComponent<TrailRenderer>().Clear();
        // An object that has gained children is not reused; a fresh clone is pooled in its place,
        // which keeps the pool count. Only childless objects go back in.
        if (go.transform.childCount > 0) {
            go.SetActive(false);
            GameObject cannonClone = Instantiate(bulletPrefab);
            cannonList.Add(cannonClone);
            cannonClone.SetActive(false);
        }
        go.SetActive(false);
        if (go.transform.childCount == 0) {
            cannonList.Add(go);
        }
    }
}
