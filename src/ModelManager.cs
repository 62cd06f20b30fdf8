/*
 * Animates three floor models of a building between an assembled view, a stacked exhibit view and
 * an entered-floor view with DOTween, driven by EventCenter events registered in Awake and by
 * public methods that take strings. The floors change parent as they go: the build model in the
 * start state, the ShowExhibitsPointScript object after the start animation, and ModelController
 * when an exhibit is opened directly. JSON strings carry a "floor" field that maps 1, 2 and
 * anything else to GameController floorNum 0, 1 and 2, which is set before the camera is moved and
 * decides which floor's ModelController is enabled.
 */
using UnityEngine;
using LitJson;
using DG.Tweening;

public class ModelManager : MonoBehaviour {
	private Vector3 bulidModelStartVec = new Vector3();

	private Transform floorModel_0;
	private Transform floorModel_1;
	private Transform floorModel_2;

	private Transform modelController;
	private Transform model1Point;						//物体1动画点
	private Transform model2Point;						//物体2动画点
	private Transform model3Point;						//物体3动画点
	private Transform startPoint;						//开始按钮动画点
	private Transform floorPoint;						//进入按钮动画点

	private FPanelButtonScript fPanelButton;			//左侧计数按钮
	private ShowExhibitsPointScript showExhibits;		//展示展品的脚本（进入室内）
	private StartPanelScript startPanel;				//menu菜单
	private GameObject model;
	private FloorPanelScript floorPanel;				//入口选择菜单
	private FPanelButtonScript moveCamera;				//切换楼层相机移动

	public Transform buildModelPoint;					//模型正在回到初始状态时，回到初始状态的点
	
	
	/// <summary>
	/// Sets the build model's rotation to buildModelPoint and zeroes ModelController's world
	/// rotation, so the tweens that follow start from a fixed orientation rather than the current
	/// one.
	/// </summary>
	private void RetureStartPos()
	{
		model.transform.rotation = buildModelPoint.rotation;
		transform.Find ("ModelController").eulerAngles = Vector3.zero;
	}

	/// <summary>
	/// Finds children by fixed path names, so renaming any of them leaves a null that fails on
	/// first use. The three floors are cached here, before any reparenting moves them out of
	/// BulidModel, where a later Find would no longer reach them.
	/// </summary>
	void Awake()
	{
		floorModel_0 = transform.Find ("ModelController/BulidModel/1");
		floorModel_1 = transform.Find ("ModelController/BulidModel/2");
		floorModel_2 = transform.Find ("ModelController/BulidModel/3");

		model1Point = transform.Find ("Model1Point");
		model2Point = transform.Find ("Model2Point");
		model3Point = transform.Find ("Model3Point");
		startPoint = transform.Find ("StartPoint");
		floorPoint = transform.Find ("FloorPoint");
		model = transform.Find("ModelController/BulidModel").gameObject;
		modelController = transform.Find ("ModelController");

		bulidModelStartVec = model.transform.localEulerAngles;

		// fPanelButton and moveCamera both resolve to the same FPanelButtonScript on
		// Canvas/FPanel.
		fPanelButton = GameObject.Find ("Canvas").transform.Find ("FPanel").GetComponent<FPanelButtonScript> ();
		showExhibits = transform.Find ("ModelController").GetComponent<ShowExhibitsPointScript> ();
		startPanel = GameObject.Find ("Canvas").transform.Find ("StartPanel").GetComponent<StartPanelScript> ();
		floorPanel = GameObject.Find ("Canvas").transform.Find ("FloorPanel").GetComponent<FloorPanelScript> ();
		moveCamera = GameObject.Find ("Canvas").transform.Find ("FPanel").GetComponent<FPanelButtonScript> ();

	

		EventCenter.AddListener (EventDefine.startAni, StartButtonAniPlay);
		EventCenter.AddListener (EventDefine.F1EnterAni, Floor1EnterAniPlay);
		EventCenter.AddListener (EventDefine.F2EnterAni, Floor2EnterAniPlay);
		EventCenter.AddListener (EventDefine.F3EnterAni, Floor3EnterAniPlay);
		// The three back events share one handler, because backing out returns all three floors to
		// the same stacked points.
		EventCenter.AddListener (EventDefine.F1BackAni, FloorBackAniPlay);
		EventCenter.AddListener (EventDefine.F2BackAni, FloorBackAniPlay);
		EventCenter.AddListener (EventDefine.F3BackAni, FloorBackAniPlay);
		EventCenter.AddListener (EventDefine.BackAni, BackStartAniPlay);
	}
	/// <summary>
	/// Opens the exhibit that scene 0 handed over through Data (Tiaozhuan), once.
	/// </summary>
	void Start()
	{
		if (Data.Instance.isNav)
		{
			Data.Instance.isNav = false;
			StartToExhibits (Data.Instance.data);
		}
	}
	/// <summary>
	/// Listeners are added in Awake and removed when this object is destroyed.
	/// </summary>
	void OnDestroy()
	{
		EventCenter.RemoveListener (EventDefine.startAni, StartButtonAniPlay);
		EventCenter.RemoveListener (EventDefine.F1EnterAni, Floor1EnterAniPlay);
		EventCenter.RemoveListener (EventDefine.F2EnterAni, Floor2EnterAniPlay);
		EventCenter.RemoveListener (EventDefine.F3EnterAni, Floor3EnterAniPlay);
		EventCenter.RemoveListener (EventDefine.F1BackAni, FloorBackAniPlay);
		EventCenter.RemoveListener (EventDefine.F2BackAni, FloorBackAniPlay);
		EventCenter.RemoveListener (EventDefine.F3BackAni, FloorBackAniPlay);
		EventCenter.RemoveListener (EventDefine.BackAni, BackStartAniPlay);
	}

