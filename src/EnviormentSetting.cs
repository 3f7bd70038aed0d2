/*
 * Applies the selections held in static fields to the scene, covering environment, weather, cart
 * colour and sound, and offers public handlers that swap engines, materials, skyboxes and particle
 * objects at runtime. Start reads SelectionManager and SocailManager values and applies the
 * environment before the weather. It then ticks the matching UI toggles so the menus show what was
 * applied. Environment and weather handlers share the Snow, Rain, skybox and fog state: each
 * weather handler turns on what it needs and turns off the others. isSnowyEnvironment links the
 * two, because snow only falls once a snowy environment has set it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnviormentSetting : MonoBehaviour
{
    /// <summary>
    /// The engine handlers show one of these four to match the chosen engine, but only while
    /// GameManager.currentCam equals 4.
    /// </summary>
    public GameObject db_blue, db_brown, db_steam, db_defaultSteam;

    public GameObject CanvasMain;
    /// <summary>
    /// These toggle menus are indexed directly by the stored selection values, so each element must
    /// carry a Toggle component.
    /// </summary>
    public GameObject[] weather_subMenu;
    public GameObject[] env_subMenu;
    public GameObject[] train_subMenu;
    public GameObject[] tanks_subMenu;
    public GameObject[] settings;
    public SoundController soundController;

    public Material EngineBlue;
    public Material EngineBrown;
    public Material RustIron_Steam;
    public Material Default_Steam;

    public Material cabinRed;
    public Material cabinBlue;
    public Material cabinOrange;

    public GameObject engineTrain;

    public GameObject SteamEngine;
    public GameObject steamEnginePart;
    /// <summary>
    /// The three cabin handlers repaint every mesh in this array with a single material.
    /// </summary>
    public GameObject[] engineCabinsLeftMeshes;

    public Material SnowRoad;
    public Material SnowGround;
    public Material SnowTrees;
    public Material SnowRocks;
    public Material SnowHomes;
    public Material SnowWood;
    public Material SnowParkingArea;
    public Material SnowRoadEnd;

    public Material GreenRoad;
    public Material GreenGround;
    public Material GreenTrees;
    public Material GreenRocks;
    public Material GreenHomes;
    public Material GreenWood;
    public Material GreenParkingArea;
    public Material GreenRoadEnd;

    public Material DesertRoad;
    public Material DesertGround;
    public Material DesertTrees;
    public Material DesertRocks;
    public Material DesertHomes;
    public Material Desertwood;
    public Material DesertParkingArea;

    public GameObject[] Road;
    public GameObject[] Ground;
    public GameObject[] Trees;
    public GameObject[] Wood;
    public GameObject[] ParkingArea;
    public GameObject[] RoadEnd;
    public GameObject[] Rocks;
    public GameObject[] Homes;
    public GameObject Snow;
    public GameObject INNERSnow;
    public GameObject BlackOut;
    public GameObject Rain;
    public GameObject INNERRain;

    public Material sunny;
    public Material fogy;
    public Material rainy;
    public Material snowy;

    public static bool isGreenEnviorment;
    /// <summary>
    /// Set to true by ChangeEnviorment and SnowEnviorment and read by SnowFalling; after Start
    /// nothing in this class sets it back to false.
    /// </summary>
    bool isSnowyEnvironment;

    /// <summary>
    /// ChangeNewTrainColor recolours these objects, so every element needs a Renderer.
    /// </summary>
    public GameObject[] VehicleParts;

    public Material redMat;
    public Material yellowMat;
    public Material greenMat;
    public Material blueMat;
    public Material OrangeMat;

    /// <summary>
    /// Clearing the snow flag and objects first means only ChangeEnviorment can switch them back
    /// on. ChangeEnviorment must run before ChangeWeather, because SnowFalling does nothing unless
    /// the flag is already true. Example: environment 1 with weather 3 sets the flag and then shows
    /// falling snow.
    /// </summary>
    void Start()
    {
        isSnowyEnvironment = false;
        Snow.SetActive(false);
        INNERSnow.SetActive(false);
        ChangeEnviorment();
        ChangeWeather();
        changeTankers();
        SelectedWeather();
        SelectedEnv();
        SelectedTrain();
        SelectedTanks();
        SoundSettings();
        SelectedSettings();
    }
    /// <summary>
    /// Only 0 and 1 change the global volume; any other SOUND value leaves AudioListener.volume as
    /// it was.
    /// </summary>
    void SoundSettings()
    {
        if (SocailManager.SOUND == 0)
        {
            //sound off
            SoundOff();
        }
        else if(SocailManager.SOUND ==1) 
        {
            //sound on
            SoundOn();
        }
    }
    /// <summary>
    /// Each Selected method uses a stored value as an array index. The value must lie inside that
    /// menu array, or an IndexOutOfRangeException stops the rest of Start.
    /// </summary>
    void SelectedWeather()
    {
        int value = SelectionManager.SELECTED_WEATHER;
        // Setting isOn raises the toggle's onValueChanged event when the value actually changes,
        // so any handler bound to the toggle runs here as well.
        weather_subMenu[value].transform.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
    }
    void SelectedEnv()
    {
        int value = SelectionManager.SELECTED_ENVIRNMENT;
        env_subMenu[value].transform.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
    }
    void SelectedTrain()
    {
        int value = SelectionManager.SELECTED_TRAIN;
        train_subMenu[value].transform.GetComponent<UnityEngine.UI.Toggle>().isOn = true;

    }
    void SelectedTanks()
    {
        int value = SelectionManager.SELECTED_CART;
        tanks_subMenu[value].transform.GetComponent<UnityEngine.UI.Toggle>().isOn = true;

    }
    void SelectedSettings()
    {
        // SOUND doubles as an index: 0 ticks settings[0] and 1 ticks settings[1], matching the off
        // and on branches of SoundSettings.
        int value = SocailManager.SOUND;
        settings[value].transform.GetComponent<UnityEngine.UI.Toggle>().isOn = true;

    }
    /// <summary>
    /// Values 0, 1 and 2 give blue, red and orange cabins; any other value leaves the cabin
    /// materials untouched.
    /// </summary>
    public void changeTankers()
    {
        if (SelectionManager.SELECTED_CART == 0)
        {
            BlueCabins();
        }
        if (SelectionManager.SELECTED_CART == 1)
        {
            RedCabins();
        }
        if (SelectionManager.SELECTED_CART == 2)
        {
            OrangeCabins();
        }
    }
    /// <summary>
    /// Any value outside the five listed leaves every part's materials unchanged.
    /// </summary>
    public void ChangeTrain()
    {
        /*   0 == redMat, 1== greenMat, 2== OrangeMat, 3== BlueMat, 4== YellowMat   */
        if (SelectionManager.SELECTED_TRAIN == 0)
        {
            ChangeNewTrainColor(redMat);
        }

        if (SelectionManager.SELECTED_TRAIN == 1)
        {
            ChangeNewTrainColor(greenMat);
        }

        if (SelectionManager.SELECTED_TRAIN == 2)
        {

            ChangeNewTrainColor(OrangeMat);
        }

        if (SelectionManager.SELECTED_TRAIN == 3)
        {
            ChangeNewTrainColor(blueMat);
        }

        if (SelectionManager.SELECTED_TRAIN == 4)
        {
            ChangeNewTrainColor(yellowMat);
        }

    }

    /// <summary>
    /// Puts mat into every material slot of every object in VehicleParts.
    /// </summary>
    public void ChangeNewTrainColor(Material mat)
    {
        for (int i = 0; i < VehicleParts.Length; i++)
        {
            for (int j = 0; j < VehicleParts[i].GetComponent<Renderer>().materials.Length; j++)
            {
                // The materials getter returns a new array, so editing it alone changes nothing;
                // the edited array is written back on every pass. For a part with three slots the
                // loop runs three times, replacing slot 0, then 1, then 2, and ends with mat in
                // all three.
                var materials = VehicleParts[i].GetComponent<Renderer>().materials;
                materials[j] = mat;
                VehicleParts[i].GetComponent<Renderer>().materials = materials;
            }

        }
    }


    //   Train Engines 

    public void SteamEngineSelected()
    {
        SteamEngine.SetActive(true);
        engineTrain.SetActive(false);
    }
    /// <summary>
    /// Shows the steam engine with its default texture. The db_ objects are switched only when
    /// currentCam equals 4, which leaves db_defaultSteam as the only one on.
    /// </summary>
    public void DeaultSteamEngine()
    {
        SteamEngine.SetActive(true);
        engineTrain.SetActive(false);
		// Only the _MainTex texture of the second material slot is replaced, so the renderer needs
		// at least two materials. The rest of that material's settings stay as they were.
		steamEnginePart.GetComponent<Renderer>().materials[1].SetTexture("_MainTex", Default_Steam.GetTexture("_MainTex"));
        if (GameManager.currentCam == 4)
        {
            db_brown.SetActive(false);
            db_blue.SetActive(false);
            db_defaultSteam.SetActive(true);
            db_steam.SetActive(false);
        }
    }
    /// <summary>
    /// Works like DeaultSteamEngine but applies the rust texture and leaves db_steam as the visible
    /// object.
    /// </summary>
    public void RustIronSteamEngine()
    {
        SteamEngine.SetActive(true);
        engineTrain.SetActive(false);
		steamEnginePart.GetComponent<Renderer>().materials[1].SetTexture("_MainTex", RustIron_Steam.GetTexture("_MainTex"));
        if (GameManager.currentCam == 4)
        {
            db_brown.SetActive(false);
            db_blue.SetActive(false);
            db_defaultSteam.SetActive(false);
            db_steam.SetActive(true);
        }
    }
    /// <summary>
    /// Shows engineTrain in place of SteamEngine and gives it the blue material; when currentCam is
    /// 4, db_blue is the only db_ object left on.
    /// </summary>
    public void BlueTrain()
    {
        Debug.Log("What is current Cam Value: " + GameManager.currentCam);
        engineTrain.SetActive(true);
       
        SteamEngine.SetActive(false);
        engineTrain.GetComponent<Renderer>().material = EngineBlue;

        if (GameManager.currentCam == 4)
        {
            Debug.Log("TrainChange");
            db_brown.SetActive(false);
            db_blue.SetActive(true);
            db_defaultSteam.SetActive(false);
            db_steam.SetActive(false);
        }
    }
    /// <summary>
    /// Mirrors BlueTrain, using the brown material and db_brown.
    /// </summary>
    public void BrownTrain()
    {
        engineTrain.SetActive(true);
        SteamEngine.SetActive(false);
        engineTrain.GetComponent<Renderer>().material = EngineBrown;

        if (GameManager.currentCam == 4)
        {
            Debug.Log("TrainChange");
            db_brown.SetActive(true);
            db_blue.SetActive(false);
            db_defaultSteam.SetActive(false);
            db_steam.SetActive(false);
        }
    }
    public void BlueCabins()
    {
        for (int i = 0; i < engineCabinsLeftMeshes.Length; i++)
        {
            engineCabinsLeftMeshes[i].GetComponent<Renderer>().material = cabinBlue;
        }
    }
    public void RedCabins()
    {
        for (int i = 0; i < engineCabinsLeftMeshes.Length; i++)
        {
            engineCabinsLeftMeshes[i].GetComponent<Renderer>().material = cabinRed;
        }
    }
    public void OrangeCabins()
    {
        for (int i = 0; i < engineCabinsLeftMeshes.Length; i++)
        {
            engineCabinsLeftMeshes[i].GetComponent<Renderer>().material = cabinOrange;
        }
    }

    #region Weather Handlers
    /// <summary>
    /// Weather values 0 to 2 always apply. Value 3 applies only in environment 1, so snowy weather
    /// in any other environment calls nothing and the scene keeps its current weather objects.
    /// </summary>
    public void ChangeWeather()
    {
        if (SelectionManager.SELECTED_WEATHER == 0)
        {
            FoggyEnvironment();
        }
        if (SelectionManager.SELECTED_WEATHER == 1)
        {
            RainFalling();
        }
        if (SelectionManager.SELECTED_WEATHER == 2)
        {
            SunnyEnvironment();
        }
        if (SelectionManager.SELECTED_WEATHER == 3 && SelectionManager.SELECTED_ENVIRNMENT == 1)
        {
            SnowFalling();
        }
    }
    #endregion
    #region Envoronment Handler
    /// <summary>
    /// Only toggles the snow objects and the snow flag; materials and skybox are left to the other
    /// handlers. Environments 0 and 2 both turn snow off, but neither clears a flag that is already
    /// set.
    /// </summary>
    public void ChangeEnviorment()
    {
        if (SelectionManager.SELECTED_ENVIRNMENT == 0)
        {
            Snow.SetActive(false);
            INNERSnow.SetActive(false);
        }
        if (SelectionManager.SELECTED_ENVIRNMENT == 1)
        {
            Snow.SetActive(true);
            INNERSnow.SetActive(true);
            isSnowyEnvironment = true;
        }
        if (SelectionManager.SELECTED_ENVIRNMENT == 2)
        {
            Snow.SetActive(false);
            INNERSnow.SetActive(false);
        }

    }
    #endregion

    /// <summary>
    /// Resets to a clear sky with no rain, snow or fog, then gives each scenery group its desert
    /// material.
    /// </summary>
    public void DesertEnvironment()
    {
        Rain.SetActive(false);
        INNERRain.SetActive(false);
        Snow.SetActive(false);
        INNERSnow.SetActive(false);
        RenderSettings.fog = false;
        RenderSettings.skybox = sunny;
        for (int i = 0; i < Road.Length; i++)
        {
            Road[i].GetComponent<Renderer>().material = DesertRoad;
        }
        for (int i = 0; i < Ground.Length; i++)
        {
            Ground[i].GetComponent<Renderer>().material = DesertGround;
        }
        for (int i = 0; i < Trees.Length; i++)
        {
            Trees[i].GetComponent<Renderer>().material = DesertTrees;
        }
        for (int i = 0; i < Wood.Length; i++)
        {
            Wood[i].GetComponent<Renderer>().material = Desertwood;
        }
        for (int i = 0; i < ParkingArea.Length; i++)
        {
            ParkingArea[i].GetComponent<Renderer>().material = DesertParkingArea;
        }
        for (int i = 0; i < Rocks.Length; i++)
        {
            Rocks[i].GetComponent<Renderer>().material = DesertRocks;
        }
        for (int i = 0; i < Homes.Length; i++)
        {
            Homes[i].GetComponent<Renderer>().material = DesertHomes;
        }
    }
    /// <summary>
    /// Uses the same clear-sky reset as the desert handler, then applies the green materials,
    /// including the RoadEnd group.
    /// </summary>
    public void GreenEnviorment()
    {
        Rain.SetActive(false);
        INNERRain.SetActive(false);
        Snow.SetActive(false);
        INNERSnow.SetActive(false);
        RenderSettings.fog = false;
        RenderSettings.skybox = sunny;
        for (int i = 0; i < Road.Length; i++)
        {
            Road[i].GetComponent<Renderer>().material = GreenRoad;
        }
        for (int i = 0; i < Ground.Length; i++)
        {
            Ground[i].GetComponent<Renderer>().material = GreenGround;
        }
        for (int i = 0; i < Trees.Length; i++)
        {
            Trees[i].GetComponent<Renderer>().material = GreenTrees;
        }
        for (int i = 0; i < Wood.Length; i++)
        {
            Wood[i].GetComponent<Renderer>().material = GreenWood;
        }
        for (int i = 0; i < ParkingArea.Length; i++)
        {
            ParkingArea[i].GetComponent<Renderer>().material = GreenParkingArea;
        }
        for (int i = 0; i < RoadEnd.Length; i++)
        {
            RoadEnd[i].GetComponent<Renderer>().material = GreenRoadEnd;
        }
        for (int i = 0; i < Rocks.Length; i++)
        {
            Rocks[i].GetComponent<Renderer>().material = GreenRocks;
        }
        for (int i = 0; i < Homes.Length; i++)
        {
            Homes[i].GetComponent<Renderer>().material = GreenHomes;
        }
    }
    /// <summary>
    /// Sets isSnowyEnvironment so a later SnowFalling call can show snow. It then turns snow on and
    /// rain off and gives each scenery group its snow material.
    /// </summary>
    public void SnowEnviorment()
    {
        isSnowyEnvironment = true;
        RenderSettings.skybox = snowy;
        RenderSettings.fog = false;
        Rain.SetActive(false);
        INNERRain.SetActive(false);
        Snow.SetActive(true);
        INNERSnow.SetActive(true);
        for (int i = 0; i < Ground.Length; i++)
        {
            Ground[i].GetComponent<Renderer>().material = SnowGround;
        }
        for (int i = 0; i < Road.Length; i++)
        {
            Road[i].GetComponent<Renderer>().material = SnowRoad;
        }
        for (int i = 0; i < Ground.Length; i++)
        {
            Ground[i].GetComponent<Renderer>().material = SnowGround;
        }
        for (int i = 0; i < Trees.Length; i++)
        {
            Trees[i].GetComponent<Renderer>().material = SnowTrees;
        }
        for (int i = 0; i < Wood.Length; i++)
        {
            Wood[i].GetComponent<Renderer>().material = SnowWood;
        }
        for (int i = 0; i < ParkingArea.Length; i++)
        {
            ParkingArea[i].GetComponent<Renderer>().material = SnowParkingArea;
        }
        for (int i = 0; i < RoadEnd.Length; i++)
        {
            RoadEnd[i].GetComponent<Renderer>().material = SnowRoadEnd;
        }
        for (int i = 0; i < Rocks.Length; i++)
        {
            Rocks[i].GetComponent<Renderer>().material = SnowRocks;
        }
        for (int i = 0; i < Homes.Length; i++)
        {
            Homes[i].GetComponent<Renderer>().material = SnowHomes;
        }
    }

    /// <summary>
    /// Does nothing unless isSnowyEnvironment is true, which only ChangeEnviorment with environment
    /// 1 or SnowEnviorment sets.
    /// </summary>
    public void SnowFalling()
    {
        if (isSnowyEnvironment)
        {
            RenderSettings.skybox = snowy;
            Snow.SetActive(true);
            INNERSnow.SetActive(true);
            Rain.SetActive(false);
            INNERRain.SetActive(false);
            // Testing an AudioSource reference as a bool is Unity's check for a missing or
            // destroyed object, so Stop only runs on sources that exist.
            if (soundController.Rain)
            {
                soundController.Rain.Stop();
            }
            if (soundController.RainFall)
            {
                soundController.RainFall.Stop();
            }
            RenderSettings.fog = false;
        }
    }

	/// <summary>
	/// Starts both rain sounds and the rain objects, clears the snow and turns fog off, so an
	/// earlier foggy state does not carry over.
	/// </summary>
	public void RainFalling()
	{
		soundController.Rain.Play();
		soundController.RainFall.Play();
		Rain.SetActive(true);
		INNERRain.SetActive(true);
		RenderSettings.skybox = rainy;
        Snow.SetActive(false);
        INNERSnow.SetActive(false);
        RenderSettings.fog = false;
	}


    public void FoggyEnvironment()
    {
        RenderSettings.fog = true;
        // fogDensity is only used by the Exponential and ExponentialSquared fog modes; Linear mode
        // uses start and end distances instead.
        RenderSettings.fogDensity = 0.003f;
        RenderSettings.skybox = fogy;
        if (soundController.Rain)
        {
            soundController.Rain.Stop();
        }
        if (soundController.RainFall)
        {
            soundController.RainFall.Stop();
        }
        Rain.SetActive(false);
        INNERRain.SetActive(false);
        Snow.SetActive(false);
        INNERSnow.SetActive(false);
    }

    /// <summary>
    /// Uses the same stop-and-hide steps as the fog handler, but with the sunny skybox and with fog
    /// turned off.
    /// </summary>
    public void SunnyEnvironment()
    {
        RenderSettings.skybox = sunny;
        RenderSettings.fog = false;
        Rain.SetActive(false);
        INNERRain.SetActive(false);
        if (soundController.Rain)
        {
            soundController.Rain.Stop();
        }
        if (soundController.RainFall)
        {
            soundController.RainFall.Stop();
        }
        Snow.SetActive(false);
        INNERSnow.SetActive(false);
    }

    public void SoundOff()
    {
        // AudioListener.volume is global, so 0 mutes all audio in the scene and SoundOn's value of
        // 1 restores full volume.
        AudioListener.volume = 0;

    }
    public void SoundOn()
    {
        AudioListener.volume = 1;

    }
}
