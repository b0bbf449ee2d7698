/*
 * Moves the game camera between fixed menu anchors and a followed player, clamping it inside the
 * level bounds. StartPan picks a target; menu targets ease in through MoveTowardsTarget, while the
 * Player target is followed every frame in Update. One zoom level from 0 (fully in) to 1 (fully
 * out) scales the camera distance, the clamp margins and the follow smoothing together. A short
 * shake can run on top of the Player follow.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	public float camSmoothTime = 0.2f; // how long to blend to a new position
	public float camSmoothTimeSplash = 0.6f;
	/// <summary>
	/// At 1.0 per second, a full zoom from 1 to 0 takes one second.
	/// </summary>
	private const float _zoomSpeed = 1.0f;
	private const float _minZ = 3.5f;
	public float viewsizeY = 5.0f;
	private GameObject player;
	// These boundaries deal with just preventing the camera from zooming too high or too low
	// Used to be soft barriers, but didn't like them.
	public Vector2 mapMin = new Vector2(10, 7);
	public Vector2 mapMax = new Vector2(25, 18);
	private Vector3 velocity = Vector3.zero;
	/// <summary>
	/// 0 means fully zoomed in and 1 fully out; GetIdealZ, ClampCameraTargetPos and the follow
	/// smoothing in Update all scale by it.
	/// </summary>
	private float _zoomLevel = 1.0f;
	private float idealZ = 0f;
	private Vector3 NextCamPos = Vector3.zero;
	public PanTarget CurrentTarget;
	
	private bool IsMoving;
	private Vector3 PreShakePosition;
	private Quaternion PreShakeRotation;
	private float	ShakeDecay = 0;
	private float	ShakeIntensity = 0;
	private Vector3 TitlePosition;
	private Vector3 WorldSelectPosition;
	private Vector3 LevelSelectPosition;
	private GameObject DarkenedCorners;
	private GameObject goSpyglassVignette;

	private bool _zoomIn;
	public bool ZoomIn { 
		get { return _zoomIn; } 
		set { _zoomIn = value; } 
	}
	
	public void ZoomInInstant()
	{
		ZoomIn = true;
		_zoomLevel = 0.0f;
	}
	
	public void ZoomOutInstant()
	{
		ZoomIn = false;
		_zoomLevel = 1.0f;
	}
	
	void Start() {
		CurrentTarget = PanTarget.TitleScreen;
		IsMoving = false;
		ZoomOutInstant();
		idealZ = GetIdealZ();
        // These anchor objects, DarkenedCorners and the SpyglassEdge child must exist when Start
        // runs, or Find returns null and the next access throws.
        TitlePosition = GameObject.Find("CameraPanTarget_Title").transform.position;
        WorldSelectPosition = GameObject.Find("CameraPanTarget_WorldSelect").transform.position;
        LevelSelectPosition = GameObject.Find("CameraPanTarget_LevelSelect").transform.position;
		DarkenedCorners = GameObject.Find("DarkenedCorners");
		// sharedMaterial changes the material asset, so every renderer using it sees the fade and
		// density change.
		DarkenedCorners.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fade", 0.0f);
		DarkenedCorners.GetComponent<Renderer>().sharedMaterial.SetFloat("_Density", 1.0f);
		SetDarkenedCornersColor(Color.black);
		goSpyglassVignette = transform.FindChild("SpyglassEdge").gameObject; 
		goSpyglassVignette.SetActive(false);
	}

	public void SetSpyglassVignette(bool bState)
	{
		goSpyglassVignette.SetActive(bState);
	}
	
	public virtual void SetPlayer(GameObject playerObj)
	{
		player = playerObj;
	}
	
	float GetIdealZ()
	{
		// With a 60° field of view the half angle is 30° and tan is about 0.577, so for viewsizeY
		// 5 z is 2.5/0.577 ≈ 4.33, minus 0.5 ≈ 3.83. Zoom 1 then gives 3.83 and zoom 0 gives _minZ
		// 3.5, and the result is negated so the camera sits on the negative z side.
		float camFov = GetComponent<Camera>().fieldOfView * Mathf.PI / 180.0f * 0.5f;
		float z = (viewsizeY * 0.5f) / Mathf.Tan(camFov);
		z -= 0.5f;
		float val = _minZ + (z - _minZ) * _zoomLevel;
		return val * -1;
	}
	
	public void StartPan(PanTarget target, bool animate = false)
	{
		CurrentTarget = target;
		NextCamPos = GetPanTargetPos(CurrentTarget);
		if (animate) {
			IsMoving = true;
		} else {
			transform.position = NextCamPos;
		}
		// The vignette corners show only while the camera follows the player.
		DarkenedCorners.SetActive(PanTarget.FreeFloat == target || PanTarget.Player == target);
	}
	
	public void SetLevelBounds(Vector2 mapMinIn, Vector2 mapMaxIn)
	{
		mapMin = mapMinIn;
		// The far edge is pulled in by half a unit on each axis.
		mapMax = new Vector2(mapMaxIn.x - 0.5f, mapMaxIn.y - 0.5f);
	}
	
	public Vector3 GetPanTargetPos(PanTarget target){
		Vector3 retPosition = Vector3.zero;
		switch (target) {   
			case PanTarget.TitleScreen:
				retPosition = TitlePosition;
				break;
			case PanTarget.WorldSelect:
				retPosition = WorldSelectPosition;
				break;
			case PanTarget.LevelSelect:
				retPosition = LevelSelectPosition;
				break;
			case PanTarget.Player:
				retPosition = GetGameCameraTargetPos(player);
				break;
			case PanTarget.FreeFloat:
				retPosition = GetGameCameraTargetPos(player);
				break;
			}
		return retPosition;
	}
	
	public Vector3 GetGameCameraTargetPos(GameObject target){
		Vector3 targetPos = Vector3.zero;
		if(null != target){
			targetPos = target.transform.position;
		}
		return ClampCameraTargetPos(targetPos);
	}
	
	public Vector3 ClampCameraTargetPos(Vector3 position){
		float widthY = viewsizeY * GetComponent<Camera>().aspect;
		// Example: viewsizeY 5 and aspect 1.6 give a half width of 4 and a half height of 2.5 at
		// zoom 1, so with bounds (10,7)-(25,18) x is held in [14,21] and y in [9.5,15.5].
		float halfWidth = (widthY * 0.5f) * _zoomLevel;
		float halfHeight = (viewsizeY * 0.5f) * _zoomLevel;
		float lb = mapMin.x + halfWidth;
		float bb = mapMin.y + halfHeight;
		float rb = mapMax.x - halfWidth;
		float tb = mapMax.y - halfHeight;
		position.x = Mathf.Clamp(position.x, lb, rb);
		position.y = Mathf.Clamp(position.y, bb, tb);
		// Refreshes idealZ as a side effect, so the returned z always matches the current zoom.
		idealZ = GetIdealZ();
		Vector3 retVector = new Vector3(position.x, position.y, idealZ);
		return retVector;
	}
	
	void Update () {
		// A FreeFloat target is not followed here; it only gets the easing move from StartPan.
		if (CurrentTarget == PanTarget.Player) {
			if (player == null) { 
	       		return;
			}
		
			if (ZoomIn) {  
				_zoomLevel = Mathf.Max(0.0f, _zoomLevel - _zoomSpeed * Time.deltaTime);
			} else {
				_zoomLevel = Mathf.Min(1.0f, _zoomLevel + _zoomSpeed * Time.deltaTime);
			}
			
			Vector3 newPosition = GetGameCameraTargetPos(player);
			// Smoothing time shrinks with zoom level, so the follow tightens as the camera zooms
			// in.
			transform.position = Vector3.SmoothDamp(transform.position, newPosition, ref velocity, camSmoothTime * _zoomLevel);
			
			// With intensity 0.0044 and decay 0.002, two frames are shaken (0.0044, then 0.0024),
			// and on the third frame the camera snaps back to its pre-shake position and rotation.
			if (ShakeIntensity > 0) {
				if (ShakeIntensity > ShakeDecay) {
					transform.position = PreShakePosition + Random.insideUnitSphere * ShakeIntensity;
					transform.rotation = new Quaternion(PreShakeRotation.x + Random.Range(-ShakeIntensity,ShakeIntensity),PreShakeRotation.y + Random.Range(-ShakeIntensity,ShakeIntensity),PreShakeRotation.z + Random.Range(-ShakeIntensity,ShakeIntensity), PreShakeRotation.w + Random.Range(-ShakeIntensity,ShakeIntensity));
				    ShakeIntensity -= ShakeDecay;
					} else {
  					ShakeIntensity = 0;
					transform.position = PreShakePosition;
					transform.rotation = PreShakeRotation;
				}
			  }
		} else if (IsMoving) {
			MoveTowardsTarget();
		}
	}
          
	private void MoveTowardsTarget()
	{
        transform.position = Vector3.SmoothDamp(transform.position, NextCamPos, ref velocity, camSmoothTimeSplash);
		// A squared distance of 0.001 means the camera snaps once it is within about 0.032 units.
		if ((NextCamPos - transform.position).sqrMagnitude <= 0.001f) {
			transform.position = NextCamPos;
			IsMoving = false;
		}
	}

	public void StartEditorCamera() {
		GetComponent<Camera>().enabled = false;
		DarkenedCorners.SetActive(false);
	}
	
	public void StopEditorCamera() {
		GetComponent<Camera>().enabled = true;
		DarkenedCorners.SetActive(true);
	}
	
	public void ExecuteCameraShake(){
		// A shake already in progress is not restarted, so the saved pre-shake pose stays intact.
		if (ShakeIntensity > 0) {
		    return;
		}
		PreShakePosition = transform.position;
		PreShakeRotation = transform.rotation;
		ShakeIntensity = .0044f;
		ShakeDecay = .002f;
	}
	
	public void SetDarkenedCornersColor(Color color)
	{
		DarkenedCorners.GetComponent<Renderer>().sharedMaterial.SetColor("_Color", color);
	}
}
