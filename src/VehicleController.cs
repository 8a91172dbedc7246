/*
 * Drives a wheeled vehicle from on-screen gas, brake and gear pads. Start places the pads relative
 * to the right screen edge and sets up a looping idle sound, and each Update raycasts the mouse
 * (in the Mac and Windows editors) or every touch into the scene to set apply_gas or apply_brakes.
 * Those flags become power or brake values for the four WheelColliders in wheels, where indices 0
 * and 1 steer and 2 and 3 always get motor torque. Update also spins the visual wheels, bends the
 * idle pitch and publishes speed, currentGear and motorRPM, and skips all of it while paused,
 * after game over, or while isGameStart is true.
 */
using UnityEngine;


public class VehicleController : MonoBehaviour
{

	/// <summary>
	/// Each element must carry a WheelCollider; GetCollider reads indices 0 to 3, so at least four
	/// are needed.
	/// </summary>
	public Transform[] 		wheels;
	/// <summary>
	/// Two transforms turned about their y axis to show steering.
	/// </summary>
	public Transform[] 		frdisks;
	/// <summary>
	/// Visual wheels, all spun from the rpm of wheels[0].
	/// </summary>
	public Transform[] 		tyre;

	private GameObject		car;				// your vehicle
	public Vector3 			Center_of_Mass;	// tells the game where the center of mass is located
	public Vector3 			Center_of_Mass_Break;	// tells the game where the center of mass when breaking is located
	public float 			enginePower;	// the power sent to wheels
	public float 			maxSteer = 30;	// the max steering angle for wheels
	/// <summary>
	/// Start replaces this with 270 divided by the saved "steer" setting.
	/// </summary>
	public float			divider = 30;	// a divider for making turns more effective
	/// <summary>
	/// Cleared at the start of each driving frame and scaled by enginePower before it becomes motor
	/// torque.
	/// </summary>
	public float 			power=0;		// a global variable to store user input for engine
	public float 			brake=0;		// a global variable to store user input for brakes


	public float 			steer;
	/// <summary>
	/// Toggled by the gear pad; it changes the pad sprite and currentGear, while the torque sign in
	/// Update depends on which pad is held.
	/// </summary>
	public bool 			isForwardGear = true;
	private int 			keypressed=0;

	public GameObject		GasPad;
	public GameObject		BreakPad;
	public GameObject		GearPad;
	public Sprite			gearForward;
	public Sprite			gearReverse;
	public Camera			hcamera;
	private bool			front=false;
	private bool			back=false;
	private bool			apply_gas = false;
	private bool			apply_brakes = false;
	private bool			isPaused=false;
	private bool			animat=false;

	private VehicleController carscript;
	private Vector3			v3StartRot;
	Vector2					v2Axis;
	float 					fStartAngle;
	bool					flag=false;

	private Vector2			lastMousePosition;
	public float			totalRotation;
	private bool			reachedMaxRotation;
	private bool			isMouseUp=false;
	private RuntimePlatform	platform;
	private RaycastHit		hitt;
	public 	int				i=0;
	private RaycastHit		hit, hit2;
	private Ray				ray;
	private bool 			isGameOver = false;
	private 	WheelHit	whit;

	public bool 			isFourWheelDrive;

	public bool				isGameStart;

	/// <summary>
	/// Static, so it can be read without a reference to this component; Start sets it true.
	/// </summary>
	public	static bool	isOutSideGameStarted;

	public AudioClip		sound_carIdle;
	public AudioSource	      	carIdle_audio;
	public AudioClip		  crashsound;
	/// <summary>
	/// Holds Time.timeSinceLevelLoad from Start; Update sets isCollisionEnable back to true once
	/// more than 0.5 s have passed since it.
	/// </summary>
	private float 			timeToCollide;

	private		Texture2D	handleTexture;
	private		RaycastHit		hitinside;

	private 	bool			StartTheCar = false;
	public 		AudioClip		Carignition;
	public 		GameObject		StartTheCarText;
	public 		GameObject		hornButton;
	public 		AudioClip		hornSound;

	public float 	Brake;
	private bool	iscollided;
	private string 	gearstring = "Forward";

