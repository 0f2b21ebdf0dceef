/*
 * Keeps one scene-wide pool of big projectile objects, built in Awake from bigCannonPrefab and
 * reached through the static instance. Callers take an active object with GetCannonFromPool and
 * hand it back through ReturnObjToPool, which hides it and stores it for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CannonPool : MonoBehaviour {
    public static CannonPool instance;
    public GameObject bigCannonPrefab;
    private List<GameObject> cannonList;
    public int poolSize;
    /// <summary>
    /// A second instance destroys its whole GameObject, so only the first instance builds a pool.
    /// </summary>
    private void Awake() {
        if (instance == null) {
            instance = this;
            InitPool();
        } else if (instance != this) {
            Destroy(gameObject);
        }
    }
    // Start is called before the first frame update
    void Start() {

    }
    private void InitPool() {
        cannonList = new List<GameObject>();
        for (var i = 0; i < poolSize; i++) {
            GameObject cannonClone = Instantiate(bigCannonPrefab);
            cannonList.Add(cannonClone);
            cannonClone.SetActive(false);
        }
    }
    /// <summary>
    /// Nothing is created when the list is empty, so no more than poolSize objects can be out at
    /// once.
    /// </summary>
    public GameObject GetCannonFromPool(Vector3 pos, Quaternion rot) {
        GameObject cannon = cannonList[cannonList.Count - 1];
        cannon.SetActive(true);
        cannon.transform.position = pos;
        cannon.transform.rotation = rot;
        cannonList.Remove(cannon);
        return cannon;
    }
    public void ReturnObjToPool(GameObject go) {
        StartCoroutine(WaitForCannonToPool());
        go.GetComponent<TrailRenderer>().Clear();
        // The returned object is moved to a fixed spot before it is hidden, so it does not stay
        // where it was.
        go.transform.position = new Vector3(50, -25, 0);
        go.SetActive(false);
        cannonList.Add(go);
    }
    IEnumerator WaitForCannonToPool() {
        yield return new WaitForSeconds(1f);
    }
}
