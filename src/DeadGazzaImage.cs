/*
 * Plays a death sequence: the object spins and moves along its local z at rising speed while the
 * image fades and the whistle's volume falls, then a splat sounds.
 */
using UnityEngine;

public class DeadGazzaImage : MonoBehaviour {
	private float fRotateSpeed = 25f;
	private float fScaleSpeed = 0.5f;
	private float fGravityForce = 0.5f;
	private bool bVoiceEnabled = true;
	
	public AudioClip FallingWhistle;
	public AudioClip Splat;
	public GameObject GazzaImage;
	
	public void Start () {
	
		Color cImageColour = GazzaImage.renderer.material.color;
		cImageColour.a = 1f;
		GazzaImage.renderer.material.color = cImageColour;
		
		if(MainMenu.bSoundEnabled)
			audio.PlayOneShot(FallingWhistle);
	}


	public void Update () {
	
		// Speed grows by 0.5 per second, so the motion accelerates like a fall.
		fScaleSpeed += fGravityForce * Time.deltaTime;
		transform.Rotate(0,0, fRotateSpeed * Time.deltaTime);
		transform.Translate(0,0, fScaleSpeed * Time.deltaTime);

		Color cImageColour = GazzaImage.renderer.material.color;
		cImageColour.a -= 0.15f * Time.deltaTime;
		GazzaImage.renderer.material.color = cImageColour;

		print(GazzaImage.renderer.material.color.a);
		
		audio.volume -= 0.18f * Time.deltaTime;
		
		// Runs each time volume falls to zero, then resets it to 0.5; bVoiceEnabled limits the
		// splat to one play.
		if(audio.volume <= 0)
		{
			audio.Stop();
			audio.clip = Splat;		
			audio.volume = 0.5f;
				
			if(bVoiceEnabled && MainMenu.bSoundEnabled)
				audio.PlayOneShot(Splat);	
				
			bVoiceEnabled = false;
		}
	
	}
}