	private bool	isCollisionEnable = true;
	private bool	EngineStart = true;

	public bool		soundPlay = true;
	public bool		soundStopFlag = true;

	/// <summary>
	/// True in a frame when the gas pad is held; it steers the idle pitch.
	/// </summary>
	private bool	touchDown;

	private	string	previousCollider = string.Empty;
	public float 	forceStrength;

	/// <summary>
	/// Record which direction the last one-frame brake pulse was for, so a pad held at speed brakes
	/// once and then drives.
	/// </summary>
	bool isGoingForward;
	bool isGoingReverse;

	// Read by VehicleGUI: the gear (1 forward, -1 reverse), the driven wheels' rpm and the speed in km/h.
	public int		currentGear = 1;
	public float	motorRPM;
	public float	speed;

	void  Start (){

		// Time.timeScale is global, so it is set back to 1 here whatever an earlier scene left.
		Time.timeScale = 1;

		isOutSideGameStarted  = true;
		isGameStart = false;
		rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		timeToCollide = Time.timeSinceLevelLoad;
		isCollisionEnable = true;
		iscollided = false;

		rigidbody.centerOfMass  = Center_of_Mass;
		
		isForwardGear = true;

		apply_gas = false;
		apply_brakes = false;

		// The platform is kept and compared below to pick mouse or touch input.
		platform = Application.platform;

		carscript =(VehicleController) transform.GetComponent("VehicleController");

		flag = false;

		//getting  the world position for a give screenPoint in [pixels] using current main camera.
		Vector3 screenPoint = hcamera.WorldToScreenPoint(GasPad.transform.position);
		// Only x changes; y and the depth z from WorldToScreenPoint are kept, so
		// ScreenToWorldPoint returns the pad at its old height and distance. On an 800-wide screen
		// the gas pad lands at x 730, on 1600 at 1460.
		screenPoint.x = Screen.width - Utils.getX(70);
		//getting actual world postion using new Screen position
		//Applying new position to gas pad so it set its position properly after every resulotion changes.
		GasPad.transform.position = hcamera.ScreenToWorldPoint(screenPoint);
		
		screenPoint = hcamera.WorldToScreenPoint(BreakPad.transform.position);
		screenPoint.x = Screen.width - Utils.getX(180);
		BreakPad.transform.position = hcamera.ScreenToWorldPoint(screenPoint);

		screenPoint = hcamera.WorldToScreenPoint(GearPad.transform.position);
		screenPoint.x = Screen.width - Utils.getX(80);
		GearPad.transform.position = hcamera.ScreenToWorldPoint(screenPoint);

		// Example: a saved steer of 10 gives 27; with no saved value the default 15 gives 18.
		divider = 270f/PlayerPrefs.GetInt("steer", 15);

		// A stored value other than 1, or none, leaves only wheels 2 and 3 driven.
		isFourWheelDrive = PlayerPrefs.GetInt("fourwheeldrive") == 1 ? true : false;	

		sound_carIdle = (AudioClip) Resources.Load("Sounds/Car Idle", typeof(AudioClip));

		handleTexture = (Texture2D) Resources.Load ("handle", typeof(Texture2D));

		// The source is created here rather than taken from the inspector, so carIdle_audio exists
		// only after Start; it starts two seconds later and loops.
		carIdle_audio = transform.gameObject.AddComponent<AudioSource>();
		carIdle_audio.clip = sound_carIdle;
		carIdle_audio.playOnAwake = false;
		carIdle_audio.rolloffMode = AudioRolloffMode.Linear;
		carIdle_audio.volume = 0.6f;
		carIdle_audio.loop  = true;
		carIdle_audio.PlayDelayed(2);
	}
	/// <summary>
	/// SoundPlayOneTime and SoundStop set soundPlay and soundStopFlag to opposite values; only
	/// SoundStop also halts the idle loop.
	/// </summary>
	public void SoundPlayOneTime()
	{
		soundPlay = false;
		soundStopFlag = true;
	}
	
	public void SoundStop()
	{
		carIdle_audio.Stop();	
		soundStopFlag = false;
		soundPlay = true;
	}
	
