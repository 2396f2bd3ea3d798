using UnityEngine;

/// <summary>
/// Empty behaviour with no start or update work.
/// </summary>
public class LJPDtPrefer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
