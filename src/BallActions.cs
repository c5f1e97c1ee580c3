/*
 * Checks each frame whether this ball has come within winDistance of WinObject and, the first time
 * it has, credits one point to the shared FrenzyGame. While that game is playing, hard impacts
 * play a bounce sound. The ball removes itself timeToDeath seconds after Start.
 */
using UnityEngine;

public class BallActions : MonoBehaviour {
		
	public AudioSource bounceAudio;
	public AudioSource rimAudio;
	

	public float timeToDeath = 5.0f;
	public float winDistance = 0.4f;
	public GameObject WinObject;
	public FrenzyGame frenzyGame;
	
	/// <summary>
	/// Set on the first win so a ball that stays near the target scores only once.
	/// </summary>
	protected bool alreadyWon;
	
	
	// Update is called once per frame
	void Update ()
	{
		if(!alreadyWon)
		{
			
			if((transform.position - WinObject.transform.position).magnitude < winDistance)
			{
				alreadyWon = true;
				OnWin();
			}
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(frenzyGame.playing)
		{
			if(collision.relativeVelocity.magnitude > 2.0f)
			{
				if(collision.gameObject.name == "Rim")
				{
					// Volume grows with impact speed: 25 gives 0.5, and 50 or more gives full
					// volume.
					audio.PlayOneShot(frenzyGame.rimBounce, Mathf.Clamp01(collision.relativeVelocity.magnitude / 50f));
				}
				else
				{
					audio.PlayOneShot(audio.clip, Mathf.Clamp01(collision.relativeVelocity.magnitude / 50f));
				}
			}
		}
	}
	
	void OnWin()
	{
		frenzyGame.AddPoint();
	}
	
	
	// Use this for initialization
	void Start () 
	{
		Destroy(this.gameObject, timeToDeath);
	}
	
	

}