	/// <summary>
	/// While temp is true, Update skips all driving input and wheel updates.
	/// </summary>
	public void isGameStarted( bool temp){
		isGameStart = temp;
	}

	public void Default()
	{
		GearPad.GetComponent<SpriteRenderer>().sprite = gearForward;
	}

	void  Update (){

		// Escape loads scene index 1 regardless of pause or game state.
		if(Input.GetKeyDown(KeyCode.Escape))
		{	
			Application.LoadLevel(1);
		}
		if(!isPaused && !isGameOver && !isGameStart)
		{
			ray = hcamera.ScreenPointToRay(Input.mousePosition);

			// A touch replaces the mouse ray; both are recomputed below per platform.
			if(Input.touchCount>0)
				ray = hcamera.ScreenPointToRay(Input.GetTouch(0).position);

			// Reapplied every driving frame, so changes to Center_of_Mass take effect at once.
			rigidbody.centerOfMass = Center_of_Mass;
			
			GasPad.transform.localRotation = Quaternion.Euler(0,0,0);
			BreakPad.transform.localRotation = Quaternion.Euler(0,0,0);
			
			// Cleared every frame; the pad flags, which persist across frames, rebuild them below.
			power = 0;
			brake = 0;

		 	int i = 0;
			Touch touch;
			int touchCount = Input.touchCount;
			// On Android and iPhone, lifting every finger releases both pads.
			if (touchCount == 0) {
				if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
				{
					power			= 0;
					brake 			= 0;
					apply_brakes 	= false;
					apply_gas 		= false;
				}
			
				
			}
			touchDown = false;
			// The Mac and Windows editors use the mouse path. Every other platform uses the touch path.
			if(platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor)
			{
				ray = hcamera.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit))
				{
					// A held button keeps gas on each frame, while brake and gear react only on
					// the press frame, so one click toggles the gear once.
					if(Input.GetMouseButton(0))
					{
						if(hit.collider.gameObject == hornButton && EngineStart == true){
							audio.PlayOneShot(hornSound);
						}
						if(hit.collider.gameObject == GasPad)
						{
							Debug.Log(hit.collider.gameObject.name);
							apply_gas 		= true;
							apply_brakes 	= false;
							touchDown = true;
	
						}
					}
				
					if(Input.GetMouseButtonDown(0))
					{
						if(hit.collider.gameObject == BreakPad){
							Debug.Log(hit.collider.gameObject.name);
							apply_brakes 	= true;
							apply_gas		= false;
						}
						if(hit.collider.gameObject  == GearPad){
							Debug.Log(hit.collider.gameObject.name);
							if(isForwardGear){
								hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite  = gearReverse;
							}
							else{
								hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite  = gearForward;
							}
							isForwardGear = !isForwardGear;
						}
					}
					// Releasing over either pad clears both; releasing elsewhere leaves the
					// current pad flag set.
					if(Input.GetMouseButtonUp(0) && Physics.Raycast(ray, out hit))
					{
						if(hit.collider.gameObject == GasPad || hit.collider.gameObject == BreakPad)
						{
							power			= 0;
							brake 			= 0;
							apply_brakes 	= false;
							apply_gas 		= false;
						}
					}
				}
				// Pitch climbs 0.01 per frame while gas is held until it passes 1.4 (about 1.41 at
				// most), and otherwise falls 0.02 per frame toward 1.0.
				if(touchDown)
				{
					if(carIdle_audio.pitch <= 1.4f)
					{
						carIdle_audio.pitch += 0.01f;
					}
				}
				else if(!touchDown)
				{
					if(carIdle_audio.pitch > 1.0f)
					{
						carIdle_audio.pitch -= 0.02f;
					}
					else if(carIdle_audio.pitch < 0)
					{
						carIdle_audio.pitch = 0.0f;
					}
				}
			}
				
