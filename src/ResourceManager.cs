using UnityEngine;

public class ResourceManager : MonoBehaviour
{

    public float GatherSpeed;
    public float RefineSpeed;
    public float BuildSpeed;

    public GameObject Wood;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SpawnWood()
    {
        Debug.Log("wood spawned!");
        GameObject newWood = Instantiate(Wood, transform.position, Quaternion.identity);
        // The Wood prefab must carry SpawnDrift; it pushes against a random flat direction and
        // stops after 0.7 seconds.
        newWood.GetComponent<SpawnDrift>().StartDrift(new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)));
    }

    public void SpawnRefinedWood()
    {
    }
}
