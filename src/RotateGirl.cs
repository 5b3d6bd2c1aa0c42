/*
 * Turns touch and mouse input into view control. In photo mode, two fingers either zoom by
 * changing thisCamera's field of view or drag the doll within a fixed box. A one-finger drag that
 * starts on "DevojkaHolder" spins the doll about its local z axis. Setting Target restarts
 * Movement, which eases the "holder kamere" object toward the target and keeps "HolderPozadine" in
 * step. Awake must run first, because it finds these objects and records the start positions that
 * a double tap restores.
 */
using UnityEngine;
using System.Collections;

public class RotateGirl : MonoBehaviour {

	public Camera	thisCamera;

    /// <summary>
    /// Static so other code can read it. It is set by a press on "DevojkaHolder" and cleared on
    /// release and during two-touch frames.
    /// </summary>
    public static bool isRotateDoll = false;

	private float	pressed = 0;
	private float	end 	= 0;
	private float	speed 	= 0;
	
	public GameObject 	go_doll;
	
	private GameObject 	go_holder;
	private GameObject	go_pozadine;

	private Vector3		startPosition;
	private Vector3		startPositionDoll;

    /// <summary>
    /// isDoubleTouch is armed by a press-release shorter than 150 ms; startTimeDouble marks the
    /// press that opened the double-tap window.
    /// </summary>
    private bool				isDoubleTouch = false;
    private System.DateTime 	startTimeTap;
	private System.DateTime 	startTimeDouble;

	// ZOOM---------------------------------
	public Camera 	selectedCamera = null;
	
	private float 	touchDelta = 0.0f;
	private float 	speedTouch0 = 0.0f;
	private float 	speedTouch1 = 0.0f;
	
	private float 	speedZoom = 1300f;
	public float 	MINSCALE 	= 2.0f;
	public float 	MAXSCALE 	= 5.0f;

	public float 	minPinchSpeed 			= 5.0f;
	public float 	varianceInDistances		= 5.0f;
	
	private Vector2 prevDist 			= new Vector2(0, 0);
	private Vector2 curDist				= new Vector2(0, 0);
	private Vector2 startPosition0		= Vector2.zero;
	private Vector2 startPosition1		= Vector2.zero;
	
	private bool 	isDrag 				= false;
	private bool 	isZoom 				= false;
	
	/// <summary>
	/// Matching y pairs: "holder kamere" at kameraHolderOff pairs with "HolderPozadine" at
	/// pozadinaHolderOff, and the On values pair the same way.
	/// </summary>
	private float 	kameraHolderOff = 26.9478f, 		kameraHolderOn = 26.36067f;
	private float 	pozadinaHolderOff = 27.19028f,		pozadinaHolderOn = 26.99893f;
	/// <summary>
	/// Ratio of the two spans, 0.58713 / 0.19135 ≈ 3.07.
	/// </summary>
	private float 	koeficijentPomeraj;
	
	private Vector3				target;
	/// <summary>
	/// Stops any running Movement and starts a new one toward the value; Awake must have run first.
	/// </summary>
	public Vector3 Target {
		get {
			return this.target;
		}
		set {
			this.target = value;
			StopCoroutine("Movement");
			StartCoroutine("Movement", this.target);
		}
	}