			else
			{
				bool istouchActive = false;
	            // First pass: for each touch, a Began phase acts like a mouse press and an Ended
	            // phase over either pad releases both.
	            for(i=0; i <touchCount;i++)
	            {
		       		if(!isGameOver)
		            {
			            	touch = Input.GetTouch(i);
			            	ray = hcamera.ScreenPointToRay(touch.position);
			                if(Physics.Raycast(ray, out  hit))
							{
			                    if(touch.phase == TouchPhase.Began)
			                    {
									if(hit.collider.gameObject == hornButton  && EngineStart == true){
										audio.PlayOneShot(hornSound);
									}
									if(hit.collider.gameObject == GasPad)
									{
										apply_gas 		= true;
										apply_brakes 	= false;
										touchDown = true;
									}
									if(hit.collider.gameObject == BreakPad)
									{
										apply_brakes 	= true;
										apply_gas		= false;
									}
									if(hit.collider.gameObject  == GearPad){
										if(isForwardGear){
											hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite  = gearReverse;
										}
										else{
											hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite  = gearForward;
										}
										isForwardGear = !isForwardGear;
									}
								}
							
								if(touch.phase == TouchPhase.Ended)
								{
			                        if(hit.collider.gameObject == GasPad ||  hit.collider.gameObject == BreakPad)
									{
										power			= 0;
										brake 			= 0;
										apply_brakes 	= false;
										apply_gas 		= false;
									}
								}
							}
						}
					}
				// Second pass: gas counts as held if any touch, in any phase, is over GasPad.
				touchDown = false;
		          for(i=0; i <touchCount;i++)
	              {
		       		if(!isGameOver)
		            {
			            	touch = Input.GetTouch(i);
			            	ray = hcamera.ScreenPointToRay(touch.position);
			                if(Physics.Raycast(ray, out  hit) && hit.collider.gameObject == GasPad)
							{
								touchDown=true;
								break;
							}
						}
					}
				// Gas is reasserted only while the idle loop plays and pitch is at most 1.4; above
				// that apply_gas keeps its previous value.
				if(carIdle_audio.isPlaying && touchDown)
				{
					if(carIdle_audio.pitch <= 1.4f)
					{
						carIdle_audio.pitch += 0.01f;
						apply_gas 		= true;
						apply_brakes 	= false;
					}
				}
				else if(carIdle_audio.isPlaying && touchDown == false && carIdle_audio.pitch >= 1.0f)
				{
					carIdle_audio.pitch -= 0.02f;
					power			= 0;
					brake 			= 0;
					apply_gas 		= false;
				}
			
			}
			if(apply_gas){
				GasPad.transform.localRotation = Quaternion.Euler(30,0,0);

				// sqrMagnitude 10 is about 3.16 m/s. The first gas frame at or above that speed
				// with isGoingForward false applies a brake pulse of mass * 0.005 (7.5 for 1500
				// kg) instead of drive; isGoingForward then stays true, so the next frame drives
				// with power 0.6.
				if(rigidbody.velocity.sqrMagnitude >= 10 && !isGoingForward){
					brake 	= rigidbody.mass * 0.005f;
					isGoingReverse = false;
					isGoingForward = true;
				}

				else{
					power	= 0.6f;
				}
			}
			else if(apply_brakes){
				BreakPad.transform.localRotation = Quaternion.Euler(30,0,0);
				Debug.Log(rigidbody.velocity.sqrMagnitude);

				if(rigidbody.velocity.sqrMagnitude >= 10 && !isGoingReverse){
					brake 	= rigidbody.mass * 0.005f;
					isGoingReverse = true;
					isGoingForward = false;
	    		}

				else{
					// The brake pad at low speed, or after its own pulse, drives backward with
					// power -0.6.
					power 	= -0.6f;
				}

			}

			// Example: 0.6 with enginePower 1000 gives 600 motor torque.
			power = power * enginePower;

			// steer is not changed in this class; whatever value it holds goes to wheels 0 and 1.
			GetCollider(0).steerAngle =  steer;
			GetCollider(1).steerAngle =  steer;
		
