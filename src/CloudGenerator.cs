/*
 * Spawns cloud sprites at random intervals from one of two spawn points, drifts them upward with a
 * side-to-side sway and destroys them past maxY. Clouds are hidden while LevelManager.below is
 * set.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudGenerator : MonoBehaviour
{
    public List<Vector2> spawnPoints;

    public Vector2 minMaxDelaySeconds;
    public float speed;

    float timer;

    public float maxY;

    public GameObject cloudPrefab;

    List<GameObject> clouds;

    void Start()
    {
        clouds = new List<GameObject>();

        // The first cloud comes after 0 up to at most 12 seconds, the cap itself drawn between 6
        // and 12.
        float initialDelay = Random.Range(0f, Random.Range(6f, 12f));
        timer = Time.time + initialDelay;
    }

    void KillCloud(GameObject cloud)
    {
        clouds.Remove(cloud);
        Destroy(cloud);
    }

    void SpawnCloud()
    {
        // The integer Range excludes its top, so only spawnPoints 0 and 1 are used and both must
        // exist; clouds from point 0 are flipped.
        int index = Random.Range(0, 2);

        GameObject cloud = Instantiate(cloudPrefab, spawnPoints[index], Quaternion.identity);        
        cloud.transform.parent = transform;

        clouds.Add(cloud);

        cloud.GetComponent<SpriteRenderer>().flipX = index % 2 == 0;
    }

    void Update()
    {
        // KillCloud removes from the list while it is being iterated, so the index steps back.
        for(int i = 0; i < clouds.Count; i++)
        {
            if (clouds[i].transform.position.y > maxY)
            {
                KillCloud(clouds[i]);
                i--;
                continue;
            }

            clouds[i].SetActive(!LevelManager.below);

            // The side is read from the cloud's current x: left of 0 sways around point 0,
            // otherwise around point 1, and every cloud uses the same phase.
            float x = (clouds[i].transform.position.x < 0 ? spawnPoints[0] : spawnPoints[1]).x;
            clouds[i].transform.position = new Vector3(x + Mathf.Cos(Time.time * speed * 0.2f) * 1, clouds[i].transform.position.y + Time.deltaTime * speed, 0);
        }

        if (Time.time > timer)
        {
            SpawnCloud();

            timer = Time.time + Random.Range(minMaxDelaySeconds.x, minMaxDelaySeconds.y);
        }   
    }


}
