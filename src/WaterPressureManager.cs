using UnityEngine;

public class WaterPressureManager : MonoBehaviour
{
    public RiverManager myRiver;
    public float[] pressureState;
    public float phaseLength = 10f;
    float myCounter;
    public int currentPhase;

    // Start is called before the first frame update
    void Start()
    {
        myRiver = GetComponent<RiverManager>();
        currentPhase = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Every phaseLength seconds the flow jumps to the next pressureState entry; entry 0 is
        // skipped at first because the phase increments first, and follows the last entry.
        myCounter += Time.deltaTime;
        if (myCounter >= phaseLength)
        {
            currentPhase = (currentPhase + 1) % pressureState.Length;
            myRiver.CurrentFlow = pressureState[currentPhase];
            myCounter = 0;
        }
    }
}
