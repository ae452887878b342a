/*
 * Moves the cloud along x by speedX units per second (leftward with the negative default), and
 * destroys it once its x falls below destroyX.
 */
using UnityEngine;

public class CloudBehaviour : MonoBehaviour
{
    public float speedX = -0.5f;
    public float destroyX = -10;

	void Start ()
    {
	}

	void Update ()
    {
        transform.position += new Vector3(speedX * Time.deltaTime, 0, 0);
        if (transform.position.x < destroyX)
        {
            Destroy(gameObject);
        }
	}
}
