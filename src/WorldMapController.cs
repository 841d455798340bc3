/*
 * Builds a scrollable, zoomable camera view of one continent's level markers and routes taps and
 * gamepad input on them. InitController reads the level database and the save data, fills
 * worldmapLevels for the active continent and sets each marker's stars, flags and visibility. Each
 * frame, while no panel covers the map, DragCamera and ZoomCamera change targetPos from touch,
 * mouse or gamepad. The transform eases toward it with SmoothDamp, and CheckBorders clamps it to
 * the continent's limits. Button handlers send the tour bus to the active level and, on arrival,
 * load a room or fly to another continent, which runs InitController again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldMapController : MonoBehaviour {

	/// <summary>
	/// Continent camera limits in world units, read as ints. Only Europe and North America have
	/// entries, and only those two are handled in RefreshBorders and RefreshColliderBorders.
	/// </summary>
	public enum Border_Europe {MAX_X = 70, MAX_Y = 154, MIN_X = -80 ,MIN_Y = -80};
	public enum Border_N_America {MAX_X = -171, MAX_Y = 277, MIN_X = -568 ,MIN_Y = -152};
	/// <summary>
	/// Numbering starts at 1, so Europe is 1 and North_America is 2. These values are compared with
	/// WorldMapContinent.ID, and the same ID indexes the level category's subCategory list.
	/// </summary>
	public enum ContinentID { Europe = 1, North_America, South_America, Asia, Africa, Australia };

	
	/// <summary>
	/// Awake sets this only while it is still null, so the first controller to wake keeps it.
	/// </summary>
	public static WorldMapController Instance = null;

	public static int[] REQUIRED_STARS = { 0, 60, 110, 160, 210, 260 };

	
	private Material DesaturateMat = null;
	#region Drag
	/// <summary>
	/// Used for pointer drags and for gamepad panning. With a gamepad the camera pans dragSpeed *
	/// 6.5 = 227.5 units per second at full zoom-out, scaled down as the camera zooms in.
	/// </summary>
	private float dragSpeed = 35.0f;
	/// <summary>
	/// Move vectors shorter than this or longer than maxDragDistance are dropped in DragCamera,
	/// which filters out jitter and jumps.
	/// </summary>
	private float minDragDistance = 0.1f;
	private float maxDragDistance = 25.0f;
	/// <summary>
	/// While a finger or the left mouse button is held, targetPos may pass a border by this much.
	/// On release CheckBorders clamps it back and SmoothDamp glides the camera in.
	/// </summary>
	private float bounceOffset = 10.0f;
	private Vector3 velocityDrag = Vector3.zero;
	/// <summary>
	/// Camera tilt around x in degrees, kept in -180..180. It is also added to y positions to
	/// offset targets for the tilt.
	/// </summary>
	private float maxRotation = 0.0f;
	/// <summary>
	/// Both offsets are screen-half widths projected to world units. actCameraOffset uses the
	/// current depth and narrows the borders on every side.
	/// </summary>
	public float maxCameraOffset = 0.0f;
	public float actCameraOffset = 0.0f;
	#endregion
	#region Pinch Zoom
	private float pinchSpeed = 0.1f;
	/// <summary>
	/// Pixels per second that a finger must travel for a pinch to count.
	/// </summary>
	private float minPinchSpeed = 40f;
	/// <summary>
	/// Dead zone in pixels on the frame-to-frame change of the finger distance.
	/// </summary>
	private float varianceInDistances = 1;
	/// <summary>
	/// 0 at MAX_ZOOM_OUT and 1 at MAX_ZOOM_IN, as set by RefreshZoomRatio.
	/// </summary>
	private float zoomRatio = 0.0f;
	private Vector2 prevDist = new Vector2(0,0);
	private Vector2 curDist = new Vector2(0,0);
	private bool startDragging = false;
	/// <summary>
	/// Seconds of active pinching, capped at 0.8 and decayed when the pinch stops. While it is
	/// above 0, DragCamera drops every drag move.
	/// </summary>
	private float zoomDone = 0;
	#endregion
	#region Camera Borders
	private float MAX_X;
	private float MAX_Y;
	private float MIN_X;
	private float MIN_Y;
	/// <summary>
	/// Depth limits in local z. Zooming out lowers z: MAX_ZOOM_OUT is START_ZOOM - 50 and
	/// MAX_ZOOM_IN is START_ZOOM + 20.
	/// </summary>
	private float MAX_ZOOM_OUT;
	private float MAX_ZOOM_IN;
	private float START_ZOOM;
	// needed for refreshing the position of the camera after anchor
	private Vector3 dragOrigin;
	/// <summary>
	/// Screen-pixel pointer position of the previous drag frame, so each frame moves only by the
	/// new delta.
	/// </summary>
	private Vector3 lastDragPosition;
	private Vector3 move;
	private Vector3 pos;
	private float velocityZoom = 0.0f;
	/// <summary>
	/// Position the camera eases toward each frame. Drags, gamepad panning, zoom (z) and unlock
	/// panning write it, and CheckBorders clamps x and y.
	/// </summary>
	private Vector3 targetPos;
	#endregion
	#region Tourbus
	/// <summary>
	/// z is fixed in Awake. DragCamera refreshes only x and y while following, so following keeps
	/// the depth.
	/// </summary>
	private Vector3 tourBusPosition;
	#endregion
	#region Collider
	private Vector3 inputPosition;
	/// <summary>
	/// Summed absolute viewport distance of the current drag. Above 0.15, ButtonClicked and
	/// InputBlocked treat the gesture as a drag, not a tap.
	/// </summary>
	private Vector3 dragOffset;
	public Vector3 newColliderPosition;
	private Vector3 lastColliderPosition;
	public float maxXCollider, maxYCollider, minXCollider, minYCollider;
	/// <summary>
	/// Set when the gamepad cursor collider reaches a camera border on that axis. HandleGPDrag then
	/// stops panning that axis and the collider moves alone.
	/// </summary>
	private bool blockCameraX;
	private bool blockCameraY;
	#endregion

	/// <summary>
	/// Keyed by database item code. Holds only markers of the active continent and is rebuilt by
	/// InitController.
	/// </summary>
	private Dictionary<int, WorldMapLevel> worldmapLevels = new Dictionary<int, WorldMapLevel>();
	private TourBus tourBus = null;

	private float newZoomPosition;

	private float touchDelta;

	private float speedTouch0;

	private float speedTouch1;
	
	public List<WorldMapContinent> worldmapContinents = new List<WorldMapContinent> ();

	private WorldMapLevel activeLevel = null;
	private WorldMapContinent activeContinent = null;
	// target for the tourbus
	private WorldMapContinent newContinent = null;
	/// <summary>
	/// While true, DragCamera chases the tour bus and ignores input. StartLevel, StartBackstage and
	/// FlyToContinent clear it.
	/// </summary>
	private bool followTourbus = false;
	/// <summary>
	/// Set when a level panel opens and cleared by Button_Close. ButtonClicked ignores clicks
	/// meanwhile.
	/// </summary>
	public bool blockInput = false;

    public DragCollider dragCollider;

	private GPSelectableElement selectedLevel;
	
	void Awake()
	{
		// Sorts transparent sprites by depth along the view direction instead of by distance from
		// the camera position.
		GetComponent<Camera>().transparencySortMode = TransparencySortMode.Orthographic;
		// Zoom limits derive from the starting depth. For example, a start z of -100 gives
		// MAX_ZOOM_IN -80 and MAX_ZOOM_OUT -150.
		START_ZOOM = Camera.main.transform.localPosition.z;
        MAX_ZOOM_IN = START_ZOOM + 20;
		MAX_ZOOM_OUT = START_ZOOM - 50;
		// eulerAngles reports 0..360, so a tilt of 340 becomes -20 after the check below.
		maxRotation = Camera.main.transform.eulerAngles.x;
		// convert degrees to negative degrees
		if(maxRotation > 180)
			maxRotation -= 360;

        this.StopAllCoroutines();

        if (Instance == null) { Instance = this; }
		newZoomPosition = Camera.main.transform.localPosition.z;

		followTourbus = false;
		// Start point for bus following: x and y come from the object named "Van", and z comes
		// from this camera so depth is kept.
		tourBusPosition = new Vector3(GameObject.Find("Van").transform.position.x, GameObject.Find("Van").transform.position.y, this.transform.localPosition.z);

        
        // Must be found before InitController, which calls SetColliderActive on it.
        dragCollider = GameObject.Find("DragCollider").GetComponent<DragCollider>();
    }

	// Use this for initialization
	void Start () 
	{
		// Starts the target at the current position so SmoothDamp does not move the camera before
		// InitController places it.
		targetPos = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);

		blockInput = false;
		// Passed to every level marker in InitController.
		DesaturateMat = (Material)Resources.Load("Materials/Desaturate");
		
		// Needed by InitController for SeedConnectionList and SetToLevel, so it is fetched before
		// that call.
		tourBus = GameObject.Find("Map/HUD/TourBus").GetComponent<TourBus>();

        // get all continents
        foreach (WorldMapContinent continent in GameObject.Find("Map").GetComponentsInChildren<WorldMapContinent>())
        {
            // The list must be filled before InitController, which looks up the active continent
            // in it by levelName.
            worldmapContinents.Add(continent);
        }

		this.InitController();
		
		
		AchievementController.instance.SendInfo(
				new AchievementInfo.AchievementSendInfo(
					AchievementInfo.AchievementSendInfo.Target.Star, 
					GameController.Instance.GetStarCount()));
	}   
	
	
	/// <summary>
	/// InitController Gets all World Map Levels from Database and initilaizes each
	/// </summary>
	public void InitController()
	{
		#region Get Continent and Levels
		

		// A saved value of 0 means no level was played yet, so 5001 is used as the default code.
		int lastPlayedLevel = GameController.Instance.GetSaveDataContainer().playerSaveData.lastPlayedLevel;
		if(lastPlayedLevel == 0)
			lastPlayedLevel = 5001;
		
		int subCat = 0;
		// On the first call the continent comes from the database subcategory of the active or
		// last played level. Later calls, such as after FlyToContinent, reuse activeContinent.ID.
		if (activeContinent == null)
		{
			
			// Get Game Level SubCat. Because ALL Continent SubCats are loaded these are equal to ConinentIDs
			subCat = DB.instance.GetItem(activeLevel == null ? lastPlayedLevel : activeLevel.GetCode()).subcategory;
			string continentName = DB.instance.GetCategory((uint)DB.Category.Levels).subCategory[subCat];
			// Find yields null when no continent's levelName equals the subcategory name.
			activeContinent = worldmapContinents.Find(x => x.levelName == continentName);
        }
		else
			subCat = activeContinent.ID;
		// Cleared so only the new continent's markers remain. Add would also throw on codes
		// already present.
		worldmapLevels.Clear();
		List<DBItem> items = DB.instance.GetCategory((uint)DB.Category.Levels).getItemsFromSubCategory(subCat);
		
		// Get all Levels and its DB Entries
		foreach(WorldMapLevel level in (GameObject.Find("Map/HUD").GetComponentsInChildren<WorldMapLevel>()))
		{
			// Markers are matched to items by GameObject name. Markers with no item in this
			// subcategory, such as other continents' markers, are left untouched.
			DBItem item = items.Find(x => x.name == level.gameObject.name);
			if(item != null)
			{
				worldmapLevels.Add(item.code, level);
				// Check for current Level to set as active
				if(item.code == (GameController.Instance.CurrentLevel == null ? lastPlayedLevel : GameController.Instance.CurrentLevel.code))
				{
					// The active marker is the game's current level if one is set, otherwise the
					// last played code.
					activeLevel = level;
					activeLevel.SetActive(true);

					// Centers the camera on the marker, shifted in y by maxRotation + 5 for the
					// tilt. With a tilt of -20, the camera sits 15 units below the marker.
					this.transform.position = new Vector3(
                        level.transform.localPosition.x,
                        level.transform.localPosition.y + maxRotation + 5,
                        this.transform.position.z);

					// Synced so the SmoothDamp in DragCamera does not pull the camera back to the
					// old target.
					targetPos = this.transform.position;
					
					// Makes this marker the gamepad's default selection in the menu HUD.
					PanelsController.Instance.MenuHUD.DefaultSelectedButton = level.gameObject.GetComponent<GPSelectableElement>();
					PanelsController.Instance.MenuHUD.GPSelectDefaultElement();
				}
				// Set Properties for the Level
				level.SetDesaturateMat(DesaturateMat);
				// The ID is the code offset by 5001, so code 5003 gets ID 2. StartLevel passes
				// this ID to SetLevelInfo.
				level.SetID(item.code - 5001);
				level.SetCode(item.code);

				// Airports get no flag sprite. Other markers get one named from the item's country
				// code.
				if (!(level is WorldMapAirport)) // set flag for active level
                    level.SetFlag(SpriteLoader.GetSprite("Map", "spr_Flag_" + CountryCodeConverter.Get(item) + "01", false));

				// If the player has already visited the level, adjust the level accordingly
				bool[] record = new bool[3];

				// record[i] is true when mission i's priority is no longer available. star[i]
				// copies starAnimation[i], which is then cleared on the save object so a later
				// InitController does not replay it.
				bool[] star = new bool[3];
				// Save data present means the level is unlocked. null leads to the requirement
				// check below.
				LevelSaveData data = GameController.Instance.GetLevelData(item.code);	
				if(data != null)
				{
					// set record for each star
					for(int i = 0; i < 3; i++)
					{
						if(data.missions[i] != null)
						{
							record[i] = !data.missions[i].priority.availability;

							if(data.starAnimation != null)
							{
								star[i] = data.starAnimation[i];
								data.starAnimation[i] = false;
							}
						}
					}
					
					level.SetStars(record, star);

					level.SetActive(true);
					// play the unlock animation if the level has just been unlocked
					if (data.unlockAnimation && level != activeLevel)
					{
						// Only a non-active marker plays the unlock animation, and
						// NewLevelUnlocked may pan the camera to it.
						level.UnlockAnimation();
 						NewLevelUnlocked(level);
						if(!data.levelPlayed)
							level.Pulse(false);
					}
					else
					{
						if(!data.levelPlayed)
							level.Pulse(true);
					}
				}
				else
				{
					// Find the first required level that has already been played
					string[] levelsNeeded = item.GetItemType().levelRequirement.Split(',');
					// Ends as the first listed requirement that has save data, or the last parsed
					// ID if none has any. Empty entries are skipped, so a blank requirement string
					// leaves 0. int.Parse throws on non-numeric entries.
					int levelNeeded = 0;
					foreach(string id in levelsNeeded)
					{	
						if(string.IsNullOrEmpty(id))
							continue;
						levelNeeded = int.Parse(id);
						if(GameController.Instance.GetLevelData(levelNeeded) != null)
							break;
						
					}
					// The level is hidden when its requirement is unmet or is one of the two
					// listed codes; otherwise it shows disabled with empty stars. For example,
					// "5002,5003" with only 5003 saved stops at 5003 and shows the level disabled.
					if((GameController.Instance.GetLevelData(levelNeeded) == null || levelNeeded == 5006 || levelNeeded == 5054))
					{
						level.Hide();
					}
					else
					{
						level.SetStars(record, null);
						level.Disable();
					}
				}
			}

		}

		// if gamepad input is being used, activate the collider
		SetColliderActive(InputController.useGamepad);



		// Unblocks both axes so the new continent starts with free gamepad panning.
		blockCameraX = false;
		blockCameraY = false;

		// Refresh Borders of continent due to level positions
		RefreshBorders();
		// RefreshBorders and RefreshColliderBorders read activeContinent, so they run after it is
		// set. CheckBorders then clamps the placed camera and collider to the new limits.
		RefreshColliderBorders();
		CheckBorders();
		
		// The connection list is seeded before the bus is placed on the active level.
		tourBus.SeedConnectionList ();
		
		tourBus.SetToLevel (activeLevel);
		
		#endregion

		// Uses the active marker chosen above, or the one kept from an earlier call.
		selectedLevel = activeLevel.transform.GetComponent<GPSelectableElement>();

		PanelsController.Instance.MenuHUD.SetTitle(GetTourTitel());
	}
	


	// Update is called once per frame
	void Update () 
	{
		#region Moving Camera
		// Pan and zoom only while the panel stack holds at most its base panel.
		if(PanelsController.Instance.PanelStack.Count <= 1)
		{
			// Dragging runs before zooming; both end with CheckBorders.
			DragCamera();
			ZoomCamera();
		}
		#endregion
		
	}
	
	#region MovementController
    /// <summary>
    /// Drag Camera on Worldmap
    /// </summary>
	public void DragCamera()
	{
		// Following the bus, the camera tracks it with the same tilt offset over a 0.15 s smooth
		// time, and no input is read.
		if(followTourbus)
		{
			tourBusPosition.x = GameObject.Find("TourBus").transform.position.x;
			tourBusPosition.y = GameObject.Find("TourBus").transform.position.y + maxRotation;

			transform.position = Vector3.SmoothDamp(transform.position, tourBusPosition, ref velocityDrag, 0.15f);
		}
		else
        {
            // Gamepad: ease toward targetPos, then pan it. Pointer input eases with a shorter 0.12
            // s smooth time.
            if (InputController.useGamepad)
            {
                // DEVICE-DEPENDANT STUFF HERE
                this.transform.position = Vector3.SmoothDamp(this.transform.position, targetPos, ref velocityDrag, 0.15f);

                HandleGPDrag();
            }
            else
            {
                this.transform.position = Vector3.SmoothDamp(this.transform.position, targetPos, ref velocityDrag, 0.12f);

                // A press starts a new drag and resets dragOffset, so a later tap is judged by
                // this gesture only.
                if (InputController.JumpButtonDown(false))
                {
                    dragOrigin = Input.mousePosition;
                    lastDragPosition = dragOrigin;
                    dragOffset = Vector3.zero;
                    startDragging = true;
                }
                else if (InputController.JumpButtonUp(true))
                {
                    startDragging = false;
                }

                // Only continues while the button is held and the drag started here, not on a
                // press begun elsewhere.
                if (!InputController.JumpButton(true) || !startDragging)
                    return;

                // Differentiate in between mouse and touch input
                if (Input.touchCount > 0)
                {
                    // take over the touch position as last position unless the finger is moving
                    if (Input.GetTouch(0).phase != TouchPhase.Moved)
                    {
                        // Until the finger moves, the last position is synced to it so the delta
                        // is zero, avoiding a jump from an older touch.
                        lastDragPosition.x = Input.GetTouch(0).position.x;
                        lastDragPosition.y = Input.GetTouch(0).position.y;
                        lastDragPosition.z = 0;
                    }
                    // overwrite the stuff :D
                    inputPosition.x = Input.GetTouch(0).position.x;
                    inputPosition.y = Input.GetTouch(0).position.y;
                    inputPosition.z = 0;
                }
                else
                {
                    inputPosition = Input.mousePosition;
                }

                // Converts the pixel delta to a viewport fraction. x is scaled by width/height so
                // equal finger travel pans equally on both axes.
                pos = (Camera.main.ScreenToViewportPoint(inputPosition - lastDragPosition));
                pos.x = pos.x * (ScreenInfo.screenWidth / ScreenInfo.screenHeight);
                // move the camera in reverse, so the map goes the same direction as our finger 
                if (Camera.main.orthographic)
                {
                    // The move is negated so the map follows the finger. Here speed is divided by
                    // the x scale.
                    move = new Vector3(
                        -pos.x * dragSpeed * (1f / this.transform.localScale.x),
                        -pos.y * dragSpeed * (1f / this.transform.localScale.x)
                    , 0);
                }
                else
                {
                    // Both depths are negative, so the ratio grows as the camera pulls back. At z
                    // -150 with MAX_ZOOM_IN -80 the factor is 1.875, so pos.x 0.05 gives move.x =
                    // -0.05 * 35 * 1.875 ≈ -3.3.
                    move = new Vector3(
                        -pos.x * dragSpeed * (Camera.main.transform.position.z / MAX_ZOOM_IN),
                        -pos.y * dragSpeed * (Camera.main.transform.position.z / MAX_ZOOM_IN)
                    , 0);
                }



                // if the Magnitude-Wert of the movement vector is higher than o.o where zoomDone == 0 (because during pinching, zoomDone will be > 0)
                // or the magnitude is below or above the desired borders, don't move at all / at least don't update the position
                if (zoomDone > 0 || move.magnitude < minDragDistance || move.magnitude > maxDragDistance || (Input.touchCount == 2 && (Camera.main.transform.position.z < MAX_ZOOM_OUT + 0.1f || Camera.main.transform.position.z > MAX_ZOOM_IN - 0.1f)))
                {
                    // A dropped move still leaves lastDragPosition updated below, so the skipped
                    // delta is not applied next frame.
                    move = Vector3.zero;

                }

                // targetPos accumulates each frame's delta, and lastDragPosition is then moved to
                // the current pointer.
                targetPos += move;
                if (Input.touchCount > 0)
                {
                    lastDragPosition.x = Input.GetTouch(0).position.x;
                    lastDragPosition.y = Input.GetTouch(0).position.y;
                    lastDragPosition.z = 0;
                }
                else
                {
                    lastDragPosition = Input.mousePosition;
                }

                // Accumulated from viewport fractions before dragSpeed, so 0.15 in ButtonClicked
                // means 15% of the viewport.
                dragOffset += new Vector3(Mathf.Abs(pos.x), Mathf.Abs(pos.y), 0);
            }
            // Runs for both gamepad and pointer input, but not while following the bus.
            HandleColliderPosition();
        }
        CheckBorders();
	}

    /// <summary>
    /// Zoom Camera on Worldmap
    /// </summary>
	public void ZoomCamera()
    {
        // An orthographic camera has no zoom here and also skips this CheckBorders.
        if (Camera.main.orthographic)
        {
            return;
        }
        else
            HandlePerspectiveZoom();

        CheckBorders();
    }

    /// <summary>
    /// Vertical collider speed is half the horizontal speed. Both are scaled by z / MAX_ZOOM_OUT,
    /// which is 1 at full zoom-out; at z -100 with MAX_ZOOM_OUT -150 it is about 0.67.
    /// </summary>
    public void HandleColliderPosition()
    {
        // Move collider up/down
        if (InputController.IsUp())
        {
            newColliderPosition.y += ((dragSpeed * 0.5f) * 6.5f * Time.deltaTime) * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
        }
        else if (InputController.IsDown())
        {
            newColliderPosition.y -= ((dragSpeed * 0.5f) * 6.5f * Time.deltaTime) * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
        }

        // Move collider right/left
        if (InputController.IsRight())
        {
            newColliderPosition.x += (dragSpeed * 6.5f * Time.deltaTime) * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
        }
        else if (InputController.IsLeft())
        {
            newColliderPosition.x -= (dragSpeed * 6.5f * Time.deltaTime) * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
        }

        // Blocking compares the collider with the camera borders, not the collider borders.
        blockCameraX = (newColliderPosition.x >= MAX_X || newColliderPosition.x <= MIN_X);
        blockCameraY = (newColliderPosition.y >= MAX_Y || newColliderPosition.y <= MIN_Y);

        // Stored before the new position is written, so ColliderMoved compares consecutive frames.
        // On unblocked axes the collider snaps back to screen center, so it leaves the center only
        // where the camera has stopped.
        lastColliderPosition = dragCollider.transform.position;

        // Reset Position only in non-blocking axes
        if (!blockCameraX)
            ResetColliderX();
        if (!blockCameraY)
            ResetColliderY();

        dragCollider.transform.position = newColliderPosition;
    }

    public void ResetColliderPosition()
    {
        // Screen center projected at distance 0 from the camera. y is raised by 25 - 25 * (z /
        // MAX_ZOOM_OUT): 0 at full zoom-out, and about 8.3 when the ratio is 0.67.
        newColliderPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        newColliderPosition.y += 25 - (25 * (Camera.main.transform.position.z / MAX_ZOOM_OUT));
    }

    public void ResetColliderX()
    {
        // Same center projection as ResetColliderPosition, for x only.
        newColliderPosition.x = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0)).x;
    }

    public void ResetColliderY()
    {
        // Same y and offset as ResetColliderPosition, for y only.
        newColliderPosition.y = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0)).y;
        newColliderPosition.y += 25 - (25 * (Camera.main.transform.position.z / MAX_ZOOM_OUT));
    }

    /// <summary>
    /// Zoom the perspective camera by pinching, keys or gamepad
    /// </summary>
    private void HandlePerspectiveZoom()
    {
        // Finger distance now, and last frame's distance rebuilt by subtracting each touch's
        // deltaPosition.
        if (Input.touchCount == 2)
        {
            curDist = Input.GetTouch(0).position - Input.GetTouch(1).position;
            prevDist = (Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition)
                - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition);

            // Positive when the fingers spread apart, negative when they pinch together.
            touchDelta = curDist.magnitude - prevDist.magnitude;
            // Speeds in pixels per second for each finger.
            speedTouch0 = Input.GetTouch(0).deltaPosition.magnitude / Input.GetTouch(0).deltaTime;
            speedTouch1 = Input.GetTouch(1).deltaPosition.magnitude / Input.GetTouch(1).deltaTime;

            // Accepts both fingers faster than 40 px/s, or one faster than 40 while the other
            // stays under 30, as when a thumb is held still.
            bool fastEnough = (speedTouch0 > minPinchSpeed && speedTouch1 > minPinchSpeed)
                || (speedTouch0 > minPinchSpeed && speedTouch1 < 30.0f)
                || (speedTouch1 > minPinchSpeed && speedTouch0 < 30.0f);

            // Pinching at least 1 px closer zooms out by pinchSpeed * 45 = 4.5 units per frame.
            // Spreading zooms in by the same amount, clamped to the limits.
            if (touchDelta + varianceInDistances <= 0 && fastEnough)
            {
                zoomDone += Time.deltaTime;
                if (zoomDone > 0.8f) zoomDone = 0.8f;

                newZoomPosition = Mathf.Clamp(newZoomPosition - pinchSpeed * 45f, MAX_ZOOM_OUT, MAX_ZOOM_IN);
            }
            else if (touchDelta - varianceInDistances > 0 && fastEnough)
            {
                zoomDone += Time.deltaTime;
                if (zoomDone > 0.8f) zoomDone = 0.8f;

                newZoomPosition = Mathf.Clamp(newZoomPosition + pinchSpeed * 45f, MAX_ZOOM_OUT, MAX_ZOOM_IN);
            }
            else
            {
                // A slow or still pinch decays zoomDone so drags can resume.
                zoomDone -= Time.deltaTime;
                if (zoomDone < 0) zoomDone = 0;
            }
        }
        else if (Input.GetKey(KeyCode.L) || Input.GetKey(KeyCode.K) || InputController.useGamepad)
        {
            // L or the right shoulder zooms in by 3 per frame; K or the left shoulder zooms out.
            // Each recenters the gamepad collider. With a gamepad and neither pressed, nothing
            // changes and zoomDone is not decayed.
            if (Input.GetKey(KeyCode.L) || InputController.RightShift())
            {
                newZoomPosition = Mathf.Clamp(newZoomPosition + pinchSpeed * 30f, MAX_ZOOM_OUT, MAX_ZOOM_IN);
                ResetColliderPosition();
            }
            else if (Input.GetKey(KeyCode.K) || InputController.LeftShift())
            {
                newZoomPosition = Mathf.Clamp(newZoomPosition - pinchSpeed * 30f, MAX_ZOOM_OUT, MAX_ZOOM_IN);
                ResetColliderPosition();
            }
        }
        else
        {
            // Without any zoom input zoomDone drops by a whole second, so it reaches 0 at once.
            zoomDone -= 1;
            if (zoomDone < 0) zoomDone = 0;
            newZoomPosition = Mathf.Clamp(newZoomPosition, MAX_ZOOM_OUT, MAX_ZOOM_IN);
        }

        // A 0.005 s smooth time nearly snaps targetPos.z to the new depth. The transform then
        // reaches it through the SmoothDamp in DragCamera.
        targetPos.z = Mathf.SmoothDamp(Camera.main.transform.localPosition.z, newZoomPosition, ref velocityZoom, 0.005f);
        // Borders and tilt depend on depth, so both are recomputed after each zoom step.
        RefreshBorders();
        RefreshCameraRotation();
    }

    /// <summary>
    /// Drag the camera with the gamepad
    /// </summary>
    private void HandleGPDrag()
    {
        // Blocked axes do not pan. Vertical speed here equals horizontal, unlike the collider's
        // half-speed vertical move.
        if (InputController.IsUp() && !blockCameraY)
        {
            targetPos.y += (dragSpeed * 6.5f * Time.deltaTime) * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
        }
        else if (InputController.IsDown() && !blockCameraY)
        {
            targetPos.y -= (dragSpeed * 6.5f * Time.deltaTime) * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
        }

        if (InputController.IsRight() && !blockCameraX)
        {
            targetPos.x += (dragSpeed * 6.5f * Time.deltaTime) * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
        }
        else if (InputController.IsLeft() && !blockCameraX)
        {
            targetPos.x -= (dragSpeed * 6.5f * Time.deltaTime) * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
        }

        // HandleGPDrag runs before HandleColliderPosition, so this compares positions stored last
        // frame. Any collider motion clears dragOffset, keeping gamepad clicks from being read as
        // drags.
        if (ColliderMoved())
            dragOffset = Vector3.zero;

        CheckBorders();
    }

    public bool ColliderMoved()
    {
        return (newColliderPosition - lastColliderPosition).magnitude > 0.01f;
    }

	#endregion

    public WorldMapLevel GetActiveLevel()
    {
        return activeLevel;
    }

	public WorldMapContinent GetActiveContinent()
	{
		return activeContinent;
	}

	/// <summary>
	/// Linear search. Returns null when no continent has the ID.
	/// </summary>
	public WorldMapContinent GetContinentByID(int id)
	{
		foreach(WorldMapContinent continent in worldmapContinents)
		{
			if(continent.ID == id)
				return continent;
		}
		return null;
	}

	public GPSelectableElement GetSelectedLevel()
	{
		return selectedLevel;
	}

	public void SetSelectedLevel(GPSelectableElement newSelection)
	{
		// Also moves the gamepad controller's highlight to the new element.
		selectedLevel = newSelection;
		PanelsController.Instance.GamepadController.SelectElement(newSelection);
	}
	#region Button Behaviour

	/// <summary>
	/// Button Behaviour due to WorldMap
	/// </summary>
	/// <param name="btn">Clicked button.</param>
    public void ButtonClicked(WorldMapButton btn)
    {
		// The three early returns ignore a click that ends a drag, one made while a panel covers
		// the map, and one made while a level panel is already open.
		if(dragOffset.magnitude > 0.15f)
			return;

		if(PanelsController.Instance.PanelStack.Count > 1)
			return;

		if (blockInput == true)
		{
			return;
		}
		// Switches the active marker and sets blockInput until Button_Close. An airport opens the
		// Airport panel; any other level opens MapMissions.
		if (btn is WorldMapLevel)
		{
			WorldMapLevel level = (WorldMapLevel)btn;

            if (activeLevel)
            {
                activeLevel.SetActive(false);
            }
			
			activeLevel = level;
			activeLevel.SetActive(true);

			blockInput = true;
			
			if (btn is WorldMapAirport)
            {
                PanelsController.Instance.OpenPanel(PanelsController.Instance.Airport, true, 0f);
            }
			else
            {
                PanelsController.Instance.OpenPanel(PanelsController.Instance.MapMissions, true, 0f);
            }
		}
	}

    public void Button_Fly(WorldMapContinent target)
    {
		// StartLevel reads this when the active level is an airport and the bus arrives.
		newContinent = target;
		
		Button_Play();
    }

    public void Button_Play()
    {
		// With the active level on this map, the bus drives there and calls StartLevel on arrival;
		// the camera follows when SetDestination returns true. A country-played achievement is
		// sent either way. Otherwise StartLevel runs at once.
		if(worldmapLevels.ContainsKey(activeLevel.GetCode()))
		{
			if(tourBus.SetDestination(worldmapLevels[activeLevel.GetCode()], StartLevel)) // Drive to level
				followTourbus = true;

			AchievementController.instance.SendInfo(
				new AchievementInfo.AchievementSendInfo(
					AchievementInfo.AchievementSendInfo.Target.CountryPlayed, 
						(float)DB.instance.GetItem(activeLevel.GetCode()).GetItemType().country));
		}
		else // Play straight away
		{
			StartLevel();
		}
    }

	public void Button_GoToLevelBackstage()
	{
		// Same flow as Button_Play, but arrival calls StartBackstage and no achievement is sent.
		if(worldmapLevels.ContainsKey(activeLevel.GetCode()))
		{
			// As in Button_Play: a rejected destination has already called StartBackstage.
			if(tourBus.SetDestination(worldmapLevels[activeLevel.GetCode()], StartBackstage)) // Drive to level
				followTourbus = true;
		}
		else // Play straight away
		{
			StartBackstage();
		}
	}

    public void Button_Close()
    {
        blockInput = false;
    }

    public WorldMapLevel GetLevel(int code)
    {
        // Returns null for codes not loaded for the current continent.
        WorldMapLevel level = null;
        worldmapLevels.TryGetValue(code, out level);
        return level;
    }

    #endregion
	#region Pickup

    void StartLevel()
    {
		// Stops following before switching. An airport flies to newContinent with a plane sound;
		// any other level stores the continent's subcategory name and the level ID, then loads the
		// game room.
		followTourbus = false;

        if (activeLevel is WorldMapAirport)
        {
            AudioController.Instance.PlaySound(SoundClip.Plane);
            FlyToContinent(newContinent);
        }
        else
        {
			GameController.Instance.SetLevelInfo(DB.instance.GetCategory((uint)DB.Category.Levels).subCategory[activeContinent.ID], activeLevel.GetID());
			GameController.Instance.LoadGameRoom();
        }
    }

	void StartBackstage()
	{
		// Same as StartLevel, but a non-airport level loads the menu room instead of the game
		// room.
		followTourbus = false;

		if(activeLevel is WorldMapAirport)
		{
			AudioController.Instance.PlaySound(SoundClip.Plane);
			FlyToContinent(newContinent);
		}
		else
		{
			GameController.Instance.SetLevelInfo(DB.instance.GetCategory((uint)DB.Category.Levels).subCategory[activeContinent.ID], activeLevel.GetID());
			GameController.Instance.LoadMenuRoom(false);
		}
	}

	/// <summary>
	/// Moves the tourbus and the camera to the airport of the target continent.
	/// </summary>
	public void FlyToContinent(WorldMapContinent target)
	{
		// While a fade runs, the flight is deferred. Otherwise the camera, bus and save data are
		// moved to the target's airport at once.
		if(PanelsController.Instance.IsFading())
		{
			// Flies once the running fade is over.
			StartCoroutine(FlyWhenFaded(target));
		}
		else
		{
			PanelsController.Instance.LoadUnfadeFromBlack();
			followTourbus = false;
			// The target's airport becomes the active level.
			activeContinent = target;
			activeLevel = target.airport;

			// Searches all level items, not one subcategory, since activeLevel now belongs to the
			// new continent.
			DBItem item = DB.instance.GetCategory((uint)DB.Category.Levels).items.Find(x => x.name == activeLevel.gameObject.name);
			activeLevel.SetID(item.code - 5001);
			activeLevel.SetCode(item.code);

			// With CurrentLevel null, InitController picks the active marker by lastPlayedLevel,
			// so the airport becomes active after the flight.
			GameController.Instance.GetSaveDataContainer().playerSaveData.lastPlayedLevel = activeLevel.GetCode();
			GameController.Instance.CurrentLevel = null;

			// The bus and camera are placed on the airport directly, without driving.
			tourBus.SetToLevel(target.airport);
			this.transform.position = new Vector3(
				target.airport.transform.position.x,
				target.airport.transform.position.y + Camera.main.transform.rotation.x,
				this.transform.position.z);

			PanelsController.Instance.LoadUnfadeFromBlack();
			PanelsController.Instance.MenuHUD.SetTitle(GetTourTitel());

			// Since activeContinent is now set, InitController uses its ID as the subcategory and
			// rebuilds the level table for the new continent.
			InitController();
			RefreshBorders();
		}
	}

	IEnumerator FlyWhenFaded(WorldMapContinent target)
	{
		// Waits one frame at a time until the fade ends. FlyToContinent then checks the fade again
		// before flying.
		while(PanelsController.Instance.IsFading())
			yield return null;
		FlyToContinent(target);
	}

	public void NewLevelUnlocked(WorldMapLevel level)
	{
		// Pans only when the unlocked marker is off-screen, using the same tilt offset as the
		// other placements and keeping the current depth.
		if(TargetOutOfView(level.transform.position))
		{
			targetPos = new Vector3(level.transform.position.x, level.transform.position.y + maxRotation, Camera.main.transform.position.z);
		}
		// Reapplies this continent's collider limits.
		RefreshColliderBorders();
	}

	#endregion
	#region Check Borders
	
	/// <summary>
	/// Checks the borders so that the Camera cant drag beyond them.
	/// </summary>
	private void CheckBorders()
	{
		// Gamepad panning and no input clamp targetPos hard to the borders. A held finger or mouse
		// button allows bounceOffset of overshoot. For example, with MAX_X 60 a drag to 75 stops
		// at 70, and on release it clamps to 60 and the camera glides back.
		if (InputController.useGamepad &&
			(InputController.IsLeft () ||
				InputController.IsRight () ||
				InputController.IsDown () ||
				InputController.IsUp ())) {
			// DEVICE-DEPENDANT STUFF HERE
			if (targetPos.x > MAX_X) {
				targetPos.x = MAX_X;
			} else if (targetPos.x < MIN_X) {
				targetPos.x = MIN_X;
			}
			
			if (targetPos.y > MAX_Y) {
				targetPos.y = MAX_Y;
			} else if (targetPos.y < MIN_Y) {
				targetPos.y = MIN_Y;
			}
		} else if ( Input.touchCount > 0 || Input.GetKey(KeyCode.Mouse0) ) { // enable hard bouncing if the player is dragging the camera around (finger or left mouse button held)
			if(targetPos.x > MAX_X + bounceOffset) {
				targetPos.x = MAX_X + bounceOffset;
			} else if(targetPos.x < MIN_X-bounceOffset) {
				targetPos.x = MIN_X-bounceOffset;
			}
			
			if(targetPos.y > MAX_Y + bounceOffset) {
				targetPos.y = MAX_Y + bounceOffset;
			} else if(targetPos.y < MIN_Y-bounceOffset) {
				targetPos.y = MIN_Y-bounceOffset;
			}
		} else {					// else clamp it to the hard borders. This will enable smooth bouncing at the edges
			if (targetPos.x > MAX_X) {
				targetPos.x = MAX_X;
			} else if (targetPos.x < MIN_X) {
				targetPos.x = MIN_X;
			}

			if (targetPos.y > MAX_Y) {
				targetPos.y = MAX_Y;
			} else if (targetPos.y < MIN_Y) {
				targetPos.y = MIN_Y;
			}
		}
		
		// The collider clamp runs in every mode, against fixed per-continent limits.
		if(newColliderPosition.x > maxXCollider) {
			newColliderPosition.x = maxXCollider;
		} else if(newColliderPosition.x < minXCollider) {
			newColliderPosition.x = minXCollider;
		}
		
		if(newColliderPosition.y > maxYCollider) {
			newColliderPosition.y = maxYCollider;
		} else if(newColliderPosition.y < minYCollider) {
			newColliderPosition.y = minYCollider;
		}

	}
	
	public void RefreshZoomRatio()
	{
		// With MAX_ZOOM_IN -80 and MAX_ZOOM_OUT -150, z -115 gives (-35)/(-70) = 0.5 and zoomRatio
		// 0.5. z -150 gives 1, inverted to 0.
		zoomRatio = (Camera.main.transform.position.z - MAX_ZOOM_IN) / (MAX_ZOOM_OUT - MAX_ZOOM_IN);
		zoomRatio = 1 - Mathf.Clamp(zoomRatio, 0, 1);
	}
	
	/// <summary>
	/// Adjusts the Borders for the Camera on each continent.
	/// </summary>
	public void RefreshBorders()
	{
		RefreshZoomRatio();
		// Screen.width / 2 is integer division. With width 1920, z -100, far plane 1001 and a 60°
		// field of view, actCameraOffset is about 960 * 0.1 * 0.577 / 10 ≈ 5.5.
		maxCameraOffset = (Screen.width / 2) * (- MAX_ZOOM_OUT / (Camera.main.farClipPlane - 1)) * Mathf.Tan(Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad) / 10;
		actCameraOffset = (Screen.width / 2) * (- this.transform.position.z / (Camera.main.farClipPlane - 1)) * Mathf.Tan(Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad) / 10;


		// Base borders come from the enums. Both y limits drop by 15 * zoomRatio, so at full
		// zoom-in Europe's MAX_Y starts from 139.
		switch(activeContinent.ID)
		{
		case (int)ContinentID.Europe:
			MAX_X = (int)Border_Europe.MAX_X;
			MAX_Y = (int)Border_Europe.MAX_Y - 15 * zoomRatio;
			MIN_X = (int)Border_Europe.MIN_X;
			MIN_Y = (int)Border_Europe.MIN_Y- 15 * zoomRatio;
			break;
			
		case (int)ContinentID.North_America:
			MAX_X = (int)Border_N_America.MAX_X;
			MAX_Y = (int)Border_N_America.MAX_Y - 15 * zoomRatio;
			MIN_X = (int)Border_N_America.MIN_X;
			MIN_Y = (int)Border_N_America.MIN_Y- 15 * zoomRatio;
			break;
			
		case (int)ContinentID.South_America:
			break;
			
		case (int)ContinentID.Asia:
			break;
			
		case (int)ContinentID.Africa:
			break;
			
		case (int)ContinentID.Australia:
			break;
			
		}
		// Every border moves inward by the same offset, so a farther camera gets a narrower
		// pannable range.
		MAX_X -= actCameraOffset;
		MIN_X += (actCameraOffset);
		MAX_Y -= actCameraOffset;
		MIN_Y += actCameraOffset;
	}


	public void RefreshColliderBorders()
	{
		// Collider limits are fixed insets of the enum borders and do not change with zoom.
		switch(activeContinent.ID)
		{
		case (int)ContinentID.Europe:
			maxXCollider = (int)Border_Europe.MAX_X - 10;
			minXCollider = (int)Border_Europe.MIN_X;
			maxYCollider = (int)Border_Europe.MAX_Y - 45;
			minYCollider = (int)Border_Europe.MIN_Y + 20;
			break;
			
		case (int)ContinentID.North_America:
			maxXCollider = (int)Border_N_America.MAX_X - 40;
			minXCollider = (int)Border_N_America.MIN_X + 30;
			maxYCollider = (int)Border_N_America.MAX_Y - 30;
			minYCollider = (int)Border_N_America.MIN_Y + 20;
			break;
		}
	}

    public void RefreshCameraRotation()
    {
        // Tilt scales linearly from 0 at MAX_ZOOM_OUT to maxRotation at MAX_ZOOM_IN. Halfway in
        // depth with maxRotation -20 gives -10°.
        float newRotation = (this.transform.position.z - MAX_ZOOM_OUT) / (MAX_ZOOM_IN - MAX_ZOOM_OUT) * maxRotation;
        this.transform.rotation = Quaternion.AngleAxis(newRotation, Vector3.right);
    }
    #endregion

    #region Misc
    public void SetTargetPosition(Vector3 target)
    {
		// Keeps the current depth and takes only x and y from the argument.
		targetPos = new Vector3(target.x, target.y, this.transform.localPosition.z);
    }

	public bool TargetOutOfView(Vector3 target)
	{
		Vector3 pos = Camera.main.WorldToScreenPoint(target);
        // A screen-space test with a 100 px left margin, 10 px on the right, a bottom margin
        // shifted by maxRotation, and the top 40% of the height. Screen.height / 100 is integer
        // division, so at 1080 any y above 680 counts as out of view.
        if (pos.x - 100 < 0 || pos.x + 10 > Screen.width || pos.y - 10 + maxRotation < 0 || pos.y + (Screen.height / 100) * 40 > Screen.height)
		{
			return true;
		}
		return false;
	}

	public string GetTourTitel()
	{
		string continentKey = activeContinent.levelName.ToUpper();
		continentKey = continentKey.Replace(' ', '_');
		// The key comes from the continent name in upper case with spaces as underscores, e.g.
		// "North America" gives "T_TOUR_NORTH_AMERICA".
		return galrerel.Language.Get("T_TOUR_" + continentKey);
	}

	public bool InputBlocked()
	{
		// Uses the same 0.15 drag threshold as ButtonClicked.
		return blockInput || dragOffset.magnitude > 0.15f;
	}

	public void SetColliderActive(bool active)
	{
		// The drag collider's CircleCollider2D is on only while the gamepad is in use, as
		// InitController passes useGamepad.
		dragCollider.GetComponent<CircleCollider2D>().enabled = active;
	}

	#endregion
}
