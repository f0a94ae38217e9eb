using UnityEngine;

/// <summary>
/// Levels 2, 5 and 8: LevelManager2's drive, with the vehicle sets of levels 2 and 5.
/// </summary>
public class LevelManager3 : LevelManager2 {

      public static new LevelManager3 _inst;

	// Use this for initialization
	void Start () {
        _inst = this;
            if (GameController._instance.LevelNo == 2)
            {
                GameController._instance.LM3();
            }
            if (GameController._instance.LevelNo == 5)
            {
                GameController._instance.LM5();
            }
        startwait();
    }
}
