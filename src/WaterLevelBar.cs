/*
 * Shows the river's total flow from RiverManager as a bar scaled against a rising ceiling, with a
 * peak pointer and a pulse that quickens as the bar fills. Each frame the ceiling is checked
 * first, so the later steps divide by the updated value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class WaterLevelBar : MonoBehaviour
{
    public RiverManager Manager;

    public float CurrentFill;
    public float HistoricalHighest;
    public float VisualHighest;

    public Text Readout;

    public bool isSurging;


    // UI Adjacent
    public Image WaterBar;
    public GameObject Pointer;
    public Text PointerReadout;

    // Pulse
    public Color initcolor;
    public float PulseProgress;
    public bool GoingUp;
    public float DangerFlashRate;
    public float BossFlashRate;

    void Start()
    {
        isSurging = false;
        // Captured once before pulsing starts, so every pulse blends from the bar's starting
        // color.
        initcolor = WaterBar.color;
        GoingUp = true;
    }

    void Update()
    {
        CheckHighest();
        UpdateMarker();
        UpdateBar();
        UpdatePulse();
    }

    public void CheckHighest()
    {
        // Past 70% of the ceiling, it resets to 1.5 times the flow: ceiling 100 and flow 71 give
        // 106.5, so the fill drops to about 0.67.
        if(Manager.GetTotalFlow() > HistoricalHighest * 0.7f)
        {
            HistoricalHighest = Manager.GetTotalFlow() * 1.5f;
            if (isSurging)
            {
                UpdateBarParams();
            }
        }
    }

    public void UpdateBarParams()
    {
    }

    public void UpdateMarker()
    {
        // Mathf.Lerp clamps its factor to 0–1, which keeps the pointer between these two local
        // heights.
        float Target = Mathf.Lerp(-188.8f, 185.3f, Manager.GetTotalFlow() / HistoricalHighest * 100 * .01f);
        // Only upward moves apply, so the pointer and its text keep the highest point reached.
        if (Target > Pointer.transform.localPosition.y)
        {
            Pointer.transform.localPosition = new Vector3(Pointer.transform.localPosition.x, Target, Pointer.transform.localPosition.z);
            PointerReadout.text = Manager.GetTotalFlow().ToString();
        }
    }

    public void UpdateBar()
    {
        WaterBar.fillAmount = Manager.GetTotalFlow() / HistoricalHighest * 100 * .01f;
        Readout.text = Manager.GetTotalFlow().ToString();
    }

    public void UpdatePulse()
    {
        // The rate goes from 0.03 to 2.8 as fill rises to 0.7 and stays at 2.8 beyond that.
        float Rate = Mathf.Lerp(0.03f, 2.8f, WaterBar.fillAmount / 0.7f * 100 * .01f);
        int dir = (GoingUp) ? 1 : -1;

        PulseProgress += Rate * Time.deltaTime * dir;

        // Reversing just inside 0 and 1 makes the tint swing back and forth between the starting
        // color and white.
        if (PulseProgress >= 1)
        {
            PulseProgress = (1f - .01f);
            GoingUp = !GoingUp;
        }
        else if(PulseProgress <= 0)
        {
            PulseProgress = 0.0f + .01f;
            GoingUp = !GoingUp;
        }

        WaterBar.color = Color.Lerp(initcolor, Color.white, PulseProgress);
    }

    
}
