using UnityEngine;

public class FSMBrain : MonoBehaviour
{

    public FSMState CurrentState;
    public float SearchRadius;
    // Start is called before the first frame update
    void Start()
    {
        // Every brain starts in Searching, whose OnEnter may at once swap CurrentState to the
        // chosen work state.
        CurrentState = new Searching(this);
        CurrentState.OnEnter();
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrentState != null)
        {
            CurrentState.StateUpdate();
        }
    }
}
