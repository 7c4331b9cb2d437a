/*
 * Moves the camera each time other code calls update with a time step. In battle scenes
 * (`isPalace` false) it eases toward the player while the player moves and back to its start
 * position otherwise. In the palace it glides to targets chosen by moveTo, applies a zoom and
 * keeps UI buttons over world-space bubbles. A horizontal or vertical shake overrides both modes
 * while it runs, and every position change also shifts the parallax backgrounds. First-run and
 * tutorial flags are loaded from PlayerPrefs in Awake and saved back in OnDestroy. makeDay and
 * makeNight recolour the scene.
 */
using UnityEngine ;
using UnityEngine.UI;

public class CameraController : MonoBehaviour {
	public Button tutorialButton;
	public Transform Player;
	public Player playerScript;
	public Transform background1;
	public Transform background2;
	public Transform background3;
	public Transform background4;
	public Transform shopTransform;
	public Transform masterTransform;
	public Transform trainerTransform;
	public Transform magicTransform;
	public Transform playerTransform;
	public Transform introTransform;
	public Transform doorTransform;
	public Transform skyTransform;

	/// <summary>
	/// Hides the inherited transform property. It is assigned in Awake, so update must not run
	/// before Awake.
	/// </summary>
	private Transform transform;

	/// <summary>
	/// Slots 0 to 3 hold the start positions of background1 to background4. A slot whose background
	/// is null stays at zero.
	/// </summary>
	private Vector2[] backgroundInitialPosition = new Vector2[4];
	public float bgSpeed1;
	public float bgSpeed2;
	public float bgSpeed3;
	public float bgSpeed4;

	public Vector2 Margin, Smoothing;
	public BoxCollider2D Bounds;
	public bool isPalace = false;

	private Vector2 initialPosition;
	private Vector2 savedPosition;
	private Vector3 _min, _max;
	private Vector3 currentPosition;
	private bool moving;
	private float zoomTime = 0.4f;
	private bool zoom;
	private float initialCameraSize;
	private float zoomTimeStarted;
	private float zoomSize = 1f;
	private bool gameIsWon;
	private bool isFollowing = true;
	/// <summary>
	/// 0 means no shake, 1 horizontal, 2 vertical.
	/// </summary>
	private int shakeID;
	private float shakeTimeStarted;
	private float shakeTime;
	private float speed = 0.05f;
	public SpriteRenderer[] spritesToColor;
	public Sprite moonSprite;
	public Sprite initialSunSprite;
	public SpriteRenderer sunSprite;
	public GameObject[] objectsToHide;
	public GameObject dayDisplay;
	private AudioSource audioSource;
	private bool newGame;
	private bool isTutorial = true;
	private Canvas canvas;
	private RectTransform canvasRect;
	private float canvasSizeDeltaX;
	private float canvasSizeDeltaY;
	public RectTransform playerButtonTransform;
	public RectTransform battleButtonTransform;
	public RectTransform shopButtonTransform;
	public RectTransform magicShopButtonTransform;
	public RectTransform trainerButtonTransform;
	public Transform playerBubbleTransform;
	public Transform battleBubbleTransform;
	public Transform shopBubbleTransform;
	public Transform magicBubbleTransform;
	public Transform trainerBubbleTransform;
	public GameObject greetingBubbleShop;
	public GameObject greetingBubbleMagicShop;

	/// <summary>
	/// Static, so getCamera returns the camera of whichever instance ran Awake last.
	/// </summary>
	private static Camera camera;

	private bool IsFollowing {
		get;
		set;
	}

	private void adjustButtons(){
		placeButton(playerButtonTransform,playerBubbleTransform);
		placeButton(battleButtonTransform,battleBubbleTransform);
		placeButton(shopButtonTransform,shopBubbleTransform);
		placeButton(magicShopButtonTransform,magicBubbleTransform);
		placeButton(trainerButtonTransform,trainerBubbleTransform);
	}

