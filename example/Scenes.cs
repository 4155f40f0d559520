// The Unity player's part, with blank art: builds the scenes and prefabs the game's scripts look up,
// with the public fields the Unity editor would have set. Every track scene shares one plain layout:
// checkpoints round a ring centred on the origin, the start line at its right.
using UnityEngine;

/// <summary>
/// Host.Load calls one of these builders after removing the previous scene's objects. Every new
/// GameObject adds itself to Host.objects, so whatever a builder makes becomes the loaded scene,
/// while Resources.Add takes the prefabs made in Register back out.
/// </summary>
public static class Scenes {
  /// <summary>Radius of the ring the checkpoints lie on.</summary>
  public const float ring = 28.5f;
  public const int checkpoints = 8;

  /// <summary>Registers every scene and prefab with the host, once.</summary>
  public static void Register() {
    // A scene table that is not empty means an earlier call already ran, so returning here keeps a
    // second call from building all the prefabs again.
    if (Host.scenes.Count > 0) return;
    Host.scenes["main_menu"] = MainMenuScene;
    Host.scenes["setup"] = SetupScene;
    // Levels are named "1" up to Static.total_levels, and each name maps to the same track
    // builder, so every level gets this one layout.
    for (int i = 1; i <= Static.total_levels; i++) {
      Host.scenes[i.ToString()] = TrackScene;
    }
    for (int type = 1; type <= 3; type++) {
      for (int colour = 1; colour <= 27; colour++) {
        // The path is the type digit followed by the colour in two digits, so type 2, colour 7
        // gives "Vehicles/Vehicle 207". Each of the 3 x 27 = 81 paths gets its own prefab from a
        // separate VehiclePrefab call.
        Resources.Add("Vehicles/Vehicle " + type + colour.ToString("00"), VehiclePrefab());
      }
    }
    Resources.Add("Vehicles/SkidMarkTar", SkidMarkPrefab());
    Resources.Add("Vehicles/SkidMarkGround", SkidMarkPrefab());
  }

  /// <summary>
  /// The parent is set before the position, so x and y are world coordinates that the Transform
  /// turns into an offset from the parent: a lock at x -1.2 under a preview at x 2.4 gets local x
  /// -3.6. The z coordinate is always 0.
  /// </summary>
  static GameObject Make(string name, float x, float y, string tag = "Untagged", Transform parent = null) {
    GameObject go = new GameObject(name);
    go.tag = tag;
    go.transform.parent = parent;
    go.transform.position = new Vector3(x, y, 0f);
    return go;
  }

  static AudioSource Sound(GameObject go) {
    AudioSource source = go.AddComponent<AudioSource>();
    source.clip = new AudioClip();
    return source;
  }

  /// <summary>
  /// With shown false the renderer is built disabled, as the setup previews, locks and bottle are.
  /// </summary>
  static SpriteRenderer Picture(GameObject go, bool shown = true) {
    SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
    sprite.sprite = new Sprite();
    sprite.enabled = shown;
    return sprite;
  }

  /// <summary>
  /// Make always puts z at 0, so the position is set again to pull the camera back to z -10. The
  /// MainCamera tag is what Camera.main searches for, and each scene's script goes on this object.
  /// </summary>
  static GameObject CameraObject() {
    GameObject go = Make("Main Camera", 0f, 0f, "MainCamera");
    go.transform.position = new Vector3(0f, 0f, -10f);
    go.AddComponent<Camera>().orthographicSize = 20f;
    return go;
  }

  static void MainMenuScene() {
    MainMenu menu = CameraObject().AddComponent<MainMenu>();
    menu.tick_source = Sound(menu.gameObject);
    menu.tock_source = Sound(menu.gameObject);
    menu.controls_2D = new Texture2D(1, 1);
    menu.h_arrows_2D = new Texture2D(1, 1);
    menu.skin = new GUISkin();
    Make("Skid Marks", 0f, 0f, "SkidMarks");
  }

  static void SetupScene() {
    Setup setup = CameraObject().AddComponent<Setup>();
    setup.tick_source = Sound(setup.gameObject);
    setup.tock_source = Sound(setup.gameObject);
    setup.skin = new GUISkin();
    setup.vehicle_1 = Sprites(27);
    setup.vehicle_2 = Sprites(27);
    setup.vehicle_3 = Sprites(27);
    setup.preview_sprites = new SpriteRenderer[8];
    setup.lock_pos = new Transform[8];
    for (int i = 0; i < 8; i++) {
      // Rows step 1.6 down from y 4, so preview 1 is at y 4 and preview 8 at y -7.2. Each lock is
      // a child of its preview, on the same row.
      setup.preview_sprites[i] = Picture(Make("Preview " + (i + 1), 2.4f, 4f - 1.6f * i), false);
      setup.lock_pos[i] = Picture(Make("Lock " + (i + 1), -1.2f, 4f - 1.6f * i, "Untagged", setup.preview_sprites[i].transform), false).transform;
    }
    setup.bottle = Picture(Make("Bottle", 5.8f, 5f), false);
  }

  static Sprite[] Sprites(int count) {
    Sprite[] sprites = new Sprite[count];
    for (int i = 0; i < count; i++) {
      sprites[i] = new Sprite();
    }
    return sprites;
  }

