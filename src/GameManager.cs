using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds player component references and handles level progress and saving.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance {get; private set;}

    public GameObject Player;
    public LevelManager LevelManager;
    
    
    // Automatically asigned in Awake();
    public PlayerStateMachine PlayerController { get; set; }
    public Transform PlayerTrasform{ get; set; }
    public HealthSystem PlayerHealthSystem { get; set; }
    public AudioSelector PlayerAudioSelector { get; set; }
    
    int _nextLevel;
    private AsyncOperation loadingOperation;
    public bool ConfinedCursor;

    private void Awake()
    {
        // Must be set in the inspector before Awake runs to take effect.
        if (ConfinedCursor)
        {
            Cursor.lockState = CursorLockMode.Confined;
        }
        //Guardamos los componentes del player para tenerlos disponibles en cualquier escena.
        PlayerTrasform = Player.GetComponent<Transform>();
        PlayerHealthSystem = Player.GetComponent<HealthSystem>();
        PlayerAudioSelector = Player.GetComponent<AudioSelector>();
        PlayerController = Player.GetComponent<PlayerStateMachine>();
        // We do the check for the sigleton, in case there is another Game managager present when moving between scenes.
        if (instance != null && instance != this)
        {
            // Only the component is removed; its GameObject stays.
            Destroy(this); // only have one instance of singleton 
        }

        else
        {
            instance = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    { 
        
    }

    public void NextLevel()
    {
        // Solo se pasa de nivel si el total de rehenes guardados alcanza el umbral necesario.
        if(SaveSystem.LoadInfo().GetTotalHostages() >= LevelThresholds.Instance.GetTotalThreshold(SceneManager.GetActiveScene().buildIndex - 1))
        {
            // The game may be paused with timeScale 0 when this is called; loading needs it
            // running.
            ResetTimeScale();
            _nextLevel = SceneManager.GetActiveScene().buildIndex + 1;
            // Past the last scene in build settings, loading wraps back to scene 0.
            if(_nextLevel < SceneManager.sceneCountInBuildSettings)
            {
                UIManager.instance.OnNotify("CLOSEALL");
                LoadingScreenManager.instance.BeginLoading(_nextLevel);
            }
            else
            {
                UIManager.instance.OnNotify("CLOSEALL");
                LoadingScreenManager.instance.BeginLoading(0);
            }
        }
        else
        {
            UIManager.instance.OnNotify("THRESHOLD");
        }
    }
    
    public void SaveData()
    {
        PlayerData Data = SaveSystem.LoadInfo();
        // Same index rule as NextLevel: scene 1 saves into slot 0.
        var currentLevelIndex = SceneManager.GetActiveScene().buildIndex - 1;
        var _total = 0;
        if(Data != null) 
        {
            // Stored zero counts as unset, so the current run always writes it; otherwise only a
            // higher count is kept.
            if(Data.numberOfHostagesSaved[currentLevelIndex] != 0) // Si ya hemos guardado un valor para el nivel, pero es superior al actual, no nos importa.
            {
                if(UIManager.instance.GetSavedHostages() > Data.numberOfHostagesSaved[currentLevelIndex])
                {
                    Data.numberOfHostagesSaved[currentLevelIndex] = UIManager.instance.GetSavedHostages();
                }
            }
            else
            {
                Data.numberOfHostagesSaved[currentLevelIndex] = UIManager.instance.GetSavedHostages();
            }
            if(Data.numberOfEnemiesKilled[currentLevelIndex] != 0)
            {
                if(UIManager.instance.GetKilledEnemies() > Data.numberOfEnemiesKilled[currentLevelIndex])
                {
                    Data.numberOfEnemiesKilled[currentLevelIndex] = UIManager.instance.GetKilledEnemies();
                }
            }
            else
            {
                Data.numberOfEnemiesKilled[currentLevelIndex] = UIManager.instance.GetKilledEnemies();
            }
        }
        else
        {
            // No save file yet: a new record is made with only this level's results.
            Data = new PlayerData(currentLevelIndex, UIManager.instance.GetSavedHostages(), UIManager.instance.GetKilledEnemies());
        }

        _total = Data.GetTotalHostages();
        Debug.Log("TOTAL SAVED HOSTAGES: " + _total);
        SaveSystem.SaveInfo(Data);
    }
    private void ResetTimeScale()
    {
        if(Time.timeScale == 0f)
        {
            Time.timeScale = 1f;
        }
    }
}
