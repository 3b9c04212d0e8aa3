/*
 * Frees memory and unused assets, then loads scene "Level" + (selLevel + 1), so selLevel 0 loads
 * Level1.
 */
using UnityEngine;
using System;

public class Blank : MonoBehaviour {

	private GameController GC;
	void Awake(){
		if(!GC){
			GC = GameController.Instance;
		}
	}

	void Start () {
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		Resources.UnloadUnusedAssets();

		Application.LoadLevel("Level" + (GC.selLevel + 1));
	}

}