	private void placeButton(RectTransform UI_button, Transform gameObjectTransform){
		// Converts a world position to a canvas-relative position. The viewport coordinate (0 to
		// 1) is scaled by the canvas size, offset by half that size so the centre maps to 0, and
		// divided by the canvas scale factor. For example, viewport x 0.75 on an 800-wide canvas
		// at scale 1 gives 600 - 400 = 200. The canvas fields are set only in palace scenes.
		Vector2 ViewportPosition = camera.WorldToViewportPoint(gameObjectTransform.position);
		Vector2 WorldObject_ScreenPosition=new Vector2(
		((ViewportPosition.x*canvasSizeDeltaX)-(canvasSizeDeltaX*0.5f))/canvas.scaleFactor,
		((ViewportPosition.y*canvasSizeDeltaY)-(canvasSizeDeltaY*0.5f))/canvas.scaleFactor);

		UI_button.anchoredPosition=WorldObject_ScreenPosition;
	}

	void Awake () {
		// A missing key defaults to 1, so a first run counts as both tutorial and new game.
		isTutorial = PlayerPrefs.GetInt("isTutorial",1)!=0?true:false;
		transform = GetComponent<Transform>();
		audioSource = GetComponent<Transform>().GetComponent<AudioSource>();
		newGame = PlayerPrefs.GetInt("firstTime",1)!=0?true:false;
		camera = transform.GetComponent<Camera>();
		if(dayDisplay!=null && !newGame){
			dayDisplay.GetComponent<Transform>().GetComponent<DayDisplay>().setFirstGame(false);
		}
		if(playerScript!=null && isPalace){
			canvas = playerScript.gameStatus.Canvas.GetComponent<Canvas>();
			canvasRect = canvas.GetComponent<Transform>().GetComponent<RectTransform>();
			canvasSizeDeltaX = canvasRect.sizeDelta.x;
			canvasSizeDeltaY = canvasRect.sizeDelta.y;
		}
		// Captured before setPosition moves the camera. Parallax and the battle return target
		// therefore measure from the position placed in the scene.
		this.initialPosition = transform.position;
		initializeBackgroundPostion();
		this._min = Bounds.bounds.min;
		this._max = Bounds.bounds.max;
		this.IsFollowing = true;
		this.initialCameraSize = camera.orthographicSize;
		// Only scenes with a day display jump straight to the intro or player position.
		if(dayDisplay != null)
			this.setPosition();
	}

	void OnDestroy(){
		// moveTo clears both flags, so once they are saved here, later loads skip the intro and
		// the tutorial.
		PlayerPrefs.SetInt("firstTime",newGame?1:0);
		PlayerPrefs.SetInt("isTutorial",isTutorial?1:0);
	}

	public void initializeBackgroundPostion(){
		if(background1!=null){
			this.backgroundInitialPosition[0] = (Vector2)background1.position;
		}
		if(background2!=null){
			this.backgroundInitialPosition[1] = (Vector2)background2.position;
		}
		if(background3!=null){
			this.backgroundInitialPosition[2] = (Vector2)background3.position;
		}
		if(background4!=null){
			this.backgroundInitialPosition[3] = (Vector2)background4.position;
		}
	}

	void updateParallax(){
		// Each background moves by the camera's displacement from its start times that
		// background's speed. background4 follows the full vertical change. The others use a
		// change capped at +0.1 upward, with no cap downward. For example, a rise of 0.5 with
		// speed 0.5 moves background4 by 0.25 but background1 by only 0.05.
		float xChange = (transform.position.x-initialPosition.x);
		float yChange = (transform.position.y-initialPosition.y);
		
		if(background4!=null){
			background4.position = new Vector2(backgroundInitialPosition[3].x + xChange*bgSpeed4,backgroundInitialPosition[3].y + yChange*bgSpeed4); 
		}

		if(yChange > .1f)
			yChange = .1f;

		if(background1!=null){
			background1.position = new Vector2(backgroundInitialPosition[0].x + xChange*bgSpeed1,backgroundInitialPosition[0].y + yChange*bgSpeed1); 
		}
		if(background2!=null){
			background2.position = new Vector2(backgroundInitialPosition[1].x + xChange*bgSpeed2,backgroundInitialPosition[1].y + yChange*bgSpeed2); 
		}
		if(background3!=null){
			background3.position = new Vector2(backgroundInitialPosition[2].x + xChange*bgSpeed3,backgroundInitialPosition[2].y + yChange*bgSpeed3); 
		}
	}

