/*
 * Runs one race scene from setup menu to results board. Before the race, Update drives a menu that
 * picks the level, surface and lap count. Choosing any row but Main Menu calls LoadStart, which
 * spawns a vehicle for each configured player and starts two coroutines: one enables the countdown
 * display and camera following, the other runs the countdown and then sets started on each
 * Vehicle. Vehicles report back through CheckForRecord and the RetirePlayer overloads, which fill
 * per-player score arrays and set stop_timer once every vehicle is done. OnGUI draws the setup
 * menu, the race HUD with pause menu, or the results board, and records persist in PlayerPrefs
 * keyed by the track number.
 */
using UnityEngine;
using System.Collections;

public class Game : MonoBehaviour {
  public AudioSource   tick_source;
  public AudioSource   tock_source;
  public AudioSource   beep_source;
  public AudioSource   go_source;
  public AudioSource   music_source;
  public AudioClip[]   music;

  public Texture2D     bottle_2D;
  public Texture2D     crash_2D;
  public Texture2D     hp_2D;
  public Texture2D     cup_2D;
  public Texture2D     arrows_2D;

  public Sprite        tar_sprite;
  public Sprite        ground_sprite;
  public Sprite        tree_sprite;
  public Sprite        bush_sprite;

  /// <summary>
  /// Objects tagged Fill; UpdateTrackType tints their SpriteRenderer to match the surface.
  /// </summary>
  private GameObject[] bg_fills;
  /// <summary>
  /// Objects tagged Background; UpdateTrackType swaps their sprite between the tarmac and dirt
  /// sprites.
  /// </summary>
  private GameObject[] bg_tiles;

  /// <summary>
  /// Transforms of spawned vehicles in spawn order, grown one entry per player by AddTransformArr.
  /// Index i here matches follow_scripts[i] and the camera easing arrays, not the player number.
  /// </summary>
  private Transform[]  follow_got;
  /// <summary>
  /// Vehicle components parallel to follow_got. Because spawn order can skip empty player slots,
  /// code that needs a player's own data looks it up by player_num instead of by index.
  /// </summary>
  private Vehicle[]    follow_scripts;
  /// <summary>
  /// Indexed by player number minus one, so player 5 spawns at spawn_points[4].
  /// </summary>
  public  Transform[]  spawn_points;
  public  string       track_type;

  private GameObject   player;
  private Rigidbody2D  player_rigidbody_2D;
  private Camera       main_cam;
  private float        cam_zoom;

  /// <summary>
  /// Overwritten in Start with the number of objects tagged CheckPoint, then copied into each
  /// spawned Vehicle.
  /// </summary>
  public  int          checkpoints;   /* checkpoints to pass before you're considered on the next lap */
  /// <summary>
  /// Lap count chosen in the setup menu, 1 to 10, loaded from and saved to the "Track Laps"
  /// preference.
  /// </summary>
  public  int          active_laps    = 1;
  public  int          max_laps;      /* maximum number of laps */
  /// <summary>
  /// Set in LoadStart to max_laps times the number of vehicles, e.g. 3 laps with 2 players gives 6.
  /// </summary>
  public  int          max_triggers;

  /// <summary>
  /// Set true by StartEngines at GO; the race timer only advances while this is true.
  /// </summary>
  public bool          started        = false;
  /// <summary>
  /// Seconds since GO. It stops when stop_timer is set, and also while paused, because a timeScale
  /// of 0 makes Time.deltaTime 0.
  /// </summary>
  public float         timer          = 0f;

  private GUIStyle     fade_count_style;
  private GUIStyle     fadebg_count_style;
  private GUIStyle     timer_count_style;
  private GUIStyle     btn_style;
  private GUIStyle     btn_active_style;
  private GUIStyle     title_style;
  private GUIStyle     titlel_style;
  private GUIStyle     titletl_style;
  private GUIStyle     title_bg_style;
  private GUIStyle     lvl_num_style;
  private GUIStyle     lvl_num_a_style;
  private GUIStyle     load_style;
  private GUIStyle     load_a_style;
  private GUIStyle     ttl_ur_style;
  private GUIStyle     titlew_bg_style;

  /// <summary>
  /// Counts 3, 2, 1, 0 as StartEngines steps; OnGUI shows its ceiling, and 0 switches the text to
  /// GO!.
  /// </summary>
  private float        count_down     = 3f;
  /// <summary>
  /// Alpha of the countdown text, tweened from 1 to 0 by iTween through UpdateFadeCount after GO.
  /// </summary>
  private float        fade_count     = 1f;
  /// <summary>
  /// Layout sizes are fractions of the screen size taken once in Start.
  /// </summary>
  private float        fade_count_height;
  private float        timer_count_height;
  private float        timer_count_left;
  /// <summary>
  /// Set when players_finished reaches the vehicle count. It stops the timer and camera following
  /// and switches OnGUI to the results board.
  /// </summary>
  private bool         stop_timer     = false;
  /// <summary>
  /// Highlighted pause row: 0 Resume, 1 Retire, 2 Restart, 3 Main Menu.
  /// </summary>
  private int          active_pause   = 0;
  /// <summary>
  /// Highlighted results row: 0 Next (reloads this level), 1 Main Menu.
  /// </summary>
  private int          active_score   = 0;
  /// <summary>
  /// Highlighted setup row: 0 level, 1 surface, 2 laps, 3 Ready, 4 Main Menu.
  /// </summary>
  private int          active_load    = 0;
  /// <summary>
  /// Rises from 0 to 1 over one second after stop_timer. Mathf.Min clamps it to exactly 1, which is
  /// the value the results menu input and row drawing test for.
  /// </summary>
  private float        fade_after_timer = 0f;
  /// <summary>
  /// Becomes true one second after LoadStart. It gates the countdown text and per-frame camera
  /// following.
  /// </summary>
  private bool         start_cd       = false;

  public  GUISkin      skin;
  /// <summary>
  /// Counts both vehicles that finished and vehicles retired through the pause menu.
  /// </summary>
  public  int          players_finished = 0;
  /// <summary>
  /// Best time for this track; 0 means no record yet, and any finishing time then becomes the
  /// record.
  /// </summary>
  private float        track_record   = 0f;
  private int          track_num;
  private int          total_levels = Static.total_levels;
  private int          active_lvl     = 1;
  /// <summary>
  /// Player index (player number minus one) who set a new time record this race, or -1; OnGUI marks
  /// that results row.
  /// </summary>
  private int          new_record     = -1;
  /// <summary>
  /// True while the pause menu is open; Update also sets Time.timeScale to 0 while it is open.
  /// </summary>
  public  bool         paused         = false;

