/*
 * Runs a four-entry menu (Start, Volume, Controls, Quit) for gamepad or keyboard, with OnGUI
 * drawing each entry according to the active_btn index that Update moves. Update steps the
 * selection with a latch so that one push moves one entry. On Enter it loads the "setup" scene or
 * quits, and while Volume is selected it ramps the listener volume and saves it to PlayerPrefs. A
 * background vehicle loaded from Resources is replaced whenever it strays more than 80 units from
 * this object. Start must run first because it builds the styles, sizes and stored volume the
 * other methods read.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	public AudioSource tick_source, tock_source;

	public Texture2D controls_2D, h_arrows_2D;

	Texture2D white_txtr;
	
	public GUISkin skin;
	
	GUIStyle btn_style, btn_style_active, white_style, credits_style;

	float btn_height, offset_one;

	int active_btn;

	bool axis_numb;

	int scroll_size;
	
	GameObject go;

	float volume;

	void Start () {
	
		// Resets timeScale to 1 so the Time.deltaTime-based volume ramp in Update is not scaled
		// toward zero by a leftover timeScale value.
		Time.timeScale = 1.0f;

		// Only writes the default when no value is stored, so a saved volume survives restarts and
		// the read in Start always finds a key.
		if(!PlayerPrefs.HasKey("volume")) {
			PlayerPrefs.SetFloat("volume",1.0f);
		}

		//loads white texture for menu volume bar
		white_txtr = new Texture2D(1, 1);
		white_txtr.SetPixel(0, 0, Color.white);
		white_txtr.Apply();

		//creates active and inactive menu button sttyles
		btn_style = new GUIStyle();
		// Font sizes follow screen height: on a 1080 px screen the inactive size is 54 and the
		// active size rounds 64.8 to 65.
		btn_style.fontSize = Mathf.RoundToInt(Screen.height * 0.05f);
		btn_style.alignment = TextAnchor.MiddleCenter;
		btn_style.normal.textColor = new Color(1.0f,1.0f,1.0f,0.6f);

		btn_style_active = new GUIStyle();
		btn_style_active.fontSize = Mathf.RoundToInt(Screen.height * 0.06f);
		btn_style_active.alignment = TextAnchor.MiddleCenter;
		btn_style_active.normal.textColor = Color.white;

		//creates credits on left of the screen
		credits_style = new GUIStyle();
		credits_style.fontSize = Mathf.RoundToInt(Screen.height * 0.018f);
		credits_style.alignment = TextAnchor.LowerLeft;
		credits_style.normal.textColor = new Color(1.0f,1.0f,1.0f,0.16f);

		//makes gui style of white texture
		white_style = new GUIStyle();
		white_style.normal.background = white_txtr;

		//sets a bunch of menu grid vars that are needed
		btn_height = Screen.height * 0.12f;
		offset_one = Screen.height*0.34f;
		scroll_size = 4;

		//instantiates headcrab vehs
		SpawnVehHeadcrab();

		//assigns current volume
		volume = PlayerPrefs.GetFloat("volume");
		AudioListener.volume = volume;
	}
	
	void Update () {
	
		// Up is negative on the gamepad axis but positive on the keyboard axis. Setting axis_numb
		// blocks further moves until both axes return near zero.
		if((Input.GetAxis("Gamepad Up Down")<-0.5f&& !axis_numb) || (Input.GetAxisRaw("Vertical Keyboard")>0.5f&& !axis_numb)) {
			axis_numb = true;
			//reduces scroll position
			if(active_btn-1>-1) {
				active_btn-=1;
			}
			else {
				// Wraps from the first entry to the last, index 3.
				active_btn = scroll_size-1;
			}

			tick_source.Play();
		}
		else if((Input.GetAxis("Gamepad Up Down")>0.5f&& !axis_numb) || (Input.GetAxisRaw("Vertical Keyboard")<-0.5f&& !axis_numb)) {
			axis_numb = true;

			if(active_btn+1<scroll_size) {
				active_btn+=1;
			}
			else {
				active_btn =0;
			}

			tick_source.Play();
		}
		else if(Mathf.Abs(Input.GetAxis("Gamepad Up Down"))<0.2f && Input.GetAxisRaw("Vertical Keyboard")==0) {
			axis_numb = false;
		}
		if(Input.GetButtonDown("Enter Keyboard") || Input.GetButtonDown("Enter Gamepad")) {
			// Only Start and Quit act on Enter; Volume and Controls react to selection alone.
			if(active_btn==0) {
				tock_source.Play();
				Application.LoadLevel("setup");
			}
			else if(active_btn==3){
				tock_source.Play();
				Application.Quit();	
			}
		}
		//respawns headcrab veh if gone too far off screen
		if(go) {
			// Distance is checked per axis against this object's position, not as a straight-line
			// distance.
			if(Mathf.Abs(transform.position.x-go.transform.position.x)>80||Mathf.Abs(transform.position.y-go.transform.position.y)>80) {
				Destroy(go);
				go = null;
				SpawnVehHeadcrab();
			}
		}
		//takes care of changing volume
		if(active_btn==1) {
			if(Input.GetAxis("Gamepad Left Right")>0.5f || Input.GetAxisRaw("Horizontal Keyboard")>0.5f) {
				// Volume rises at 1 per second, so the full range takes about one second. It is
				// clamped to [0,1] and saved every frame the input is held.
				volume = Mathf.Min(1.0f,volume+Time.deltaTime);
				AudioListener.volume=volume;
				PlayerPrefs.SetFloat("volume",volume);
			}
			else if(Input.GetAxis("Gamepad Left Right")<-0.5f || Input.GetAxisRaw("Horizontal Keyboard")<-0.5f) {
				volume = Mathf.Max(0.0f,volume-Time.deltaTime);
				AudioListener.volume=volume;
				PlayerPrefs.SetFloat("volume",volume);
			}
		}
	}

	void OnGUI() {
		GUI.skin = skin;

		GUI.Label(new Rect(0,0,Screen.width-Screen.height*0.02f,Screen.height*0.98f), "Created by ALEX SAMPLE" + "\n\n" 
			+ "Music by COMPOSER ONE, COMPOSER TWO, COMPOSER THREE (All Unaffiliated)" + "\n\n" 
			+ "Sound by SOUND ONE, SOUND TWO, SOUND THREE, SOUND STUDIO, SOUND FOUR (All Unaffiliated)"
			+ "\n\n" + "Fonts by TYPE ONE, TYPE TWO (All Unaffiliated)",credits_style);

		//make volume slider visible
		if(active_btn!=0) 
			GUI.Label(new Rect(0, offset_one, Screen.width,btn_height), "Start",btn_style);
		else
			GUI.Label(new Rect(0, offset_one, Screen.width,btn_height), "Start",btn_style_active);
		if(active_btn!=1) {
			GUI.Label(new Rect(0, offset_one+btn_height, Screen.width,btn_height), "Volume",btn_style);
		}
		else {			
			// The bar starts 0.31 of the screen height left of centre and is 0.62 × height ×
			// volume wide, so at full volume it is centred.
			GUI.Box(new Rect(Screen.width*0.5f-Screen.height*0.31f, offset_one+btn_height*1.375f, Screen.height*0.62f*volume,btn_height*0.25f), " ",white_style);
			//horizontal arrows
			GUI.DrawTexture(new Rect(Screen.width*0.5f - Screen.height*0.36f,offset_one+btn_height*0.744f,btn_height*6,btn_height*1.5f),h_arrows_2D);
		}
		if(active_btn!=2) 
			GUI.Label(new Rect(0, offset_one+btn_height*2,Screen.width,btn_height), "Controls",btn_style);
		else {
			// The controls image spans two rows, so Quit is drawn one row lower here, and the
			// block below skips drawing it.
			GUI.DrawTexture(new Rect(Screen.width*0.5f-btn_height*3, offset_one+btn_height*2,btn_height*6,btn_height*2),controls_2D);
			GUI.Label(new Rect(0, offset_one+btn_height*4,Screen.width,btn_height), "Quit",btn_style);
		}
		if(active_btn!=2) {
			if(active_btn!=3) {
				GUI.Label(new Rect(0, offset_one+btn_height*3,Screen.width,btn_height), "Quit",btn_style);
			}
			else {
				GUI.Label(new Rect(0, offset_one+btn_height*3,Screen.width,btn_height), "Quit",btn_style_active);
			}
		}
	}

	//instantiates new headcrab veh
	void SpawnVehHeadcrab() {
		// The integer overload excludes the upper bound, so values run from 1 to 20. Values below
		// 10 get a "0" inserted: a model of 2 with a value of 7 gives "Vehicle 207", and 15 gives
		// "Vehicle 215".
		float random_color = Random.Range(1,21);
		if(random_color<10) {
			go = Instantiate(Resources.Load("Vehicles/Vehicle "+ Random.Range(1,4) + "0" + random_color),
			                 new Vector3(Random.Range(-15.1f,15.1f),-40.0f,-2.0f),Quaternion.identity) as GameObject;
		}
		else {
			go = Instantiate(Resources.Load("Vehicles/Vehicle "+ Random.Range(1,4) + "" + random_color),
			                 new Vector3(Random.Range(-15.1f,15.1f),-40.0f,-2.0f),Quaternion.identity) as GameObject;
		}
		// The loaded prefab must carry a Vehicle component, or the next line dereferences null.
		Vehicle ve = go.GetComponent<Vehicle>();
		ve.headcrab = true;
		ve.drinks = 6;
		ve.force = 1.0f;
	}
}