	/// <summary>
	/// Restarts the shake timer and uses the current position as the shake centre. The shake lasts
	/// 0.5 seconds.
	/// </summary>
	public void horizontalShake(){
		this.shakeID = 1;
		this.shakeTimeStarted = 0;
		this.savedPosition = (Vector2)transform.position;
		this.shakeTime = .5f;
	}
	public void verticalShake(){
		this.shakeID = 2;
		this.shakeTimeStarted = 0;
		this.savedPosition = (Vector2)transform.position;
		this.shakeTime = .5f;
	}

	/// <summary>
	/// Public and lowercase, so Unity does not call it; the caller supplies deltaTime.
	/// </summary>
	public void update (float deltaTime) {
		if(this.shakeID != 0){ //ignore other position updates if shaking the camera
			this.shakeTimeStarted+=deltaTime;
			float t = this.shakeTimeStarted;

			// Once time passes shakeTime the shake is cleared, and the same call falls through to
			// normal positioning.
			if (t> this.shakeTime){
				this.shakeID = 0;
			}
			if(this.shakeID == 1){
				// The offset is 0.1·cos(20t)·(1 − t/0.5), so the amplitude starts at 0.1 and
				// decays linearly to 0 at 0.5 s. At t = 0.25 the amplitude is 0.05.
				this.transform.position = new Vector2(savedPosition.x + .1f*Mathf.Cos(t*20)*((1-t/shakeTime)),savedPosition.y);
				updateParallax();
				return;
			}else if(this.shakeID == 2){
				this.transform.position = new Vector2(savedPosition.x,savedPosition.y+ .1f*Mathf.Cos(t*20)*((1-t/shakeTime)));
				updateParallax();
				return;
			}
		}
		if(!isPalace){
			if(!gameIsWon){
				// Closes a fixed 5% of the remaining gap on every call, whatever deltaTime is.
				if(playerScript.isMoving()){
					transform.position = Vector3.Lerp(transform.position,this.Player.position,.05f);
				}else{
					transform.position = Vector3.Lerp(transform.position,initialPosition,.05f);
				}

				if(IsFollowing){
					// Snaps straight to the player when the player's x lies left of the bounds'
					// minimum x.
					if(this.Player.position.x<=_max.x && this.Player.position.x<_min.x){
						transform.position = this.Player.position;
					}
				}
			}else if(isFollowing){
					transform.position = this.Player.parent.position;
					transform.GetComponent<Camera>().orthographicSize = 0.5f;
					isFollowing=false;
				}
			
			updateParallax();

			return;
		}else{
			if(moving){
				// Each call closes a `speed` fraction of the gap to the moveTo target. The zoom is
				// applied in one step on the first call, and moving stops within 0.01 units of the
				// target.
				transform.position = Vector3.Lerp(transform.position, currentPosition, speed);

				if(zoom){
					transform.GetComponent<Camera>().orthographicSize = this.zoomSize;
					zoom=false;
				}
				
				if(Vector2.Distance(transform.position,currentPosition)<=.01f){
					moving=false;
				}
				updateParallax();
			}
			// Buttons are re-placed on every palace call, even when the camera is still.
			adjustButtons();
		}
	}

	/// <summary>
	/// Reloads the clip from Resources/Audio on each call. It does nothing when GameStatus.soundOn
	/// is false.
	/// </summary>
	void playSound(string soundName, float volume,Vector3 location){
		if(!GameStatus.soundOn)
			return;
		audioSource.clip = (AudioClip)Resources.Load("Audio/"+soundName);
		audioSource.volume = volume;
		audioSource.Play();
	}

	private void setPosition(){
		// A new game opens on the intro view with the slower 0.02 glide and zoom 0.9. Otherwise it
		// opens on the player at zoom 1.
		if(this.newGame){
			this.speed = 0.02f;
			this.currentPosition = this.introTransform.position;
			this.zoomSize = .9f;
		}else{
			this.speed = 0.05f;
			this.currentPosition = this.playerTransform.position;
			this.zoomSize = 1f;
		}
		transform.GetComponent<Camera>().orthographicSize = this.zoomSize;
		transform.position = this.currentPosition;
	}

	public void click(string sound){
		// Empty or null sound names play nothing.
		if(sound == string.Empty || sound == null)
			return;
		playSound(sound,.25f, currentPosition);
	}

	public static Camera getCamera(){
		return camera;
	}

