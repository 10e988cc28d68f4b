/*
 * Holds level settings that must survive scene loads: the first instance registers itself as the
 * static instance and is kept with DontDestroyOnLoad, and any later copy destroys itself in its
 * own Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class Data : MonoBehaviour {

    public static Data instance; //sigleton

    private Sprite backgroundImage;
    private List<EnemyInformation> waves;

    public List<EnemyInformation> Waves
    {
        get { return waves; }
        set { waves = value; }
    }
    public Sprite BackgroundImage { get { return backgroundImage; } }
    public int CurrentPlayedLevel { get; set; }
    public bool SurvivalLevel { get; set; }
    public Theme theme { get; set; }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            DestroyImmediate(this.gameObject);

        }
    }

    /// <summary>
    /// Stores the list reference passed in, so later changes to that list show through Waves.
    /// </summary>
    public void SetWavesInformation(List<EnemyInformation> wavesInformation)
    {
        waves = wavesInformation;
    }
}
