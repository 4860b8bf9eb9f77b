/*
 * Runs one level's flow through a GameState value. UpdateGameState stores the new state, raises
 * OnGameStateChanged, then runs that state's handler, which sets Time.timeScale and shows or hides
 * the panels, joystick and pause canvas. The first change away from Home goes through homeFunction
 * into Setup, whose coroutine activates enemies and, two seconds later, moves on to Tutorial or
 * Battle. Wave triggers call triggerDeath, which goes to nextWave, and nextWave spawns enemies
 * through delayed coroutines. A robot death leads to Revive and then GameOver, and game over
 * compares challenge progress in the static AchievementController arrays against a snapshot taken
 * on first entry.
 */
using Cinemachine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class StateMachine : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance, so other scripts reach this controller without a
    /// reference.
    /// </summary>
    public static StateMachine instance;

    public GameState state;

    /// <summary>
    /// Only its leading digit is used, to decide how many victory stars turn green.
    /// </summary>
    public int score;

    [Header("Stats")]
    [SerializeField]
    private float stalkDelayMax;

    [SerializeField]
    private float stalkDelayMin;

    /// <summary>
    /// When set, the first setup picks one of two enemy pairs at random instead of the fixed pair.
    /// </summary>
    public bool alphaLevel;

    [SerializeField]
    private int _level;

    public bool tutorial;

    [Header("References")]
    public GameObject[] enemies;

    [SerializeField]
    private GameObject[] robots;

    [SerializeField]
    private GameObject pauseCanvas;

    [SerializeField]
    private Text aliveT;

    [SerializeField]
    private Transform enemiesInScene;

    [SerializeField]
    private GameObject victoryCanvas;

    public GameObject player;

    [SerializeField]
    private GameObject pauseButton;

    public GameObject _joystick;

    [SerializeField]
    private GameObject minimap;

    [SerializeField]
    private GameObject map;

    [SerializeField]
    private GameObject minimapC;

    [SerializeField]
    private GameObject mapC;

    [SerializeField]
    private int enemyPosRevealLimit;

    [SerializeField]
    private GameObject criticalHP;

    [SerializeField]
    private GameObject reviveEffect;

    [SerializeField]
    private Volume lowhpV;

    [SerializeField]
    private AudioListener listener;

    [SerializeField]
    private GameObject homeCamera;

    [SerializeField]
    private GameObject homeVol;

    [SerializeField]
    private GameObject primaryR;

    [SerializeField]
    private GameObject secondaryR;

    [SerializeField]
    private CinemachineVirtualCamera camera;

    [Header("Achievements")]
    private List<int> allAchievements;

    private bool canAdd;

    [SerializeField]
    private GameObject elimination;

    [SerializeField]
    private GameObject dElimination;

    [SerializeField]
    private GameObject tElimination;

    [SerializeField]
    private GameObject singleShot1;

    [SerializeField]
    private GameObject singleShot2;

    [SerializeField]
    private GameObject singleShot3;

    [SerializeField]
    private GameObject singleShot_;

    [SerializeField]
    private GameObject massacre1;

    [SerializeField]
    private GameObject massacre2;

    [SerializeField]
    private GameObject massacre3;

    [SerializeField]
    private GameObject closeOne;

    [SerializeField]
    private GameObject outDanger;

    [SerializeField]
    private GameObject gloryKill;

    [SerializeField]
    private GameObject conservation;

    [Header("UI")]
    [SerializeField]
    private GameObject[] challengeStars;

    [SerializeField]
    private Text[] challengeTexts;

    [SerializeField]
    private Text rewardText;

    [SerializeField]
    private Text[] challengeRewards;

    [SerializeField]
    private GameObject revivePanel;

    [SerializeField]
    private GameObject gameOverPanel;

    [SerializeField]
    private Text killedText;

    [SerializeField]
    private GameObject[] totalStars;

    [SerializeField]
    private GameObject switchCooldown;

    public AudioManager audioManager;

    [Header("Tutorial")]
    public GameObject tutorialScreen;

    public GameObject[] triggers;

    public Wave[] waves;

    [SerializeField]
    private GameObject pointParent;

    /// <summary>
    /// Index of the next entry in waves to spawn; it grows until it equals waves.Length.
    /// </summary>
    private int currentWave;

    private int deadTriggers;

    public int totalTriggers;

    private bool spawning;

    private float t;

    private bool lerpTo;

    private bool lerpFrom;

    private bool clerpTo;

    private bool clerpFrom;

    private float intialTS;

    private int currentR;

    private float counter;

    /// <summary>
    /// True while a touch is held during Battle; FixedUpdate uses it to zoom the camera.
    /// </summary>
    private bool clicked;

    private bool show;

    [SerializeField]
    private int[] _initialCompletion;

    private int reward;

    /// <summary>
    /// True once a revive has been offered; the next robot death goes straight to GameOver.
    /// </summary>
    private bool revived;

    public bool reviveAd;

    private bool loadedAd;

    /// <summary>
    /// Number of enemies found in Patrol state by changeRobot, compared in nextWave with the
    /// remaining enemy count.
    /// </summary>
    private int noEnemy;

    private bool emptyWave;

    /// <summary>
    /// Incremented for each enemy instantiated in suspendedSpawn and used to name it, so names run
    /// 0, 1, 2 in spawn order.
    /// </summary>
    private int killed;

    private int prevCompleted;

    /// <summary>
    /// Starts false, so the switchRobots call in Start does nothing; resetSwitch sets it true after
    /// four real seconds.
    /// </summary>
    private bool canSwitch;

    /// <summary>
    /// Set only when entering Tutorial state, so exitTutorial acts once per entry.
    /// </summary>
    private bool canExitTutorial;

    public bool canChangePos;

    public int kills;

    public int conserveKills;

    public float massacreC;

    private float multiEliC;

    private bool doubleE;

    private string _song = "BGM";

    public static event Action<GameState> OnGameStateChanged;

    private void Awake()
    {
        instance = this;
        // Freezes the game while the home screen shows; homeFunction sets it back to 1.
        Time.timeScale = 0f;
        state = GameState.Home;
        aliveT.text = enemies.Length.ToString();
    }

    private void Start()
    {
        // The static flag survives scene reloads, so the snapshot is taken only on the first
        // entry. Assigning the array shares the same object, but showAchievements later replaces
        // _challengeCompletion with a new array, so the snapshot keeps the old values.
        if (!SceneEntityTracking._hasEntered)
        {
            _initialCompletion = AchievementController._challengeCompletion;
            SceneEntityTracking._hasEntered = true;
        }
        
        GameObject[] array = robots;
        for (int i = 0; i < array.Length; i++)
        {
            // All robots start inactive before the first switch is set up.
            array[i].SetActive(false);
        }
        switchRobots();
        StartCoroutine(resetSwitch());
    }

    private void Update()
    {
        if (state == GameState.Battle)
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                // Clicked turns true on the first active touch and stays true until no touches
                // remain, even if that touch's phase becomes Ended.
                if (!clicked && touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended)
                {
                    clicked = true;
                }
            }
            else
            {
                clicked = false;
            }
        }
    }

    private void FixedUpdate()
    {
        // Each fixed step moves the field of view 5% of the way to its target, for example 70 to
        // 69.5 on the first held step, narrowing to 60 while held and widening back to 70 when
        // released.
        if (clicked && camera.m_Lens.FieldOfView > 60f)
        {
            float fieldOfView = camera.m_Lens.FieldOfView;
            camera.m_Lens.FieldOfView = Mathf.Lerp(fieldOfView, 60f, 0.05f);
        }
        else if (!clicked && camera.m_Lens.FieldOfView < 70f)
        {
            float fieldOfView = camera.m_Lens.FieldOfView;
            camera.m_Lens.FieldOfView = Mathf.Lerp(fieldOfView, 70f, 0.05f);
        }
    }

    public void UpdateGameState(GameState _newState)
    {
        state = _newState;
        // The event fires before the handler runs, so subscribers see the new state before the
        // panels and time scale change.
        Action<GameState> onGameStateChanged = OnGameStateChanged;
        if (onGameStateChanged != null)
        {
            onGameStateChanged(_newState);
        }
        // Leaving Home for the first time runs homeFunction, which itself calls
        // UpdateGameState(Setup); that nested call does the setup, so this call ends there.
        if (state != GameState.Home && homeCamera.activeSelf)
        {
            homeFunction();
            return;
        }
        if (state == GameState.Home)
        {
            show = true;
        }
        else if (state == GameState.Setup)
        {
            StartCoroutine(setupFunction());
        }
        else if (state == GameState.Tutorial)
        {
            canExitTutorial = true;
            GameObject[] array = triggers;
            for (int i = 0; i < array.Length; i++)
            {
                array[i].SetActive(true);
            }
        }
        else if (state == GameState.Battle)
        {
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
            {
                enemy.GetComponent<EnemyStateHandler>().UpdateEnemyState(EnemyState.Battle);
            }
            battleFunction();
        }
        else if (state == GameState.Pause)
        {
            pauseFunction();
        }
        else if (state == GameState.GameOver)
        {
            gameOverFunction();
        }
        else if (state == GameState.Revive)
        {
            reviveFunction();
        }
        else if (state == GameState.Victory)
        {
            victoryFunction();
        }
    }

    private void homeFunction()
    {
        homeCamera.SetActive(false);
        homeVol.SetActive(false);
        Time.timeScale = 1f;
        TrainController._trained = 0;
        // Level 0 is the tutorial run, so the two robot switch buttons stay hidden.
        if (_level == 0)
        {
            tutorial = true;
            primaryR.SetActive(false);
            secondaryR.SetActive(false);
        }
        else
        {
            primaryR.SetActive(true);
            secondaryR.SetActive(true);
        }
        UpdateGameState(GameState.Setup);
    }

    private IEnumerator setupFunction()
    {
        if ((tutorial && _level == 0) || _level == 0)
        {
            if (!alphaLevel)
            {
                enemies[0].SetActive(true);
                enemies[1].SetActive(true);
            }
            else
            {
                // Random.Range with int bounds excludes the upper bound, so the result is 1 or 2
                // and picks one of two enemy pairs.
                switch (UnityEngine.Random.Range(1, 3))
                {
                    case 1:
                        enemies[0].SetActive(true);
                        enemies[1].SetActive(true);
                        break;
                    case 2:
                        enemies[6].SetActive(true);
                        enemies[1].SetActive(true);
                        break;
                }
            }
            aliveT.text = "2";
        }
        else if ((tutorial && _level == 1) || _level == 1)
        {
            if (!alphaLevel)
            {
                enemies[2].SetActive(true);
                enemies[3].SetActive(true);
            }
            else
            {
                switch (UnityEngine.Random.Range(1, 3))
                {
                    case 1:
                    case 2:
                        enemies[2].SetActive(true);
                        enemies[3].SetActive(true);
                        break;
                }
            }
            aliveT.text = "2";
        }
        else
        {
            aliveT.text = enemies.Length.ToString();
        }
        // A player left dead from an earlier run clears its switch flag and tries a robot switch;
        // that switch only happens if the cooldown has ended.
        if (player.GetComponent<EventHandler>().state == PlayerState.Dead)
        {
            player.GetComponent<EventHandler>().charactersSwitched = false;
            switchRobots();
        }
        switchCooldown.SetActive(false);
        // This is a scaled wait; homeFunction has already set the time scale to 1, so it lasts two
        // seconds.
        yield return new WaitForSeconds(2f);
        // Level 2 goes to Tutorial state, which activates the triggers, instead of straight into
        // Battle.
        if ((tutorial && _level == 2) || _level == 2)
        {
            UpdateGameState(GameState.Tutorial);
            yield break;
        }
        UpdateGameState(GameState.Battle);
        yield break;
    }

    private void victoryFunction()
    {
        Time.timeScale = 0f;
        victoryCanvas.SetActive(true);
        Color32 color = new Color32(64, 247, 23, byte.MaxValue);
        // The leading digit of score sets how many of the three stars turn green. For example,
        // 2450 gives 2, so stars 0 and 1 are colored; 0 colors none, and any digit of 3 or more
        // colors all three.
        for (int j = 0; j < 3; j++)
        {
            if (j < firstDigit(score))
            {
                totalStars[j].GetComponent<Image>().color = color;
            }
        }
    }

    private IEnumerator updateVictory()
    {
        yield return new WaitForSecondsRealtime(1f);
        showAchievements();
        yield break;
    }

    private int firstDigit(int n)
    {
        // Math.Abs throws OverflowException for int.MinValue, the only input without a positive
        // counterpart.
        n = Math.Abs(n);
        while (n >= 10)
        {
            n /= 10;
        }
        return n;
    }

    public void robotDied()
    {
        // On the first death the player is offered a revive, and reviveAd is set when no ad has
        // loaded. Because revive() does not clear revived, the next death resets it and ends the
        // game.
        if (!revived)
        {
            if (!loadedAd)
            {
                reviveAd = true;
            }
            UpdateGameState(GameState.Revive);
        }
        else
        {
            revived = false;
            UpdateGameState(GameState.GameOver);
        }
    }

    private void reviveFunction()
    {
        // ColorBlock is a struct, so the modified copy must be assigned back for the tint to
        // apply.
        ColorBlock colors = pauseButton.GetComponent<Button>().colors;
        colors.normalColor = new Color32(185, byte.MaxValue, 202, byte.MaxValue);
        pauseButton.GetComponent<Button>().colors = colors;
        revived = true;
        Time.timeScale = 0f;
        revivePanel.SetActive(true);
        gameOverPanel.SetActive(false);
        pauseCanvas.SetActive(false);
        _joystick.SetActive(false);
        audioManager._Play("gameover");
        audioManager._Stop(_song);
    }

    private void gameOverFunction()
    {
        Time.timeScale = 0f;
        revivePanel.SetActive(false);
        gameOverPanel.SetActive(true);
        pauseCanvas.SetActive(false);
        _joystick.SetActive(false);
        StartCoroutine(showAchievements());
        // The total subtracts the number of waves started. For example, 10 enemies, 2 waves and 5
        // spawned give "You killed 5/8 enemies."
        killedText.text = ("You killed " + killed.ToString() + "/" + (enemies.Length - currentWave).ToString() + " enemies.");
    }

    public void revive()
    {
        player.GetComponent<PlayerBase>().revive();
        revivePanel.SetActive(false);
        // Returning to Battle runs battleFunction, which restores the time scale, and sets every
        // tagged enemy back to Battle state.
        UpdateGameState(GameState.Battle);
    }

    private void pauseFunction()
    {
        Time.timeScale = 0f;
        pauseCanvas.SetActive(true);
        _joystick.SetActive(false);
    }

    private void battleFunction()
    {
        Time.timeScale = 1f;
        pauseCanvas.SetActive(false);
        _joystick.SetActive(true);
    }

    public void pause()
    {
        // The guards allow only Battle to Pause and Pause to Battle, so button presses in other
        // states are ignored.
        if (state == GameState.Battle)
        {
            UpdateGameState(GameState.Pause);
        }
    }

    public void resume()
    {
        if (state == GameState.Pause)
        {
            UpdateGameState(GameState.Battle);
        }
    }

    public void resetTS()
    {
        // Restores the time scale after something else changed it, keeping the game frozen only
        // while paused.
        Time.timeScale = ((state == GameState.Pause) ? 0f : 1f);
    }

    public void minimapView()
    {
        if (state == GameState.Pause)
        {
            minimap.SetActive(true);
            map.SetActive(false);
            // Each companion object mirrors the active state of its view, so exactly one pair is
            // visible.
            minimapC.SetActive(minimap.activeSelf);
            mapC.SetActive(map.activeSelf);
        }
    }

    public void mapView()
    {
        if (state == GameState.Pause)
        {
            minimap.SetActive(false);
            map.SetActive(true);
            minimapC.SetActive(minimap.activeSelf);
            mapC.SetActive(map.activeSelf);
        }
    }

    private void spawnWave(GameObject[] _wave, Transform[] _points)
    {
        for (int i = 0; i < _wave.Length; i++)
        {
            // A null entry ends the wave list, and no later entries are spawned.
            if (_wave[i] == null)
            {
                break;
            }
            StartCoroutine(suspendedSpawn(_wave, _points, i));
        }
        // This check runs before any of this wave's delayed spawns have raised killed, so it uses
        // the count from before the wave.
        if (enemies.Length - killed < 3)
        {
            reviveAd = true;
        }
    }

    private IEnumerator suspendedSpawn(GameObject[] _wave, Transform[] _points, int i)
    {
        // A scaled random delay of 1 to 2.5 seconds staggers the spawns. The spawning flag is read
        // after the delay, not when the coroutine starts.
        yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 2.5f));
        if (!spawning)
        {
            if (_wave[i] != null)
            {
                GameObject enemy2 = Instantiate(_wave[i], _points[i].position, Quaternion.identity, enemiesInScene);
                enemy2.name = killed.ToString();
                enemy2.GetComponent<EnemyStateHandler>().UpdateEnemyState(EnemyState.Battle);
                killed++;
            }
        }
        else
        {
            int index = 0;
            // While spawning, enemies use the previous wave's spawn points in Patrol state, with
            // wave 0 falling back to entry 7. For example, currentWave 3 uses waves[2], child i.
            if (currentWave == 0)
            {
                index = 7;
            }
            else
            {
                index = currentWave - 1;
            }
            GameObject enemy3 = Instantiate(_wave[i], waves[index].pointParent.transform.GetChild(i).position, Quaternion.identity, enemiesInScene);
            enemy3.name = killed.ToString();
            enemy3.GetComponent<EnemyStateHandler>().UpdateEnemyState(EnemyState.Patrol);
            killed++;
        }
        yield break;
    }

    private void _setPoint()
    {
        // Respawns the first wave's enemies at the first trigger's points under
        // waves[0].pointParent.
        spawnWave(waves[0].enemies, waves[0].pointParent.transform.GetChild(0).gameObject.GetComponent<WaveTrigger>().points);
        deadTriggers = 0;
        totalTriggers = 0;
        WaveTrigger[] array = FindObjectsOfType<WaveTrigger>();
        for (int i = 0; i < array.Length; i++)
        {
            WaveTrigger component = array[i];
            totalTriggers++;
            // From the second wave on, triggers already marked dead are destroyed and counted
            // again after the counters are reset.
            if (currentWave > 1 && component.isDead)
            {
                component.DestroyWaveTrigger();
                deadTriggers++;
            }
        }
    }

    private void nextWave()
    {
        // A call made while spawning only hides the last wave's second child and clears the flag,
        // so no wave spawns on that call.
        if (spawning)
        {
            waves[waves.Length - 1].pointParent.transform.GetChild(1).gameObject.SetActive(false);
            spawning = false;
            return;
        }
        if (currentWave != waves.Length)
        {
            GameObject[] array = waves[currentWave].enemies;
            // The random child index is 0 to 17, so every wave's pointParent needs at least 18
            // children carrying a WaveTrigger.
            Transform[] points = waves[currentWave].pointParent.transform.GetChild(UnityEngine.Random.Range(0, 18)).gameObject.GetComponent<WaveTrigger>().points;
            spawnWave(array, points);
            currentWave++;
            noEnemy = 0;
            return;
        }
        // When every wave has been used, a pending empty wave respawns the first wave's points. A
        // massacre count of 50 or more drops to 30 and skips the empty-wave check, while a lower
        // count resets to 0.
        if (emptyWave)
        {
            emptyWave = false;
            _setPoint();
            noEnemy = 0;
            if (massacreC >= 50f)
            {
                massacreC = 30f;
                return;
            }
            massacreC = 0f;
        }
        // The enemy count is treated as empty when the patrolling count from changeRobot equals
        // the enemies still unspawned by this count. At wave 0 the points are set again at once
        // and emptyWave is not kept.
        if (noEnemy == enemies.Length - killed)
        {
            emptyWave = true;
            if (currentWave == 0)
            {
                _setPoint();
                emptyWave = false;
            }
        }
        spawning = false;
    }

    public void enemyDead()
    {
        // Uses the same formula as gameOverFunction, so the running text matches the final
        // summary.
        killedText.text = ("You killed " + killed.ToString() + "/" + (enemies.Length - currentWave).ToString() + " enemies.");
    }

    public void alphaDeath()
    {
        UpdateGameState(GameState.Victory);
    }

    public void triggerDeath()
    {
        // Each dead trigger advances the wave logic once through nextWave.
        deadTriggers++;
        nextWave();
    }

    public void checkHP(float prevhp, float hp, float maxhp)
    {
        // The low-health threshold is a fifth of max health, for example 20 for a max of 100. flag
        // records whether the previous value was already at or below it.
        bool flag = prevhp <= maxhp / 5f;
        if (hp <= maxhp / 5f)
        {
            // Only crossing into low health moves the vignette 30% toward full, for example 0 to
            // 0.3. Calls that stay below the threshold leave it unchanged.
            if (!flag && lowhpV.weight < 1f)
            {
                lowhpV.weight = Mathf.Lerp(lowhpV.weight, 1f, 0.3f);
                return;
            }
        }
        else
        {
            if (lowhpV.weight > 0f)
            {
                // Above the threshold, each call fades the weight 10% of the way back toward zero.
                lowhpV.weight = Mathf.Lerp(lowhpV.weight, 0f, 0.1f);
            }
        }
    }

    public void changeRobot(GameObject _robot)
    {
        noEnemy = 0;
        foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            // Counts patrolling enemies before forcing every tagged enemy into Battle state.
            if (gameObject.GetComponent<EnemyStateHandler>().state == EnemyState.Patrol)
            {
                noEnemy++;
            }
            gameObject.GetComponent<EnemyStateHandler>().UpdateEnemyState(EnemyState.Battle);
        }
        // With no enemy found patrolling, the first wave's points are set up again through
        // _setPoint.
        if (noEnemy == 0)
        {
            _setPoint();
        }
    }

    public void switchRobots()
    {
        if (canSwitch)
        {
            canSwitch = false;
            // Marks the switch on the player and hides both switch buttons until resetSwitch shows
            // them again.
            player.GetComponent<EventHandler>().charactersSwitched = true;
            Time.timeScale = 1f;
            switchCooldown.SetActive(true);
            if (!tutorial)
            {
                foreach (GameObject _robot in robots)
                {
                    changeRobot(_robot);
                }
                primaryR.SetActive(false);
                secondaryR.SetActive(false);
            }
            else
            {
                foreach (GameObject _robot2 in robots)
                {
                    changeRobot(_robot2);
                }
                primaryR.SetActive(false);
                secondaryR.SetActive(false);
            }
            _joystick.transform.GetChild(1).gameObject.SetActive(true);
            // Shows joystick child 1 and deactivates the EventController on child 2; both depend
            // on that child order.
            _joystick.transform.GetChild(2).gameObject.GetComponent<EventController>().isActive = false;
            StartCoroutine(resetSwitch());
        }
    }

    private IEnumerator resetSwitch()
    {
        // A real-time wait, so the four-second cooldown also runs while the time scale is 0.
        yield return new WaitForSecondsRealtime(4f);
        primaryR.GetComponent<Image>().enabled = true;
        secondaryR.GetComponent<Image>().enabled = true;
        canSwitch = true;
        switchCooldown.SetActive(false);
        yield break;
    }

    private IEnumerator showAchievements()
    {
        yield return new WaitForSecondsRealtime(1.5f);
        // Records the snapshot from first entry as the previous completion before the current
        // values are rebuilt.
        AchievementController._previousCompletion = _initialCompletion;
        // Holds six challenges per level for levels 0 to 5, with index = level * 6 + challenge.
        // For example, level 2 challenge 3 is entry 15.
        AchievementController._challengeCompletion = new int[]
        {
            AchievementController._level0Stars[0],
            AchievementController._level0Stars[1],
            AchievementController._level0Stars[2],
            AchievementController._level0Stars[3],
            AchievementController._level0Stars[4],
            AchievementController._level0Stars[5],
            AchievementController._level1Stars[0],
            AchievementController._level1Stars[1],
            AchievementController._level1Stars[2],
            AchievementController._level1Stars[3],
            AchievementController._level1Stars[4],
            AchievementController._level1Stars[5],
            AchievementController._level2Stars[0],
            AchievementController._level2Stars[1],
            AchievementController._level2Stars[2],
            AchievementController._level2Stars[3],
            AchievementController._level2Stars[4],
            AchievementController._level2Stars[5],
            AchievementController._level3Stars[0],
            AchievementController._level3Stars[1],
            AchievementController._level3Stars[2],
            AchievementController._level3Stars[3],
            AchievementController._level3Stars[4],
            AchievementController._level3Stars[5],
            AchievementController._level4Stars[0],
            AchievementController._level4Stars[1],
            AchievementController._level4Stars[2],
            AchievementController._level4Stars[3],
            AchievementController._level4Stars[4],
            AchievementController._level4Stars[5],
            AchievementController._level5Stars[0],
            AchievementController._level5Stars[1],
            AchievementController._level5Stars[2],
            AchievementController._level5Stars[3],
            AchievementController._level5Stars[4],
            AchievementController._level5Stars[5]
        };
        List<int> list = new List<int>();
        for (int i = 0; i < AchievementController._previousCompletion.Length; i++)
        {
            // An index is listed only when its value rose since the snapshot.
            if (AchievementController._previousCompletion[i] < AchievementController._challengeCompletion[i])
            {
                list.Add(i);
            }
        }
        allAchievements = list;
        
        if (elimination.activeSelf)
        {
            // The active elimination markers pick the single-shot tier: only the base one gives
            // tier 1, with the double one tier 2, and with both tiers 3. The reward is added only
            // while singleShot_ is inactive.
            if (!dElimination.activeSelf && !tElimination.activeSelf)
            {
                singleShot1.SetActive(true);
                if (!singleShot_.activeSelf)
                {
                    addAchievements(AchievementController._singleShotReward[0]);
                }
            }
            else if (dElimination.activeSelf && !tElimination.activeSelf)
            {
                singleShot2.SetActive(true);
                if (!singleShot_.activeSelf)
                {
                    addAchievements(AchievementController._singleShotReward[1]);
                }
            }
            else if (dElimination.activeSelf && tElimination.activeSelf)
            {
                singleShot3.SetActive(true);
                if (!singleShot_.activeSelf)
                {
                    addAchievements(AchievementController._singleShotReward[2]);
                }
            }
            yield return new WaitForSecondsRealtime(2f);
            singleShot1.SetActive(false);
            singleShot2.SetActive(false);
            singleShot3.SetActive(false);
        }
        // Newly improved challenges replace the revive or game-over panel with the victory canvas
        // and, after 2.5 real seconds, pass this controller to AchievementController for the
        // reward screen.
        if (allAchievements.Count > 0)
        {
            revivePanel.SetActive(false);
            gameOverPanel.SetActive(false);
            victoryCanvas.SetActive(true);
            yield return new WaitForSecondsRealtime(2.5f);
            StartCoroutine(updateVictory());
            AchievementController achievementController = AchievementController._instance;
            if (achievementController != null)
            {
                achievementController.ShowReward(this);
            }
        }
        yield break;
    }

    public void addAchievements(int _achievement)
    {
        // Rewards accumulate across calls, and the text always shows the running total.
        reward += _achievement;
        rewardText.text = reward.ToString();
    }

    public void resetChallenges()
    {
        // Zeroes all 36 static challenge values; the snapshot in _initialCompletion is left
        // unchanged.
        AchievementController._level0Stars[0] = 0;
        AchievementController._level0Stars[1] = 0;
        AchievementController._level0Stars[2] = 0;
        AchievementController._level0Stars[3] = 0;
        AchievementController._level0Stars[4] = 0;
        AchievementController._level0Stars[5] = 0;
        AchievementController._level1Stars[0] = 0;
        AchievementController._level1Stars[1] = 0;
        AchievementController._level1Stars[2] = 0;
        AchievementController._level1Stars[3] = 0;
        AchievementController._level1Stars[4] = 0;
        AchievementController._level1Stars[5] = 0;
        AchievementController._level2Stars[0] = 0;
        AchievementController._level2Stars[1] = 0;
        AchievementController._level2Stars[2] = 0;
        AchievementController._level2Stars[3] = 0;
        AchievementController._level2Stars[4] = 0;
        AchievementController._level2Stars[5] = 0;
        AchievementController._level3Stars[0] = 0;
        AchievementController._level3Stars[1] = 0;
        AchievementController._level3Stars[2] = 0;
        AchievementController._level3Stars[3] = 0;
        AchievementController._level3Stars[4] = 0;
        AchievementController._level3Stars[5] = 0;
        AchievementController._level4Stars[0] = 0;
        AchievementController._level4Stars[1] = 0;
        AchievementController._level4Stars[2] = 0;
        AchievementController._level4Stars[3] = 0;
        AchievementController._level4Stars[4] = 0;
        AchievementController._level4Stars[5] = 0;
        AchievementController._level5Stars[0] = 0;
        AchievementController._level5Stars[1] = 0;
        AchievementController._level5Stars[2] = 0;
        AchievementController._level5Stars[3] = 0;
        AchievementController._level5Stars[4] = 0;
        AchievementController._level5Stars[5] = 0;
    }

    public void exitTutorial()
    {
        if (canExitTutorial)
        {
            canExitTutorial = false;
            _level++;
            // tut is true only on the first completion, when the "Tut" key is missing or below 1,
            // before it is stored as 1.
            bool tut = !PlayerPrefs.HasKey("Tut") || PlayerPrefs.GetInt("Tut", 0) < 1;
            PlayerPrefs.SetInt("Tut", 1);
            AchievementController.CompletedTutorial(tut);
            AchievementController.ResetCooldowns();
            AchievementController achievementController = AchievementController._instance;
            if (achievementController != null)
            {
                achievementController.ShowLevel(_level);
            }

            // Reactivating the home camera means the next change away from Home runs homeFunction
            // again.
            homeCamera.SetActive(true);
            homeVol.SetActive(true);
            // A tutorial level switches to portrait 900x1600, level 1 keeps the current
            // resolution, and any other level switches to landscape 1600x900.
            if (AchievementController._tutorialLevel)
            {
                Screen.SetResolution(900, 1600, true);
                return;
            }
            if (_level == 1)
            {
                return;
            }
            Screen.SetResolution(1600, 900, true);
        }
    }

    public void SceneChanger(string _scene)
    {
        // Loads the scene whose name is passed in, replacing the current one.
        Application.LoadLevel(_scene);
    }

    private void OnApplicationQuit()
    {
        // Writes achievement data when the application quits.
        AchievementController.SaveToFile();
    }
}
