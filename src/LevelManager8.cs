using UnityEngine;

/// <summary>
/// Level 7's intro skip, beside its LevelManager2: GameController.Skipanim ends the intro here.
/// </summary>
public class LevelManager8 : MonoBehaviour {

      public static LevelManager8 _inst;

      private bool skipbool;

	// Use this for initialization
	void Start () {
        _inst = this;
    }

    /// <summary>
    /// Runs once: hides the skip button and the intro camera, then shows the objective with time
    /// frozen.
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
            GetComponent<LevelManager2>().startwait();
        }
    }
}
