/*
 * Runs the pre-race lobby, where up to eight players join with the keyboard or one of eleven
 * gamepads, choose a vehicle type, a color and a drinks count, and then lock in. Each joined
 * device name is stored in player_input by slot, and PlayerLockedOffset maps a device back to its
 * slot, so every per-slot array is indexed the same way. Update handles input and the ready
 * countdown, ChangeVehicle refreshes the previews, and OnGUI draws the rows from the same arrays.
 * Once every joined player stays locked for five seconds, the choices go into PlayerPrefs and a
 * random track loads.
 */
using UnityEngine;

public class Setup : MonoBehaviour 
{
	/// <summary>
	/// tick_source plays on each selection or focus step; tock_source plays on joins, ready toggles
	/// and going back.
	/// </summary>
	public AudioSource tick_source;
	public AudioSource tock_source;

	/// <summary>
	/// Sprite sets for the three vehicle types. vehicle_color indexes whichever set vehicle_type
	/// selects, so its range is 0 to that array's Length minus one.
	/// </summary>
	public Sprite[] vehicle_1;
	public Sprite[] vehicle_2;
	public Sprite[] vehicle_3;
	/// <summary>
	/// Both arrays are indexed by player slot up to 7, so each needs at least eight entries.
	/// </summary>
	public SpriteRenderer[] preview_sprites;
	public Transform[] lock_pos;
	/// <summary>
	/// Shared drinks indicator, enabled on a player's first confirm and dimmed with the previews
	/// while ready.
	/// </summary>
	public SpriteRenderer bottle;

	public GUISkin skin;
	GUIStyle ttl_style;
	GUIStyle ttl2_style;
	GUIStyle ttl3_style;
	GUIStyle cnt_style;
	GUIStyle cntt_style;
	GUIStyle cntt2_style;
	GUIStyle btn_style;
	GUIStyle btn_style2;

	/// <summary>
	/// Row height and top offset of the player list in OnGUI, both scaled from screen height so the
	/// layout follows the resolution.
	/// </summary>
	float btn_height;
	float offset_one;
	float title_left;

	/// <summary>
	/// Count of occupied slots. Slots fill in join order and this count never decreases in this
	/// scene, so it is also the next free slot index.
	/// </summary>
	int players;
	int total_tracks = Static.total_levels;

	/// <summary>
	/// Per-slot latches that turn a gamepad stick into single steps. Each is set when the stick
	/// passes 0.5 and cleared only after the stick returns inside 0.2, and while either is set it
	/// blocks moves on the other axis.
	/// </summary>
	bool[] vertical_numb = new bool[8];
	bool[] horizontal_numb = new bool[8];

	int[] vehicle_type = new int[8];
	/// <summary>
	/// Starting color index per slot, distinct for each slot. Every slot starts on type 0, so these
	/// values must stay below vehicle_1.Length.
	/// </summary>
	int[] vehicle_color = new int[]{0,4,8,12,16,20,24,26};

	/// <summary>
	/// Selector that a slot edits: 0 is vehicle type, 1 is color, 2 is drinks. Left and right wrap
	/// it through 0..2.
	/// </summary>
	int[] player_focus = new int[8];

