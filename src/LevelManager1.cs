/*
 * Runs the level script for levels 0, 3 and 6 in GameController's routing. Start picks the vehicle
 * layout and reaches startwait, which shows the objective and freezes time until
 * GameController.StartGame calls back into StartGame to begin the timer and controls. Update fills
 * the Loading image while Truckreached holds and swaps to the second truck when the fill reaches
 * 0.9. A second fill while Exareached holds switches cameras and later sets GameController.comptri
 * so the controller completes the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager1 : MonoBehaviour {

      public GameObject StartCameras;
      public GameObject EndCamera;

      public GameObject[] LevelTrucks;
      public GameObject Cones;

      public Image Loading;
      public GameObject[] Reachpos;
      public GameObject Exacamera;

      /// <summary>
      /// While this is false, Update zeroes the Loading fill on every frame, so progress is lost
      /// whenever the flag drops.
      /// </summary>
      public bool Truckreached;
      public bool Exareached;

      public GameObject cameraNew;
      public GameObject cameraOld;
      /// <summary>
      /// Lets startwait run only once per level load, whichever of its callers reaches it first.
      /// </summary>
      private bool skipbool;

      public static LevelManager1 _inst;

     private int i;

	// Use this for initialization
	void Start () {
         i=0;
		Exareached=false;
		Truckreached=false;
        _inst = this;
        // _inst is assigned first because Skipanim calls back into LevelManager1._inst.startwait
        // for levels 0, 3 and 6.
        FindObjectOfType<GameController>().Skipanim();
        LevelTrucks[1].SetActive(true);
		// The last child of LevelTrucks[1] is deactivated here; Update later enables a Camera
		// component on that same child.
		LevelTrucks[1].transform.GetChild(LevelTrucks[1].transform.childCount-1).gameObject.SetActive(false);
        print("truck open");
            if (GameController._instance.LevelNo == 0)
            {
                GameController._instance.LM1();
            }
            if (GameController._instance.LevelNo == 3)
            {
                GameController._instance.LM4();
            }
            if (GameController._instance.LevelNo == 6)
            {
                GameController._instance.LM6();
            }
        print("abcabc 1");
            // Levels 4 and 8 call startwait directly, since Skipanim does nothing for them.
            if (GameController._instance.LevelNo == 4 || GameController._instance.LevelNo == 8)
            {
                startwait();
            }
    }
	// Update is called once per frame
	void Update () {
		if (Truckreached) {
		if(GameController._instance.Controls[3].activeInHierarchy){
			if(!Loading.gameObject.activeInHierarchy){
				Loading.gameObject.SetActive(true);
			}
				// At 0.2 per second, the fill reaches 0.9 after about 4.5 seconds of unpaused
				// time.
				Loading.fillAmount +=Time.deltaTime*0.2f;
					if(Loading.fillAmount>=0.9){
						Loading.gameObject.SetActive(false);
						// Turning Controls[3] off ends this branch on later frames, because the
						// branch needs that control set to be active.
						GameController._instance.Controls[3].SetActive(false);
						GameController._instance.Controls[0].SetActive(true);
                        LevelTrucks[0].GetComponent<Rigidbody>().isKinematic = true;
						LevelTrucks[1].transform.GetChild(LevelTrucks[1].transform.childCount-1).gameObject.GetComponent<Camera>().enabled=true;
						Exacamera.SetActive(true);

                        // On levels 3 and 6, the second truck takes LevelTrucks[2]'s position and
                        // rotation, and LevelTrucks[2] is hidden.
                        if (GameController._instance.LevelNo == 3)
                        {
                            LevelTrucks[1].transform.position = LevelTrucks[2].transform.position;
                            LevelTrucks[1].transform.rotation = LevelTrucks[2].transform.rotation;
                            LevelTrucks[2].SetActive(false);
                            print("level 4 run");

                        }
                        if (GameController._instance.LevelNo == 6)
                        {
                            LevelTrucks[1].transform.position = LevelTrucks[2].transform.position;
                            LevelTrucks[1].transform.rotation = LevelTrucks[2].transform.rotation;
                            LevelTrucks[2].SetActive(false);
                            print("level 4 run");

                        }

                        GameController._instance.Presentvahicle=LevelTrucks[1];
						GameController._instance.RCCCamera.SetActive(false);
						Reachpos[0].SetActive(false);
						Reachpos[1].SetActive(true);
						Loading.fillAmount=0f;
                    print("Done");
					
					}



		}

		}else if (!Truckreached) {

			Loading.fillAmount=0f;

		}

	 if(Exareached){
              LevelTrucks[1].GetComponent<Rigidbody> ().isKinematic = true;
			if(!Loading.gameObject.activeInHierarchy){
				Loading.gameObject.SetActive(true);
			}

			// The !Truckreached branch above zeroes the fill earlier in the same frame, so this
			// fill can only reach 0.9 while Truckreached is also true.
			Loading.fillAmount +=Time.deltaTime*0.2f;

			if(Loading.fillAmount>=0.9){
				Loading.gameObject.SetActive(false);

				cameraNew.GetComponent<Animator>().enabled=true;
				cameraNew.GetComponent<Camera>().enabled=true;
				cameraOld.GetComponent<Camera>().enabled=false;
                
                // Once fill passes 0.9 this branch repeats every frame; only one completion call is
                // queued at a time.
                if (!IsInvoking("complete")) Invoke("complete",7f);


			}


		}
	}
	void complete(){
		// GameController.Update sees this flag and queues its own Complete two seconds later, so
		// the result screen appears about nine seconds after the fill finishes.
		GameController.comptri =true;
    }
     public void cutternButton(){



		FindObjectOfType<GameController>().joystickOn();
         GameController._instance.Progressbarpanel.SetActive(true);
    }

	public void bladeRunFalse(){
	}
	public void bladeRunTrue(){
	}
	public void duststorm(){
	}

	public void duststorm1(){
	}



	/// <summary>
	/// Sets the pedistriansmovementscript speed of each child of the first child to zero, so every
	/// one of those children must carry that component.
	/// </summary>
	void StartAnim(){
		for(int i=0;i<=gameObject.transform.GetChild(0).childCount-1;i++){
			gameObject.transform.GetChild(0).GetChild(i).gameObject.GetComponent<pedistriansmovementscript>().speed=0f;
		}
	}

    /// <summary>
    /// Ends with the objective panel Panels[4] open and time frozen; GameController.StartGame
    /// resumes time.
    /// </summary>
    public void startwait() {
        if (!skipbool) {
            skipbool = true;
            GameController._instance.Skipbtn.SetActive(false);
            GameObject startcamera = GameObject.FindGameObjectWithTag("Startcamera");
            if (startcamera != null)
            {
                startcamera.SetActive(false);
            }
       LevelTrucks[0].SetActive(true);
            
       GameController._instance.Presentvahicle = LevelTrucks[0];
       gameObject.transform.GetChild(1).gameObject.SetActive(true);
		GameController._instance.Objectivetxt.text= GameController._instance.Objectivelevels [GameController._instance.LevelNo];
		GameController._instance.Panels[4].SetActive(true);
		Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Reached through GameController.Loaddelay after the player leaves the objective panel.
    /// </summary>
    public void StartGame() {
        GameController._instance.Panels[0].SetActive(true);
        GameController.timestart =true;
		// Leveltime holds whole seconds, converted to float for the countdown in
		// GameController.Update.
		GameController._instance.timecounter=GameController._instance.Leveltime[GameController._instance.LevelNo];
		// Child 1, turned on by startwait, is hidden again once play begins.
		gameObject.transform.GetChild(1).gameObject.SetActive(false);
		GameController._instance.Controls[3].SetActive(true);
		GameController._instance.RCCCamera.SetActive(true);
		GameController._instance.Collissionbar.SetActive(true);
      // Cones and the minimap item on Reachpos[1] appear four seconds later.
      Invoke("conesload",4);
    }

    void conesload() {
        Cones.SetActive(true);
        Reachpos[1].GetComponent<bl_MiniMapItem>().enabled = true;

    }
  
	/// <summary>
	/// Receives the message that GameController.Update sends on each frame while comptri is true,
	/// provided this component sits on the active Levels entry. Repeated calls just keep EndCamera
	/// active.
	/// </summary>
	void EndLevel(){
		EndCamera.SetActive(true);
	}
}