	/// <summary>
	/// Eases the holder until it is within 0.05 units. While it is farther than 30% of the start
	/// distance, the Lerp factor starts at 0.2 and grows by (1 + 3·deltaTime) each frame until it
	/// reaches smoothing, about 19 frames at 60 fps for 0.5. Once nearer, smoothing is used
	/// directly.
	/// </summary>
	IEnumerator Movement(Vector3 target)
	{
		Debug.Log("Movement");
		float currentSmot = 0.2f;
		float startDistance = Vector3.Distance(this.go_holder.transform.position, target);
		while (Vector3.Distance(this.go_holder.transform.position, target) > 0.05f)
		{
			if (Vector3.Distance(this.go_holder.transform.position, target) > 0.3f * startDistance)
			{
				go_holder.transform.position = Vector3.Lerp(go_holder.transform.position, target, currentSmot* Time.deltaTime);
				
				// Maps holder y linearly onto backdrop y: y = kameraHolderOff gives
				// pozadinaHolderOff, and y = kameraHolderOn gives pozadinaHolderOn.
				float pomeraj = pozadinaHolderOff - (kameraHolderOff - go_holder.transform.position.y)/ koeficijentPomeraj;
				
				go_pozadine.transform.position = new Vector3(go_pozadine.transform.position.x, pomeraj, go_pozadine.transform.position.z);
				
				if (currentSmot < this.smoothing)
				{
					currentSmot = currentSmot * (1 + 3 * Time.deltaTime);
				}
			}
			else
				{
				go_holder.transform.position = Vector3.Lerp(go_holder.transform.position, target, this.smoothing*Time.deltaTime);
				
				float pomeraj = pozadinaHolderOff - (kameraHolderOff - go_holder.transform.position.y)/ koeficijentPomeraj;
				
				go_pozadine.transform.position = new Vector3(go_pozadine.transform.position.x, pomeraj, go_pozadine.transform.position.z);
			}
			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator MyWaitFunction(float delay) 
	{
		float timer = Time.time + delay;
		
		while(Time.time < timer) 
		{
			yield return null;
		}
	}
	public float smoothing = 0.5f;

	/// <summary>
	/// The holder eases back, the doll snaps back and the field of view becomes 18.
	/// </summary>
	public void RestartToStartValue()
	{
		Target = startPosition;
		go_doll.transform.position = startPositionDoll;
		thisCamera.fieldOfView = 18.0f;
	}
	
	/// <summary>
	/// Finds the three objects by name, which replaces any go_doll set in the Inspector. If a name
	/// is missing, the transform access that follows throws NullReferenceException.
	/// </summary>
	void Awake () {
		
		koeficijentPomeraj = (kameraHolderOff - kameraHolderOn) / (pozadinaHolderOff - pozadinaHolderOn);
		go_doll = GameObject.Find("Postolje");
		go_holder = GameObject.Find("holder kamere");
		go_pozadine = GameObject.Find("HolderPozadine");
		
		startPosition = go_holder.transform.position;
		startPositionDoll = go_doll.transform.position;
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	
	private Vector3 lastTargetDrag = new Vector3(1000,1000,1000);
	
	
	
	void Update ()
	{
        
		//Dragovanje i zoom pomocu 2 prsta
		if (Input.touchCount == 2 && MyPlayer.isInPhotoMode)
		{
			// Start positions are taken only while no mode is decided, so a finger landing
			// mid-gesture does not move the reference.
			if (Input.touches[0].phase == TouchPhase.Began || Input.touches[1].phase == TouchPhase.Began)
			{
				if (!isDrag && !isZoom)
				{
					startPosition0 = Input.touches[0].position;
					startPosition1 = Input.touches[1].position;
				}
			}
			else if (Input.touches[0].phase == TouchPhase.Moved && Input.touches[1].phase == TouchPhase.Moved)
			{
				// The change in pinch distance is divided by the summed finger speeds, multiplied
				// by deltaTime and speedZoom, and taken off the field of view. Example: separation
				// grows 20 px with both fingers at 600 px/s and deltaTime 0.0167, giving 20/1200 ×
				// 0.0167 × 1300 ≈ 0.36, so 18 becomes 17.64.
				if (isZoom)
				{
					curDist = Input.touches[0].position - Input.touches[1].position;
					prevDist = (Input.touches[0].position - Input.touches[0].deltaPosition) - (Input.touches[1].position - Input.touches[1].deltaPosition);
					
					touchDelta = curDist.magnitude - prevDist.magnitude;
					
					speedTouch0 = Input.touches[0].deltaPosition.magnitude / Input.touches[0].deltaTime;
					speedTouch1 = Input.touches[1].deltaPosition.magnitude / Input.touches[1].deltaTime;
					try
					{
						Debug.Log("------------------------------------------------------------");
						Debug.Log("touchDelta: " + touchDelta);
						Debug.Log("touchDeltaSaSpeed: " + touchDelta / (speedTouch0 + speedTouch1));
						Debug.Log("touchDeltaSaSpeedDelatTime: " + (touchDelta / (speedTouch0 + speedTouch1)) * Time.deltaTime * speedZoom);
						Debug.Log(string.Format("curDist: {0} prevDist: {1}", curDist, prevDist));
						Debug.Log(string.Format("speedTouch0: {0} speedTouch1: {1}", speedTouch0, speedTouch1));
						
						float new_scale = Mathf.Clamp(thisCamera.fieldOfView - ((touchDelta / (speedTouch0 + speedTouch1)) * Time.deltaTime) * speedZoom, 10, 21);
						// Clamped values of exactly 10 or 21 fail this strict test, so a step past
						// a limit leaves the field of view unchanged.
						if (10 < new_scale && new_scale < 21)
							thisCamera.fieldOfView = new_scale;
						Debug.Log("if(isZoom)" + new_scale);
					}
					catch
					{
						Debug.Log("Error  ");
					}
				}
				
				else if (isDrag)
				{
					Debug.Log("!!!!!!!!!!!!!!!!!!______________________Sada je u drag modu============ " + Time.deltaTime
					          + " \t" + Input.touches[0].deltaTime);
					
					
					Vector3 target = Vector3.Lerp(Camera.main.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0)),									              
					                              Camera.main.ScreenToWorldPoint(new Vector3(Input.touches[1].position.x, Input.touches[1].position.y, 0)), 0.5f);
					target.z = go_doll.transform.position.z;
					
					Debug.Log("!!!!!!!-START TARGET-!!!!!!!!!!!______________________" + target.x + " : " + target.y + " : " + target.z);
					
					// On the first drag frame, the previous midpoint is rebuilt from the positions
					// one frame back using deltaPosition.
					if (lastTargetDrag.x == 1000)						
						lastTargetDrag = Vector3.Lerp(Camera.main.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x - Input.touches[0].deltaPosition.x, Input.touches[0].position.y - Input.touches[0].deltaPosition.y, 0)),
						                              Camera.main.ScreenToWorldPoint(new Vector3(Input.touches[1].position.x - Input.touches[1].deltaPosition.x, Input.touches[1].position.y - Input.touches[1].deltaPosition.y, 0)), 0.5f);
					
					lastTargetDrag.z = go_doll.transform.position.z;
					
					Debug.Log("!!!!!!!-LAST TARGET-!!!!!!!!!!!______________________" + lastTargetDrag.x + " : " + lastTargetDrag.y + " : " + lastTargetDrag.z);
					
					// Midpoint movement is scaled by fieldOfView / 21 (about 0.86 at 18), so a
					// zoomed-in view moves the doll less.
					target = go_doll.transform.position + (target - lastTargetDrag) * (thisCamera.fieldOfView / 21f);
					
					Debug.Log("!!!!!!!!!!!!!!!!!!______________________" + (target - lastTargetDrag).x + " : " + (target - lastTargetDrag).y + " : " + (target - lastTargetDrag).z);
					Debug.Log("!!!!!!!TARGET!!!!!!!!!!!______________________" + target.x + " : " + target.y + " : " + target.z);
					
					// The box is x in (-7.3, -5.7) and y in (25.8, 26.3). With only one axis
					// inside, only that axis moves; with neither inside, the doll stays put.
					if (target.x > -7.3f && target.x < -5.7f && target.y > 25.8f && target.y < 26.3f)
					{
						go_doll.transform.position = target;
					}
					else if (target.x > -7.3f && target.x < -5.7f)
					{
						target.y = go_doll.transform.position.y;
						
						go_doll.transform.position = target;
						
					}
					else if (target.y > 25.8f && target.y < 26.3f)
					{
						target.x = go_doll.transform.position.x;
						go_doll.transform.position = target;
						
					}
					
					else
					{
						Debug.Log("!!!!!!!ERORE!!!!!!!!!!!______________________" + target.x + " : " + target.y + " : " + target.z);
					}
					
					
					lastTargetDrag = Vector3.Lerp(Camera.main.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x , Input.touches[0].position.y, 0)),
					                              Camera.main.ScreenToWorldPoint(new Vector3(Input.touches[1].position.x, Input.touches[1].position.y, 0)), 0.5f); 
					
					
				}
				
