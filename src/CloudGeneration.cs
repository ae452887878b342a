/*
 * Spawns drifting clouds from cloudModel, either on a timer just beyond the camera's right edge or
 * scattered over a given menu screen as its children. Each new cloud gets a speed between -1.5 and
 * -0.5. It is scaled by the size of that speed, so faster clouds look larger, from 0.5 to 1.5
 * times the model's scale.
 */
using UnityEngine;

public class CloudGeneration : MonoBehaviour
{
    private float timer;
    public float cloudsPerSecond;
    public GameObject cloudModel;
    public int cloudPopulation = 5;

	void Start ()
    {
        // A zero or negative rate spawns nothing. Otherwise one cloud spawns every
        // 1/cloudsPerSecond seconds; for example, 0.5 per second gives one every 2 s, with the
        // first at once.
        if(cloudsPerSecond > 0.0f)
            InvokeRepeating("SpawnCloud", 0.0f, 1.0f / cloudsPerSecond);
	}

	void Update ()
    {
        timer += Time.deltaTime;
	}

    public void SpawnCloud()
    {
        // x starts half the screen width (screenWidth divided by pixelsPerUnit) right of the
        // camera, plus the cloud's half width, so the cloud begins fully off screen. Up to 5 more
        // units of random spread are added. y comes from a random 0–1 value mapped by
        // PlatformSettings.
        GameObject newCloud = (GameObject) Instantiate(cloudModel, new Vector3(Camera.main.transform.position.x + (0.5f * AspectUtility.screenWidth / PlatformSettings.pixelsPerUnit) + cloudModel.renderer.bounds.extents.x + Random.value * 5, Camera.main.transform.position.y + PlatformSettings.MapYValueToScreenPosY(Random.value), 0.5f), transform.rotation);
        newCloud.GetComponent<CloudBehaviour>().speedX = -0.5f + Random.value * -1;
        newCloud.transform.localScale = newCloud.transform.localScale * Mathf.Abs(newCloud.GetComponent<CloudBehaviour>().speedX);
    }

    public void SpawnAtMenuScreen(GameObject menuScreen)
    {
        // Both axes use the padded mappings, which take the cloud's extents as their second
        // argument.
        GameObject newCloud = (GameObject) Instantiate(cloudModel, new Vector3(menuScreen.transform.position.x + PlatformSettings.MapXValueToScreenPosXPadding(Random.value, cloudModel.renderer.bounds.extents.x), menuScreen.transform.position.y + PlatformSettings.MapYValueToScreenPosYPadding(Random.value, cloudModel.renderer.bounds.extents.y), 0.5f), transform.rotation);
        newCloud.GetComponent<CloudBehaviour>().speedX = -0.5f + Random.value * -1;
        newCloud.transform.localScale = newCloud.transform.localScale * Mathf.Abs(newCloud.GetComponent<CloudBehaviour>().speedX);
        // The cloud is parented to the menu screen so it moves with that screen and is counted by
        // populateMenuScreen.
        newCloud.transform.parent = menuScreen.transform;
    }

    public void populateMenuScreen(GameObject menuScreen)
    {
        // Existing children tagged Cloud count towards cloudPopulation, so a repeat call only tops
        // the screen up. For example, with 5 wanted and 3 present, 2 are spawned; with 7 present,
        // none are.
        int cloudsToSpawn = cloudPopulation;
        for (int i = 0; i < menuScreen.transform.childCount; i++)
        {
            if (menuScreen.transform.GetChild(i).CompareTag("Cloud") && cloudsToSpawn > 0)
                cloudsToSpawn--;
        }

        for (int i = 0; i < cloudsToSpawn; i++)
        {
            SpawnAtMenuScreen(menuScreen);
        }
    }
}
