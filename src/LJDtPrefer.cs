using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;

/// <summary>
/// Empty behaviour with no start or update work.
/// </summary>
public class LJDtPrefer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
