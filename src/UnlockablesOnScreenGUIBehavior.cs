/*
 * Fills a fixed table of six unlock rows from values saved in PlayerPrefs. Each row is a name, a
 * description and a status GUIText that share one index across the three arrays. Start reads the
 * unlock thresholds, the unit setting and one saved flag per item. It then styles every row as
 * unlocked (dark material) or locked (light material) and writes the row's requirement text. OnGUI
 * keeps watching the unit setting and rewrites only the four height descriptions when it changes,
 * so the status texts and materials set in Start stay as they are.
 */
using System;
using UnityEngine;
[Serializable]
public class UnlockablesOnScreenGUIBehavior : MonoBehaviour
{
    /// <summary>
    /// Inspector arrays indexed by the item_ constants below, so each must hold at least six
    /// entries in the same order across all three.
    /// </summary>
    public GUIText[] unlockedText;
    public GUIText[] unlockedDesc;
    public GUIText[] unlockedStatus;
    public Material lightFontTexture;
    public Material darkFontTexture;
    /// <summary>
    /// One entry per saved unlockable, filled in Start from the keys "unlockable0", "unlockable1"
    /// and so on.
    /// </summary>
    private bool[] unlockedItems;
    /// <summary>
    /// Indexes 0 to 5 tie each reward to its slot in the three GUIText arrays and in unlockedItems.
    /// </summary>
    private int item_Trampoline = 0;
    /// <summary>
    /// Threshold as read from PlayerPrefs, in meters; the matching actualHeight field holds the
    /// value shown after unit conversion.
    /// </summary>
    private float unlockHeight_Trampoline = 0f;
    private float actualHeightTrampoline = 0f;
    private int item_RedShieldNut = 1;
    private float unlockHeight_RedShieldNut = 0f;
    private float actualHeightRedShield = 0f;
    private int item_BlueShieldNut = 2;
    private float unlockHeight_BlueShieldNut = 0f;
    private float actualHeightBlueShield = 0f;
    private int item_InvincibleNut = 3;
    private float unlockHeight_InvincibleNut = 0f;
    private float actualHeightInvincible = 0f;
    private int item_LightningNut = 4;
    private float unlockNumberEnemiesKilled_LightningNut = 0f;
    private int item_Spring = 5;
    private float unlockNumberNuts_Spring = 0f;
    private int numberOfUnlockableItems = 0;
    /// <summary>
    /// Loop counter kept as a field; Start uses it only while reading the saved flags.
    /// </summary>
    private int i = 0;
    /// <summary>
    /// Meters-to-feet factor; e.g. a 100 m threshold is shown as Mathf.Round(328.084) = 328ft.
    /// </summary>
    private float metersToFeet = 3.28084f;
    private string heightMeasurement = "m";
    /// <summary>
    /// Last unit setting applied, compared on every OnGUI call to detect a change made elsewhere.
    /// </summary>
    private int metric = 0;
    public virtual void Start()
    {
        // Thresholds are stored as whole numbers through GetInt, and a missing key reads as 0.
        numberOfUnlockableItems = PlayerPrefs.GetInt("numberOfUnlockableItems");
        unlockHeight_Trampoline = PlayerPrefs.GetInt("unlockHeight_Trampoline");
        unlockHeight_RedShieldNut = PlayerPrefs.GetInt("unlockHeight_RedShieldNut");
        unlockHeight_BlueShieldNut = PlayerPrefs.GetInt("unlockHeight_BlueShieldNut");
        unlockHeight_InvincibleNut = PlayerPrefs.GetInt("unlockHeight_InvincibleNut");
        unlockNumberEnemiesKilled_LightningNut = PlayerPrefs.GetInt("unlockNumberEnemiesKilled_LightningNut");
        unlockNumberNuts_Spring = PlayerPrefs.GetInt("unlockNumberNuts_Spring");
        metric = PlayerPrefs.GetInt("metric");
        // Any value other than 1, including the 0 returned for a missing key, selects feet; only 1
        // selects meters.
        if (PlayerPrefs.GetInt("metric") != 1) {
            heightMeasurement = "ft";
            actualHeightTrampoline = Mathf.Round(unlockHeight_Trampoline * metersToFeet);
            actualHeightRedShield = Mathf.Round(unlockHeight_RedShieldNut * metersToFeet);
            actualHeightBlueShield = Mathf.Round(unlockHeight_BlueShieldNut * metersToFeet);
            actualHeightInvincible = Mathf.Round(unlockHeight_InvincibleNut * metersToFeet);
        }
        else {
            heightMeasurement = "m";
            actualHeightTrampoline = unlockHeight_Trampoline;
            actualHeightRedShield = unlockHeight_RedShieldNut;
            actualHeightBlueShield = unlockHeight_BlueShieldNut;
            actualHeightInvincible = unlockHeight_InvincibleNut;
        }
        // The array size comes from the saved count, and the row blocks below read indexes 0 to 5
        // from it.
        unlockedItems = new bool[numberOfUnlockableItems];
        for (i = 0; i < numberOfUnlockableItems; i++) {
            // A saved value above zero marks the item unlocked; zero, a negative value or a
            // missing key leaves it locked.
            if (PlayerPrefs.GetInt(("unlockable" + i)) > 0) {
                unlockedItems[i] = true;
            }
            else {
                unlockedItems[i] = false;
            }
        }
        // Every block below follows one pattern: unlocked rows get the dark material on name and
        // status plus "UNLOCKED", locked rows get the light material plus "LOCKED", and the
        // description text is identical in both branches.
        if (unlockedItems[item_Trampoline]) {
            unlockedText[item_Trampoline].material = darkFontTexture;
            unlockedDesc[item_Trampoline].text = ("Reach height of " + actualHeightTrampoline + heightMeasurement);
            unlockedStatus[item_Trampoline].text = "UNLOCKED";
            unlockedStatus[item_Trampoline].material = darkFontTexture;
        }
        else {
            unlockedText[item_Trampoline].material = lightFontTexture;
            unlockedDesc[item_Trampoline].text = ("Reach height of " + actualHeightTrampoline + heightMeasurement);
            unlockedStatus[item_Trampoline].text = "LOCKED";
            unlockedStatus[item_Trampoline].material = lightFontTexture;
        }
        if (unlockedItems[item_RedShieldNut]) {
            unlockedText[item_RedShieldNut].material = darkFontTexture;
            unlockedDesc[item_RedShieldNut].text = ("Reach height of " + actualHeightRedShield + heightMeasurement);
            unlockedStatus[item_RedShieldNut].text = "UNLOCKED";
            unlockedStatus[item_RedShieldNut].material = darkFontTexture;
        }
        else {
            unlockedText[item_RedShieldNut].material = lightFontTexture;
            unlockedDesc[item_RedShieldNut].text = ("Reach height of " + actualHeightRedShield + heightMeasurement);
            unlockedStatus[item_RedShieldNut].text = "LOCKED";
            unlockedStatus[item_RedShieldNut].material = lightFontTexture;
        }
        if (unlockedItems[item_BlueShieldNut]) {
            unlockedText[item_BlueShieldNut].material = darkFontTexture;
            unlockedDesc[item_BlueShieldNut].text = ("Reach height of " + actualHeightBlueShield + heightMeasurement);
            unlockedStatus[item_BlueShieldNut].text = "UNLOCKED";
            unlockedStatus[item_BlueShieldNut].material = darkFontTexture;
        }
        else {
            unlockedText[item_BlueShieldNut].material = lightFontTexture;
            unlockedDesc[item_BlueShieldNut].text = ("Reach height of " + actualHeightBlueShield + heightMeasurement);
            unlockedStatus[item_BlueShieldNut].text = "LOCKED";
            unlockedStatus[item_BlueShieldNut].material = lightFontTexture;
        }
        if (unlockedItems[item_InvincibleNut]) {
            unlockedText[item_InvincibleNut].material = darkFontTexture;
            unlockedDesc[item_InvincibleNut].text = ("Reach height of " + actualHeightInvincible + heightMeasurement);
            unlockedStatus[item_InvincibleNut].text = "UNLOCKED";
            unlockedStatus[item_InvincibleNut].material = darkFontTexture;
        }
        else {
            unlockedText[item_InvincibleNut].material = lightFontTexture;
            unlockedDesc[item_InvincibleNut].text = ("Reach height of " + actualHeightInvincible + heightMeasurement);
            unlockedStatus[item_InvincibleNut].text = "LOCKED";
            unlockedStatus[item_InvincibleNut].material = lightFontTexture;
        }
        // The last two items are gated by counts rather than heights, so their text is never
        // unit-converted and OnGUI never rewrites it.
        if (unlockedItems[item_LightningNut]) {
            unlockedText[item_LightningNut].material = darkFontTexture;
            unlockedDesc[item_LightningNut].text = ("Destroy " + unlockNumberEnemiesKilled_LightningNut + " enemies");
            unlockedStatus[item_LightningNut].text = "UNLOCKED";
            unlockedStatus[item_LightningNut].material = darkFontTexture;
        }
        else {
            unlockedText[item_LightningNut].material = lightFontTexture;
            unlockedDesc[item_LightningNut].text = ("Destroy " + unlockNumberEnemiesKilled_LightningNut + " enemies");
            unlockedStatus[item_LightningNut].text = "LOCKED";
            unlockedStatus[item_LightningNut].material = lightFontTexture;
        }
        if (unlockedItems[item_Spring]) {
            unlockedText[item_Spring].material = darkFontTexture;
            unlockedDesc[item_Spring].text = ("Collect " + unlockNumberNuts_Spring + " nuts");
            unlockedStatus[item_Spring].text = "UNLOCKED";
            unlockedStatus[item_Spring].material = darkFontTexture;
        }
        else {
            unlockedText[item_Spring].material = lightFontTexture;
            unlockedDesc[item_Spring].text = ("Collect " + unlockNumberNuts_Spring + " nuts");
            unlockedStatus[item_Spring].text = "LOCKED";
            unlockedStatus[item_Spring].material = lightFontTexture;
        }
        // When "lite_version" is 1, the red shield, invincible, lightning and spring rows are
        // switched off, leaving only the trampoline and blue shield rows visible; the styling
        // above has already run for the hidden rows too.
        if (PlayerPrefs.GetInt("lite_version") == 1) {
            unlockedText[item_RedShieldNut].enabled = false;
            unlockedDesc[item_RedShieldNut].enabled = false;
            unlockedStatus[item_RedShieldNut].enabled = false;
            unlockedText[item_InvincibleNut].enabled = false;
            unlockedDesc[item_InvincibleNut].enabled = false;
            unlockedStatus[item_InvincibleNut].enabled = false;
            unlockedText[item_LightningNut].enabled = false;
            unlockedDesc[item_LightningNut].enabled = false;
            unlockedStatus[item_LightningNut].enabled = false;
            unlockedText[item_Spring].enabled = false;
            unlockedDesc[item_Spring].enabled = false;
            unlockedStatus[item_Spring].enabled = false;
        }
    }
    /// <summary>
    /// Runs on every GUI event, so it compares the saved unit with the cached one and does work
    /// only when they differ; e.g. switching from 1 to 0 turns a 50 m threshold into
    /// Mathf.Round(164.042) = 164ft.
    /// </summary>
    public virtual void OnGUI()
    {
        if (PlayerPrefs.GetInt("metric") != metric) {
            metric = PlayerPrefs.GetInt("metric");
            if (PlayerPrefs.GetInt("metric") != 1) {
                heightMeasurement = "ft";
                actualHeightTrampoline = Mathf.Round(unlockHeight_Trampoline * metersToFeet);
                actualHeightRedShield = Mathf.Round(unlockHeight_RedShieldNut * metersToFeet);
                actualHeightBlueShield = Mathf.Round(unlockHeight_BlueShieldNut * metersToFeet);
                actualHeightInvincible = Mathf.Round(unlockHeight_InvincibleNut * metersToFeet);
            }
            else {
                heightMeasurement = "m";
                actualHeightTrampoline = unlockHeight_Trampoline;
                actualHeightRedShield = unlockHeight_RedShieldNut;
                actualHeightBlueShield = unlockHeight_BlueShieldNut;
                actualHeightInvincible = unlockHeight_InvincibleNut;
            }
            // Only the height descriptions depend on the unit; the enemy and nut descriptions and
            // all status texts keep what Start wrote.
            unlockedDesc[item_Trampoline].text = ("Reach height of " + actualHeightTrampoline + heightMeasurement);
            unlockedDesc[item_RedShieldNut].text = ("Reach height of " + actualHeightRedShield + heightMeasurement);
            unlockedDesc[item_BlueShieldNut].text = ("Reach height of " + actualHeightBlueShield + heightMeasurement);
            unlockedDesc[item_InvincibleNut].text = ("Reach height of " + actualHeightInvincible + heightMeasurement);
        }
    }
}
