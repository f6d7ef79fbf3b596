/*
 * Scatters five delete-effect prefabs around this object, 0.1 s apart, each at a random offset of
 * up to 50 units on x and y, parented under PlayerLayer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GenerateDeathEffect : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(this.GenerateEffect());
    }

    private IEnumerator GenerateEffect()
    {
        var Prefab = Resources.Load<GameObject>("Prefabs/Stage/DeleteEffect");
        var Canvas = GameObject.Find("PlayerLayer");
        var masterCenter = transform.position;
        var range = 50f;
        for (float i = 0; i < 5; i += 1)
        {
            var randomX = Random.Range(-range, range);
            var randomY = Random.Range(-range, range);
            // The offset is applied to the current position each time, so the burst follows the
            // object if it moves.
            var pos = new Vector3(transform.position.x + randomX, transform.position.y + randomY, 0);
            Instantiate(Prefab, pos, Quaternion.identity, Canvas.transform);
            yield return new WaitForSeconds(0.1f);
        }

        // Destroys only this component, leaving its GameObject in place.
        Destroy(this);
    }
}