  static void TrackScene() {
    Game game = CameraObject().AddComponent<Game>();
    game.tick_source = Sound(game.gameObject);
    game.tock_source = Sound(game.gameObject);
    game.beep_source = Sound(game.gameObject);
    game.go_source = Sound(game.gameObject);
    game.music_source = Sound(game.gameObject);
    game.music = new AudioClip[] { new AudioClip() };
    game.bottle_2D = new Texture2D(1, 1);
    game.crash_2D = new Texture2D(1, 1);
    game.hp_2D = new Texture2D(1, 1);
    game.cup_2D = new Texture2D(1, 1);
    game.arrows_2D = new Texture2D(1, 1);
    game.tar_sprite = new Sprite();
    game.ground_sprite = new Sprite();
    game.tree_sprite = new Sprite();
    game.bush_sprite = new Sprite();
    game.skin = new GUISkin();
    game.max_laps = 1;
    // The grid: two columns right of the ring, facing up; a car that holds full throttle and
    // full left lock from the first place laps the ring anticlockwise.
    game.spawn_points = new Transform[8];
    for (int i = 0; i < 8; i++) {
      // Even i go in the column at x = 28.5 + 3.5 = 32 and odd i at 38, with each pair 5 lower
      // than the one before. Spawn point 4 (i = 3) is at (38, -17.5) and spawn point 8 at (38,
      // -27.5).
      game.spawn_points[i] = Make("Spawn Point " + (i + 1), ring + 3.5f + 6f * (i % 2), -12.5f - 5f * (i / 2)).transform;
    }
    // Check Point (8), the last, is the start line; the others follow it round the ring.
    for (int i = 1; i <= checkpoints; i++) {
      // Point i sits at i x 45 degrees, so point 1 is at about (20.15, 20.15) and point 8, at 360
      // degrees, lands on (28.5, 0), the start line. Each point is a trigger of radius 6.
      float angle = 2f * (float)System.Math.PI * i / checkpoints;
      GameObject point = Make("Check Point (" + i + ")", ring * (float)System.Math.Cos(angle), ring * (float)System.Math.Sin(angle), "CheckPoint");
      point.AddComponent<CheckPoint>();
      Circle(point, 6f).isTrigger = true;
    }
    Make("Skid Marks", 0f, 0f, "SkidMarks");
    Picture(Make("Fill", 0f, 0f, "Fill"));
    Picture(Make("Background", 0f, 0f, "Background"));
    Picture(Make("Tree", 0f, 0f, "Tree"));

    // Straight ahead of the first place, off the ring: a boost pad, a cone, then a barrier.
    GameObject pad = Make("Boost", ring + 3.5f, 10f, "Boost");
    Picture(pad).color = new Color(1f, 1f, 1f, 0.5f);
    Sound(pad);
    Circle(pad, 2f).isTrigger = true;
    pad.AddComponent<Boost>();

    GameObject cone = Make("Cone", ring + 3.5f, 24f);
    cone.AddComponent<Rigidbody2D>().drag = 2f;
    Circle(cone, 0.5f);
    // The broken-cone picture is a child of the cone and starts with alpha 0, so it is invisible
    // until its colour is changed.
    cone.AddComponent<Cone>().broken_sprite = Picture(Make("Broken Cone", ring + 3.5f, 24f, "Untagged", cone.transform));
    cone.GetComponent<Cone>().broken_sprite.color = new Color(1f, 1f, 1f, 0f);

    // The barrier has a collider of radius 2 but no Rigidbody2D, unlike the cone.
    Circle(Make("Barrier", ring + 3.5f, 40f), 2f);
  }

  static CircleCollider2D Circle(GameObject go, float radius) {
    CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
    circle.radius = radius;
    return circle;
  }

  /// <summary>
  /// Front wheels have pictures and rear tires are bare transforms, placed 0.7 to either side and 1
  /// ahead of or behind the root; the collider is a child of radius 1.5. The values set here reach
  /// each car because Instantiate copies a script's public fields.
  /// </summary>
  static GameObject VehiclePrefab() {
    GameObject root = Make("Vehicle", 0f, 0f, "Vehicle");
    Rigidbody2D body = root.AddComponent<Rigidbody2D>();
    body.mass = 50f;
    body.drag = 10f;
    body.angularDrag = 4f;
    Vehicle vehicle = root.AddComponent<Vehicle>();
    vehicle.speed = 20f;
    vehicle.acceleration = 1f;
    vehicle.braking = 2f;
    vehicle.turn_speed = 0.2f;
    vehicle.hp = 2f;
    vehicle.engine_sound = new AudioClip();
    vehicle.skid_tar_sound = new AudioClip();
    vehicle.skid_ground_sound = new AudioClip();
    vehicle.crash_sound = new AudioClip();
    Picture(Make("Body", 0f, 0f, "Untagged", root.transform));
    vehicle.left_front_wheel = Picture(Make("Left Front Wheel", -0.7f, 1f, "Untagged", root.transform)).transform;
    vehicle.right_front_wheel = Picture(Make("Right Front Wheel", 0.7f, 1f, "Untagged", root.transform)).transform;
    vehicle.left_rear_tire = Make("Left Rear Tire", -0.7f, -1f, "Untagged", root.transform).transform;
    vehicle.right_rear_tire = Make("Right Rear Tire", 0.7f, -1f, "Untagged", root.transform).transform;
    Circle(Make("Collider", 0f, 0f, "Untagged", root.transform), 1.5f);
    foreach (string dust in new string[] { "Tarmac Dust", "Ground Dust", "Smoke" }) {
      Make(dust, 0f, 0f, "Untagged", root.transform).AddComponent<ParticleSystem>();
    }
    return root;
  }

  static GameObject SkidMarkPrefab() {
    GameObject mark = Make("Skid Mark", 0f, 0f);
    Picture(mark);
    mark.AddComponent<SkidMark>();
    return mark;
  }
}
