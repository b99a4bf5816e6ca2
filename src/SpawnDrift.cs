using UnityEngine;

public class SpawnDrift : MonoBehaviour
{

    public Vector3 vec;
    public float decel;
    public Vector3 apvec;
    public bool isplat;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isplat) {
            transform.position += apvec;
            // Keeps 83% of the push each frame.
            apvec -= apvec * 0.17f;
        }
    }

    /// <summary>
    /// Pushes opposite to direction, scaled by decel; the component removes itself after 0.7
    /// seconds, ending the drift.
    /// </summary>
    public void StartDrift(Vector3 direction) {
        apvec = direction * -1;
        apvec *= decel;
        isplat = true;
        Destroy(this, 0.7f);
    }
}