			// A brake pulse also cuts drive on wheels 2 and 3 for that frame, while 0 and 1 keep
			// their last motor torque.
			if(brake > 0)
			{
				GetCollider(0).brakeTorque  = brake;
				GetCollider(1).brakeTorque 	= brake;
				
				GetCollider(2).brakeTorque =  brake;
				GetCollider(3).brakeTorque =  brake;
				
				GetCollider(2).motorTorque =  0;
				GetCollider(3).motorTorque =  0;
			}
			else
			{
				GetCollider(0).brakeTorque  = 0;
				GetCollider(1).brakeTorque  = 0;
				GetCollider(2).brakeTorque  = 0;
				GetCollider(3).brakeTorque  = 0;
				GetCollider(2).motorTorque = power;
				GetCollider(3).motorTorque = power;
		
				// Without four-wheel drive, wheels 0 and 1 keep whatever motor torque they last
				// had.
				if (isFourWheelDrive) 
				{
					GetCollider(0).motorTorque = power;
					GetCollider(1).motorTorque = power;
				}
			}
		
			// A saved "steering" of 0 mirrors the collider steer angle; any other value uses
			// device tilt at 20 degrees per unit, e.g. acceleration.x 0.5 gives 10 degrees.
			if(PlayerPrefs.GetInt("steering") == 0){
				frdisks[0].localRotation	  	= Quaternion.Euler( 0, GetCollider(0).steerAngle , 0);
				frdisks[1].localRotation	  	= Quaternion.Euler( 0, GetCollider(1).steerAngle , 0);
			}
			else{
				frdisks[0].localRotation	  	= Quaternion.Euler( 0, Input.acceleration.x * 20 , 0);
				frdisks[1].localRotation	  	= Quaternion.Euler( 0, Input.acceleration.x * 20 , 0);
			}

			foreach (Transform wheel in tyre)
			{
	
				// rpm * 6 is degrees per second (360 / 60), e.g. 100 rpm spins 600 degrees per
				// second, scaled by the frame time.
				wheel.Rotate( GetCollider(0).rpm * 6f * Time.deltaTime, 0, 0);
			}
			// m/s times 3.6 gives km/h: 10 m/s shows as 36.
			speed = rigidbody.velocity.magnitude * 3.6f;
			currentGear = isForwardGear ? 1 : -1;
			// The absolute value of the sum, halved: rpms of 200 and 220 give 210.
			motorRPM = Mathf.Abs(GetCollider(2).rpm + GetCollider(3).rpm) / 2;
			if(Time.timeSinceLevelLoad - timeToCollide > 0.5f && isCollisionEnable ==  false){
				isCollisionEnable = true;
			}
		}
	}

	public void stopAllSounds(){
		carIdle_audio.Stop();
	}
	
	WheelCollider GetCollider(int n)
	{
		// Looks the component up on every call, several times per frame.
		return wheels[n].gameObject.GetComponent<WheelCollider>();  
	} 
	
	/// <summary>
	/// Holds all four wheels with brake torque mass * 0.9 and cuts drive on wheels 2 and 3. Update
	/// skips while paused, so these stay until it next writes them after unpausing.
	/// </summary>
	public void Pause(bool val)
	{
		isPaused 		= 	val;
		power			= 	0;
		brake 			= 	0;
		apply_brakes 	= 	false;
		apply_gas 		= 	false;
	
		GetCollider(0).brakeTorque  = rigidbody.mass * 0.9f;
		GetCollider(1).brakeTorque  = rigidbody.mass * 0.9f;
		GetCollider(2).brakeTorque  = rigidbody.mass * 0.9f;
		GetCollider(3).brakeTorque  = rigidbody.mass * 0.9f;
		GetCollider(2).motorTorque  	= 0;
		GetCollider(3).motorTorque  	= 0;
	}
	
	void SetGameOverWithCrash(bool val){
	
		isGameOver  = val;
	}
	void OnCollisionEnter (Collision collision) {

	}
	void OnCollisionStay(Collision collision){		
	}
	/// <summary>
	/// These three helpers look only at the first touch and return false when there are no touches.
	/// </summary>
	bool isTouchDown(){
		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Began)
				return true;
		}	
		return false;
	}
	bool isTouchMoved(){
		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
				return true;
		}	
		return false;
	}
	bool isTouchEnded(){
		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Ended)
				return true;
		}	
		return false;
	}
		
}
