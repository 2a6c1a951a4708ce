using Cinemachine.Utility;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/**
 * This class manages all the menus of the scene, and have the methods that starts and closes
 * them.
 */
public class UIManager : MonoBehaviour
{

    //The menus that can be called in play mode.
    public UIPrototype UIEscape, UIFailure, UISuccess, UISettings, UIThreshold;

    //The player's bars for "vital functions".
    public SliderPrototype HealthBar, PressureBar, BuildingBar;

    //Counter for certain level objectives.
    public Counter HostageCounter, EnemyCounter;

    //Singleton.
    public static UIManager instance { get; private set; }

    //We use these objects to know which menu should be open when a button is pressed.
    [SerializeField] private GameObject _EscapeMenuFirstButton, _SettingsMenuFirstButton, 
        _FailureMenuFirstButton, _SuccessMenuFirstButton, _ThresholdMenuFirstButton;

    //The slider for the audio setting.
    [SerializeField] private UnityEngine.UI.Slider _slider;

    //Text that appears in the threshold menu.
    [SerializeField] private TextMeshProUGUI _subtitle;

    //Variables to store the actions created in the action class.
    private UnityEngine.InputSystem.PlayerInput _playerInput;
    /// <summary>
    /// Built in Awake and enabled in OnEnable, so it must exist before OnEnable runs; the pause
    /// callback is attached in Start.
    /// </summary>
    private PauseAction action;

    //To control the general state of the menu.
    public bool inMenu;
    /// <summary>
    /// Holds one of "PAUSE", "SETTINGS", "THRESHOLD", "SUCCESS", "FAILURE" or "NONE";
    /// FirstButtonMenu selects nothing for "NONE".
    /// </summary>
    private string _currentMenu;


    /**
     * We initialize the singleton, the action, and all the different options
     * that references can have.
     */
    private void Awake()
    {

        //If an instance of the class being a singleton already exists, we destroy this one.
        if (instance != null && instance != this)
        {
            // Only this component is destroyed, not its GameObject, so the duplicate's other
            // components keep running.
            Destroy(this);
        }
        //Otherwise, we set this as the instance of the singleton.
        else
        {
            // A duplicate still goes on to build its own PauseAction, so it also responds to the
            // pause key until it is destroyed.
            instance = this;
        }

        //Initialize the action.
        action = new PauseAction();

        //We get a reference to the playerInput (used to control pause).
        UnityEngine.InputSystem.PlayerInput player = this.GetComponent<UnityEngine.InputSystem.PlayerInput>();

        if (player != null)
        {
            _playerInput = player;
        }

        //If there is a single Game Manager, we will get the reference from it.
        if (GameManager.instance != null) { 
            // When a GameManager exists, the player's PlayerInput takes precedence over one found
            // on this object.
            _playerInput = GameManager.instance.Player.GetComponent<UnityEngine.InputSystem.PlayerInput>(); 
        }

    }

    /**
     * We initialize some placeholder health/pressure bars.
     */
    public void StartLevel(float maxHealth, float maxPressure, float buildingResistance)
    {
        //Initialization of the bars and setting of the maximum values.
        HealthBar.SetMaximumValue(maxHealth);
        PressureBar.SetMaximumValue(maxPressure);
        BuildingBar.SetMaximumValue(buildingResistance);
    }


    /**
	* Enables the inputs from the action.
	*/
    private void OnEnable()
    {
        action.Enable();
    }

    /**
     * Disables the action.
     */
    private void OnDisable()
    {
        action.Disable();
    }

    /**
     * Sets the pause (escape) button functionality. 
     */
    private void Start()
    {
        //We set the slider to display the current volume.
        _slider.value = AudioListener.volume;

        //A press of the pause button notifies the corresponding method.
        action.Pause.PauseGame.performed += _ => OnNotify("PAUSE");
    }

    /**
     * Initializes the maximum value of the health bar.
     */
    public void InitializeHealthBar(float maxHealth)
    {
        HealthBar.SetMaximumValue(maxHealth);
    }

    /**
     * Initializes the maximum value of the pressure bar.
     */
    public void InitializePressureBar(float maxPressure)
    {
        PressureBar.SetMaximumValue(maxPressure);
    }

    /**
     * Initializes the maximum value of the building resistance bar.
     */
    public void InitializeBuildingBar(float buildingResistance)
    {
        BuildingBar.SetMaximumValue(buildingResistance);
    }

