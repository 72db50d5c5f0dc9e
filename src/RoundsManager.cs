/*
 * Runs the level's child rounds one after another with a pause between them and drives the level
 * music to match. Start schedules the first round and starts the music. Update watches the current
 * round and, when it ends, fires OnRoundFinished and schedules the next; after the last round it
 * fires AllRoundsFinished and loads the next level five seconds later. The music instance is
 * shared by these steps and stopped when the component is disabled.
 */
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine;

public class RoundsManager : MonoBehaviour
{
    public static RoundsManager instance;

    private Round[] rounds;

    public Transform[] SpawnPoints;

    [SerializeField] private float TimeBetweenRounds = 5.0f;

    private int currentRound = 0;

    FMOD.Studio.EventInstance instancefmod;

    public FMODUnity.EventReference musicEvent;
    [SerializeField] private bool musicBetweenRounds = true;

    public UnityEvent OnRoundFinished;
    public UnityEvent AllRoundsFinished;

    private void Awake()
    {
        instance = this;

        rounds = GetComponentsInChildren<Round>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Rounds start through Invoke, so by the time ActivateNextRound runs, currentRound already
        // points at the round to start.
        Invoke(nameof(ActivateNextRound), TimeBetweenRounds);


        // Stops every playing event on the master bus before the level music starts.
        FMODUnity.RuntimeManager.GetBus("bus:/").stopAllEvents(FMOD.Studio.STOP_MODE.IMMEDIATE);

        instancefmod = FMODUnity.RuntimeManager.CreateInstance(musicEvent);

        instancefmod.start();
        // Releasing right after start lets FMOD free the instance once it stops, while the handle
        // stays usable for parameter changes until then.
        instancefmod.release();

        if (musicBetweenRounds)
        {
            instancefmod.setParameterByName("UnmuteTrack2", 0.0f);
            instancefmod.setParameterByName("UnmuteTrack3", 0.0f);
        }

        // Fired at start too, so the break before the first round is handled like later breaks.
        OnRoundFinished.Invoke();
    }

    private void OnDisable()
    {
        instancefmod.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
    }

    // Update is called once per frame
    void Update()
    {
        if (currentRound >= 0 && currentRound < rounds.Length)
        {
            // A round not yet started keeps its wave index at -1, so it cannot report itself ended
            // during the break.
            if (rounds[currentRound].RoundHasEnded())
            {
                OnRoundFinished.Invoke();

                if(musicBetweenRounds)
                {
                    instancefmod.setParameterByNameWithLabel("Ronda", "Reposo");
                }

                currentRound++;
                if (currentRound < rounds.Length)
                    Invoke(nameof(ActivateNextRound), TimeBetweenRounds);
            }
        }
        else if (currentRound >= rounds.Length)
        {
            // Runs once when rounds are done: -1 leaves both branches, so the event fires and the
            // load is scheduled only once.
            AllRoundsFinished.Invoke();
            Invoke(nameof(LoadNextLevel), 5.0f);
            currentRound = -1;
        }
    }

    void ActivateNextRound()
    {
        rounds[currentRound].StartRound();
        if(musicBetweenRounds)
        {
            instancefmod.setParameterByNameWithLabel("Ronda", "EnRonda");
            // Layers the music by round index: round 1 unmutes track 2, and rounds from 2 on
            // unmute track 3.
            if (currentRound >= 2)
            {
                instancefmod.setParameterByName("UnmuteTrack3", 1.0f);
            }
            else if (currentRound >= 1)
            {
                instancefmod.setParameterByName("UnmuteTrack2", 1.0f);
            }
        }
        
    }
    private void LoadNextLevel()
    {
        // Unlocks and loads the next build index while one follows this level; otherwise returns
        // to scene 0.
        var sceneIndex = SceneManager.GetActiveScene().buildIndex;
        if (sceneIndex + 1 < SceneManager.sceneCountInBuildSettings)
        {
            PlayerPrefs.SetInt("LastLevelUnlocked", sceneIndex + 1);
            SceneManager.LoadScene(sceneIndex + 1);
        }
        else
        {
            SceneManager.LoadScene(0);
            Debug.Log("JUEGO FINALIZADO");
        }
    }
}
