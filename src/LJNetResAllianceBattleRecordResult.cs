/*
 * Unity component whose Start and Update callbacks are empty, so it does nothing.
 */
using UnityEngine;

public class LJNetResAllianceBattleRecordResult : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}
}