    /**
     * Decreases the player vitality, checking if they have run out.
     */
    public bool DamagePlayer(float damage)
    {
        //If the player's health reaches 0, notify the OnNotify method that will open the FAILURE menu.
        if(HealthBar.Decrease(damage))
        {
            // The bool from Decrease is treated as "reached zero"; FAILURE opens only if no other
            // menu is already open.
            OnNotify("FAILURE");
            return true;
        }

        return false;
    }

    /**
     * Decreases the player's pump pressure.
     */
    public void DecreasePressure(float delta)
    {
        PressureBar.Decrease(delta);
    }

    /**
     * Decreases the building resistance, checking if the building has run out.
     */
    public bool DamageBuilding(float damage)
    {
        //If the building's resistance reaches 0, notify the OnNotify method that will open the FAILURE
        //menu.
        if (BuildingBar.Decrease(damage))
        {
            // The building reaching zero ends the level the same way as the player's death.
            OnNotify("FAILURE");
            return true;
        }

        return false;
    }

    /**
     * Called when something needs to actually set the player's health to a value.
     */
    public void SetPlayerHealth(float value)
    {
        HealthBar.SetCurrentValue(value);
    }

    /**
     * Called when something needs to actually set the player's pump pressure to a value.
     */
    public void SetPumpPressure(float value)
    {
        PressureBar.SetCurrentValue(value);
    }

    /**
     * When an hostage is saved, the interested class calls this method to increment the counter for
     * the saved hostages.
     */
    public void SaveHostage()
    {
        HostageCounter.AddOne();
    }

    /**
     * When an enemy is killed, the interested class calls this method to increment the counter for
     * the killed enemies.
     */
    public void EnemyKilled()
    {
        EnemyCounter.AddOne();
    }

    /**
     * Returns the value of the saved hostages.
     */
    public int GetSavedHostages()
    {
        return HostageCounter.GetCounter();
    }

    /**
     * Returns the value of the killed enemies.
     */
    public int GetKilledEnemies()
    {
        return EnemyCounter.GetCounter();
    }

    public void ResetAll()
    {
        HostageCounter.Reset();
        EnemyCounter.Reset();
    }

