/*
 * Shows a marker for the device's own position on one of three floor models. ShowSelfPoint takes a
 * string of the form "x,y,z,floor", records the floor index in GameController, moves the marker
 * under that floor and snaps the camera. It places and scales the marker only if
 * GameController.selfPointSate is set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Globalization;


public class SelfPointController : MonoBehaviour {

	Transform selfPoint ;
	Transform floor0 ;
	Transform floor1 ;
	Transform floor2 ;
	public Text text;

	float x ;
	float y ;
	float z ;
	float floor ;

	FPanelButtonScript fPanel ;

	public bool state = true ;
	void Awake(){
		floor0 = transform.Find ("BulidModel/1/1");
		floor1 = transform.Find ("BulidModel/2/2");
		floor2 = transform.Find ("BulidModel/3/3");
		// The marker starts under the first floor, and ShowSelfPoint reparents it.
		selfPoint = floor0.Find("SelfPoint");
		fPanel = GameObject.Find ("Canvas").transform.Find("FPanel").GetComponent<FPanelButtonScript>();
	}


	public void ShowSelfPoint (string point ){
		x = float.Parse (point.Split(',')[0], CultureInfo.InvariantCulture) ;
		y = float.Parse (point.Split(',')[1], CultureInfo.InvariantCulture) ;
		z = float.Parse (point.Split(',')[2], CultureInfo.InvariantCulture) ;
		floor = float.Parse (point.Split(',')[3], CultureInfo.InvariantCulture) ;
		// Floor 1 maps to index 0 and floor 2 to index 1. Any other value, such as 3 or 0, falls
		// through to index 2.
		if (floor == 1) {
			GameController.instance.floorNum = 0;
			selfPoint.SetParent (floor0);
		} else if (floor == 2) {
			GameController.instance.floorNum = 1;
			selfPoint.SetParent (floor1);
		} else {
			GameController.instance.floorNum = 2;
			selfPoint.SetParent (floor2);

		}
		fPanel.SnapCamera ();
		if (!GameController.instance.selfPointSate) {
			return;
		}
		// The coordinates are local to the chosen floor's transform.
		selfPoint.localPosition = new Vector3 (x, y, z);
		selfPoint.gameObject.SetActive(true);
		text.text = "localPosition: " + selfPoint.localPosition + "   Position:" + selfPoint.position;
		// The tween lasts 25 times the current frame time, about 0.42 s at 60 fps.
		selfPoint.DOScale (new Vector3 (1700f, 2100f, 1f), Time.deltaTime * 25).SetEase (Ease.OutQuint);
	}
	void Update () {
		if ( Input.GetKeyDown (KeyCode.P) ) {
			// The sample parses to x 3724, y 3630 and z 0 on floor 3, so it lands on index 2.
			ShowSelfPoint ("3724,3630,0,3");
		}
	}
}
