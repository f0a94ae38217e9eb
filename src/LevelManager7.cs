using UnityEngine;

/// <summary>
/// Level 9: LevelManager2's drive with its own vehicle set.
/// </summary>
public class LevelManager7 : LevelManager2 {

      public static new LevelManager7 _inst;

	// Use this for initialization
	void Start () {
        _inst = this;
        GameController._instance.LM7();
        startwait();
    }
}
