/*
 * A singleton that simulates water flowing down a chain of DamNum dams, and the wear it causes.
 * Each frame, segment 0 takes CurrentFlow (set by WaterPressureManager or the 1 key). Each later
 * segment moves toward the previous segment's flow scaled by the upstream dam's level. The flow in
 * each segment drains that dam's HP, and the dam drops a level when its HP falls below the band
 * floor. DamHP and DamLevels are shared with DamNode, which adds HP and raises levels. Index 7 is
 * treated as the last segment.
 */
using UnityEngine;
using UnityEngine.UI;

public class RiverManager : MonoBehaviour
{
    public static RiverManager Instance;
    public GameObject[] DamNodes;

    public int DamNum = 8;
    public int[] DamStartingLevels;
    public int[] DamLevels;

    public float[] DamHP;

    public float CurrentFlow;
    public float OverFlow;

    public float[] InterflowLevels;
    public float[] CurrentFlowLevel;
    public Text[] CurrentFlowLevelDisplay;

    public WaterPressureManager myPressureManager;

    public float FlowTransition = 1f;
    public float TargetFlowTransition;

    private void InitializeDams()
    {
        for (int i = 0; i < DamNum; i++)
        {
            DamNodes[i].GetComponent<DamNode>().myDamID = i;
        }

        // Segment 0 starts at the inflow, and every later segment starts dry.
        InterflowLevels[0] = CurrentFlow;

        for (int i = 1; i < DamNum; i++)
        {
            InterflowLevels[i] = 0f;
        }

        // Each dam starts at the top of its level's band, for example 60 HP at level 2. Levels
        // outside 0 to 4 start at 0 HP.
        for (int i = 0; i < DamNum; i++)
        {
            float addedHP = 0;
            switch (DamLevels[i])
            {
                case 0:
                    addedHP = 0f;
                    break;

                case 1:
                    addedHP = 35f;
                    break;

                case 2:
                    addedHP = 60;
                    break;

                case 3:
                    addedHP = 85f;
                    break;

                case 4:
                    addedHP = 100f;
                    break;
            }

            DamHP[i] = addedHP;
        }
    }

    void Start()
    {
        myPressureManager = GetComponent<WaterPressureManager>();
        Instance = this;
        InitializeDams();
    }

    // Update is called once per frame
    void Update()
    {
        updateFlowLevels();
        updateLevelHPDisplays();
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            CurrentFlow += 10f;
        }
    }

    /// <summary>
    /// Adds up the displayed flow of every segment, whatever the length of the array.
    /// </summary>
    public float GetTotalFlow()
    {
        float tot = 0;
        foreach(float flow in CurrentFlowLevel)
        {
            tot += flow;
        }

        return tot;
    }

    void updateFlowLevels()
    {
        InterflowLevels[0] = CurrentFlow;
        CurrentFlowLevel[0] = CurrentFlow;
        CurrentFlowLevelDisplay[0].text = CurrentFlow.ToString("F1");
        float decayRateOnEnd = 0f;
        // Higher dam levels pass on less water: level 0 passes all of it, level 4 only 10%.
        // Example: with CurrentFlow 100 and dam 0 at level 2, segment 1 aims for 30.
        for (int i = 1; i < DamNum; i++)
        {
            float decayRate = 0f;
            switch (DamLevels[i - 1])
            {
                case 0:
                    decayRate = 1f;
                    break;
                case 1:
                    decayRate = 0.5f;
                    break;
                case 2:
                    decayRate = 0.3f;
                    break;
                case 3:
                    decayRate = 0.15f;
                    break;
                case 4:
                    decayRate = 0.10f;
                    break;
            }

            // The lerp factor is applied per frame without deltaTime. With TargetFlowTransition
            // 0.1, each frame moves the segment a tenth of the way toward its target.
            InterflowLevels[i] = Mathf.Lerp(InterflowLevels[i], InterflowLevels[i - 1] * decayRate, TargetFlowTransition);
            // This is a second smoothing stage. At the default FlowTransition of 1, the displayed
            // flow equals the interflow value at once.
            CurrentFlowLevel[i] = Mathf.Lerp(CurrentFlowLevel[i], InterflowLevels[i], FlowTransition);
            CurrentFlowLevelDisplay[i].text = CurrentFlowLevel[i].ToString("F1");

            // This is only set when DamNum reaches 8. OverFlow then adds segment 7's flow, scaled
            // by dam 6's pass rate, once per frame rather than per second.
            if (i==7)
            {
                decayRateOnEnd = decayRate;
            }
        }

        OverFlow += (InterflowLevels[7] * decayRateOnEnd);
    }

    void updateLevelHPDisplays()
    {
        for (int i = 0; i < DamNum; i++)
        {
            if (DamHP[i] > 0f)
            {
                // Wear is a tenth of the segment's flow per second. For example, a flow of 30
                // drains 3 HP per second.
                DamHP[i] -= (CurrentFlowLevel[i] / 10) * Time.deltaTime;
            }
            // A dam drops at most one level per frame. changeLevel updates DamLevels, so a large
            // HP loss takes several frames to step down. Level 1 falls only once HP is under 1.
            switch (DamLevels[i])
            {
                case 1:
                    if (DamHP[i] < 1f)
                    {
                        DamNodes[i].GetComponent<DamNode>().changeLevel(-1);
                    }
                    break;
                case 2:
                    if (DamHP[i] < 35f)
                    {
                        DamNodes[i].GetComponent<DamNode>().changeLevel(-1);
                    }
                    break;
                case 3:
                    if (DamHP[i] < 60f)
                    {
                        DamNodes[i].GetComponent<DamNode>().changeLevel(-1);
                    }
                    break;
                case 4:
                    if (DamHP[i] < 85f)
                    {
                        DamNodes[i].GetComponent<DamNode>().changeLevel(-1);
                    }
                    break;
            }

            // HP is clamped so wear never leaves a negative value for DamNode to display.
            if (DamHP[i] < 0f)
            {
                DamHP[i] = 0f;
            }
        }
    }
}