  /// <summary>
  /// One-pixel textures with partial alpha, built in Start and stretched by GUI.DrawTexture into
  /// translucent panels and row bands.
  /// </summary>
  private Texture2D    black;
  private Texture2D    black20;
  private Texture2D    black50;
  private Texture2D    white;
  private Texture2D    white20;
  private Texture2D    white50;

  /// <summary>
  /// Results rows by finishing position, each holding a player index. Finishers fill from the front
  /// and pause-menu retirees fill from the back.
  /// </summary>
  private int[]        order;
  /// <summary>
  /// Latches so that a held key or stick moves a menu selection only once; they are cleared when
  /// the axis returns near zero.
  /// </summary>
  private bool         v_numb = false;
  private bool         h_numb = false;
  /// <summary>
  /// Camera centre from the last framing pass, also the point finished vehicles are eased toward.
  /// </summary>
  private float        center_x;
  private float        center_y;

  /// <summary>
  /// Position captured the first time a vehicle is seen finished; the zero vector means none has
  /// been captured yet. It is indexed by spawn order, like follow_got.
  /// </summary>
  private Vector3[]    retire_ease;
  /// <summary>
  /// Easing progress from 0 to 1 for each finished vehicle.
  /// </summary>
  private float[]      retire_lerp;

  /// <summary>
  /// Score-board data indexed by player number minus one, filled by CheckForRecord and the
  /// RetirePlayer overloads.
  /// </summary>
  private float[]      lap_times;
  private int[]        player_drinks;
  private int[]        player_collisions;
  private float[]      player_dmg;
  private bool[]       player_retired;

  /// <summary>
  /// Number of spawned vehicles, set in LoadStart.
  /// </summary>
  private int          playing;

  /// <summary>
  /// Count of vehicles retired through the pause menu; used to compute results slots from both ends
  /// of order.
  /// </summary>
  private int          retiredx;
  /// <summary>
  /// False while the setup menu is showing; LoadStart sets it true.
  /// </summary>
  private bool         loaded;

  /// <summary>
  /// Seconds since the level selector last stepped. While the stick is held it steps again each
  /// time this passes h_numb_tt, i.e. every 0.25 s.
  /// </summary>
  private float        h_numb_t       = 0f;
  private float        h_numb_tt      = 0.25f;

  /// <summary>
  /// Drinks record as loaded in Start; shown on the setup screen and used as the bar for saving a
  /// new one.
  /// </summary>
  private int          drink_record   = 0;
  
  void Awake(){
    // Starts empty so AddTransformArr can append the first vehicle.
    follow_got = new Transform[0];
  }

  /// <summary>
  /// Starts the race from the setup menu: spawns vehicles, builds follow_scripts, tweens the camera
  /// onto them and starts the countdown. It is called once, because setting loaded stops the setup
  /// input branch in Update.
  /// </summary>
  void LoadStart(){
    loaded = true;
    // After one second this sets start_cd, so the countdown shows 3 when the first beep sounds.
    StartCoroutine(DelayLoadStart());

    // Player slots 1 to 8; an empty "Player N Input" preference means that slot has no player.
    for(int i = 1; i < 9; i++){
      if(PlayerPrefs.GetString("Player " + i + " Input") != string.Empty){
        // The prefab path is built from the player's vehicle preference, e.g. a preference of "2"
        // loads "Vehicles/Vehicle 2".
        GameObject vehc   = Instantiate(Resources.Load("Vehicles/Vehicle " + PlayerPrefs.GetString("Player " + i + " Vehicle")), spawn_points[i - 1].position, Quaternion.identity) as GameObject;
        Vehicle script    = vehc.GetComponent<Vehicle>();
        // Keeps the prefab's x and y rotation and takes only the z heading from the spawn point.
        script.transform.eulerAngles = new Vector3(script.transform.eulerAngles.x, script.transform.eulerAngles.y, spawn_points[i - 1].eulerAngles.z);

        script.player_input  = PlayerPrefs.GetString("Player " + i + " Input");
        script.checkpoints   = checkpoints;
        script.max_laps      = max_laps;
        script.player_num    = i;

        // Rebuilds the array one longer each time, so vehicles keep spawn order.
        follow_got           = AddTransformArr(follow_got, vehc.transform);
      }
    }

    playing            = follow_got.Length;

    max_triggers       = max_laps * playing;

    follow_scripts     = new Vehicle[playing];
    for(int i = 0; i < playing; i++){
      follow_scripts[i] = follow_got[i].GetComponent<Vehicle>();
    }

    // Tweens the camera over one second from its starting size to frame all spawned vehicles,
    // before FixedUpdate takes over.
    SmoothAdjustCamera();
    StartCoroutine(StartEngines());
  }

