/*
 * Destroys its own GameObject destroyTime seconds after Start, waiting in a coroutine on scaled
 * game time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AutoDestroy : MonoBehaviour {

	public float destroyTime;

	// Use this for initialization
	void Start () {

		StartCoroutine(AutoDestroyObject());

	}
    private IEnumerator AutoDestroyObject()
    {
        yield return new WaitForSeconds(destroyTime);
        Destroy(this.gameObject);
    }
}