	//点击开始按钮，模型进入室内动画
	private void StartButtonAniPlay()
	{
		// The floors are activated and reparented away from the build model before it is hidden;
		// if they were still its children, deactivating model would hide them as well.
		RetureStartPos ();

		floorModel_0.gameObject.SetActive (true);
		floorModel_1.gameObject.SetActive (true);
		floorModel_2.gameObject.SetActive (true);

		floorModel_0.SetParent (showExhibits.transform);
		floorModel_1.SetParent (showExhibits.transform);
		floorModel_2.SetParent (showExhibits.transform);

		model.SetActive (false);

		// Every duration is Time.deltaTime * 20, so tween length depends on the frame time at the
		// call, for example about 0.33 s at 60 fps. Each floor moves only in Y to its point's
		// height, takes that point's rotation and shrinks to a uniform 0.00055 scale.
		floorModel_0.DOMoveY (model1Point.position.y, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_0.DORotate (model1Point.eulerAngles, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_0.DOScale (0.00055f, Time.deltaTime * 20).SetEase (Ease.InOutQuart);

		floorModel_1.DOMoveY (model2Point.position.y, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_1.DORotate (model2Point.eulerAngles, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_1.DOScale (0.00055f, Time.deltaTime * 20).SetEase (Ease.InOutQuart);

		floorModel_2.DOMoveY (model3Point.position.y, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_2.DORotate (model3Point.eulerAngles, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_2.DOScale (0.00055f, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
	}

	private void Floor1EnterAniPlay()
	{
		// The three FloorN handlers run the same spread animation and differ only in the 0-based
		// floorNum, which is set before MoveCamera is called.
		FloorModelEnterAniPlay ();
		GameController.instance.floorNum = 0;
		moveCamera.MoveCamera ();
	}
	private void Floor2EnterAniPlay()
	{
		FloorModelEnterAniPlay ();
		GameController.instance.floorNum = 1;
		moveCamera.MoveCamera ();
	}
	private void Floor3EnterAniPlay()
	{
		FloorModelEnterAniPlay ();
		GameController.instance.floorNum = 2;
		moveCamera.MoveCamera ();
	}
	//点击楼层按钮，室内模型进入动画
	private void FloorModelEnterAniPlay()
	{
		// All floors take floorPoint's rotation and scale; only Y differs, with floor 0 placed 25
		// below and floor 2 placed 25 above floor 1, so a floorPoint y of 10 gives -15, 10 and 35.
		floorModel_0.DOMoveY (floorPoint.position.y - 25, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_0.DORotate (floorPoint.eulerAngles, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_0.DOScale (floorPoint.localScale, Time.deltaTime * 20).SetEase (Ease.InOutQuart);

		floorModel_1.DOMoveY (floorPoint.position.y, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_1.DORotate (floorPoint.eulerAngles, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_1.DOScale (floorPoint.localScale, Time.deltaTime * 20).SetEase (Ease.InOutQuart);

		floorModel_2.DOMoveY (floorPoint.position.y + 25, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_2.DORotate (floorPoint.eulerAngles, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_2.DOScale (floorPoint.localScale, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
	}

	//室内模型退出室内
	private void FloorBackAniPlay()
	{
		// Sends the floors back to the same points and 0.00055 scale as StartButtonAniPlay, but
		// without reparenting them or touching model.
		floorModel_0.DOMoveY (model1Point.position.y, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_0.DORotate (model1Point.eulerAngles, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_0.DOScale (new Vector3(0.00055f,0.00055f,0.00055f), Time.deltaTime * 20).SetEase (Ease.InOutQuart);

		floorModel_1.DOMoveY (model2Point.position.y, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_1.DORotate (model2Point.eulerAngles, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_1.DOScale (new Vector3(0.00055f,0.00055f,0.00055f), Time.deltaTime * 20).SetEase (Ease.InOutQuart);

		floorModel_2.DOMoveY (model3Point.position.y, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_2.DORotate (model3Point.eulerAngles, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_2.DOScale (new Vector3(0.00055f,0.00055f,0.00055f), Time.deltaTime * 20).SetEase (Ease.InOutQuart);
	}

	//室内模型退出
	private void BackStartAniPlay()
	{
		// DOLocalMove to zero targets the origin of whatever the floor's parent is while the tween
		// runs. The first child's local rotation is reset to zero, the same reset
		// FloorChangeRotate applies to a single floor.
		floorModel_0.DOLocalMove (Vector3.zero, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_0.DORotate (startPoint.eulerAngles, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_0.GetChild(0).DOLocalRotate (Vector3.zero, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_0.DOScale (new Vector3(0.0006f,0.0006f,0.0006f), Time.deltaTime * 20).SetEase (Ease.InOutQuart);

		floorModel_1.DOLocalMove (Vector3.zero, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_1.DORotate (startPoint.eulerAngles, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_1.GetChild(0).DOLocalRotate (Vector3.zero, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_1.DOScale (new Vector3(0.0006f,0.0006f,0.0006f), Time.deltaTime * 20).SetEase (Ease.InOutQuart);

		floorModel_2.DOLocalMove (Vector3.zero, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_2.DORotate (startPoint.eulerAngles, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_2.GetChild(0).DOLocalRotate (Vector3.zero, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		floorModel_2.DOScale (new Vector3(0.0006f,0.0006f,0.0006f), Time.deltaTime * 20).SetEase (Ease.InOutQuart);

		// model is shown at once while the tweens are still running.
		model.SetActive (true);
	}



	public void FloorChangeRotate(int n)
	{
		// n is the 0-based floor index; values outside 0 to 2 do nothing.
		switch (n) {
		case 0:
			floorModel_0.GetChild(0).DOLocalRotate (Vector3.zero, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
			break;
		case 1:
			floorModel_1.GetChild(0).DOLocalRotate (Vector3.zero, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
			break;
		case 2:
			floorModel_2.GetChild(0).DOLocalRotate (Vector3.zero, Time.deltaTime * 20).SetEase (Ease.InOutQuart);
			break;
		}
	}


	/// <summary>
	/// Resets rotation, puts the floors under ModelController, shows the FPanel UI, closes both
	/// menus and plays the floor-2 enter animation, which sets floorNum to 1 and moves the camera.
	/// The floor branch then overwrites floorNum and moves the camera a second time, so the final
	/// camera target follows the JSON floor.
	/// </summary>
	public void StartToExhibits(string jsonInfo)
	{
		RetureStartPos ();

		floorModel_0.gameObject.SetActive (true);
		floorModel_1.gameObject.SetActive (true);
		floorModel_2.gameObject.SetActive (true);

		floorModel_0.SetParent (modelController);
		floorModel_1.SetParent (modelController);
		floorModel_2.SetParent (modelController);

		// Children 1 to 3 of FPanel are shown here and hidden again in BackToStart, so the order
		// of FPanel's children matters.
		fPanelButton.GetComponent<CanvasGroup>().alpha = 1;
		fPanelButton.transform.GetChild(1).gameObject.SetActive(true);
		fPanelButton.transform.GetChild(2).gameObject.SetActive(true);
		fPanelButton.transform.GetChild(3).gameObject.SetActive(true);

		startPanel.OnExit();
		floorPanel.OnExit ();
		Floor2EnterAniPlay();

		// Parsing happens only after the UI and animation changes above, so malformed JSON throws
		// with those changes already applied.
		JsonData data = JsonMapper.ToObject (jsonInfo);

		// floor is compared as text, so both the number 1 and the string "1" match. Any value
		// other than 1 or 2, including 0 or 3, falls through to floor index 2.
		if (data ["floor"].ToString () == "1") 
		{
			GameController.instance.floorNum = 0;
			moveCamera.MoveCamera ();
			floorModel_0.GetComponent<ModelController> ().enabled = true;
			fPanelButton.GetComponent<F1PanelScript> ().ShowButtonImage (0);

		}
		else if (data ["floor"].ToString () == "2") 
		{
			GameController.instance.floorNum = 1;
			moveCamera.MoveCamera ();
			floorModel_1.GetComponent<ModelController> ().enabled = true;
			fPanelButton.GetComponent<F1PanelScript> ().ShowButtonImage (1);
		}
		else 
		{
			GameController.instance.floorNum = 2;
			moveCamera.MoveCamera ();
			floorModel_2.GetComponent<ModelController> ().enabled = true;
			fPanelButton.GetComponent<F1PanelScript> ().ShowButtonImage (2);
		}
		showExhibits.ShowOneExhibit (data);
	}

	/// <summary>
	/// Uses the same floor mapping as StartToExhibits but skips the reparenting, UI and enter
	/// animation; the camera moves once, after floorNum is set.
	/// </summary>
	public void CloseLineModelController(string jsonInfo)
	{
		JsonData data = JsonMapper.ToObject (jsonInfo);
		if (data ["floor"].ToString () == "1") 
		{
			GameController.instance.floorNum = 0;
			floorModel_0.GetComponent<ModelController> ().enabled = true;

		}
		else if (data ["floor"].ToString () == "2") 
		{
			GameController.instance.floorNum = 1;
			floorModel_1.GetComponent<ModelController> ().enabled = true;
		}
		else 
		{
			GameController.instance.floorNum = 2;
			floorModel_2.GetComponent<ModelController> ().enabled = true;
		}
		moveCamera.MoveCamera ();
		showExhibits.ShowOneExhibit (data);


	}

	public void isExhibits(string value)
	{
		// Matching is by substring and "true" is checked first, so a value that contains both
		// words sets isCanClick true. A value that contains neither leaves it unchanged.
		if (value.Contains ("true")) 
		{
			GameController.instance.isCanClick = true;
		} 
		else if (value.Contains ("false")) 
		{
			GameController.instance.isCanClick = false;
		}
	}

	public void StartToExhibitsChangeFloor(string jsonInfo)
	{
		JsonData data = JsonMapper.ToObject (jsonInfo);
		// Here floor is parsed as an integer and reduced by one, so 1 to 3 become 0 to 2. Other
		// numbers pass through as they are (5 gives 4), and non-numeric text makes int.Parse
		// throw.
		GameController.instance.floorNum = int.Parse (data ["floor"].ToString ()) - 1;
		fPanelButton.MoveCamera();
	}

	public void BackToStart()
	{

		// Starts the return tweens, hides the FPanel UI, tweens the camera to (0, 1, -10), reopens
		// the start menu and closes exhibits.
		BackStartAniPlay ();

		fPanelButton.transform.GetChild(1).gameObject.SetActive(false);
		fPanelButton.transform.GetChild(2).gameObject.SetActive(false);
		fPanelButton.transform.GetChild(3).gameObject.SetActive(false);

		fPanelButton.GetComponent<CanvasGroup>().alpha = 0;
		Camera.main.transform.DOMove (new Vector3 (0, 1, -10), Time.deltaTime * 20).SetEase (Ease.InOutQuart);
		startPanel.OnEnter();
		showExhibits.CloseExhibits ();

		// Any floorNum other than 0 or 1 selects floor 2, matching the fallback used when opening
		// an exhibit.
		if (GameController.instance.floorNum == 0) 
		{
			floorModel_0.GetComponent<ModelController> ().enabled = false;
			floorModel_0.transform.localScale = new Vector3 (0.0007f, 0.0007f, 0.0007f);
		}
		else if(GameController.instance.floorNum == 1) 
		{
			floorModel_1.GetComponent<ModelController> ().enabled = false;
			floorModel_1.transform.localScale = new Vector3 (0.0007f, 0.0007f, 0.0007f);
		}
		else
		{
			floorModel_2.GetComponent<ModelController> ().enabled = false;
			floorModel_2.transform.localScale = new Vector3 (0.0007f, 0.0007f, 0.0007f);

        }

		// Reparenting last keeps each floor's world position, and the DOLocalMove to zero started
		// above then carries the floor to model's origin.
		floorModel_0.SetParent (model.transform);
		floorModel_1.SetParent (model.transform);
		floorModel_2.SetParent (model.transform);
	}


	void Update()
	{
		// Space opens the fixed exhibit from OpenSampleExhibit after a one-second Invoke, and A
		// returns to the start view.
		if (Input.GetKeyDown (KeyCode.Space)) 
		{
			Invoke ("OpenSampleExhibit", 1f);
		}
		if (Input.GetKeyDown (KeyCode.A)) 
		{
			BackToStart ();
		}
			
	}

	private void OpenSampleExhibit()
	{
		// The JSON has floor 2, so this opens floor index 1.
		StartToExhibits ("{\"exhibition_id\": 4,\"floor\": 2,\"icon_selected\": \"http://media.example:20001/uploadfiles/resource/20190411/201904111233007921.png\",\"m_x\": \"-6598\",\"m_y\": \"-704\",\"m_z\": \"-829\"}");
	}
}
