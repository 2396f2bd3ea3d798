using UnityEngine;

/// <summary>
/// Empty MonoBehaviour with no fields or behaviour; attaching it to a GameObject has no effect.
/// </summary>
public class LJPDtHeroFragment : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