    /**
     * Manages the status of the menu, and the effects of the buttons contained in it.
     */
    public void OnNotify(string message)
    {
        //We firstly set off the selection of a possible button in the screen.
        EventSystem.current.SetSelectedGameObject(null);

        //We save the current level index (for the scene swaps of the menus).
        int level = SceneManager.GetActiveScene().buildIndex - 1;

        //If the PAUSE message comes:
        if (message.Equals("PAUSE"))
        {

            //If no menu is open and the threshold is not being displayed, we open the ESCAPE one.
            if (!inMenu && !UIThreshold.CurrentState())
            {
                //Opens the menu, pause the game, and sets the current menu.
                UIEscape.ChangeState();
                // ChangeState also sets timeScale to 0 and stops player input, so this flag tracks
                // that pause.
                inMenu = true;
                _currentMenu = "PAUSE";

                //Then we manage the first button (used for gamepad navigation).
                FirstButtonMenu(_currentMenu);
            }
            else if (inMenu && UIEscape.CurrentState())
            {
                //Closes the menu, play the game and sets the current menu.
                UIEscape.ChangeState();
                // Resetting inMenu lets the next PAUSE reopen the escape menu.
                inMenu = false;
                _currentMenu = "NONE";
                //We do not manage the first button because we want it to return to the
                //game's play mode and not stay selected on the screen.
            }
            else if (inMenu && UISettings.CurrentState())
            {
                //Closes the menu, play the game and sets the current menu.
                UISettings.ChangeState();
                inMenu = false;
                _currentMenu = "NONE";
                //We do not manage the first button because we want it to return to the
                //game's play mode and not stay selected on the screen.
            }

        }
        //Else if the SETTINGS message comes:
        else if (message.Equals("SETTINGS"))
        {

            //If the ESCAPE menu is open, we close it and open the SETTINGS one.
            if (UIEscape.CurrentState())
            {
                //Opens the settings menu, and closes the escape one. Also, sets the current menu.
                UIEscape.ChangeState();
                // Closing escape resumes and opening settings pauses again, so the game ends up
                // paused with inMenu still true.
                UISettings.ChangeState();
                _currentMenu = "SETTINGS";

                //Then we manage the first button (used for gamepad navigation).
                FirstButtonMenu(_currentMenu);
            }
            else
            {
                //Closes the settings menu, and opens the escape one. Also, sets the current menu.
                UISettings.ChangeState();
                // The else branch assumes settings is open; if neither menu is open it opens
                // settings and escape together.
                UIEscape.ChangeState();
                _currentMenu = "PAUSE";

                FirstButtonMenu(_currentMenu);
            }

        }
        else if(message.Equals("CLOSEALL"))
        {

            //If a menu is open.
            if(inMenu)
            {
                // Each menu is closed only if open, because ChangeState toggles and would
                // otherwise open it; closing the pause menu also resumes audio, input and time.
                if (UIEscape.CurrentState())
                {
                    UIEscape.ChangeState();
                }

                if (UIThreshold.CurrentState())
                {
                    UIThreshold.ChangeState();
                }

                if (UISuccess.CurrentState())
                {
                    UISuccess.ChangeState();
                }

                if(UIFailure.CurrentState())
                {
                    UIFailure.ChangeState();
                }

                //Sets the game to play mode, and sets the current menu to NONE.
                inMenu = false;
                _currentMenu = "NONE";
                //We do not manage the first button because we want it to return to the
                //game's play mode and not stay selected on the screen.

            }
        }
        else if (message.Equals("THRESHOLD"))
        {
            //If the SUCCESS menu is open, we close it and open the THRESHOLD one.
            if (UISuccess.CurrentState())
            {
                // Loaded before the menu swap; null means no saved data, and then the full quota
                // is shown.
                PlayerData file = SaveSystem.LoadInfo();

                //Opens the THRESHOLD menu, and closes the SUCCESS one. Also, sets the current menu.
                UISuccess.ChangeState();
                UIThreshold.ChangeState();
                
                if(file != null)
                {
                    // Example: quota 10 with 4 hostages saved shows "You still need to save 6
                    // hostages!".
                    _subtitle.SetText("You still need to save " +
                    (LevelThresholds.Instance.GetTotalThreshold(level) - file.GetTotalHostages()).ToString()
                    + " hostages!");
                }
                else
                {
                    _subtitle.SetText("You still need to save " +
                    (LevelThresholds.Instance.GetTotalThreshold(level)).ToString()
                    + " hostages!");
                }
               

                _currentMenu = "THRESHOLD";
            }
            else
            {
                //Closes the THRESHOLD menu, and opens the SUCCESS one. Also, sets the current menu.
                UIThreshold.ChangeState();
                // Going back from THRESHOLD assumes it is the menu open; the toggle would open it
                // otherwise.
                UISuccess.ChangeState();
                _currentMenu = "SUCCESS";
            }
        }
        else if (message.Equals("FAILURE"))
        {
            //If no menu is open, we open the FAILURE one.
            if (!inMenu)
            {
                //Opens the menu, pause the game, and sets the current menu.
                UIFailure.ChangeState();
                inMenu = true;
                _currentMenu = "FAILURE";
            }
        }
        else if (message.Equals("SUCCESS"))
        {
            //If no menu is open, we open the SUCCESS one.
            if (!inMenu)
            {
                //Save the score
                GameManager.instance.SaveData();

                //Opens the menu, pause the game, and sets the current menu.
                UISuccess.ChangeState();
                inMenu = true;
                _currentMenu = "SUCCESS";
            }
        }

        //Then we manage the first button.
        FirstButtonMenu(_currentMenu);
    }

    /**
     * This method manages the first button on the screen, so that the gamepad can navigate on the menus when
     * they are open.
     */
    private void FirstButtonMenu(string menu)
    {
        //We clear the current selection first.
        EventSystem.current.SetSelectedGameObject(null);

        // Any other value, such as "NONE", leaves nothing selected after the clear above.
        switch(menu)
        {
            //If the menu is PAUSE, we need to select the PAUSE button.
            case "PAUSE":
                EventSystem.current.SetSelectedGameObject(_EscapeMenuFirstButton);
                break;

            //If the menu is SETTINGS, we need to select the correct button.
            case "SETTINGS":
                EventSystem.current.SetSelectedGameObject(_SettingsMenuFirstButton);
                break;

            //If the menu is THRESHOLD, we need to select the correct button.
            case "THRESHOLD":
                EventSystem.current.SetSelectedGameObject(_ThresholdMenuFirstButton);
                break;

            //If the menu is SUCCESS, we need to select the correct button.
            case "SUCCESS":
                EventSystem.current.SetSelectedGameObject(_SuccessMenuFirstButton);
                break;

            //If the menu is FAILURE, we need to select the correct button.
            case "FAILURE":
                EventSystem.current.SetSelectedGameObject(_FailureMenuFirstButton);
                break;
        }
    }

    /**
     * Sets the global volume, connected with the current value of the slider/
     */
    public void SetSliderValue()
    {
        // Called from the slider's change event; the slider was synced to AudioListener.volume in
        // Start.
        GeneralAudioManager.Instance.SetGlobalVolume(_slider.value);
    }
}