  void Start(){
    // Pause sets timeScale to 0, and Restart or Main Menu load a scene while paused, so it is
    // reset here.
    Time.timeScale    = 1f;

    main_cam          = Camera.main;
    // Starting orthographic size, used as the "from" value of SmoothAdjustCamera's zoom tween.
    cam_zoom          = main_cam.orthographicSize;

    AudioListener.volume = PlayerPrefs.GetFloat("volume");

    checkpoints       = GameObject.FindGameObjectsWithTag("CheckPoint").Length;
    // The scene name must be an integer such as "3"; int.Parse throws otherwise. It keys the
    // record preferences and is the level shown in the selector.
    track_num         = int.Parse(Application.loadedLevelName);
    active_lvl        = track_num;

    bg_fills          = GameObject.FindGameObjectsWithTag("Fill");
    bg_tiles          = GameObject.FindGameObjectsWithTag("Background");

    // Creates the drinks record key with 0 on the first visit to this track.
    if(PlayerPrefs.HasKey("Drinks Record " + track_num)){
      drink_record    = PlayerPrefs.GetInt("Drinks Record " + track_num);
    }else{
      drink_record    = 0;
      PlayerPrefs.SetInt("Drinks Record " + track_num, drink_record);
    }

    // With no saved key, track_record stays 0, meaning no record.
    if(PlayerPrefs.HasKey("Record " + track_num)){
      track_record    = PlayerPrefs.GetFloat("Record " + track_num);
    }

    // Defaults the surface and lap preferences on first run so the reads below get values.
    if(!PlayerPrefs.HasKey("Track Type")){
      PlayerPrefs.SetString("Track Type", "Tar");
    }

    if(!PlayerPrefs.HasKey("Track Laps")){
      PlayerPrefs.SetInt("Track Laps", 1);
    }

    track_type        = PlayerPrefs.GetString("Track Type");
    active_laps       = PlayerPrefs.GetInt("Track Laps");

    // Must run after main_cam, bg_fills and bg_tiles are set, because it writes to all of them.
    UpdateTrackType();

    retire_ease       = new Vector3[8];
    retire_lerp       = new float[9]; // 0 - 8

    // Sized for the eight player slots.
    order             = new int[8];

    // for score board
    lap_times         = new float[8];
    player_drinks     = new int[8];
    player_collisions = new int[8];
    player_dmg        = new float[8];
    player_retired    = new bool[8];

    // Alpha 0.7 black, used for the pause dim, the pause panel and the results overlay.
    black             = new Texture2D(1, 1);
    black.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.7f));
    black.Apply();

    black20           = new Texture2D(1, 1);
    black20.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.2f));
    black20.Apply();

    white20           = new Texture2D(1, 1);
    white20.SetPixel(0, 0, new Color(1, 1, 1, 0.05f));
    white20.Apply();

    white50           = new Texture2D(1, 1);
    white50.SetPixel(0, 0, new Color(1, 1, 1, 0.1f));
    white50.Apply();

    black50           = new Texture2D(1, 1);
    black50.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.36f));
    black50.Apply();

    white             = new Texture2D(1, 1);
    white.SetPixel(0, 0, new Color(1f, 1f, 1f, 0.1f));
    white.Apply();

    // The countdown label band covers 40% of the screen height. The timer sits just left of the
    // centre line, offset by 5% of the height.
    fade_count_height       = Screen.height * 0.4f;
    timer_count_height      = Screen.height * 0.1f;
    timer_count_left        = Screen.width * 0.5f - Screen.height * 0.05f;

    fade_count_style        = new GUIStyle();
    // Font sizes scale with screen height, e.g. a 1080-pixel-high screen gives 108 px here and 43
    // px for the 0.04 styles.
    fade_count_style.fontSize  = Mathf.RoundToInt(Screen.height * 0.1f);
    fade_count_style.alignment = TextAnchor.MiddleCenter;
    fade_count_style.normal.textColor = Color.white;

    fadebg_count_style      = new GUIStyle();
    fadebg_count_style.fontSize  = Mathf.RoundToInt(Screen.height * 0.1f);
    fadebg_count_style.alignment = TextAnchor.MiddleCenter;
    fadebg_count_style.normal.textColor = new Color(0f, 0f, 0f, 0.2f);

    timer_count_style       = new GUIStyle();
    timer_count_style.fontSize  = Mathf.RoundToInt(Screen.height * 0.04f);
    timer_count_style.alignment = TextAnchor.MiddleLeft;
    timer_count_style.normal.textColor = Color.white;

    btn_style               = new GUIStyle();
    btn_style.fontSize      = Mathf.RoundToInt(Screen.height * 0.04f);
    btn_style.alignment     = TextAnchor.MiddleCenter;
    btn_style.normal.textColor = new Color(1f, 1f, 1, 0.6f);

    btn_active_style        = new GUIStyle();
    btn_active_style.fontSize  = Mathf.RoundToInt(Screen.height * 0.044f);
    btn_active_style.alignment = TextAnchor.MiddleCenter;
    btn_active_style.normal.textColor = Color.white;

    title_style             = new GUIStyle();
    title_style.fontSize    = Mathf.RoundToInt(Screen.height * 0.04f);
    title_style.alignment   = TextAnchor.MiddleLeft;
    title_style.normal.textColor = Color.white;

    titlel_style            = new GUIStyle();
    titlel_style.fontSize   = Mathf.RoundToInt(Screen.height * 0.04f);
    titlel_style.alignment  = TextAnchor.MiddleLeft;
    titlel_style.normal.textColor = Color.white;

    titletl_style           = new GUIStyle();
    titletl_style.fontSize  = Mathf.RoundToInt(Screen.height * 0.03f);
    titletl_style.alignment = TextAnchor.UpperLeft;
    titletl_style.normal.textColor = new Color(1f, 1f, 1, 0.4f);

    title_bg_style          = new GUIStyle();
    title_bg_style.fontSize = Mathf.RoundToInt(Screen.height * 0.04f);
    title_bg_style.alignment = TextAnchor.MiddleCenter;
    title_bg_style.normal.textColor = Color.white;
    // Dark and light row-number backgrounds, alternated on the results board.
    title_bg_style.normal.background = black50;

    titlew_bg_style         = new GUIStyle();
    titlew_bg_style.fontSize = Mathf.RoundToInt(Screen.height * 0.04f);
    titlew_bg_style.alignment = TextAnchor.MiddleCenter;
    titlew_bg_style.normal.textColor = Color.white;
    titlew_bg_style.normal.background = white50;

    lvl_num_style           = new GUIStyle();
    lvl_num_style.fontSize  = Mathf.RoundToInt(Screen.height * 0.08f);
    lvl_num_style.alignment = TextAnchor.MiddleCenter;
    lvl_num_style.normal.textColor = new Color(1f, 1f, 1, 0.4f);

    lvl_num_a_style         = new GUIStyle();
    lvl_num_a_style.fontSize= Mathf.RoundToInt(Screen.height * 0.1f);
    lvl_num_a_style.alignment = TextAnchor.MiddleCenter;
    lvl_num_a_style.normal.textColor = Color.white;

    load_style              = new GUIStyle();
    load_style.fontSize     = Mathf.RoundToInt(Screen.height * 0.04f);
    load_style.alignment    = TextAnchor.MiddleCenter;
    load_style.normal.textColor = new Color(1f, 1f, 1, 0.4f);

    load_a_style            = new GUIStyle();
    load_a_style.fontSize   = Mathf.RoundToInt(Screen.height * 0.044f);
    load_a_style.alignment  = TextAnchor.MiddleCenter;
    load_a_style.normal.textColor = Color.white;

    ttl_ur_style            = new GUIStyle();
    ttl_ur_style.fontSize   = Mathf.RoundToInt(Screen.height * 0.034f);
    ttl_ur_style.alignment  = TextAnchor.UpperRight;
    ttl_ur_style.normal.textColor = Color.white;
  }
  
  /// <summary>
  /// Handles, in order, setup menu input, pause toggling, timer and fade advance, pause menu input
  /// and results menu input. Each menu uses the same up/down latch pattern on v_numb.
  /// </summary>
  void Update () {
    if(!loaded){
      h_numb_t             += Time.deltaTime;

      // Keyboard up is positive while the gamepad vertical axis is negative for up. Up decrements
      // the row and wraps from 0 to 4.
      if(Input.GetAxisRaw("Vertical Keyboard") > 0.5f && !v_numb || Input.GetAxisRaw("Gamepad Up Down") < -0.5f && !v_numb){
        v_numb            = true;
        tick_source.Play();
        active_load       = LoopThrough(active_load, -1, 0, 4);
      }else if(Input.GetAxisRaw("Vertical Keyboard") < -0.5f && !v_numb || Input.GetAxisRaw("Gamepad Up Down") > 0.5f && !v_numb){
        v_numb            = true;
        tick_source.Play();
        active_load       = LoopThrough(active_load, 1, 0, 4);
      }else if(Input.GetAxisRaw("Vertical Keyboard") == 0 && v_numb && Mathf.Abs(Input.GetAxisRaw("Gamepad Up Down")) < 0.2f){
        v_numb            = false;
      }

      if(Input.GetButtonDown("Enter Keyboard") || Input.GetButtonDown("Enter Gamepad")){
        // Rows 0 to 3 all start the race on Enter; only row 4 leaves for the main menu.
        if(active_load != 4){
          tock_source.Play();
          LoadStart();
        }else{
          tock_source.Play();
          Application.LoadLevel("main_menu");
        }
      }

      if(Input.GetAxisRaw("Horizontal Keyboard") > 0.5f && !h_numb || Input.GetAxisRaw("Gamepad Left Right") > 0.5f && !h_numb){
        h_numb            = true;
        // With only two surfaces, either direction toggles, and UpdateTrackType saves and applies
        // the choice at once.
        if(active_load == 1){
          tick_source.Play();
          if(track_type == "Tar"){
            track_type    = "Ground";
          }else{
            track_type    = "Tar";
          }
          UpdateTrackType();
        }else if(active_load == 2){
          tick_source.Play();
          // Laps wrap within 1 to 10, e.g. right on 10 gives 1. Each change is saved.
          active_laps     = LoopThrough(active_laps, 1, 1, 10);
          PlayerPrefs.SetInt("Track Laps", active_laps);
        }
      }else if(Input.GetAxisRaw("Horizontal Keyboard") < -0.5f && !h_numb || Input.GetAxisRaw("Gamepad Left Right") < -0.5f && !h_numb){
        h_numb            = true;
        if(active_load == 1){
          tick_source.Play();
          if(track_type == "Tar"){
            track_type    = "Ground";
          }else{
            track_type    = "Tar";
          }
          UpdateTrackType();
        }else if(active_load == 2){
          tick_source.Play();
          active_laps     = LoopThrough(active_laps, -1, 1, 10);
          PlayerPrefs.SetInt("Track Laps", active_laps);
        }
      }else if(Input.GetAxisRaw("Horizontal Keyboard") == 0 && h_numb && Mathf.Abs(Input.GetAxisRaw("Gamepad Left Right")) < 0.2f){
        h_numb            = false;
      }

      // The level selector has no latch. Holding left or right steps once per h_numb_tt seconds,
      // wrapping within 1 to total_levels.
      if(Input.GetAxisRaw("Horizontal Keyboard") < -0.5f && h_numb_t > h_numb_tt || Input.GetAxisRaw("Gamepad Left Right") < -0.5f && h_numb_t > h_numb_tt){
        h_numb_t           = 0f;
        if(active_load == 0){
          tick_source.Play();
          active_lvl        = LoopThrough(active_lvl, -1, 1, total_levels);
        }
      }else if(Input.GetAxisRaw("Horizontal Keyboard") > 0.5f && h_numb_t > h_numb_tt || Input.GetAxisRaw("Gamepad Left Right") > 0.5f && h_numb_t > h_numb_tt){
        h_numb_t           = 0f;
        if(active_load == 0){
          tick_source.Play();
          active_lvl        = LoopThrough(active_lvl, 1, 1, total_levels);
        }
      }else if(Input.GetAxisRaw("Horizontal Keyboard") == 0 && Mathf.Abs(Input.GetAxisRaw("Gamepad Left Right")) < 0.2f){
        if(track_num != active_lvl){
          Application.LoadLevel(active_lvl.ToString());
        }else{
          h_numb_t         = 1f;
        }
      }
    }

    // Pausing is only possible during the race and before every vehicle is done; the same button
    // toggles it off.
    if(loaded && !stop_timer && (Input.GetButtonDown("Escape Keyboard") || Input.GetButtonDown("Start Gamepad"))){
      if(!paused){
        paused           = true;
        Time.timeScale   = 0f;
      }else{
        paused           = false;
        Time.timeScale   = 1f;
      }
      tock_source.Play();
    }

    if(started && !stop_timer){
      timer             += Time.deltaTime;
    }else if(started && stop_timer){
      // After the race ends, this runs the one-second fade of the results overlay.
      fade_after_timer   = Mathf.Min(1f, fade_after_timer + Time.deltaTime);
    }

    if(paused){
      if(Input.GetAxisRaw("Vertical Keyboard") > 0.5f && !v_numb || Input.GetAxisRaw("Gamepad Up Down") < -0.5f && !v_numb){
        v_numb            = true;
        tick_source.Play();
        active_pause      = LoopThrough(active_pause, -1, 0, 3);
      }else if(Input.GetAxisRaw("Vertical Keyboard") < -0.5f && !v_numb || Input.GetAxisRaw("Gamepad Up Down") > 0.5f && !v_numb){
        v_numb            = true;
        tick_source.Play();
        active_pause      = LoopThrough(active_pause, 1, 0, 3);
      }else if(Input.GetAxisRaw("Vertical Keyboard") == 0 && v_numb && Mathf.Abs(Input.GetAxisRaw("Gamepad Up Down")) < 0.2f){
        v_numb            = false;
      }

      if(Input.GetButtonDown("Enter Keyboard") || Input.GetButtonDown("Enter Gamepad")){
        if(active_pause == 0){
          paused          = false;
          tock_source.Play();
          Time.timeScale  = 1f;
        }else if(active_pause == 1){
          paused          = false;
          Time.timeScale  = 1f;
          tock_source.Play();
          for(int i = 0; i < playing; i++){
            if(!player_retired[follow_scripts[i].player_num - 1]){
              follow_scripts[i].RetirePlyr();
              RetirePlayer(follow_scripts[i].player_num, true);
            }
          }
        }else if(active_pause == 2){
          tock_source.Play();
          Application.LoadLevel(Application.loadedLevelName);
        }else if(active_pause == 3){
          tock_source.Play();
          Application.LoadLevel("main_menu");
        }
      }
    }

    // Results menu input is ignored until the overlay has fully faded in.
    if(fade_after_timer == 1f){
      if(Input.GetAxisRaw("Vertical Keyboard") > 0.5f && !v_numb || Input.GetAxisRaw("Gamepad Up Down") < -0.5f && !v_numb){
        v_numb            = true;
        tick_source.Play();
        active_score      = LoopThrough(active_score, -1, 0, 1);
      }else if(Input.GetAxisRaw("Vertical Keyboard") < -0.5f && !v_numb || Input.GetAxisRaw("Gamepad Up Down") > 0.5f && !v_numb){
        v_numb            = true;
        tick_source.Play();
        active_score      = LoopThrough(active_score, 1, 0, 1);
      }else if(Input.GetAxisRaw("Vertical Keyboard") == 0 && v_numb && Mathf.Abs(Input.GetAxisRaw("Gamepad Up Down")) < 0.2f){
        v_numb            = false;
      }

      if(Input.GetButtonDown("Enter Keyboard") || Input.GetButtonDown("Enter Gamepad")){
        if(active_score == 0){
          tock_source.Play();
          Application.LoadLevel(Application.loadedLevelName);
        }else if(active_score == 1){
          tock_source.Play();
          Application.LoadLevel("main_menu");
        }
      }
    }
  }

  /// <summary>
  /// Per-physics-step camera framing runs only after the countdown display starts and until the
  /// race ends, leaving SmoothAdjustCamera's initial tween undisturbed.
  /// </summary>
  void FixedUpdate(){
    if(!stop_timer && loaded && start_cd){
      AdjustCamera();
    }
  }

  void OnGUI(){
    // The track record and cup icon are drawn on every screen; the branches below pick setup, race
    // or results.
    GUI.skin         = skin;

    GUI.color = new Color(1f, 1f, 1f, 0.4f);
    GUI.DrawTexture(new Rect(Screen.height * 0.02f, Screen.height * 0.02f, Screen.height * 0.03f, Screen.height * 0.03f), cup_2D);
    GUI.color = new Color(1f, 1f, 1f, 1f);
    GUI.Label(new Rect(Screen.height * 0.062f, Screen.height * 0.023f, Screen.width, Screen.height), TimeToString(track_record), titletl_style);

    if(!loaded){
      GUI.color = new Color(1f, 1f, 1f, 0.4f);
      GUI.DrawTexture(new Rect(Screen.height * 0.02f, Screen.height * 0.072f, Screen.height * 0.03f, Screen.height * 0.03f), bottle_2D);
      GUI.color = new Color(1f, 1f, 1f, 1f);
      GUI.Label(new Rect(Screen.height * 0.062f, Screen.height * 0.077f, Screen.width, Screen.height), drink_record.ToString(), titletl_style);

      if(active_load != 4){
        GUI.Label(new Rect(0, Screen.height * 0.04f, Screen.width - Screen.height * 0.04f, Screen.height), "Press ENTER / A to Ready", ttl_ur_style);
      }

      // The highlighted row draws the arrows texture and a larger, opaque style; the others use
      // the dimmer style.
      if(active_load == 0){
        GUI.DrawTexture(new Rect(Screen.width * 0.5f - Screen.height * 0.2f, Screen.height * 0.25f, Screen.height * 0.4f, Screen.height * 0.16f), arrows_2D);
        GUI.Label(new Rect(0, Screen.height * 0.14f, Screen.width, fade_count_height), active_lvl.ToString(), lvl_num_a_style);
      }else{
        GUI.Label(new Rect(0, Screen.height * 0.14f, Screen.width, fade_count_height), active_lvl.ToString(), lvl_num_style);
      }

      if(active_load == 1){
        GUI.DrawTexture(new Rect(Screen.width * 0.5f - Screen.height * 0.2f, Screen.height * 0.376f, Screen.height * 0.4f, Screen.height * 0.16f), arrows_2D);
        GUI.Label(new Rect(0, Screen.height * 0.26f, Screen.width, fade_count_height), TrackTypeName(), load_a_style);
      }else{
        GUI.Label(new Rect(0, Screen.height * 0.26f, Screen.width, fade_count_height), TrackTypeName(), load_style);
      }

      if(active_load == 2){
        GUI.DrawTexture(new Rect(Screen.width * 0.5f - Screen.height * 0.2f, Screen.height * 0.456f, Screen.height * 0.4f, Screen.height * 0.16f), arrows_2D);
        if(active_laps == 1){
          GUI.Label(new Rect(0, Screen.height * 0.34f, Screen.width, fade_count_height), "1 Lap", load_a_style);
        }else{
          GUI.Label(new Rect(0, Screen.height * 0.34f, Screen.width, fade_count_height), active_laps + " Laps", load_a_style);
        }
      }else{
        if(active_laps == 1){
          GUI.Label(new Rect(0, Screen.height * 0.34f, Screen.width, fade_count_height), "1 Lap", load_style);
        }else{
          GUI.Label(new Rect(0, Screen.height * 0.34f, Screen.width, fade_count_height), active_laps + " Laps", load_style);
        }
      }
      
      if(active_load == 3){
        GUI.Label(new Rect(0, Screen.height * 0.42f, Screen.width, fade_count_height), "Ready", load_a_style);
      }else{
        GUI.Label(new Rect(0, Screen.height * 0.42f, Screen.width, fade_count_height), "Ready", load_style);
      }

      if(active_load == 4){
        GUI.Label(new Rect(0, Screen.height * 0.5f, Screen.width, fade_count_height), "Main Menu", load_a_style);
      }else{
        GUI.Label(new Rect(0, Screen.height * 0.5f, Screen.width, fade_count_height), "Main Menu", load_style);
      }
    }else if(!stop_timer){
      GUI.color = new Color(1f, 1f, 1f, fade_count);
      // Each countdown label is drawn twice, first offset in a faint black style as a shadow.
      // GUI.color carries fade_count so the text fades after GO.
      if(count_down != 0 && start_cd){
        GUI.Label(new Rect(Screen.height * 0.002f, Screen.height * 0.002f, Screen.width, fade_count_height), Mathf.CeilToInt(count_down).ToString(), fadebg_count_style);
        GUI.Label(new Rect(0, 0, Screen.width, fade_count_height), Mathf.CeilToInt(count_down).ToString(), fade_count_style);
      }else if(start_cd){
        GUI.Label(new Rect(Screen.height * 0.002f, Screen.height * 0.002f, Screen.width, fade_count_height), "GO!", fadebg_count_style);
        GUI.Label(new Rect(0, 0, Screen.width, fade_count_height), "GO!", fade_count_style);
      }
      GUI.color = new Color(1f, 1f, 1f, 1f);

      GUI.color = new Color(1f, 1f, 1f, 0.6f);
      GUI.Label(new Rect(timer_count_left, 0, Screen.width, timer_count_height), TimeString(), timer_count_style);
      GUI.color = new Color(1f, 1f, 1f, 1f);

      if(paused){
        GUI.color = new Color(1f, 1f, 1f, 0.6f);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black);
        GUI.color = new Color(1f, 1f, 1f, 1f);
        // A slightly larger white panel under the black one forms a thin border.
        GUI.DrawTexture(new Rect(Screen.width * 0.5f - Screen.height * 0.305f, Screen.height * 0.295f, Screen.height * 0.61f, Screen.height * 0.41f), white);
        GUI.DrawTexture(new Rect(Screen.width * 0.5f - Screen.height * 0.3f, Screen.height * 0.3f, Screen.height * 0.6f, Screen.height * 0.4f), black);
        if(active_pause == 0){
          GUI.Label(new Rect(0, Screen.height * 0.18f, Screen.width, fade_count_height), "Resume", btn_active_style);
        }else{
          GUI.Label(new Rect(0, Screen.height * 0.18f, Screen.width, fade_count_height), "Resume", btn_style);
        }
        if(active_pause == 1){
          GUI.Label(new Rect(0, Screen.height * 0.26f, Screen.width, fade_count_height), "Retire", btn_active_style);
        }else{
          GUI.Label(new Rect(0, Screen.height * 0.26f, Screen.width, fade_count_height), "Retire", btn_style);
        }
        if(active_pause == 2){
          GUI.Label(new Rect(0, Screen.height * 0.34f, Screen.width, fade_count_height), "Restart", btn_active_style);
        }else{
          GUI.Label(new Rect(0, Screen.height * 0.34f, Screen.width, fade_count_height), "Restart", btn_style);
        }
        if(active_pause == 3){
          GUI.Label(new Rect(0, Screen.height * 0.42f, Screen.width, fade_count_height), "Main Menu", btn_active_style);
        }else{
          GUI.Label(new Rect(0, Screen.height * 0.42f, Screen.width, fade_count_height), "Main Menu", btn_style);
        }
      }else{
        // Resets the selection while unpaused, so the pause menu always opens on Resume.
        active_pause     = 0;
      }
    }else{
      // The whole results screen fades in through GUI.color alpha. Rows appear only once it is
      // opaque.
      GUI.color         = new Color(1f, 1f, 1f, fade_after_timer);
      GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black);
      if(fade_after_timer == 1f){
        GUI.DrawTexture(new Rect(Screen.width * 0.5f + Screen.height * 0.074f, Screen.height * 0.018f, Screen.height * 0.05f, Screen.height * 0.05f), bottle_2D);
        GUI.DrawTexture(new Rect(Screen.width * 0.5f + Screen.height * 0.226f, Screen.height * 0.018f, Screen.height * 0.05f, Screen.height * 0.05f), crash_2D);
        GUI.DrawTexture(new Rect(Screen.width * 0.5f + Screen.height * 0.382f, Screen.height * 0.018f, Screen.height * 0.05f, Screen.height * 0.05f), hp_2D);
        for(int i = 0; i < playing; i++){
          // Row i is finishing position i + 1; order[i] gives the player index whose stats fill
          // the row. Odd rows use the dark band and even rows the light one.
          int pos         = order[i];
          if(i % 2 != 0){
            GUI.DrawTexture(new Rect(Screen.width * 0.5f - Screen.height * 0.5f, Screen.height * 0.092f + Screen.height * 0.088f * i, Screen.height * 1f, Screen.height * 0.06f), black20);
            GUI.Label(new Rect(Screen.width * 0.5f - Screen.height * 0.5f, Screen.height * 0.092f + Screen.height * 0.088f * i, Screen.height * 0.06f, Screen.height * 0.06f), (i + 1).ToString(), title_bg_style);
          }else{
            GUI.DrawTexture(new Rect(Screen.width * 0.5f - Screen.height * 0.5f, Screen.height * 0.092f + Screen.height * 0.088f * i, Screen.height * 1f, Screen.height * 0.06f), white20);
            GUI.Label(new Rect(Screen.width * 0.5f - Screen.height * 0.5f, Screen.height * 0.092f + Screen.height * 0.088f * i, Screen.height * 0.06f, Screen.height * 0.06f), (i + 1).ToString(), titlew_bg_style);
          }
          GUI.Label(new Rect(Screen.width * 0.5f - Screen.height * 0.41f, Screen.height * 0.08f + Screen.height * 0.088f * i, Screen.width, Screen.height * 0.092f), "Player " + (pos + 1), titlel_style);
          GUI.Label(new Rect(Screen.width * 0.5f - Screen.height * 0.1f, Screen.height * 0.08f + Screen.height * 0.088f * i, Screen.width, Screen.height * 0.092f), TimeToString(lap_times[pos]), title_style);
          GUI.Label(new Rect(Screen.width * 0.5f + Screen.height * 0.086f, Screen.height * 0.08f + Screen.height * 0.088f * i, Screen.width, Screen.height * 0.092f), player_drinks[pos].ToString(), title_style);
          GUI.Label(new Rect(Screen.width * 0.5f + Screen.height * 0.232f, Screen.height * 0.08f + Screen.height * 0.088f * i, Screen.width, Screen.height * 0.092f), player_collisions[pos].ToString(), title_style);
          GUI.Label(new Rect(Screen.width * 0.5f + Screen.height * 0.36f, Screen.height * 0.08f + Screen.height * 0.088f * i, Screen.width, Screen.height * 0.092f), player_dmg[pos].ToString() + "%", title_style);
          if(new_record == pos){
            GUI.Label(new Rect(Screen.width * 0.5f + Screen.height * 0.576f, Screen.height * 0.08f + Screen.height * 0.088f * i, Screen.width, Screen.height * 0.092f), "Lap Record", title_style);
            GUI.DrawTexture(new Rect(Screen.width * 0.5f + Screen.height * 0.528f, Screen.height * 0.106f + Screen.height * 0.088f * i, Screen.height * 0.03f, Screen.height * 0.03f), cup_2D);
          }
        }
        if(active_score == 0){
          GUI.Label(new Rect(0, Screen.height * 0.66f, Screen.width, fade_count_height), "Next", btn_active_style);
        }else{
          GUI.Label(new Rect(0, Screen.height * 0.66f, Screen.width, fade_count_height), "Next", btn_style);
        }
        if(active_score == 1){
          GUI.Label(new Rect(0, Screen.height * 0.74f, Screen.width, fade_count_height), "Main Menu", btn_active_style);
        }else{
          GUI.Label(new Rect(0, Screen.height * 0.74f, Screen.width, fade_count_height), "Main Menu", btn_style);
        }
      }
    }
  }

  /// <summary>
  /// Countdown timeline from LoadStart: beeps at 1 s and 2 s (count becomes 2), beep at 3 s (count
  /// 1), GO at 4 s (count 0). Then the timer starts, music plays and the vehicles are released.
  /// </summary>
  IEnumerator StartEngines(){
    yield return new WaitForSeconds(1f);
    beep_source.Play();

    yield return new WaitForSeconds(1f);
    beep_source.Play();

    count_down--;
    yield return new WaitForSeconds(1f);
    beep_source.Play();

    count_down--;
    yield return new WaitForSeconds(1f);
    go_source.Play();

    count_down--;
    started           = true;

    // Picks a random clip; music needs at least one entry.
    music_source.clip = music[Random.Range(0, music.Length)];
    music_source.Play();

    // Holds GO! fully visible for one second, then fades it out over one second.
    iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "UpdateFadeCount", "time", 1f, "delay", 1f));

    // Vehicles are released only at GO.
    foreach (Vehicle v in follow_scripts) {
      v.started       = true;
    }
  }

  void UpdateFadeCount(float val){
    fade_count        = val;
  }

  /// <summary>
  /// Frames every vehicle each physics step. It takes the bounding box of their positions, centres
  /// on it and sets an orthographic size large enough for both axes plus a 20-unit margin. A
  /// finished vehicle is eased toward the last centre over five seconds, so it stops stretching the
  /// view.
  /// </summary>
  void AdjustCamera(){
    float left         = 0f;
    float right        = 0f;
    float bottom       = 0f;
    float top          = 0f;

    bool  plrX         = false;
    bool  plrX2        = false;
    bool  plrY         = false;
    bool  plrY2        = false;

    for(int i = 0; i < playing; i++){
      Vector3 got      = follow_got[i].position;

      if(follow_scripts[i].finished){
        // Captures the start point once; retire_ease stays non-zero afterwards, so this runs once
        // per vehicle.
        if(retire_ease[i] == new Vector3(0f, 0f, 0f)){
          retire_ease[i]  = got;
        }
        if(retire_lerp[i] < 1){
          retire_lerp[i]  = Mathf.Min(1f, (retire_lerp[i] + Time.deltaTime * 0.2f));
          got             = Vector3.Lerp(retire_ease[i], new Vector3(center_x, center_y, retire_ease[i].z), retire_lerp[i]);
        }else{
          got             = new Vector3(center_x, center_y, retire_ease[i].z);
        }
      }

      // The flags make the first vehicle seed all four bounds, so negative coordinates are handled
      // without sentinel values.
      if(!plrX || left > got.x){
        plrX              = true;
        left              = got.x;
      }

      if(!plrX2 || right < got.x){
        plrX2             = true;
        right             = got.x;
      }

      if(!plrY || bottom > got.y){
        plrY              = true;
        bottom            = got.y;
      }

      if(!plrY2 || top < got.y){
        plrY2             = true;
        top               = got.y;
      }
    }

    center_x             = (right + left) * 0.5f;
    center_y             = (top + bottom) * 0.5f;

    if(follow_got.Length > 1){
      float cx           = right - left;
      float cy           = top - bottom;

      // The horizontal half-span is converted to vertical units by height/width. Example at
      // 1920x1080 with a 60-unit width and a 20-unit height span: z1 = 30*0.5625 + 20*0.5625 =
      // 28.125 and z2 = 10 + 20 = 30, so the size becomes 30.
      float z1           = (cx * 0.5f) * Screen.height / Screen.width + 20f * Screen.height / Screen.width;
      float z2           = (cy * 0.5f) + 20;

      main_cam.orthographicSize = Mathf.Max(z1, z2);
    }else{
      // With one vehicle there is nothing to span, so a fixed size is used.
      main_cam.orthographicSize = 20f;
    }

    // Moves this object to the centre at z -10.
    transform.position = new Vector3(center_x, center_y, -10);
  }

  
  /// <summary>
  /// Computes the same framing as AdjustCamera, but tweens the position and zoom over one second
  /// instead of snapping. It is used once when the race loads.
  /// </summary>
  void SmoothAdjustCamera(){
    float left         = 0f;
    float right        = 0f;
    float bottom       = 0f;
    float top          = 0f;

    bool  plrX         = false;
    bool  plrX2        = false;
    bool  plrY         = false;
    bool  plrY2        = false;

    for(int i = 0; i < playing; i++){
      Vector3 got      = follow_got[i].position;

      if(follow_scripts[i].finished){
        if(retire_ease[i] == new Vector3(0f, 0f, 0f)){
          retire_ease[i]  = got;
        }
        if(retire_lerp[i] < 1){
          retire_lerp[i]  = Mathf.Min(1f, (retire_lerp[i] + Time.deltaTime * 0.2f));
          got             = Vector3.Lerp(retire_ease[i], new Vector3(center_x, center_y, retire_ease[i].z), retire_lerp[i]);
        }else{
          got             = new Vector3(center_x, center_y, retire_ease[i].z);
        }
      }

      if(!plrX || left > got.x){
        plrX              = true;
        left              = got.x;
      }

      if(!plrX2 || right < got.x){
        plrX2             = true;
        right             = got.x;
      }

      if(!plrY || bottom > got.y){
        plrY              = true;
        bottom            = got.y;
      }

      if(!plrY2 || top < got.y){
        plrY2             = true;
        top               = got.y;
      }
    }

    center_x             = (right + left) * 0.5f;
    center_y             = (top + bottom) * 0.5f;

    float new_ortho_size = 0f;

    if(follow_got.Length > 1){
      float cx           = right - left;
      float cy           = top - bottom;

      float z1           = (cx * 0.5f) * Screen.height / Screen.width + 20f * Screen.height / Screen.width;
      float z2           = (cy * 0.5f) + 20;

      new_ortho_size     = Mathf.Max(z1, z2);
    }else{
      new_ortho_size     = 20f;
    }

    iTween.MoveTo(gameObject, iTween.Hash("x", center_x, "y", center_y, "time", 1, "easetype", iTween.EaseType.easeInOutQuad));
    // Zoom starts from the size read in Start and is applied through EaseOrtho each tween update.
    iTween.ValueTo(gameObject, iTween.Hash("from", cam_zoom, "to", new_ortho_size, "time", 1, "easetype", iTween.EaseType.easeInOutQuad, "onupdate", "EaseOrtho"));
  }

  void EaseOrtho(float val){
    main_cam.orthographicSize = val;
  }

  /// <summary>
  /// Enables the countdown display and camera following one second after LoadStart.
  /// </summary>
  IEnumerator DelayLoadStart(){
    yield return new WaitForSeconds(1f);
    start_cd          = true;
  }

  /// <summary>
  /// Returns a new array one longer with go appended; the input array is left unchanged.
  /// </summary>
  Transform[] AddTransformArr(Transform[] arr, Transform go){
    Transform[] result  = new Transform[arr.Length + 1];
    for(int i = 0; i < arr.Length; i ++){
      result[i]        = arr[i];
    }
    result[arr.Length] = go;
    return result;
  }

  /// <summary>
  /// Formats the race timer as m:ss with whole seconds, e.g. 75.9 s gives "1:15" and 65 s gives
  /// "1:05". Under one second it stays "0:00".
  /// </summary>
  string TimeString(){
    string str        = "0:00";
    float minutes     = Mathf.FloorToInt(timer / 60f);
    float seconds     = Mathf.FloorToInt(timer) - (minutes * 60);
    if(minutes + seconds != 0){
      if(seconds < 10){
        str           = minutes + ":0" + seconds;
      }else{
        str           = minutes + ":" + seconds;
      }
    }
    return str;
  }

  /// <summary>
  /// Same m:ss formatting as TimeString, applied to the given time, e.g. 0 for no record gives
  /// "0:00".
  /// </summary>
  string TimeToString(float t){
    string str        = "0:00";
    float minutes     = Mathf.FloorToInt(t / 60f);
    float seconds     = Mathf.FloorToInt(t) - (minutes * 60);
    if(minutes + seconds != 0){
      if(seconds < 10){
        str           = minutes + ":0" + seconds;
      }else{
        str           = minutes + ":" + seconds;
      }
    }
    return str;
  }

  /// <summary>
  /// i is the 1-based player number. It stores the player's time, replaces and saves the track
  /// record when faster or when none exists, and saves a higher drinks count against the value
  /// loaded in Start.
  /// </summary>
  public void CheckForRecord(int i, int drinks){
    lap_times[i - 1]  = timer;

    if(lap_times[i - 1] < track_record || track_record == 0f){
      track_record    = lap_times[i - 1];
      new_record      = i - 1;
      PlayerPrefs.SetFloat("Record " + track_num, track_record);
    }

    if(drinks > drink_record){
      PlayerPrefs.SetInt("Drinks Record " + track_num, drinks);
    }
  }

  /// <summary>
  /// Called when a vehicle finishes; i is the 1-based player number. Only the first finisher, after
  /// excluding pause-menu retirees, may set the track or drinks record.
  /// </summary>
  public void RetirePlayer(int i, int drinks){
    players_finished++;
    lap_times[i - 1]  = timer;

    if(players_finished - retiredx == 1){
      if(lap_times[i - 1] < track_record || track_record == 0f){
        track_record  = lap_times[i - 1];
        new_record    = i - 1;
        PlayerPrefs.SetFloat("Record " + track_num, track_record);
      }

      if(drinks > drink_record){
        PlayerPrefs.SetInt("Drinks Record " + track_num, drinks);
      }
    }

    // Finishers fill order from the front, e.g. with none retired the second finisher goes to
    // order[1].
    order[players_finished - retiredx - 1]  = i - 1;

    if(players_finished == follow_got.Length){
      stop_timer      = true;
    }

    // The Vehicle is found by player number because follow_scripts is in spawn order.
    Vehicle script  = System.Array.Find(follow_scripts, v => v.player_num == i);
    player_drinks[i - 1] = script.drinks;
    player_collisions[i - 1] = script.collisions;
    player_dmg[i - 1] = script.hp_percentage;

    player_retired[i - 1] = true;
  }

  /// <summary>
  /// Records a vehicle retired from the pause menu with a time of 0, shown as "0:00". stop_timer is
  /// set here only when retired is true and every vehicle is accounted for.
  /// </summary>
  public void RetirePlayer(int i, bool retired){
    retiredx++;
    players_finished++;
    lap_times[i - 1]  = 0;

    if(players_finished == follow_got.Length && retired){
      stop_timer      = true;
    }

    // Retirees fill order from the back, e.g. with 3 vehicles the first retiree goes to order[2]
    // and the second to order[1].
    order[playing - retiredx]  = i - 1;

    Vehicle script  = System.Array.Find(follow_scripts, v => v.player_num == i);
    player_drinks[i - 1] = script.drinks;
    player_collisions[i - 1] = script.collisions;
    player_dmg[i - 1] = script.hp_percentage;
    player_retired[i - 1] = true;
  }

  /// <summary>
  /// Steps pos by add and wraps within min to max. Only the sign of add chooses the wrap end, e.g.
  /// (4, 1, 0, 4) gives 0 and (0, -1, 0, 4) gives 4.
  /// </summary>
  int LoopThrough(int pos, int add, int min, int max){
    int result          = 0;
    if(add > 0){
      if(pos + add <= max){
        result          = pos + add;
      }else{
        result          = min;
      }
    }else{
      if(pos + add >= min){
        result          = pos + add;
      }else{
        result          = max;
      }
    }
    return result;
  }

  /// <summary>
  /// Saves the surface preference and reskins the scene: camera background, Fill tint, Background
  /// tile sprite and Tree-tagged sprite. Any value other than "Tar" or "Ground" is saved but
  /// changes nothing visible.
  /// </summary>
  void UpdateTrackType(){
    PlayerPrefs.SetString("Track Type", track_type);
    if(track_type == "Tar"){
      main_cam.backgroundColor = new Color(0.3f, 0.5f, 0.3f, 1f);
      foreach(GameObject go in bg_fills){
        go.GetComponent<SpriteRenderer>().color = new Color(0.3f, 0.5f, 0.3f, 1f);
      }
      foreach(GameObject go in bg_tiles){
        go.GetComponent<SpriteRenderer>().sprite = tar_sprite;
      }
      // Tree objects are searched on every call rather than cached in Start.
      foreach(GameObject go in GameObject.FindGameObjectsWithTag("Tree")){
        go.GetComponent<SpriteRenderer>().sprite = tree_sprite;
      }
    }else if(track_type == "Ground"){
      main_cam.backgroundColor = new Color(0.4f, 0.3f, 0.24f, 1f);
      foreach(GameObject go in bg_fills){
        go.GetComponent<SpriteRenderer>().color = new Color(0.4f, 0.3f, 0.24f, 1f);
      }
      foreach(GameObject go in bg_tiles){
        go.GetComponent<SpriteRenderer>().sprite = ground_sprite;
      }
      foreach(GameObject go in GameObject.FindGameObjectsWithTag("Tree")){
        go.GetComponent<SpriteRenderer>().sprite = bush_sprite;
      }
    }
  }

  /// <summary>
  /// Maps the stored surface key to its menu label; any other value gives an empty string.
  /// </summary>
  string TrackTypeName(){
    string str        = string.Empty;
    if(track_type == "Tar"){
      str = "Tarmac";
    }else if(track_type == "Ground"){
      str = "Dirt";
    }
    return str;
  }
}