	public void moveTo(string str){
		// During the tutorial the first "initial" request fires the tutorial button and ends the
		// tutorial, without moving the camera.
		if(isTutorial){
			if(str=="initial"){
				tutorialButton.onClick.Invoke();
				isTutorial = false;
				return;
			}
		}
		switch(str){
			case "shop":{
				this.currentPosition = shopTransform.position;
				this.moving = true;
				this.zoom = true;
				this.zoomSize = .6f;
				playSound("door",.15f, currentPosition);
				if(greetingBubbleShop!=null){
					greetingBubbleShop.SetActive(true);
				}
			}break;
			case "magic":{
				this.currentPosition = magicTransform.position;
				this.moving = true;
				this.zoom = true;
				this.zoomSize = .6f;
				playSound("door",.15f, currentPosition);
				if(greetingBubbleMagicShop!=null){
					greetingBubbleMagicShop.SetActive(true);
				}
			}break;
			case "master":{
				this.currentPosition = masterTransform.position;
				this.moving = true;
				this.zoom = true;
				this.zoomSize = .4f;
				playSound("miss",.25f, currentPosition);
			}break;
			case "trainer":{
				this.currentPosition = trainerTransform.position;
				this.moving = true;
				this.zoom = true;
				this.zoomSize = .5f;
			}break;
			case "player":{
				this.currentPosition = playerTransform.position;
				this.moving = true;
				this.zoom = true;
				this.zoomSize = .5f;
				playSound("miss",.25f, currentPosition);
			}break;
			case "initial":{
				this.currentPosition = playerTransform.position;
				this.moving = true;
				this.zoom = true;
				this.zoomSize = 1f;
				// Speed is still 0.02 on a new game's first move, because it is reset only below,
				// so that move plays no sound.
				if(speed==.05f)
					playSound("miss",.1f, currentPosition);
			}break;
			case "intro":{
				this.currentPosition = this.introTransform.position;
				this.moving = true;
				this.zoom = true;
				this.zoomSize = .9f;
			}break;
		}
		// After the first moveTo of any kind, speed stays at 0.05. An unrecognised string moves
		// nothing but still clears newGame.
		if(newGame){
			speed=.05f;
			newGame=false;
		}
		this.zoomTimeStarted = Time.time;
	}

	public void setPlayer(GameObject Player){
		// The followed transform is the first child of the given object, not the object itself.
		this.Player = Player.GetComponent<Transform>().GetChild(0);
		playerScript = Player.GetComponent<Player>();
	}
	public void gameWon(){
		gameIsWon=true;
	}

	public void makeDay(){
		// Restores the white tint, reactivates the hidden objects and puts back the sun sprite
		// that makeNight saved.
		if(this.spritesToColor!=null || this.spritesToColor.Length!=0){
			for(int i=0;i<spritesToColor.Length;i++){
				this.spritesToColor[i].color = new Color(1,1,1,1);
			}
			for(int x = 0; x<objectsToHide.Length; x++){
				objectsToHide[x].SetActive(true);
			}
			if(initialSunSprite!=null){
				sunSprite.sprite = initialSunSprite;
			}
		}
		GetComponent<Camera>().backgroundColor = new Color32(132,255,255,255);
	}

	public void makeNight(){
		// The palace gets its own tint and background. Both branches save the current sun sprite
		// before swapping in the moon, so makeDay can restore it.
		if(playerScript.gameStatus.scene == "Palace"){
			if(this.spritesToColor!=null || this.spritesToColor.Length!=0){
				for(int i=0;i<spritesToColor.Length;i++){
					this.spritesToColor[i].color = new Color32(64,107,163,255);
				}
				for(int x = 0; x<objectsToHide.Length; x++){
					objectsToHide[x].SetActive(false);
				}
				this.initialSunSprite = sunSprite.sprite;
				sunSprite.sprite = moonSprite;
			}
			GetComponent<Camera>().backgroundColor = new Color32(0,40,73,255);
		}else{
			if(this.spritesToColor!=null || this.spritesToColor.Length!=0){
				for(int i=0;i<spritesToColor.Length;i++){
					this.spritesToColor[i].color = new Color(42/255f,141/255f,1,1);
				}
				for(int x = 0; x<objectsToHide.Length; x++){
					objectsToHide[x].SetActive(false);
				}
				this.initialSunSprite = sunSprite.sprite;
				sunSprite.sprite = moonSprite;
			}
			GetComponent<Camera>().backgroundColor = new Color32(0,25,44,255);
		}
	}
}
