/*
 * Raises the render queue of each material on this object's renderer and its descendants'
 * renderers by renderQueueAdd at Start, and records each material's value before its first raise.
 * Setting isReset restores those values, forgets them and applies the raise again on the next
 * Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRenderAdd : MonoBehaviour {
	
	public bool isReset = false;
	public int renderQueueAdd = 1;
	
	private Dictionary<Material, int> restoreRenderQ = new Dictionary<Material, int>();
	
	// Use this for initialization
	void Start () {
		SetChildRenderQueue();
	}
	
	void Update () {
		if(isReset) {
			ResumeRenderQ();
			restoreRenderQ.Clear();
			SetChildRenderQueue();
			isReset = false;
		}
	}
	
	private void SetChildRenderQueue() {
		Transform t1 = transform;
		if(t1 == null) {
			return;
		}
		
		List<Transform> tl = new List<Transform>();
		tl.Add(t1);
		// This is a depth-first walk with a stack. Leaf children are handled at once, and children
		// with their own children are pushed and handled when popped.
		while(tl.Count != 0) {
			int lastIndex = tl.Count - 1;
			t1 = tl[lastIndex];
			tl.RemoveAt(lastIndex);
			int childCount = t1.childCount;
			
			if(t1.renderer != null) {
				SetMaterials(t1.renderer.materials, renderQueueAdd);
			}
			
			for(int i = 0;i < childCount;++i) {
				Transform t2 = t1.GetChild(i);
				if(t2.childCount == 0 && t2.renderer != null) {
					Material[] mats = t2.renderer.materials;
					SetMaterials(mats, renderQueueAdd);
				}
				if(t2.childCount != 0) {
					tl.Add(t2);
				}
			}
		}
	}
	
	private void SetMaterials(Material[] mats, int add) {
		if(mats == null) {
			return;
		}
		for(int i = 0;i < mats.Length;++i) {
			if(mats[i] != null) {

				// Only the first value seen is kept, so a restore undoes every raise. For example,
				// 3000 raised by 1 becomes 3001 and is restored to 3000.
				if(!restoreRenderQ.ContainsKey(mats[i])) {
					restoreRenderQ.Add(mats[i], mats[i].renderQueue);
				}

				mats[i].renderQueue += add;
			}
		}
	}
	
	public void ResumeRenderQ() {
		foreach(KeyValuePair<Material, int> item in restoreRenderQ) {
			item.Key.renderQueue = item.Value;
		}
	}
}