				else if (Vector2.Distance(startPosition0, startPosition1) > 500)
				{
					// Fingers that started more than 500 px apart are taken as a zoom.
					isZoom = true;
				}
				else if (Vector2.Distance(startPosition0, Input.touches[0].position) > Vector2.Distance(startPosition0, startPosition1)*0.5 ||
				         Vector2.Distance(startPosition1, Input.touches[1].position) > Vector2.Distance(startPosition0, startPosition1)*0.5)
				{
					// ako se pomerio pocetni u odnosu na startnu distancu za vise od 50%
					
					Debug.Log("PROVERA ZA DRAG trenutna distanca: " + Vector2.Distance(Input.touches[0].position, Input.touches[1].position)
					          + " startna distanca: " +  Vector2.Distance(startPosition0, startPosition1));
					
					// A finger has moved more than half the start separation. If the separation
					// stays within 60% to 140% of its start, this is a drag; otherwise it is a
					// zoom. Example: fingers start 300 px apart, one moves 160 px, and the
					// separation is now 280 (inside 180 to 420), so the gesture is a drag.
					if (Vector2.Distance(Input.touches[0].position, Input.touches[1].position) < Vector2.Distance(startPosition0, startPosition1) * 1.4 &&
					    Vector2.Distance(Input.touches[0].position, Input.touches[1].position) > Vector2.Distance(startPosition0, startPosition1) * 0.6)
					{
						isDrag = true;
					}
					else 
					{
						isZoom = true;
					}
				}
				else if (Vector2.Distance(startPosition0, Input.touches[0].position) > Vector2.Distance(startPosition0, startPosition1)*0.25 ||
				         Vector2.Distance(startPosition1, Input.touches[1].position) > Vector2.Distance(startPosition0, startPosition1)*0.25)
				{
					
					// Movement between a quarter and a half of the start separation selects zoom
					// only if the separation has shrunk below 70%. Otherwise nothing is set and
					// the check repeats next frame.
					if (Vector2.Distance(Input.touches[0].position, Input.touches[1].position) < Vector2.Distance(startPosition0, startPosition1) * 0.7)
					{
						isZoom = true;
					}
					else 
					{
						Debug.Log("Usao sam u manje od 0.3 ali distanca ne valja " + Vector2.Distance(startPosition0, Input.touches[0].position) 
						          + " pocetna " + Vector2.Distance(startPosition0, startPosition1));
					}
				}
				else
				{
					Debug.Log("ERROR ZA DRAG trenutna distanca: " + Vector2.Distance(Input.touches[0].position, Input.touches[1].position)
					          + " startna distanca: " +  Vector2.Distance(startPosition0, startPosition1));
				}
			}
			isRotateDoll = false;
		}
		else if (isDrag || isZoom)
		{
			// Ending the two-touch gesture clears both modes and the midpoint marker; no mouse
			// input is handled that frame.
			isDrag = false;
			isZoom = false;
			lastTargetDrag = new Vector3(1000,1000,1000);
		}
		
		
		//Rotiranje devojke samim jednim prstom
		else if (Input.GetMouseButtonDown(0))
		{
			// Rotation and tap timing start only for presses whose ray hits a collider named
			// "DevojkaHolder".
			if (RaycastFunction(Input.mousePosition) == "DevojkaHolder")
			{
				isRotateDoll = true;
				pressed = end = Input.mousePosition.x;
				startTimeTap = System.DateTime.Now;
				if (!isDoubleTouch)
					startTimeDouble = System.DateTime.Now;
			}
		}
		else if(Input.GetMouseButton(0))
		{
			{
				end = Input.mousePosition.x;
				speed = (end - pressed) / thisCamera.aspect;
				pressed = end;
				if (isRotateDoll)
				{
					// down is a constant, the y component of a −90° y-rotation quaternion (≈
					// −0.707). With the 0.75 factor, 100 px right at aspect 1.5 gives speed 66.7
					// and a turn of about −35° about local z.
					var down = Quaternion.Euler(0,-90,0).y;
					go_doll.transform.Rotate(new Vector3(0,0,1), speed * down * 0.75f, Space.Self);
					speed = speed * 0.92f;
				}
			}
		}
		else if(Input.GetMouseButtonUp(0))
		{
			pressed = end = 0;
			isRotateDoll = false;
			
			// A release while armed resets the view if it comes within 500 ms of the first tap's
			// press; otherwise this tap becomes the first tap and stays armed. Example: press at 0
			// ms, release at 100 (armed), press at 250, release at 350, so the view resets.
			if (isDoubleTouch)
			{
				isDoubleTouch = false;
				if ((System.DateTime.Now - startTimeDouble).TotalMilliseconds < 500)
				{
					RestartToStartValue();
				}
				else
				{
					startTimeDouble = startTimeTap;
					isDoubleTouch = true;
				}
			}
			else
			{
				if ((System.DateTime.Now - startTimeTap).TotalMilliseconds < 150)
				{
					isDoubleTouch = true;
				}
				else
				{
					isDoubleTouch = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Casts from thisCamera through the screen point and returns the first hit collider's name, or
	/// an empty string when nothing is hit.
	/// </summary>
	private string RaycastFunction(Vector3 vector)
	{
		var ray = thisCamera.ScreenPointToRay(vector);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit)) {
			return hit.collider.name;
		}
		return string.Empty;
	}
}
