/*
 * Draws an editor gizmo path through this object's direct children in hierarchy order, with a line
 * and a 0.3-radius wire sphere ending at every child after the first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gizmopathscript : MonoBehaviour {

	public Color raycolor=Color.blue;
	private Transform pathroot ;
	public List<Transform> path_objs=new List<Transform>();

	void OnDrawGizmos(){
		Gizmos.color=raycolor;
		// GetComponentInChildren returns this object's own transform, so only direct children are
		// listed.
		pathroot=GetComponentInChildren<Transform>();
		path_objs.Clear();
		foreach(Transform path_obj in pathroot){

			if(path_obj!=this.transform){

				path_objs.Add(path_obj);

			}
		}

		for(int i=0;i<=path_objs.Count-1;i++){

			Vector3 position = path_objs[i].position;

			if(i>0){

				Vector3  previous = path_objs[i-1].position;
				Gizmos.DrawLine(previous,position);
				Gizmos.DrawWireSphere(position,0.3f);
			}
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
