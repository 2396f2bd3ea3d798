/*
 * Turns a quick horizontal drag with the primary mouse button, seen while this object's camera is
 * enabled, into a left or right slide callback. Each frame, Update clears the gesture when certain
 * UI panels are open or the button is pressed, sums held time and horizontal mouse movement while
 * it is held, and checks the totals on release.
 */
using UnityEngine;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Manager;

namespace Cymevel.Mercenary2.Behaviour
{
	public class LJBhvSlide : MonoBehaviour 
	{
		private float _timer;
		private float _distance;
		public float MaxTime = 0.2f;
		public float MinDistance = 8f;

		public delegate void SlideMethod();
		event SlideMethod _onSlideLeft;
		event SlideMethod _onSlideRight;

		private Camera _camera;

		public void SetSlideLeftCallback(SlideMethod onSlide)
		{
			// Assigning replaces any earlier handler rather than adding to it.
			_onSlideLeft = onSlide;
		}

		public void SetSlideRightCallback(SlideMethod onSlide)
		{
			_onSlideRight = onSlide;
		}

		// Use this for initialization
		void Start () 
		{
			// Needs a Camera on the same GameObject, since Update reads its enabled flag.
			_camera = GetComponent<Camera>();
		}
		
		// Update is called once per frame
		void Update () 
		{
			if(!_camera.enabled || LJUIManager.IsPanelShow(LJUIGlobal.IdUIHeroInfo) ||
				LJUIManager.IsPanelShow(LJUIGlobal.IdUIArenaMain) ||
				LJUIManager.IsPanelShow(LJUIGlobal.IdUIStregth) ||
				LJUIManager.IsPanelShow(LJUIGlobal.IDUITaskDaily) ||
				LJUIManager.IsPanelShow(LJUIGlobal.IdUIBag) ||
				LJUIManager.IsPanelShow(LJUIGlobal.IdUIAllianceMain) ||
			    	LJUIManager.IsPanelShow(LJUIGlobal.IdUIChatMain) ||
			    	LJUIManager.IsPanelShow(LJUIGlobal.IdUICityBoxReward) ||
			    	LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightSelect))
			{
				_timer = 0;
				_distance = 0;
				return;
			}

			// The press frame only resets, so its movement is not counted.
			if(Input.GetMouseButtonDown(0))
			{
				_timer = 0;
				_distance = 0;
				return;
			}

			// Release is checked before accumulation, so the release frame adds nothing. With the
			// defaults, 0.15 s held and a total of -9 passes both limits and fires the right
			// callback.
			if(Input.GetMouseButtonUp(0) && _timer <= MaxTime
			   && Mathf.Abs(_distance) >= MinDistance)
			{
				if(_distance < 0 && _onSlideRight != null)
				{
					_onSlideRight();
				}
				if(_distance > 0 && _onSlideLeft != null)
				{
					_onSlideLeft();
				}
			}

			if(Input.GetMouseButton(0))
			{
				_timer += Time.deltaTime;
				// Mouse X is this frame's movement, so summing it gives the net drag.
				float distance = Input.GetAxis("Mouse X");
				_distance += distance;
			}
		}
	}
}
