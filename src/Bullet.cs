/*
 * Pooled projectile, tinted with GameManager.data.bigShipCannonColor on Start. It goes back to the
 * Cannon.cnn pool when it leaves the play area or hits a target. Hits on "ecannon", "secannon" or
 * "enemy" play "Blow" unless the game is over. Enemy hits also leave an explosion behind.
 */
using System.Collections;
using UnityEngine;
public class Bullet : MonoBehaviour
{
    public GameObject explodePrefab;

    void Start()
    {
       gameObject.GetComponent<SpriteRenderer>().color = GameManager.data.bigShipCannonColor;
    }

    private void Update()
    {
        // The bullet leaves play once it falls below y -25 or passes x 75.
        if (transform.position.y < -25 || transform.position.x > 75)
        {
            Cannon.cnn.ReturnObjToPool(gameObject);
        }
    }
    //on getting inside other collider destroy
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "ecannon" || col.gameObject.tag == "secannon")
        {
            if (!GameManager.inst.isGameOver)
            {
                AudioManager.audioInstance.PlaySound("Blow");
            }
            // A bullet that has child objects is only deactivated rather than pooled.
            if (transform.childCount > 0)
            {
                gameObject.SetActive(false);
            }
            else
            {
                Cannon.cnn.ReturnObjToPool(gameObject);
            }
        }

        if (col.gameObject.tag == "enemy")
        {
            if (!GameManager.inst.isGameOver)
            {
                AudioManager.audioInstance.PlaySound("Blow");
            }
            GameObject explosion = Instantiate(explodePrefab, transform.position, transform.rotation);
            // The explosion object removes itself after 1.2 seconds, apart from the bullet.
            Destroy(explosion, 1.2f);
            if (transform.childCount > 0)
            {
                gameObject.SetActive(false);
            }
            else
            {
                Cannon.cnn.ReturnObjToPool(gameObject);
            }
        }
    }
     
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(1.4f);
        Cannon.cnn.ReturnObjToPool(gameObject);
    }
    
}
