/*
 * Drives one 2D race car: each frame Update turns input into a steering value h and a throttle
 * value force, and each physics step FixedUpdate turns these into forces, rotation, drag and drift
 * effects on the Rigidbody2D. A random offset that grows with the drink count wanders the steering
 * input. Collisions lower hp and state, which scale engine force and darken the smoke. Checkpoint
 * triggers count laps and report the finish to the Game component on the main camera. Retiring, by
 * finishing, reaching zero hp or idling for 20 seconds, zeroes input and fades the car out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Vehicle : MonoBehaviour {
	public AudioClip engine_sound;
	public AudioClip skid_tar_sound;
	public AudioClip skid_ground_sound;
	public AudioClip crash_sound;
	private AudioSource engine_source;
	private AudioSource skid_source;
	private AudioSource crash_source;
	//Speed is the top speed of the vehicle
	public float speed;
	//Acceleration is the culmulative acceleration per sec
	//while holding the direction key
	public float acceleration;
	//Braking is the the amount of deceleration when
	//changing the direction
	public float braking;
	//Turn speed is the rate at wich the vehicle can turn
	public float turn_speed;
	public float influence_speed;
	public float influence;
	public float hp;
	public bool driver;
	public float state;
	public string player_input;
	public Transform left_front_wheel;
	public Transform right_front_wheel;
	private Vector2 curr_speed_2D;
	private Rigidbody2D rigidbody_2D;
	private SpriteRenderer sprite_renderer;
	private ParticleSystem dust_system;
	private ParticleSystem smoke_system;
	private Game game_script;
	private List<GameObject> last_bumped = new List<GameObject>();
	private float h;
	private float v;
	private float drunk_factor;
	private float drunk_adjust;
	private float rev_volume = 0.1f;
	public float force;
	private float curr_speed;
	private float nxt_d;
	private float nxt_h;
	private float nxt_force;
	private float prev_rotation;
	private float delta_rotation;
	private float start_drag;
	private float vel_angle;
	private float transform_angle;
	private float anti_force;
	private float deceleration;
	private bool drifting;
	private bool fixed_time_impacted;
	private Transform left_burnout;
	private Transform right_burnout;
	public Transform left_rear_tire;
	public Transform right_rear_tire;
	private GameObject skid_marks;
	private string track_type;
	private int checkpoint;
	public int checkpoints;
	public int max_laps;
	private int laps;
	public bool finished;
	public float track_time;
	private float last_dir;
	private float boost;
	public bool started;
	public bool headcrab;
	private float last_collision;
	public int collisions;
	public float hp_percentage;
	public int player_num;
	public int drinks = -1;
	private float add_rev;
	private float last_input;
	
	void Start() {
		rigidbody_2D = GetComponent<Rigidbody2D>();
		sprite_renderer = GetComponentInChildren<SpriteRenderer>();
		// The child ParticleSystems are taken by index: the third is smoke, and the first or
		// second is dust depending on the surface, so the car needs at least three in this order.
		smoke_system = GetComponentsInChildren<ParticleSystem>()[2];
		game_script = Camera.main.GetComponent<Game>();
		skid_marks = GameObject.FindGameObjectWithTag("SkidMarks");
		// Scaling by mass makes the same speed setting give similar acceleration for heavier and
		// lighter cars, since the force is later divided by mass.
		speed *= rigidbody_2D.mass;
		state = 1f;
		// This is the coasting rate of force per second with no input; at .2, full throttle takes
		// 5 seconds to fade to zero.
		deceleration = .2f;
		driver = true;
		
		engine_source = gameObject.AddComponent<AudioSource>();
		engine_source.loop = true;
		engine_source.volume = 0f;
		engine_source.clip = engine_sound;
		engine_source.Play();
		
		crash_source = gameObject.AddComponent<AudioSource>();
		crash_source.loop = false;
		crash_source.volume = 0f;
		crash_source.clip = crash_sound;
		
		skid_source = gameObject.AddComponent<AudioSource>();
		skid_source.loop = true;
		skid_source.volume = 0f;
		
		engine_source.spatialBlend = 1f;
		engine_source.rolloffMode = AudioRolloffMode.Linear;
		
		crash_source.spatialBlend = 1f;
		crash_source.rolloffMode = AudioRolloffMode.Linear;
		
		skid_source.spatialBlend = 1f;
		skid_source.rolloffMode = AudioRolloffMode.Linear;
		
		if(Application.loadedLevelName != "main_menu"){
			crash_source.maxDistance = 120f;
			skid_source.maxDistance = 120f;
			engine_source.maxDistance = 120f;
		}else{
			crash_source.maxDistance = 40f;
			skid_source.maxDistance = 40f;
			engine_source.maxDistance = 40f;
		}
		
		// Headcrab cars always use the tar surface, start at once and hold full throttle in
		// Controls.
		if(!headcrab){
			track_type = game_script.track_type;
		}else{
			track_type = "Tar";
		}
		start_drag = rigidbody_2D.drag;
		// The ground surface cuts drag by a quarter and uses the second dust system and the ground
		// skid clip.
		if(track_type == "Ground"){
			start_drag *= .75f;
			rigidbody_2D.drag *= .75f;
			rigidbody_2D.angularDrag *= .75f;
			dust_system = GetComponentsInChildren<ParticleSystem>()[1];
			skid_source.clip = skid_ground_sound;
		}else{
			dust_system = GetComponentsInChildren<ParticleSystem>()[0];
			skid_source.clip = skid_tar_sound;
		}
		skid_source.Play();
		
		if(headcrab){
			started = true;
		}
		// A value of -1 means no drink count was set on the car, so it is read from the per-player
		// PlayerPrefs key.
		if(drinks == -1){
			drinks = PlayerPrefs.GetInt("Player " + player_num + " Drinks");
		}
		// For example, 2 drinks let the offset drift up to 10 per second, capped at ±.25.
		influence_speed = drinks * 5f;
		influence = drinks * .125f;
	}
	
	void Update() {
		Controls();
		TurnFrontWheels();
		BoostFade();
		last_collision += Time.deltaTime;
		last_input += Time.deltaTime;
		// Controls resets last_input on any throttle, handbrake, steering or speed above .02, so
		// 20 seconds without these retires the car.
		if(last_input > 20 && !finished){
			RetireTimeout();
		}
		// The enabled checks make these branches run only once per pause change instead of every
		// frame.
		if(game_script && game_script.paused && engine_source && engine_source.enabled){
			engine_source.enabled = false;
			skid_source.enabled = false;
		}else if(game_script && !game_script.paused && engine_source && !engine_source.enabled){
			engine_source.enabled = true;
			skid_source.enabled = true;
		}
	}
	
	void FixedUpdate() {
		curr_speed_2D = rigidbody_2D.velocity;
		curr_speed = curr_speed_2D.magnitude;
		// Cleared each physics step so that Crash takes damage from at most one new collision per
		// step.
		fixed_time_impacted = false;
		Accelerate();
		Turn(); 
		Friction();
		Drift();
	}
	
	void OnCollisionEnter2D(Collision2D coll) {
		Crash(coll);
	}
	
	void OnTriggerEnter2D(Collider2D coll) {
		switch(coll.tag){
			case "CheckPoint":		
				CheckPointSystem(coll);									
				break;
		}
	}
	
	void OnTriggerStay2D(Collider2D coll) {
		switch(coll.tag){
			case "Boost":
				BoostSystem(coll);								
				break;
		}
	}
	
	void OnTriggerExit2D(Collider2D coll) {
		
	}
	
	void Controls() {
		if(!finished && started) {
			//Influence
			drunk_adjust = Random.Range((-influence_speed * Time.deltaTime), (influence_speed * Time.deltaTime));
			nxt_d = drunk_factor + drunk_adjust;
			if(nxt_d < -influence){
				drunk_factor = -influence;
			}else if(nxt_d > influence){
				drunk_factor = influence;
			}else{
				drunk_factor = nxt_d;
			}
			if(driver) {
				// Raw input plus the offset is clamped to -1..1; sober players, with influence 0,
				// use the smoothed axis instead.
				nxt_h = (Input.GetAxisRaw("Horizontal "+player_input) + drunk_factor);
				if(influence == 0f){
					h = Input.GetAxis("Horizontal "+player_input);
				}else if(nxt_h < -1){
					h = -1;
				}else if(nxt_h > 1){
					h = 1;
				}else{
					h = nxt_h;
				}
				if(h != drunk_factor || curr_speed > .02f){
					last_input = 0f;
				}
				if(headcrab){
					v = 1f;
				}else if(!Input.GetButton("Handbrake "+player_input)) {
					v = Input.GetAxisRaw("Vertical "+player_input);
				}else{
					v = 0f;
				}
				
				// Force moves toward v. Against the current sign it first brakes to zero at the
				// braking rate, then builds at the acceleration rate but never past v; for
				// example, force 0, v 1, acceleration 2 and dt .02 give .04.
				if(v > 0) {
					last_input = 0f;
					if(force < 0) {
						force = Mathf.Min(0,force + v * Time.deltaTime * braking);
					}else if(force < 1) {
						nxt_force = Mathf.Min(v, force + v * Time.deltaTime * acceleration);
						force = Mathf.Max(force, nxt_force);
					}
				}else if (v < 0) {
					last_input = 0f;
					if(force > 0) {
						force = Mathf.Max(0,force + v * Time.deltaTime * braking);
					}else if(force > -1) {
						nxt_force = Mathf.Max(v, force + v * Time.deltaTime * acceleration);
						force = Mathf.Min(force, nxt_force);
					}
				}else if(Input.GetButton("Handbrake "+player_input)) {
					last_input = 0f;
					if(force > 0) {
						force = Mathf.Max(0f, force - Time.deltaTime * braking * 1.25f);
					}else if(force < 0) {
						force = Mathf.Min(0f, force + Time.deltaTime * braking * 1.25f);
					}
				}else{
					if(force > 0f) {
						force = Mathf.Max(0f, force - Time.deltaTime * deceleration);
					}else if(force < 0f) {
						force = Mathf.Min(0f, force + Time.deltaTime * deceleration);
					}
				}
			}
			// Below .2 speed with no throttle the car is snapped to a full stop.
			if(v == 0 && curr_speed < .2f) {
				force = 0f;
				rigidbody_2D.velocity = Vector2.zero;	
			}
			vel_angle = Vector2Angle(curr_speed_2D);
			// Both angles are degrees clockwise from up; when force is zero or negative the
			// heading is flipped 180 so reversing compares against the rear.
			if(force > 0) { 
				transform_angle = (360f - transform.localEulerAngles.z);
			}else{
				float temp = 360f - transform.localEulerAngles.z + 180f;
				transform_angle = (temp > 360f) ? temp - 360f : temp;
			}
			
			if(curr_speed > .1f) {
				// anti_force is the slip: 0 when moving along the heading, .5 sideways, 1
				// backwards. With throttle held it caps force at 1 minus slip; without throttle it
				// bleeds force by 5% of the slip each frame.
				anti_force = Mathf.Abs((Mathf.DeltaAngle(vel_angle,transform_angle))/180f);
				if(v != 0) {
					if(force > 0f) {
						force = Mathf.Min(force, 1f - anti_force);
					}else if(force < 0f) {
						force = Mathf.Max(force, -1f + anti_force);
					}
				}else{
					if(force > 0f) {
						force = Mathf.Max(0f, force - anti_force * .05f);			
					}else if (force < 0f) {
						force = Mathf.Min(0f, force + anti_force * .05f);
					}
				}
			}else{
				anti_force = 0f;
			}
		}else{
			v = 0;
			force = 0f; 
			h = 0;
			
		}
		
		// last_dir keeps the last sign of force so steering stays inverted for reversing after
		// force returns to zero.
		if(force != 0f) {
			last_dir = Mathf.Sign(force);
		}
		
		// add_rev rises to .2 within .2 seconds of throttle and decays at the same rate. For
		// example, speed 10 with add_rev .2 gives volume .2+.4+.2 = .8 and pitch .96.
		if(v != 0) {
			add_rev = Mathf.Min(.2f, add_rev + Time.deltaTime);
		}else{
			add_rev = Mathf.Max(0f, add_rev - Time.deltaTime);
		}
		rev_volume = Mathf.Min(1f, curr_speed * .05f * .4f + .4f + add_rev);
		engine_source.volume = rev_volume;
		engine_source.pitch = (rev_volume * 1.2f);
	}
	
	void Accelerate() {
		if(force > 0) {
			// Force is multiplied by the current drag so it offsets the drag Friction sets. Boost
			// applies only forward, reverse gets 70%, and a wrecked state still gives 10%.
			rigidbody_2D.AddForce(transform.up * speed * force * boost * Mathf.Max(.1f, state) * rigidbody_2D.drag) ;
		}else if(force < 0) {
			rigidbody_2D.AddForce(transform.up * speed * force * Mathf.Max(.1f, state) * rigidbody_2D.drag * .7f);
		}
	}
	
	void Turn() {
		// Rotation per step is proportional to speed, so a stopped car cannot turn, and a negative
		// last_dir flips the steering in reverse.
		transform.Rotate(Vector3.forward * h * -last_dir * turn_speed * curr_speed * .2f);
	}
	
	void Friction() {
		// Drag drops as speed passes 1 and is doubled at zero slip; for example, start_drag 1,
		// speed 4 and slip .5 give 1/4*1.5 = .375.
		rigidbody_2D.drag = (start_drag / Mathf.Max(1f, curr_speed) * (2f - anti_force)); 
	}
	
	void Drift() {
		// When drifting starts, skid marks spawn at the rear tires and are parented to them so
		// they trail the car; the skid sound plays only above speed 2.
		bool nxt_drifting = anti_force > .2f || (Input.GetButton("Handbrake "+player_input) && force != 0);
		if(nxt_drifting != drifting) {
			if(nxt_drifting) {
				if(curr_speed > 2f){
					skid_source.volume = .24f;
				}
				GameObject temp = Instantiate(Resources.Load("Vehicles/SkidMark"+track_type), left_rear_tire.position, Quaternion.identity) as GameObject;
				GameObject temp2 = Instantiate(Resources.Load("Vehicles/SkidMark"+track_type), right_rear_tire.position, Quaternion.identity) as GameObject;
				left_burnout = temp.transform;
				right_burnout = temp2.transform;
				left_burnout.parent = left_rear_tire.transform;
				right_burnout.parent = right_rear_tire.transform;
			}else{
				skid_source.volume = 0f;
				// Finished marks move to the shared SkidMarks holder before they start destroying,
				// so they stay on the track after the car leaves.
				left_burnout.parent = skid_marks.transform;
				right_burnout.parent = skid_marks.transform;
				left_burnout.GetComponent<SkidMark>().StartDestroying();
				right_burnout.GetComponent<SkidMark>().StartDestroying();
			}
		}
		drifting = nxt_drifting;
		
		if(drifting) {
			dust_system.emissionRate = curr_speed * 1f;
			if(!dust_system.enableEmission) {
				dust_system.enableEmission = true;
			}
		}else{
			if(dust_system.enableEmission) {
				dust_system.enableEmission = false;
			}
		}
	}
	
	void TurnFrontWheels() {
		// The outer wheel turns 30 and the inner 40 degrees per unit of h.
		if(h > 0){
			left_front_wheel.localEulerAngles = new Vector3(left_front_wheel.localEulerAngles.x, left_front_wheel.localEulerAngles.y, -30f * h);
			right_front_wheel.localEulerAngles = new Vector3(right_front_wheel.localEulerAngles.x, right_front_wheel.localEulerAngles.y, -40f * h);
		}else{
			left_front_wheel.localEulerAngles = new Vector3(left_front_wheel.localEulerAngles.x, left_front_wheel.localEulerAngles.y, -40f * h);
			right_front_wheel.localEulerAngles = new Vector3(right_front_wheel.localEulerAngles.x, right_front_wheel.localEulerAngles.y, -30f * h);
		}
	}
	
	void Crash(Collision2D coll) {
		// The collisions counter goes up at most once per second.
		if(last_collision > 1f){
			last_collision = 0f;
			collisions += 1;
		}
		GameObject go = coll.gameObject;
		Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
		// Each object can damage this car once per 3 seconds through BumpedCooldown.
		if(!last_bumped.Contains(go) && !fixed_time_impacted) {
			fixed_time_impacted = true;
			StartCoroutine(BumpedCooldown(go));
			float val;
			// Bodies lighter than 50 do no damage, heavier ones scale the impact by 1 -
			// 1/(mass*drag), and colliders without a body deal the full relative speed. For
			// example, hitting a wall at 8 gives dmg .08, crash volume .144 and -.08 hp.
			if(rb) {
				if(rb.mass >= 50f){
					val = coll.relativeVelocity.magnitude * (1f - (1f / (Mathf.Max(1f, rb.mass) * Mathf.Max(1f, rb.drag))));
				}else{
					val = 0f;
				}
			}else{
				val = (coll.relativeVelocity.magnitude);
			}
			float dmg = val * .01f;
			if(dmg > .02f){
				crash_source.volume = Mathf.Min(1f, dmg * 1.8f);
				crash_source.Play();
				if(dmg > .05f){
					ModifyState(-dmg);
				}
			}
		}
	}
	
	public void ModifyState(float val) {
		// hp is floored at 0, and state is hp capped at 1, so hp above 1 absorbs damage before
		// performance drops. Smoke alpha is 1 - state.
		hp = Mathf.Max(0f, hp + val);
		state = Mathf.Min(1f, hp);
		if(hp == 0f){
			RetireTimeout();
		}
		if(state < 1f) {
			if(!smoke_system.enableEmission) {
				smoke_system.enableEmission = true;
			}
			smoke_system.startColor = new Color(0f,0f,0f,1f - state);
		}else{
			if(smoke_system.enableEmission) {
				smoke_system.enableEmission = false;
			}
		}
	} 
	
	IEnumerator BumpedCooldown(GameObject go) {
		last_bumped.Add(go);
		yield return new WaitForSeconds(3);
		last_bumped.Remove(go);
	}
	
	/// <summary>
	/// Returns 0 to 360 degrees clockwise from +y, matching 360 minus the z euler angle.
	/// </summary>
	float Vector2Angle(Vector2 v2) {
		if(v2.x < 0) {
		return 360 - (Mathf.Atan2(v2.x, v2.y) * Mathf.Rad2Deg * -1);
		}else{
		return Mathf.Atan2(v2.x, v2.y) * Mathf.Rad2Deg;
		}
	}
	
	void CheckPointSystem(Collider2D coll) {
		int target = coll.GetComponent<CheckPoint>().num;
		// Checkpoints must be hit in order 1..checkpoints; any out of order are ignored, and
		// hitting the last one wraps back to 0 and counts a lap.
		if(checkpoint + 1 == target) {
			if(target != checkpoints) {			
				checkpoint++;
			}else{
				checkpoint = 0;
				laps += 1;
				//Finish
				if(laps == game_script.active_laps){
					track_time = game_script.timer;
					RetirePlyr();
					game_script.RetirePlayer(player_num, drinks);
				}else if(laps == 1){
					game_script.CheckForRecord(player_num, drinks);
				}
			}
		}
	}
	
	void RetireTimeout(){
		// A timeout or wreck records a time of 0 and reports through the RetirePlayer overload
		// that takes a bool.
		track_time = 0f;
		RetirePlyr();
		game_script.RetirePlayer(player_num, true);
	}
	
	public void RetirePlyr(){
		finished = true;
		skid_source.volume = 0f;
		crash_source.volume = 0f;
		engine_source.volume = 0f;
		// hp is scaled by 50 and rounded, so hp 2 reads as 100.
		hp_percentage = Mathf.RoundToInt(hp * 50f);
		// Disabling the collider stops the retired car from colliding or hitting triggers.
		GetComponentInChildren<Collider2D>().enabled = false;
		// The wheels are hidden at once and the body fades to 20% alpha.
		iTween.ColorTo(left_front_wheel.gameObject, iTween.Hash("time", 0, "a", 0));
		iTween.ColorTo(right_front_wheel.gameObject, iTween.Hash("time", 0, "a", 0));
		iTween.ColorTo(sprite_renderer.gameObject, iTween.Hash("time", 0.034f, "a", .2f));
	}
	
	void BoostSystem(Collider2D coll){
		// While the car is inside a boost trigger, boost is held at 2; once it leaves, BoostFade
		// drops it by 1 per second to the floor of 1.
		boost = 2f;
	}
	
	void BoostFade(){
		boost = Mathf.Max(1f,boost - Time.deltaTime * 1f); 
	}
}
