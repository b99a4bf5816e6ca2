using UnityEngine;

public class FaceCamera : MonoBehaviour
{

    Transform mainCam;
    // Start is called before the first frame update
    void Start()
    {
        // Needs a camera tagged MainCamera at Start; it is cached once.
        mainCam = Camera.main.transform;
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(mainCam);
    }
}
