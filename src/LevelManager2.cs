using UnityEngine;

/// <summary>
/// Single-stage drive for levels 1, 4 and 7, and the base of LevelManager3 and LevelManager7:
/// reach the end point to finish.
/// </summary>
public class LevelManager2 : MonoBehaviour {

      public bool Truckreached;

      public static LevelManager2 _inst;

      private bool completed;

	// Use this for initialization
	void Start () {
        _inst = this;
        startwait();
    }
	// Update is called once per frame
	void Update () {
		// Set by the end point's trigger; the level is completed once.
		if (Truckreached && !completed) {
			completed = true;
			GameController.comptri = true;
		}
	}

    /// <summary>
    /// Shows this level's objective and freezes time until StartGame.
    /// </summary>
    public void startwait() {
		GameController._instance.Objectivetxt.text= GameController._instance.Objectivelevels [GameController._instance.LevelNo];
		GameController._instance.Panels[4].SetActive(true);
		Time.timeScale = 0;
    }

    public void StartGame() {
        GameController._instance.Panels[0].SetActive(true);
        GameController.timestart =true;
		GameController._instance.timecounter=GameController._instance.Leveltime[GameController._instance.LevelNo];
		GameController._instance.Controls[3].SetActive(true);
		GameController._instance.RCCCamera.SetActive(true);
    }
}
