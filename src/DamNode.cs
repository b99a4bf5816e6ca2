/*
 * Tracks and displays one dam's level and health. The HP itself lives in RiverManager.DamHP at
 * index myDamID. addHealth raises the HP and moves up one level once it passes the top of the
 * current band. RiverManager calls changeLevel(-1) when wear pushes the HP below the band's floor.
 * Each frame, Update reads the HP again and shows on the slider how far it sits within the band.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamNode : MonoBehaviour
{
    public int myDamID;
    public int myDamLevel;
    public float myTotalHealth = 1f;

    public Slider myHealthDisplay;
    public Text myLevelDisplay;

    public float myCurrentHealth;
    float floorHealth;

    public SpriteRenderer myDamSprite;
    public Sprite[] mySprites;

    /// <summary>
    /// Level L owns the HP band from floorHealth to myTotalHealth; for example, level 2 spans 35 to
    /// 60.
    /// </summary>
    public void changeLevel(int levelChange)
    {
        myDamLevel += levelChange;

        // Level 5 is set back to 4 and keeps the level 4 band already set. Levels outside 0 to 5
        // leave the band unchanged.
        switch (myDamLevel)
        {
            case 0:
                floorHealth = 0f;
                myTotalHealth = 1f;
                break;
            case 1:
                floorHealth = 0f;
                myTotalHealth = 35f;
                break;
            case 2:
                floorHealth = 35f;
                myTotalHealth = 60f;
                break;
            case 3:
                floorHealth = 60f;
                myTotalHealth = 85f;
                break;
            case 4:
                floorHealth = 85f;
                myTotalHealth = 100f;
                break;
            case 5:
                myDamLevel = 4;
                break;
        }

        myLevelDisplay.text = myDamLevel.ToString();

        RiverManager.Instance.DamLevels[myDamID] = myDamLevel;

        // The sprite index is the level minus one, so levels 1 to 4 need four entries in
        // mySprites. Level 0 shows no sprite.
        myDamSprite.sprite = myDamLevel > 0 ? mySprites[myDamLevel - 1] : null;
    }

    public void addHealth(float newHealth)
    {
        RiverManager.Instance.DamHP[myDamID] += newHealth;
        myCurrentHealth = RiverManager.Instance.DamHP[myDamID];
        // This moves up at most one level per call. For example, at level 1 (top 35), HP going
        // from 30 to 65 only reaches level 2. A later call, with HP still above 60, moves it up
        // again.
        if (myCurrentHealth > myTotalHealth)
        {
            changeLevel(1);
        }
    }




    // Start is called before the first frame update
    void Start()
    {
        myDamSprite.sprite = null;
    }

    // Update is called once per frame
    void Update()
    {
        myCurrentHealth = RiverManager.Instance.DamHP[myDamID];
        // Example: at level 2 with HP 47, the slider shows (47-35)/(60-35) = 0.48.
        myHealthDisplay.value = (myCurrentHealth - floorHealth) / (myTotalHealth - floorHealth);


        // Pressing P adds 5 HP as a shortcut.
        if (Input.GetKeyDown(KeyCode.P))
        {
            addHealth(5f);
        }
    }
}
