/*
 * Keeps three camera post-processing switches in PlayerPrefs under integer keys, with 1 meaning on
 * and 0 off. Awake seeds the keys on first launch, loads them into the private flags, applies them
 * to the components on sceneCamera and, when isMain is set, copies them into the three UI toggles.
 * The toggle handlers change only the flags and the stored keys; the camera components follow them
 * only when UpdateEffects runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour {

    private bool bloomEnabled;
    private bool colourGradingEnabled;
    private bool chromaticAbberationEnabled;
    public GameObject sceneCamera;
    public bool isMain;
    public Toggle bloomToggle;
    public Toggle cGToggle;
    public Toggle cAToggle;

    // Use this for initialization
    void Awake () {
        // GetInt returns 0 for a missing key, so a fresh install enters this branch and gets all
        // three effects switched on. Setting FIRSTRUN to 1 stops later launches from overwriting
        // the player's choices.
        if (PlayerPrefs.GetInt("FIRSTRUN") == 0)
        {
            PlayerPrefs.SetInt("BLOOM", 1);
            PlayerPrefs.SetInt("COLOURGRADING", 1);
            PlayerPrefs.SetInt("CHROMATICABBERATION", 1);
            PlayerPrefs.SetInt("FIRSTRUN", 1);
        }

        // Only 0 and 1 are recognised; any other stored value leaves the flag at its default of
        // false.
        if (PlayerPrefs.GetInt("BLOOM") == 0)
        {
            bloomEnabled = false;
        }
        else if (PlayerPrefs.GetInt("BLOOM") == 1)
        {
            bloomEnabled = true;
        }

        if (PlayerPrefs.GetInt("COLOURGRADING") == 0)
        {
            colourGradingEnabled = false;
        }
        else if (PlayerPrefs.GetInt("COLOURGRADING") == 1)
        {
           colourGradingEnabled = true;
        }

        if (PlayerPrefs.GetInt("CHROMATICABBERATION") == 0)
        {
            chromaticAbberationEnabled = false;
        }
        else if (PlayerPrefs.GetInt("CHROMATICABBERATION") == 1)
        {
            chromaticAbberationEnabled = true;
        }

        UpdateEffects();

        // SetToggles dereferences all three toggle fields, so only an instance flagged isMain runs
        // it.
        if (isMain)
        {
            SetToggles();
        }
	}

    /// <summary>
    /// Writes the flag and the key together, so the next Awake reloads this choice.
    /// </summary>
    public void OnToggle_Bloom(Toggle toggle)
    {
        if(toggle.isOn)
        {
            bloomEnabled = true;
            PlayerPrefs.SetInt("BLOOM", 1);
        }
        else
        {
            bloomEnabled = false;
            PlayerPrefs.SetInt("BLOOM", 0);
        }
    }

    /// <summary>
    /// Copies the loaded flags into the UI so each toggle shows the stored state.
    /// </summary>
    public void SetToggles()
    {
        if(bloomEnabled)
        {
            bloomToggle.isOn = true;
        }
        else
        {
            bloomToggle.isOn = false;
        }

        if(colourGradingEnabled)
        {
            cGToggle.isOn = true;
        }
        else
        {
            cGToggle.isOn = false;
        }

        if(chromaticAbberationEnabled)
        {
            cAToggle.isOn = true;
        }
        else
        {
            cAToggle.isOn = false;
        }
    }

    public void OnToggle_ColourGrading(Toggle toggle)
    {
        if (toggle.isOn)
        {
            colourGradingEnabled = true;
            PlayerPrefs.SetInt("COLOURGRADING", 1);
        }
        else
        {
            colourGradingEnabled = false;
            PlayerPrefs.SetInt("COLOURGRADING", 0);
        }
    }

    public void OnToggle_ChromaticAbberation(Toggle toggle)
    {
        if (toggle.isOn)
        {
            chromaticAbberationEnabled = true;
            PlayerPrefs.SetInt("CHROMATICABBERATION", 1);
        }
        else
        {
            chromaticAbberationEnabled = false;
            PlayerPrefs.SetInt("CHROMATICABBERATION", 0);
        }
    }

    /// <summary>
    /// sceneCamera must carry all three components; otherwise GetComponent finds nothing and
    /// setting enabled throws.
    /// </summary>
    public void UpdateEffects()
    {
        if(bloomEnabled)
        {
            sceneCamera.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().enabled = true;
        }
        else
        {
            sceneCamera.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().enabled = false;
        }

        if(colourGradingEnabled)
        {
            sceneCamera.GetComponent<CC_LookupFilter>().enabled = true;
        }
        else
        {
            sceneCamera.GetComponent<CC_LookupFilter>().enabled = false;
        }

        if(chromaticAbberationEnabled)
        {
            sceneCamera.GetComponent<CC_RGBSplit>().enabled = true;
        }
        else
        {
            sceneCamera.GetComponent<CC_RGBSplit>().enabled = false;
        }
    }
}
