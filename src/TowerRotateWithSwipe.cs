using UnityEngine;

public class TowerRotateWithSwipe : MonoBehaviour {
	public static bool bControlsReverse = false;	//set from the Controls button in Options
	public float fRotateSpeed = 0.5f;	//degrees per pixel of swipe

	public void Update () {

		// The tower turns about its upright axis as a touch moves across the screen, only in play.
		if(GazzaEndless.bGameIsInPlay && !GazzaEndless.bGameIsPaused)
		{
			foreach(Touch t in Input.touches)
			{
				if(t.phase == TouchPhase.Moved)
				{
					float fAngle = t.deltaPosition.x * fRotateSpeed;
					if(bControlsReverse)
						fAngle = -fAngle;
					transform.Rotate(0, fAngle, 0);
				}
			}
		}

	}
}
