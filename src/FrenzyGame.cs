/*
 * Runs a timed scoring round. StartGame resets the clock and score, Update counts whole seconds
 * down from gameTime and calls EndGame at zero, and AddPoint, called by each scoring ball, adds a
 * point and plays a cheer. EndGame shows the end screen and compares the score with the "High
 * Score" PlayerPrefs entry, storing and announcing a new record or showing the score to beat. The
 * public playing flag gates the countdown and is read by balls to decide whether impacts make
 * sound.
 */
using UnityEngine;

public class FrenzyGame : MonoBehaviour 
{
	public SpriteText scoreToBeat;
	public SpriteText highScoreText;
	
	public SpriteText timeText;
	public SpriteText scoreText;
	
	public SpriteText finalScoreText;
	public GameObject frenzyEndScreen;
	
	public GameObject waitSpinner;
	
	public SpriteText finalHighScoreText;
	public SpriteText finalHighScore;
	
	public AudioClip rimBounce;
	public AudioClip crowdCheer;
	public AudioSource playerSound;
	
	public float gameTime = 30f;
	
	protected float startTime;
	protected int currentTime;
	protected int currentScore;
	
	public bool playing;
	
	// Use this for initialization
	void Start () 
	{
		waitSpinner.SetActiveRecursively(false);
		StartGame();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(playing)
		{
			// update the time box if we should
			int secondsLeft = (int)(gameTime - Time.time + startTime);
			// The text is rewritten only when the whole-second value changes, not every frame.
			if(secondsLeft != currentTime)
			{
				currentTime = secondsLeft;
				UpdateTimeBox();
			}
			
			// make sure game ends when we should
			if(currentTime == 0)
			{
				EndGame();
			}
		}
	}
	
	public void PlayAgain()
	{
		Google.analytics.logEvent("Start", "FreeThrow", "PlayAgain");
		StartGame();
	}
		
	public void StartGame()
	{
		frenzyEndScreen.SetActiveRecursively(false);
		// Time is measured from this moment, so PlayAgain restarts a full gameTime round.
		startTime = Time.time;
		currentTime = (int)gameTime;
		currentScore = 0;
		UpdateTimeBox();
		UpdateScore();
		UpdateHighScore();
		playing = true;
		playerSound.Play();

	}
	
	protected void EndGame()
	{
		playing = false;
		startTime = 0f;
		playerSound.Stop();
		
		frenzyEndScreen.SetActiveRecursively(true);
		finalScoreText.Text = "YOU HIT: " + (currentScore).ToString() + " BASKETS";
		
		// GetInt returns 0 when the key is absent, so with no stored record only a score above
		// zero counts as new.
		int highscore = PlayerPrefs.GetInt("High Score");
		if(currentScore > highscore)
		{
			finalHighScoreText.Text = "NEW RECORD!!! :";
			highscore = currentScore;
			PlayerPrefs.SetInt("High Score", highscore);
			finalHighScore.Text = highscore.ToString();
		
			finalHighScoreText.Hide(false);
			finalHighScore.Hide(false);
		}
		else if(highscore > 0)
		{
			finalHighScoreText.Text = "SCORE TO BEAT :";
			finalHighScore.Text = highscore.ToString();
		
			finalHighScoreText.Hide(false);
			finalHighScore.Hide(false);
		}
		else
		{
			finalHighScoreText.Hide(true);
			finalHighScore.Hide(true);
		}		
	}
	
	protected void UpdateTimeBox()
	{
		timeText.Text = currentTime.ToString();
	}
	
	public void AddPoint()
	{
		currentScore++;
		UpdateScore();
		// The volume of 2.5 is above the usual 0..1 range.
		playerSound.PlayOneShot(crowdCheer, 2.5f);
	}
	
	protected void UpdateScore()
	{
		scoreText.Text = currentScore.ToString();
	}
	
	public void BackToMenu()
	{
		Google.analytics.logEvent("Start", "FreeThrow", "Quit");
		Application.LoadLevelAsync("Transition2");
	}
	
	protected void UpdateHighScore()
	{
		// Shown before play starts; it is hidden when no record above zero exists.
		int highscore = PlayerPrefs.GetInt("High Score");
		if(highscore > 0)
		{
			scoreToBeat.Hide(false);
			highScoreText.Text = highscore.ToString();
			highScoreText.Hide(false);
		}
		else
		{
			scoreToBeat.Hide(true);
			highScoreText.Hide(true);
		}
	}
}