	/// <summary>
	/// Device name that owns each slot, or empty for an unjoined slot. The name is also the suffix
	/// of that device's input axes and buttons.
	/// </summary>
	string[] player_input = new string[]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};
	/// <summary>
	/// Last vehicle code that ChangeVehicle built for each slot; this code is saved as the player's
	/// Vehicle preference.
	/// </summary>
	string[] prev_variant = new string[]{"0","0","0","0","0","0","0","0"};
	/// <summary>
	/// Drinks count per slot, kept in 0..6 by the wraparound in the selectors.
	/// </summary>
	int[] drinks = new int[8];
	bool ready;
	/// <summary>
	/// player_locked marks a slot as ready and freezes its selectors. player_lock_ready is 1 right
	/// after joining, so the first confirm reveals the slot instead of locking it.
	/// </summary>
	bool[] player_locked = new bool[8];
	int[] player_lock_ready = new int[8];

	bool load_once;
	/// <summary>
	/// Seconds left before launch. It resets to 5 whenever not everyone is ready, and reaching 0
	/// stops all input handling in Update.
	/// </summary>
	float count_down = 5;

	void Start () 
	{		
		// Normal time speed is needed because the countdown subtracts Time.deltaTime, which stays
		// 0 at timeScale 0.
		Time.timeScale = 1;	

		AudioListener.volume = PlayerPrefs.GetFloat("volume");

		ttl_style = new GUIStyle();
		// Font sizes scale with screen height, e.g. 1080 * 0.044 = 47.52, rounded to 48.
		ttl_style.fontSize = Mathf.RoundToInt(Screen.height * 0.044f);
		ttl_style.alignment = TextAnchor.MiddleCenter;
		ttl_style.normal.textColor = Color.white;

		ttl2_style = new GUIStyle();
		ttl2_style.fontSize = Mathf.RoundToInt(Screen.height * 0.030f);
		ttl2_style.alignment = TextAnchor.UpperLeft;
		ttl2_style.normal.textColor = new Color(0,0,0,0.7f);

		ttl3_style = new GUIStyle();
		ttl3_style.fontSize = Mathf.RoundToInt(Screen.height * 0.030f);
		ttl3_style.alignment = TextAnchor.UpperRight;
		ttl3_style.normal.textColor = new Color(1,1,1);

		cntt_style = new GUIStyle();
		cntt_style.fontSize = Mathf.RoundToInt(Screen.height * 0.05f);
		cntt_style.alignment = TextAnchor.MiddleCenter;
		cntt_style.normal.textColor = new Color(1, 1, 1);

		cntt2_style = new GUIStyle();
		cntt2_style.fontSize = Mathf.RoundToInt(Screen.height * 0.026f);
		cntt2_style.alignment = TextAnchor.MiddleCenter;
		cntt2_style.normal.textColor = new Color(1, 1, 1);
		
		cnt_style = new GUIStyle();
		cnt_style.fontSize = Mathf.RoundToInt(Screen.height * 0.08f);
		cnt_style.alignment = TextAnchor.MiddleLeft;
		cnt_style.normal.textColor = new Color(1,1,1);
		
		btn_style = new GUIStyle();
		btn_style.fontSize = Mathf.RoundToInt(Screen.height * 0.03f);
		btn_style.alignment = TextAnchor.MiddleLeft;
		btn_style.normal.textColor = Color.white;

		btn_style2 = new GUIStyle();
		btn_style2.fontSize = Mathf.RoundToInt(Screen.height * 0.04f);
		btn_style2.alignment = TextAnchor.MiddleLeft;
		btn_style2.normal.textColor = Color.white;
		
		btn_height = Screen.height * 0.09f;
		offset_one = Screen.height * 0.214f;
		// Centres a block about 0.6 screen heights wide, e.g. at 1920x1080 it gives 960 - 324 =
		// 636.
		title_left = Screen.width*0.5f - Screen.height*0.30f;

		// Places every focus arrow on the vehicle column, matching focus 0, which each slot starts
		// with.
		InitLockPosition();

		// Writes "0" for all eight slots, so unjoined players read as empty until the countdown
		// saves real values.
		for(int i = 0; i < 8; i++)
		{
			PlayerPrefs.SetString("Player "+(i+1)+" Vehicle", "0");
			PlayerPrefs.SetString("Player "+(i+1)+" Input", "0");
		}
	}

	void Update ()
	{
		// Once the countdown reaches zero the scene is loading, so all lobby input is ignored.
		if(count_down > 0)
		{
			ChangeVehicle();

			if(Input.GetButtonDown("Escape Keyboard") || Input.GetButtonDown("Start Gamepad"))
			{
				tock_source.Play();
				Application.LoadLevel("main_menu");
			}

			//Add players one by one
			if(players < 8 && !PlayerLocked("Keyboard") && Input.GetButtonDown("Enter Keyboard"))
			{
				// The join takes the next free slot. The same Enter press is then handled again by
				// the keyboard ready toggle below, which finds player_lock_ready at 1, clears it
				// and shows the slot's arrow and preview, so locking needs a second press.
				tock_source.Play();
				player_input[players] = "Keyboard";
				player_lock_ready[players] = 1;
				players ++;
			}

			// Gamepads 1 to 11 join the same way. Each can join only once, because PlayerLocked
			// finds its existing slot.
			for(int i = 1; i < 12; i++)
			{
				if(players < 8 && !PlayerLocked("Gamepad "+i) && Input.GetButtonDown("Enter Gamepad "+i))
				{
					tock_source.Play();
					player_input[players] = "Gamepad "+i;
					player_lock_ready[players] = 1;
					players ++;
				}
			}

			// Gamepad Vehicle & Drinks Selection
			for(int i = 0; i < 11; i++)
			{
				// A stick pushed to the negative side mirrors the Up arrow: values step down and
				// wrap to their top.
				int locked_id = PlayerLockedOffset("Gamepad "+(i+1));
				if(locked_id != -1 && !vertical_numb[locked_id] && !horizontal_numb[locked_id] && !player_locked[locked_id]
					&& Input.GetAxis("Up Down Gamepad "+(i+1)) < -0.5f)
				{
					vertical_numb[locked_id] = true;
					tick_source.Play();
					if(player_focus[locked_id] == 0)
					{
						//Vehicle Selector
						if(vehicle_type[locked_id] > 0)
						{
							vehicle_type[locked_id] --;
							// Color resets on every type change because a color index is only
							// valid for the current type's sprite array.
							vehicle_color[locked_id] = 0;
						}
						else
						{
							vehicle_type[locked_id] = 2;
							vehicle_color[locked_id] = 0;
						}
					}
					else if(player_focus[locked_id] == 2)
					{
						// Drinks Selector
						if(drinks[locked_id] > 0)
						{
							drinks[locked_id] --;
						}
						else
						{
							drinks[locked_id] = 6;
						}
					}
					else if(player_focus[locked_id] == 1)
					{
						//Color Selector
						int modif = vehicle_color[locked_id] - 1;
						// Going below 0 wraps to the last color of the current type, e.g. with 12
						// sprites, 0 goes to 11.
						if(modif > -1)
						{
							vehicle_color[locked_id] --;
						}
						else
						{
							if(vehicle_type[locked_id] == 0)
								vehicle_color[locked_id] = vehicle_1.Length - 1;
							else if(vehicle_type[locked_id] == 1)
								vehicle_color[locked_id] = vehicle_2.Length - 1;
							else if(vehicle_type[locked_id] == 2)
								vehicle_color[locked_id] = vehicle_3.Length - 1;
						}
					}
				}
			}

			// A stick pushed to the positive side mirrors the Down arrow: values step up and wrap
			// to 0.
			for(int i = 0; i < 11; i++)
			{
				int locked_id = PlayerLockedOffset("Gamepad "+(i+1));
				if(locked_id != -1 && !vertical_numb[locked_id] && !horizontal_numb[locked_id] && !player_locked[locked_id]
					&& Input.GetAxis("Up Down Gamepad "+(i+1)) > 0.5f)
				{
					vertical_numb[locked_id] = true;
					tick_source.Play();
					if(player_focus[locked_id] == 0)
					{
						//Vehicle Selector
						if(vehicle_type[locked_id] < 2)
						{
							vehicle_type[locked_id] ++;
							vehicle_color[locked_id] = 0;
						}
						else
						{
							vehicle_type[locked_id] = 0;
							vehicle_color[locked_id] = 0;
						}
					}
					else if(player_focus[locked_id] == 2)
					{
						// Drinks Selector
						if(drinks[locked_id] < 6)
						{
							drinks[locked_id] ++;
						}
						else
						{
							drinks[locked_id] = 0;
						}
					}
					else if(player_focus[locked_id] == 1)
					{
						//Color Selector
						int modif = vehicle_color[locked_id] + 1;
						int space = 0;
						if(vehicle_type[locked_id] == 0)
							space = vehicle_1.Length;
						else if(vehicle_type[locked_id] == 1)
							space = vehicle_2.Length;
						else if(vehicle_type[locked_id] == 2)
							space = vehicle_3.Length;

						// space is the current type's sprite count, so e.g. with 12 sprites, color
						// 11 wraps to 0.
						if(modif < space)
						{
							vehicle_color[locked_id] ++;
						}
						else
						{
							vehicle_color[locked_id] = 0;
						}
					}
				}
			}

			// Gamepad Reset Vertical
			for(int i = 0; i < 11; i++)
			{
				// Releasing the stick inside 0.2 rearms that slot's vertical step.
				if(Mathf.Abs(Input.GetAxis("Up Down Gamepad "+(i+1))) < 0.2f)
				{
					int locked_id = PlayerLockedOffset("Gamepad "+(i+1));
					if(locked_id != -1)
						vertical_numb[locked_id] = false;
				}
			}

			// Keyboard Vehicle & Drinks Selection
			int keyboard_id = PlayerLockedOffset("Keyboard");
			// Key presses are already single events, so the keyboard needs no latch. Down steps
			// values up and Up steps them down, both wrapping, and the else-if lets Down win when
			// both keys fire in one frame.
			if(keyboard_id != -1 && Input.GetKeyDown(KeyCode.DownArrow) && !player_locked[keyboard_id])
			{
				tick_source.Play();
				if(player_focus[keyboard_id] == 0)
				{
					//Vehicle Selector
					if(vehicle_type[keyboard_id] < 2)
					{
						vehicle_type[keyboard_id] ++;
						vehicle_color[keyboard_id] = 0;
					}
					else
					{
						vehicle_type[keyboard_id] = 0;
						vehicle_color[keyboard_id] = 0;
					}
				}
				else if(player_focus[keyboard_id] == 2)
				{
					// Drinks Selector
					if(drinks[keyboard_id] < 6)
					{
						drinks[keyboard_id] ++;
					}
					else
					{
						drinks[keyboard_id] = 0;
					}
				}
				else if(player_focus[keyboard_id] == 1)
				{
					//Color Selector
					int modif = vehicle_color[keyboard_id] + 1;
					int space = 0;
					if(vehicle_type[keyboard_id] == 0)
						space = vehicle_1.Length;
					else if(vehicle_type[keyboard_id] == 1)
						space = vehicle_2.Length;
					else if(vehicle_type[keyboard_id] == 2)
						space = vehicle_3.Length;

					if(modif < space)
					{
						vehicle_color[keyboard_id] ++;
					}
					else
					{
						vehicle_color[keyboard_id] = 0;
					}
				}
			}
			else if(keyboard_id != -1 && Input.GetKeyDown(KeyCode.UpArrow) && !player_locked[keyboard_id])
			{
				tick_source.Play();
				if(player_focus[keyboard_id] == 0)
				{
					//Vehicle Selector
					if(vehicle_type[keyboard_id] > 0)
					{
						vehicle_type[keyboard_id] --;
						vehicle_color[keyboard_id] = 0;
					}
					else
					{
						vehicle_type[keyboard_id] = 2;
						vehicle_color[keyboard_id] = 0;
					}
				}
				else if(player_focus[keyboard_id] == 2)
				{
					// Drinks Selector
					if(drinks[keyboard_id] > 0)
					{
						drinks[keyboard_id] --;
					}
					else
					{
						drinks[keyboard_id] = 6;
					}
				}
				else if(player_focus[keyboard_id] == 1)
				{
					//Color Selector
					int modif = vehicle_color[keyboard_id] - 1;
					if(modif > -1)
					{
						vehicle_color[keyboard_id] --;
					}
					else
					{
						if(vehicle_type[keyboard_id] == 0)
							vehicle_color[keyboard_id] = vehicle_1.Length - 1;
						else if(vehicle_type[keyboard_id] == 1)
							vehicle_color[keyboard_id] = vehicle_2.Length - 1;
						else if(vehicle_type[keyboard_id] == 2)
							vehicle_color[keyboard_id] = vehicle_3.Length - 1;
					}
				}
			}

			//Change Focus Keyboard
			int keyboard_t_id = PlayerLockedOffset("Keyboard");
			// Left and right cycle focus through 0..2 and move the slot's arrow to the matching
			// column through UpdateFocusArrows.
			if(keyboard_t_id != -1 && Input.GetKeyDown(KeyCode.LeftArrow) && !player_locked[keyboard_t_id])
			{
				tick_source.Play();
				int modif = player_focus[keyboard_t_id] - 1;
				if(modif > -1)
				{
					player_focus[keyboard_t_id] = modif;
					UpdateFocusArrows(modif, keyboard_t_id);
				}
				else
				{
					player_focus[keyboard_t_id] = 2;
					UpdateFocusArrows(2, keyboard_t_id);
				}
			}
			else if(keyboard_t_id != -1 && Input.GetKeyDown(KeyCode.RightArrow) && !player_locked[keyboard_t_id])
			{
				tick_source.Play();
				int modif = player_focus[keyboard_t_id] + 1;
				if(modif < 3)
				{
					player_focus[keyboard_t_id] = modif;
					UpdateFocusArrows(modif, keyboard_t_id);
				}
				else
				{
					player_focus[keyboard_t_id] = 0;
					UpdateFocusArrows(0, keyboard_t_id);
				}
			}

			//Change Focus Gamepad
			for(int i = 0; i < 11; i++)
			{
				int locked_id = PlayerLockedOffset("Gamepad "+(i+1));
				// Horizontal moves are blocked while either latch is set, so a diagonal push
				// counts as one move.
				if(locked_id != -1 && !horizontal_numb[locked_id] && !vertical_numb[locked_id] && !player_locked[locked_id])
				{
					if(Input.GetAxis("Horizontal Gamepad "+(i+1)) < -0.5f)
					{
						horizontal_numb[locked_id] = true;
						tick_source.Play();
						int modif = player_focus[locked_id] - 1;
						if(modif > -1)
						{
							player_focus[locked_id] = modif;
							UpdateFocusArrows(modif, locked_id);
						}
						else
						{
							player_focus[locked_id] = 2;
							UpdateFocusArrows(2, locked_id);
						}
					}
					else if(Input.GetAxis("Horizontal Gamepad "+(i+1)) > 0.5f)
					{
						horizontal_numb[locked_id] = true;
						tick_source.Play();
						int modif = player_focus[locked_id] + 1;
						if(modif < 3)
						{		
							player_focus[locked_id] = modif;
							UpdateFocusArrows(modif, locked_id);
						}
						else
						{
							player_focus[locked_id] = 0;
							UpdateFocusArrows(0, locked_id);
						}
					}
				}
			}
			
			// Gamepad Reset Horizontal
			for(int i = 0; i < 11; i++)
			{
				if(Mathf.Abs(Input.GetAxis("Horizontal Gamepad "+(i+1))) < 0.2f)
				{
					int locked_id = PlayerLockedOffset("Gamepad "+(i+1));
					if(locked_id != -1)
						horizontal_numb[locked_id] = false;
				}
			}

			//Gamepad Toggle Ready
			for(int i = 0; i < 11; i++)
			{
				// Enter toggles the slot between locked and editing, and the arrow is hidden while
				// locked. The first press after joining (player_lock_ready 1) only reveals the
				// slot.
				if(Input.GetButtonDown("Enter Gamepad "+(i+1)))
				{
					tock_source.Play();
					int locked_id = PlayerLockedOffset("Gamepad "+(i+1));
					if(locked_id != -1)
					{
						if(player_lock_ready[locked_id] == 0)
						{
							if(player_locked[locked_id])
							{
								player_locked[locked_id] = false;
								lock_pos[locked_id].GetComponent<SpriteRenderer>().enabled = true;
							}
							else
							{
								player_locked[locked_id] = true;
								lock_pos[locked_id].GetComponent<SpriteRenderer>().enabled = false;
							}
						}
						else
						{
							player_lock_ready[locked_id] = 0;
							lock_pos[locked_id].GetComponent<SpriteRenderer>().enabled = true;
							preview_sprites[locked_id].GetComponent<SpriteRenderer>().enabled = true;
							if(!bottle.enabled)
								bottle.enabled = true;
						}
					}
				}
			}

			//Keyboard Toggle Ready
			if(Input.GetButtonDown("Enter Keyboard"))
			{
				tock_source.Play();
				int locked_id = PlayerLockedOffset("Keyboard");
				if(locked_id != -1)
				{

					if(player_lock_ready[locked_id] == 0)
					{
						if(player_locked[locked_id])
						{
							player_locked[locked_id] = false;
							lock_pos[locked_id].GetComponent<SpriteRenderer>().enabled = true;
						}
						else
						{
							player_locked[locked_id] = true;
							lock_pos[locked_id].GetComponent<SpriteRenderer>().enabled = false;
						}
					}
					else
					{
						player_lock_ready[locked_id] = 0;
						lock_pos[locked_id].GetComponent<SpriteRenderer>().enabled = true;
						preview_sprites[locked_id].GetComponent<SpriteRenderer>().enabled = true;
						if(!bottle.enabled)
							bottle.enabled = true;
					}
				}
			}

			//Check for ready toggle
			bool all_ready = true;
			// all_ready stays true only when every joined slot is locked; unjoined slots are
			// ignored.
			for(int i = 0; i < 8; i++)
			{
				if(!player_locked[i] && player_input[i] != string.Empty)
					all_ready = false;
			}

			// With no players, all_ready would be true with nothing checked, so an empty lobby
			// must not start.
			if(players == 0)
			{
				ready = false;
			}
			else
			{
				ready = all_ready;
			}
		
			//Timer
			if(ready)
			{
				bottle.color = new Color(1,1,1,0.25f);
				foreach(SpriteRenderer sr in preview_sprites) {
					sr.color = new Color(1,1,1,0.25f);
				}

				// The clamp at 0 lets the equality check below fire, and load_once limits the
				// level load to one call.
				count_down = Mathf.Max(0, count_down - Time.deltaTime);
				if(count_down == 0 && !load_once)
				{
					load_once = true;

					for(int i = 0; i < 8; i++)
					{					
						PlayerPrefs.SetString("Player "+(i+1)+" Input", player_input[i]);
						// Unjoined slots save an empty Input and Vehicle "0". Joined slots save
						// ChangeVehicle's code, such as "204".
						PlayerPrefs.SetString("Player "+(i+1)+" Vehicle", player_input[i] == string.Empty ? "0" : prev_variant[i]);
						PlayerPrefs.SetInt("Player "+(i+1)+" Drinks", drinks[i]);
					}

					// Random.Range with ints excludes its maximum, so this picks scene names "1"
					// through total_tracks, e.g. 1..14.
					Application.LoadLevel(Random.Range(1, total_tracks+1).ToString());
				}
			}
			else
			{
				bottle.color = new Color(1,1,1,1);
				foreach(SpriteRenderer sr in preview_sprites) {
					sr.color = new Color(1,1,1,1);
				}

				// Any unlock or new join restarts the full five seconds.
				count_down = 5;
			}
		}		
	}

	void OnGUI()
	{
		GUI.skin = skin;
	
		// User Interface
		int howMany = 0;

		// Each joined slot gets a row at offset_one + btn_height * slot, showing the vehicle type
		// as 1-based and the drinks count.
		for(int i = 0; i < 8; i++)
		{
			if(player_input[i] != string.Empty)
			{
				howMany ++ ;
				// Locked rows draw at 0.25 alpha, and GUIReadyAlpha(1) after the row restores full
				// alpha for the next row.
				if(player_locked[i])
					GUIReadyAlpha(0.25f);

				GUI.Label( new Rect(title_left, (offset_one+btn_height*i), Screen.width, btn_height), "Player "+(i+1), btn_style );
				GUI.Label( new Rect(title_left + Screen.height * 0.23f, (offset_one+btn_height*i),  Screen.width, btn_height), (vehicle_type[i]+1).ToString(), btn_style2 );
				GUI.Label( new Rect(title_left + Screen.height * 0.58f, (offset_one+btn_height*i),  Screen.width, btn_height), drinks[i].ToString(), btn_style2 );

				GUIReadyAlpha(1);
			}
		}

		GUIReadyAlpha(0.5f);
		// The join prompt sits just below the last row, howMany + 0.36 rows down, and disappears
		// once all eight slots are taken.
		if(howMany < 8)
			GUI.Label( new Rect(Screen.height * 0.00f, (offset_one+btn_height*(howMany+0.36f)+1), Screen.width, btn_height), "Press ENTER / A to Join.. ", ttl_style );

		GUI.Label(new Rect(Screen.height * 0.04f, Screen.height * 0.04f, Screen.width, Screen.height), "Press ESCAPE / START to go Back", ttl2_style);
		GUI.Label(new Rect(0, Screen.height * 0.04f, Screen.width - Screen.height * 0.04f, Screen.height), "Press ENTER / A to Ready or Cancel", ttl3_style);

		if(ready)
		{
			GUI.color = new Color(1,1,1,1);
			if(count_down > 0)
			{
				GUI.Label( new Rect(0f, 0f, Screen.width, Screen.height), "Setup done in    ", cntt_style );
				// Ceiling keeps the display at 5 through 1 during the count, e.g. 4.2 seconds left
				// reads 5.
				GUI.Label( new Rect(Screen.width * 0.5f + Screen.height * 0.16f, 0f, Screen.width, Screen.height), Mathf.CeilToInt(count_down).ToString(), cnt_style );
				GUI.Label(new Rect(0, Screen.height * 0.08f, Screen.width, Screen.height), "Press ENTER / A to Cancel", cntt2_style);
			}
			else
			{
				GUI.Label( new Rect(0f, 0f, Screen.width, Screen.height), "Loading..", cntt_style );
			}
		}
	}

	/// <summary>
	/// Sets the GUI alpha, quartered during the countdown so the list fades behind it. A locked row
	/// then draws at 0.25 * 0.25 = 0.0625.
	/// </summary>
	void GUIReadyAlpha(float a)
	{
		if(ready)
		{
			GUI.color = new Color(1,1,1,a * 0.25f);
		}
		else
		{
			GUI.color = new Color(1,1,1,a);
		}
	}
	
	/// <summary>
	/// True when any slot already holds this device name; this stops a device from joining twice.
	/// </summary>
	bool PlayerLocked(string str)
	{
		bool bl = false;
		for(int i = 0; i < player_input.Length; i++)
		{
			if(!bl && player_input[i] == str)
			{
				bl = true;
			}
		}
		return bl;
	}

	/// <summary>
	/// Index of the first slot holding this device name, or -1 when it has not joined.
	/// </summary>
	int PlayerLockedOffset(string str)
	{
		int lockedOffset = -1;
		for(int i = 0; i < player_input.Length; i++)
		{
			if(lockedOffset == -1 && player_input[i] == str)
			{
				lockedOffset = i;
			}
		}
		return lockedOffset;
	}

	/// <summary>
	/// Builds a code per slot from type+1 followed by color+1 padded to two digits: type 1 color 3
	/// gives "204", and type 0 color 11 gives "112". The sprite is reassigned only when the code
	/// differs from the saved one, so the first frame, with every code saved as "0", sets all
	/// previews.
	/// </summary>
	void ChangeVehicle()
	{
		for(int i = 0; i < 8; i++)
		{
			string preview_str = string.Empty;

			if(vehicle_color[i] < 9)
				preview_str = ""+(vehicle_type[i]+1)+"0"+(vehicle_color[i]+1);
			else
				preview_str = (vehicle_type[i]+1).ToString()+(vehicle_color[i]+1).ToString();
			
			if(preview_str != prev_variant[i])
			{
				if(vehicle_type[i] == 0)
					preview_sprites[i].sprite = vehicle_1[vehicle_color[i]];
				else if(vehicle_type[i] == 1)
					preview_sprites[i].sprite = vehicle_2[vehicle_color[i]];
				else if(vehicle_type[i] == 2)
					preview_sprites[i].sprite = vehicle_3[vehicle_color[i]];
			}
			
			if(preview_str == "000")
				prev_variant[i] = "0";
			else
				prev_variant[i] = preview_str;
		}
	}

	/// <summary>
	/// Moves the arrows to world x -1.2, keeping y and z. This is the same column UpdateFocusArrows
	/// uses for focus 0.
	/// </summary>
	void InitLockPosition()
	{
		foreach(Transform trans in lock_pos)
			trans.transform.position = new Vector3(-1.2f, trans.transform.position.y, trans.transform.position.z);
	}

	/// <summary>
	/// Places slot i's arrow for a focus value: world x -1.2 for vehicle, world x 5.82 for drinks,
	/// and the parent's origin for color. Focus 1 zeroes local x and y, while the other two keep y
	/// and z.
	/// </summary>
	void UpdateFocusArrows(int focus, int i)
	{
		if(focus == 0)
		{			
			lock_pos[i].position = new Vector3(-1.2f, lock_pos[i].position.y, lock_pos[i].position.z);
		}
		else if(focus == 1)
		{
			lock_pos[i].localPosition = new Vector3(0, 0, lock_pos[i].localPosition.z);
		}
		else if(focus == 2)
		{
			lock_pos[i].position = new Vector3(5.82f, lock_pos[i].position.y, lock_pos[i].position.z);
		}
	}
}
