/*
 * Runs one level session. Start reads the selected level from PlayerPrefs and activates the
 * matching Levels entry, and StartGame later hands control to a per-level manager through
 * Loaddelay. Level managers report the outcome through the static comptri and failtri flags, and
 * Update turns those into a delayed Complete or Fail. While timestart is set, Update also counts
 * timecounter down and sets failtri once it drops below one. Pause and Help hide every visible
 * control and HUD object, keep them in Loadedpanels and freeze time, and Resume and Helpcontinue
 * reactivate whatever was kept.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	public GameObject[] Levels;
	public GameObject[] Controls;
	public GameObject Controlexaswitch;
	public GameObject[] Panels;
	/// <summary>
	/// Holds the objects hidden by Pause or Help until Resume or Helpcontinue shows them again.
	/// Slots 0 to Controls.Length-1 mirror Controls, followed by Panels[0], Loading, Map and
	/// Progressbarpanel, so the array needs at least Controls.Length+4 entries.
	/// </summary>
	public GameObject[] Loadedpanels;
	public GameObject RCCCamera;
	public GameObject Map;
	/// <summary>
	/// Seconds allowed per level, indexed by LevelNo; LevelManager1.StartGame copies the entry into
	/// timecounter.
	/// </summary>
	public int[] Leveltime;
    public GameObject Presentvahicle;

    public GameObject Loading;

    public GameObject Previouscontrols;
    public GameObject Controlexaswitchbtn;
    public Sprite[] Controlexaswitchimg;

    public GameObject Progressbarpanel;
    public GameObject Skipbtn;
    public GameObject[] Weather;
    public Slider Progressbar;

    public int LevelNo;
    public string LevelManager;

    public string[] Objectivelevels;
    public Text Objectivetxt;
    public Text Helptxt;
    public Text TimeTxt;
	public GameObject Collissionbar;
    public Text Collissiontxt;
    public float timecounter;


    public Text[] Cashtext;
    /// <summary>
    /// These flags are static so level managers can set them without a reference; Start clears them
    /// because static values outlive a scene reload.
    /// </summary>
    public static bool timestart;
    public static bool comptri;
    public static bool failtri;

    public GameObject[] vehicle_on;

    public GameObject trafficSound;

     /// <summary>
     /// Assigned in Start; LevelManager1 reads it from its own Start, Update and startwait.
     /// </summary>
     public static GameController _instance;

    private int cont;

     void Start(){
      
        Skipbtn.SetActive(false);
			Panels [0].SetActive (false);
        _instance = this;
        // The stored floats x, y, x1 and y1 are reset to zero on every level load.
        PlayerPrefs.SetFloat("x", 0);
        PlayerPrefs.SetFloat("y", 0);
        PlayerPrefs.SetFloat("x1", 0);
        PlayerPrefs.SetFloat("y1", 0);

        // The value is set by the menu or by Next, which increments it before reloading; it
        // indexes Levels, Leveltime and Objectivelevels.
        LevelNo = PlayerPrefs.GetInt ("LevelSelected", 0);
         comptri=false;
         failtri=false;

        timestart=false;
        Levels[LevelNo].SetActive (true);
        LevelManager="LevelManager"+LevelNo.ToString();
        Map.SetActive(false);
    }

	void Update(){
		// comptri stays true until Complete runs two seconds later; only one Complete call is queued.
		if (comptri) {
		Panels[0].SetActive(false);
		if (!IsInvoking("Complete")) Invoke("Complete",2f);
        // EndLevel is sent on every frame while comptri stays true, and DontRequireReceiver keeps
        // a level object without that method from logging an error.
        Levels[LevelNo].SendMessage("EndLevel", SendMessageOptions.DontRequireReceiver);
		}


		// The countdown stops once the level is completed or failed.
		if (!comptri && !failtri) {

			if (timestart){
				timecounter= timecounter - Time.deltaTime;
				// The cast truncates, so 12.8 seconds shows as 12. With 1.2 left and a 0.3 second
				// frame, the counter reaches 0.9, shows 0 and triggers failure in the same frame.
				TimeTxt.text="Time Left\n"+((int)timecounter).ToString();
			if(timecounter<1){
					// Clearing timestart stops the countdown, and failtri then queues Fail below.
					failtri=true;
					timestart=false;
				}
			}
		}
		if (failtri && !IsInvoking("Fail")) {
       
		// Fail runs two seconds later; only one Fail call is queued.
		Invoke("Fail",2f);
		}

}	
    /// <summary>
    /// Only levels 0, 3, 6 and 7 react. The first three route to LevelManager1 and level 7 to
    /// LevelManager8, and any other LevelNo does nothing. LevelManager1.Start calls this right
    /// after assigning its _inst.
    /// </summary>
    public void Skipanim(){
       if(LevelNo==0){
         LevelManager1._inst.startwait();
       }else if(LevelNo==3){
         LevelManager1._inst.startwait();
       }else if(LevelNo==6){
         LevelManager1._inst.startwait();
       }else if(LevelNo==7){
         LevelManager8._inst.startwait();
       }
    }
	/// <summary>
	/// Leaves the frozen objective screen: time resumes, the objective panel Panels[4] closes and
	/// the HUD Panels[0] opens.
	/// </summary>
	public void StartGame(){
         Map.SetActive(true);

				Time.timeScale=1;
              Panels [0].SetActive(true);
              Panels [4].SetActive(false);
				// A zero-delay Invoke runs Loaddelay later, not inside this call.
				Invoke("Loaddelay",0f);
                trafficSound.SetActive(true);
	}
    /// <summary>
    /// Each LM method sets which vehicle_on entries are active for one layout, so vehicle_on needs
    /// at least five entries. LM1 and LM3 leave entry 3 unchanged, and LM5 and LM6 produce
    /// identical states.
    /// </summary>
    public void LM1()
    {
        vehicle_on[0].SetActive(true);
        vehicle_on[1].SetActive(true);
        vehicle_on[2].SetActive(false);
        vehicle_on[4].SetActive(false);

    }
    public void LM3()
    {
        vehicle_on[0].SetActive(false);
        vehicle_on[1].SetActive(true);
        vehicle_on[2].SetActive(true);
        vehicle_on[4].SetActive(false);
    }
    public void LM4()
    {
        vehicle_on[0].SetActive(false);
        vehicle_on[1].SetActive(false);
        vehicle_on[2].SetActive(true);
        vehicle_on[3].SetActive(true);
        vehicle_on[4].SetActive(false);
    }

    public void LM5()
    {
        vehicle_on[0].SetActive(false);
        vehicle_on[1].SetActive(false);
        vehicle_on[2].SetActive(true);
        vehicle_on[3].SetActive(false);
        vehicle_on[4].SetActive(false);

    }

    public void LM6()
    {
        vehicle_on[0].SetActive(false);
        vehicle_on[1].SetActive(false);
        vehicle_on[2].SetActive(true);
        vehicle_on[3].SetActive(false);
        vehicle_on[4].SetActive(false);
    }

    public void LM7()
    {
        vehicle_on[0].SetActive(false);
        vehicle_on[1].SetActive(false);
        vehicle_on[2].SetActive(false);
        vehicle_on[3].SetActive(false);
        vehicle_on[4].SetActive(true);
    }
    /// <summary>
    /// Levels repeat in groups of three. Levels 0, 3 and 6 start LevelManager1 with Weather 0 to 2,
    /// levels 1, 4 and 7 start LevelManager2 with no weather, and levels 2, 5 and 8 start
    /// LevelManager3 with Weather 3 to 5. Level 9 starts LevelManager7 with Weather 0 to 2, and any
    /// other value starts nothing.
    /// </summary>
    void Loaddelay() {
        if (LevelNo == 0)
        {
            LevelManager1._inst.StartGame();
            Weather[0].SetActive(true);
            Weather[1].SetActive(true);
            Weather[2].SetActive(true);

        }
        else if (LevelNo == 1)
        {
            LevelManager2._inst.StartGame();
        }
        else if (LevelNo == 2)
        {
            LevelManager3._inst.StartGame();
            Weather[3].SetActive(true);
            Weather[4].SetActive(true);
            Weather[5].SetActive(true);
        }
        else if (LevelNo == 3)
        {
            print("hello");
            LevelManager1._inst.StartGame();
            Weather[0].SetActive(true);
            Weather[1].SetActive(true);
            Weather[2].SetActive(true);
        }
        else if (LevelNo == 4)
        {
            print("hello4");
            LevelManager2._inst.StartGame();
        }
        else if (LevelNo == 5)
        {
            LevelManager3._inst.StartGame();
            Weather[3].SetActive(true);
            Weather[4].SetActive(true);
            Weather[5].SetActive(true);
        }
        else if (LevelNo == 6)
        {
            print("hello6");
            LevelManager1._inst.StartGame();
            Weather[0].SetActive(true);
            Weather[1].SetActive(true);
            Weather[2].SetActive(true);
        }
        else if (LevelNo == 7)
        {
            LevelManager2._inst.StartGame();
        }
        else if (LevelNo == 8)
        {
         LevelManager3._inst.StartGame();
            Weather[3].SetActive(true);
            Weather[4].SetActive(true);
            Weather[5].SetActive(true);
        }
        else if(LevelNo == 9)
        {
        LevelManager7._inst.StartGame();
            Weather[0].SetActive(true);
            Weather[1].SetActive(true);
            Weather[2].SetActive(true);
        }
    }

	/// <summary>
	/// Hides and stores objects the same way as Pause, but shows the objective text in Panels[5]
	/// instead of the pause panel and leaves the traffic sound on.
	/// </summary>
	public void Help(){
          Helptxt.text = Objectivelevels [LevelNo];
			Panels [5].SetActive (true);
			
			
			// Each active control is stored at its own index and hidden, and inactive ones get
			// null so an entry left from an earlier pause is not shown again.
			for(int i=0;i<=Controls.Length-1;i++){
				if(Controls[i].activeInHierarchy){
					Loadedpanels[i]= Controls[i];
					Controls[i].SetActive(false);
				}else{
					Loadedpanels[i]=null;
				}
				
			}
			
			
			// Panels[0] is stored whether or not it is visible, so Helpcontinue always shows it
			// again.
			Loadedpanels[Controls.Length]= Panels[0];
			Panels[0].SetActive(false);
			
			// The Loading, Map and progress slots are cleared, then written only when visible, so an
			// entry saved by an earlier pause or help is not restored again.
			System.Array.Clear(Loadedpanels, Controls.Length+1, 3);
			if(Loading.activeInHierarchy){
				Loadedpanels[Controls.Length+1]= Loading;
				Loading.SetActive(false);
			}
			
			if(Map.activeInHierarchy){
				Loadedpanels[Controls.Length+2]=Map;
				Map.SetActive(false);
			}

			if(Progressbarpanel.activeInHierarchy){
				Loadedpanels[Controls.Length+3]=Progressbarpanel;
                print("progress bar---");
				Progressbarpanel.SetActive(false);
			}
			
			// With timeScale at zero, Time.deltaTime is zero, so the countdown in Update and every
			// loading fill driven by deltaTime stand still.
			Time.timeScale=0;
	}
	/// <summary>
	/// Switches from Controls[0] to Controls[1]; LevelManager1.cutternButton calls this.
	/// </summary>
	public void joystickOn (){
	    Controls[0].SetActive(false);
		Controls[1].SetActive(true);
	}
	public void joystickOff (){
		Controls[0].SetActive(false);
	}
	public void Helpcontinue(){
			Panels [5].SetActive (false);
			Time.timeScale=1;
		
			// Reactivates every non-null stored entry. The slots are not cleared here, so the next
			// Pause or Help overwrites them.
			for(int i=0;i<=Loadedpanels.Length-1;i++){
				if(Loadedpanels[i]!=null){
					Loadedpanels[i].SetActive(true);
				}
				
		}
	}
	/// <summary>
	/// Runs two seconds after comptri is set. Clearing comptri stops Update from sending EndLevel
	/// and from queueing another Complete.
	/// </summary>
	public void Complete(){
        trafficSound.SetActive(false);
        comptri = false;
			Loading.SetActive(false);
			Progressbarpanel.SetActive (false);
			Controls[0].SetActive(false);
			Controls[1].SetActive(false);
			Controls[2].SetActive(false);
			Controls[3].SetActive(false);
			Map.SetActive(false);
			Time.timeScale = 0;
			Panels [1].SetActive (true);
			Panels [0].SetActive (false);

            // Integer Random.Range excludes its upper bound, so the base is 100 to 299. On
            // LevelSelected 2 it is multiplied by 3, giving 300 to 897 coins.
            int coins=UnityEngine.Random.Range(100, 300)*(PlayerPrefs.GetInt("LevelSelected", 0) + 1);
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + coins);
		   
            Cashtext[0].text = coins.ToString();
            Cashtext[1].text = PlayerPrefs.GetInt("coins").ToString();

            // Unlocking advances only when the level just won is the highest unlocked one. With
            // Levelunlocked at 2, winning level 2 sets it to 3, while replaying level 1 leaves it
            // at 2.
            if (PlayerPrefs.GetInt("Levelunlocked", 0) == PlayerPrefs.GetInt("LevelSelected", 0)) {
                PlayerPrefs.SetInt("Levelunlocked", PlayerPrefs.GetInt("Levelunlocked", 0) + 1);
            }
            Map.SetActive(false);
            AdsTest._ShowAdmobIntertitial();

    }

	/// <summary>
	/// Handles a lost level the way Complete handles a won one: clearing failtri stops Update from
	/// queueing Fail again, time freezes and Panels[2] opens, with no coins or unlocks changed.
	/// </summary>
	public void Fail(){
        AdsTest._ShowAdmobIntertitial();
        trafficSound.SetActive(false);
			failtri = false;
			Progressbarpanel.SetActive (false);
			Loading.SetActive(false);
			Time.timeScale = 0;
			Panels [0].SetActive (false);
			Controls[0].SetActive(false);
			Controls[1].SetActive(false);
			Controls[2].SetActive(false);
			Controls[3].SetActive(false);
			Map.SetActive(false);
		
			Panels [2].SetActive (true);
			Map.SetActive(false);
    }

	public void Pause(){
        trafficSound.SetActive(false);
			
			for(int i=0;i<=Controls.Length-1;i++){
				if(Controls[i].activeInHierarchy){
					Loadedpanels[i]=Controls[i];
					Controls[i].SetActive(false);
				}else{
					Loadedpanels[i]=null;
				}
				
			}
			
			
			Loadedpanels[Controls.Length]= Panels[0];
			Panels[0].SetActive(false);
			
			System.Array.Clear(Loadedpanels, Controls.Length+1, 3);
			if(Loading.activeInHierarchy){
				Loadedpanels[Controls.Length+1]= Loading;
				Loading.SetActive(false);
			}
			
			if(Map.activeInHierarchy){
				Loadedpanels[Controls.Length+2]=Map;
				Map.SetActive(false);
			}

			if(Progressbarpanel.activeInHierarchy){
				Loadedpanels[Controls.Length+3]=Progressbarpanel;
				Progressbarpanel.SetActive(false);
			}
		
			
			Time.timeScale=0;
			// The pause panel opens after the storing steps, so it is not itself stored and Resume
			// closes it separately.
			Panels [3].SetActive (true);
	}

	/// <summary>
	/// Turns the traffic sound back on, shows every stored object, unfreezes time and closes the
	/// pause panel.
	/// </summary>
	public void Resume(){
        trafficSound.SetActive(true);
        for (int i=0;i<=Loadedpanels.Length-1;i++){
				if(Loadedpanels[i]!=null){
					Loadedpanels[i].SetActive(true);
				}
				
			}
        Time.timeScale = 1;
			Panels [3].SetActive (false);
	}

	/// <summary>
	/// Time.timeScale is global and survives a scene load, so it is reset before scene index 1
	/// reloads. LevelSelected is unchanged, so the same level starts again.
	/// </summary>
	public void Restart(){

        Time.timeScale=1;
		Application.LoadLevel(1);
		Map.SetActive(false);
	}

	public void MainMenu(){

		Time.timeScale = 1;
		Application.LoadLevel(0);
		Map.SetActive(false);
    }

    /// <summary>
    /// Increments LevelSelected before reloading scene index 1, so Start in the new scene activates
    /// the following Levels entry.
    /// </summary>
    public void Next() {
        PlayerPrefs.SetInt("LevelSelected", PlayerPrefs.GetInt("LevelSelected", 0) + 1);
        Skipbtn.SetActive(false);
        Application.LoadLevel(1);
    }
    /// <summary>
    /// Toggles between two control schemes by the image shown: overrideSprite decides the branch,
    /// and each press swaps it.
    /// </summary>
    public void DrivingControls() {
        // The Steering image switches the button to Controlexaswitchimg[1] and reactivates the
        // control set saved by the last Digital press. A sprite with any other name leaves
        // everything unchanged.
        if (Controlexaswitchbtn.GetComponent<Image>().overrideSprite.name == "Steering") {
              Controlexaswitchbtn.GetComponent<Image>().overrideSprite = Controlexaswitchimg[1];
              Previouscontrols.SetActive(true);
              Controlexaswitch.SetActive(false);
           }else if (Controlexaswitchbtn.GetComponent<Image>().overrideSprite.name == "Digital") {
                // Controls[0] is checked before Controls[3]. If neither is active,
                // Previouscontrols keeps the object from the previous press or from the Inspector.
                if (Controls[0].activeInHierarchy) {
                    Previouscontrols = Controls[0];
                }
                else if (Controls[3].activeInHierarchy) {
                    Previouscontrols = Controls[3];
                }
                Previouscontrols.SetActive(false);
                Controlexaswitch.SetActive(false);
                Controlexaswitchbtn.GetComponent<Image>().overrideSprite = Controlexaswitchimg[0];
            } 
   }
}
