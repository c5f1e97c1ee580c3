/*
 * Runs a ten-question timed trivia round on a UI panel. Start parses the challenges from a text
 * resource into challengeList. PlayGame draws ten distinct challenges, and SetupCurrentQuestion
 * shuffles each question's four answers onto the buttons and starts a ten-second countdown that
 * Update drives. Choosing a button enables Submit, which scores the answer. Submit or a timeout
 * calls ShowAnswer, which schedules NextQuestion, and after the tenth question SetResults reports
 * the percentage and updates a stored high score.
 */
using System.Collections.Generic;
using UnityEngine;


public class TriviaGame : UIPanel {
	
	public GameObject gameBackground;
	public GameObject gameFinishedObjects;
	public GameObject gameStartObjects;
	public GameObject gameRunningObjects;
	public GameObject[] radioButtons;
	public GameObject answerObjects;
	public GameObject questionObjects;
	
	public MenuHandler menuHandler;
	public UIButton submitButton;
	
	public SpriteText questionTitle;
	public SpriteText timerText;
	public SpriteText question;
	public SpriteText answerText;
	public SpriteText[] answers;
	public SpriteText resultsText;
	
	public AudioClip showAnswer;
	public AudioClip chooseAnswer;
	public AudioClip selectButton;
	public AudioSource playerSound;
	
	/// <summary>
	/// Position within questionsToUse, from 0 to 9.
	/// </summary>
	protected int currentQuestion;
	/// <summary>
	/// Index of the button that shows the correct answer.
	/// </summary>
	protected int currentAnswer;
	protected int correctAnswers;
	
	/// <summary>
	/// Whole seconds left; the countdown runs only while this is positive. Submit and OnDismiss set
	/// it to 0 to stop it.
	/// </summary>
	protected int secondsToGo;
	protected float startTime;
	
	public SpriteText scoreToBeat;
	public SpriteText highScore;
	
	public SpriteText finalHighScoreText;
	public SpriteText finalHighScore;
	
	public float secondsToShowAnswer = 3f;
	
	protected List<Challenge> challengeList = new List<Challenge>();
	/// <summary>
	/// Indices into challengeList for one round. NewQuestionList needs at least ten parsed
	/// challenges, or its draw indexes an empty list.
	/// </summary>
	protected int[] questionsToUse = new int[10];
			
	/// <summary>
	/// -1 until the player picks a button.
	/// </summary>
	protected int selectedButton = -1;
	protected Color selectedColor = new Color(.03529412f, .7058824f, .68235296f, 1f);

	public override void Start () {
		ParseXML();
		base.Start();
	}
	
	public override void OnBringIn() {
		base.OnBringIn();
		gameBackground.SetActiveRecursively(true);
		gameFinishedObjects.SetActiveRecursively(false);
		gameRunningObjects.SetActiveRecursively(false);
		gameStartObjects.SetActiveRecursively(true);
		UpdateHighScore();
	}
	
	public override void OnDismiss() {
		CancelInvoke();
		secondsToGo = 0;
		base.OnDismiss();	
	}
	
	// Update is called once per frame
	void Update () {
		if (secondsToGo > 0) {
			float elapsed = Time.time - startTime;
			// secondsToGo + elapsed stays at 11 or below until another whole second has passed, so
			// UpdateTimer runs once per second. At 4.2 seconds elapsed with 7 left, 11.2 > 11, so
			// it ticks down to 6.
			if (elapsed + secondsToGo > 11) {
				UpdateTimer();	
			}
		}
	}
	
	/// <summary>
	/// Finds each "&lt;Challenge&gt;" by plain text search and lets Challenge.Load read the tags
	/// that follow it. Load advances endpoint, so the next search starts after this challenge's
	/// content.
	/// </summary>
	protected void ParseXML() {
	    TextAsset asset = Resources.Load("challenges", typeof(TextAsset)) as TextAsset;
        string xmlString = asset.text;
        
        int endpoint = xmlString.IndexOf("<Challenge>");
        while (endpoint >= 0) {
	        endpoint = endpoint + "<Challenge>".Length;
	        Challenge challenge = new Challenge();
	        challenge.Load(xmlString, ref endpoint);
	
	        challengeList.Add(challenge);
	        endpoint = xmlString.IndexOf("<Challenge>", endpoint);
        }
	}
	
	protected void NewQuestionList() {
		List<int> tempList = new List<int>();
		for(int i = 0; i < challengeList.Count; i++) {
			tempList.Add(i);
		}
		
		// Each pick removes its index from the candidates, so the ten questions are distinct.
		for(int i = 0; i < questionsToUse.Length; i++) {
			int randIndex = Random.Range(0, tempList.Count);
			questionsToUse[i] = tempList[randIndex];
			tempList.RemoveAt(randIndex); 
		}
		
		currentQuestion = 0;
		correctAnswers = 0;
	}
	
	protected void SetupCurrentQuestion() {
		questionObjects.SetActiveRecursively(true);
		answerObjects.SetActiveRecursively(false);
	    // randomBtns[i] is the button for the challenge's answer i. Answer 0 is the correct one,
	    // since its button becomes currentAnswer. For example, {2, 0, 3, 1} puts answer 0 on
	    // button 2, making currentAnswer 2.
	    int[] randomBtns = GetRandomList(4);
		questionTitle.Text = "QUESTION " + (currentQuestion+1);
		question.Text = challengeList[questionsToUse[currentQuestion]].question;
        currentAnswer = randomBtns[0];

		for (int i = 0; i < 4; i++) {
			answers[randomBtns[i]].Text =  challengeList[questionsToUse[currentQuestion]].answers[i];
		}
		
		// Submit stays disabled until the player picks a button.
		ClearSelection();
		
		StartTimer();
	}

	/// <summary>
	/// Returns a random ordering of 0 to size - 1 by drawing from a shrinking candidate list.
	/// </summary>
	public int[] GetRandomList(int size) {
	    int[] randomList = new int[size];
		List<int> tempList = new List<int>();
		for(int i = 0; i < size; i++) {
			tempList.Add(i);
		}
		
		for(int i = 0; i < size; i++) {
			int randIndex = Random.Range(0, tempList.Count);
			randomList[i] = tempList[randIndex];
			tempList.RemoveAt(randIndex); 
		}
		
		return randomList;
	}

	

	/// <summary>
	/// Records an analytics event, then starts a round; PlayAgain and Quit do the same with their
	/// own labels.
	/// </summary>
	public void StartGame() {
		Google.analytics.logEvent("Start", "Trivia", "StartGame");
		PlayGame();
	}
	
	public void PlayAgain() {
		Google.analytics.logEvent("Start", "Trivia", "PlayAgain");
		PlayGame();
	}
	
	public void Quit () {
		Google.analytics.logEvent("Start", "Trivia", "Quit");
		menuHandler.ToMenu();
	}
	
	public void PlayGame () {
		playerSound.PlayOneShot(selectButton);
		gameBackground.SetActiveRecursively(true);
		gameFinishedObjects.SetActiveRecursively(false);
		gameRunningObjects.SetActiveRecursively(true);
		gameStartObjects.SetActiveRecursively(false);
		
		NewQuestionList();
		SetupCurrentQuestion();
		
		UpdateHighScore();
	}
    
    public void SelectButton1() {
        selectedButton = 0;
        SelectButton(selectedButton);
    }
    
    public void SelectButton2() {
        selectedButton = 1;
        SelectButton(selectedButton);
        
    }
    
    public void SelectButton3() {
        selectedButton = 2;
        SelectButton(selectedButton);
    }
    
    public void SelectButton4() {
        selectedButton = 3;
        SelectButton(selectedButton);
    }
    
    /// <summary>
    /// A selected button shows its radio mark and tints its answer text; an unselected one shows
    /// white text.
    /// </summary>
    protected void SetButton(int button, bool selected) {
        radioButtons[button].SetActiveRecursively(selected);
       	answers[button].Color = selected ? selectedColor : Color.white;

    }
    
    protected void SelectButton(int button) {
        for (int i = 0; i < 4; i++) {
            SetButton(i, i == button);
        }
        
        playerSound.PlayOneShot(chooseAnswer);
        SubmitButtonEnabled(true);
    }
    
    protected void ClearSelection() {
        for (int i = 0; i < 4; i++) {
            SetButton(i, false);
        }
        SubmitButtonEnabled(false);
    }
    
    protected void SubmitButtonEnabled(bool enabled) {
		if (enabled) {
			submitButton.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
		} else {
			submitButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
    }
    
    public void Submit() {
        // Zeroing the countdown first keeps Update from calling TimeUp while the answer is
        // displayed.
        secondsToGo = 0;
    	playerSound.PlayOneShot(selectButton);
    	if (selectedButton == currentAnswer) {
    		correctAnswers++;
    		OnCorrectAnswer();
    	} else {
    		OnIncorrectAnswer();
    	}
    	
    	ShowAnswer();
    }
    
    public void NextQuestion() {
    	// Index 9 is the tenth and last entry of questionsToUse.
    	if (currentQuestion == 9) {
    		//end game
			gameBackground.SetActiveRecursively(false);
    		gameFinishedObjects.SetActiveRecursively(true);
    		SetResults();
    	} else {
    		currentQuestion++;
    		SetupCurrentQuestion();
    	}
    }
    
    protected void StartTimer() {
    	// Update ticks once elapsed + secondsToGo exceeds 10 + 1, so the first tick comes after
    	// one second.
    	secondsToGo = 10;
    	SetTimerText(secondsToGo);
    	startTime = Time.time;
    }
    
    protected void UpdateTimer() {
    	secondsToGo--;
    	SetTimerText(secondsToGo);
    	if (secondsToGo <= 0) {
    		TimeUp();
    	}
    }
    
    protected void SetTimerText(int time) {
    	// Shows two digits: 10 as it is, and 0 to 9 with a leading zero, so 7 shows as "07".
    	if (time >= 10) {
	    	timerText.Text = "10";
	    } else {
	    	timerText.Text = "0" + time;	
	    }

    }
    
    protected void OnCorrectAnswer() {
    	questionTitle.Text = "CORRECT";
    }

    
    protected void OnIncorrectAnswer() {
    	questionTitle.Text = "SORRY";
    }
    
    protected void TimeUp() {
    	questionTitle.Text = "TIME'S UP";
    	ShowAnswer();
    }
    
    protected void ShowAnswer() {
		playerSound.PlayOneShot(showAnswer);
    	questionObjects.SetActiveRecursively(false);
		answerObjects.SetActiveRecursively(true);
		answerText.Text = challengeList[questionsToUse[currentQuestion]].feedback;
		
		// NextQuestion runs after secondsToShowAnswer unless Continue cancels it and advances at
		// once.
		Invoke("NextQuestion", secondsToShowAnswer);

    }
    
	public void Continue() {
		playerSound.PlayOneShot(selectButton);
		// Cancelling first stops the scheduled NextQuestion from skipping an extra question.
		CancelInvoke();
		NextQuestion();
	}
	
	protected void SetResults() {
		// Each correct answer is worth 10%, so 7 correct gives 70%.
		resultsText.Text = "YOUR SCORE IS: " + (correctAnswers*10) + "%";
		
		int newScore = correctAnswers*10;
		// PlayerPrefs.GetInt returns 0 when the key is absent, so a first game has no score to
		// beat.
		int highscore = PlayerPrefs.GetInt("Trivia High Score");

		
		// Only a strictly higher score counts as a new record; a tie shows the score to beat.
		if (newScore > highscore) {
			finalHighScoreText.Text = "NEW RECORD!!! :";
			highscore = newScore;
			PlayerPrefs.SetInt("Trivia High Score", highscore);
			finalHighScore.Text = highscore.ToString() + "%";
			
			finalHighScoreText.Hide(false);
			finalHighScore.Hide(false);
		} else if (highscore > 0) {
			finalHighScoreText.Text = "SCORE TO BEAT :";
			finalHighScore.Text = highscore.ToString() + "%";
			
			finalHighScoreText.Hide(false);
			finalHighScore.Hide(false);
		} else {
			finalHighScoreText.Hide(true);
			finalHighScore.Hide(true);
		}
	}
    
    /// <summary>
    /// Shows the stored high score on the panel, or hides both labels while it is still 0.
    /// </summary>
    protected void UpdateHighScore() {
		int highscore = PlayerPrefs.GetInt("Trivia High Score");

        if (highscore > 0) {
        	scoreToBeat.Hide(false);
        	highScore.Text = highscore.ToString() + "%";
        	highScore.Hide(false);
        } else {
        	scoreToBeat.Hide(true);
        	highScore.Hide(true);
        }
    }
    

	#region class Challenge
	
	/// <summary>
	/// One parsed question, with four answer strings and feedback text.
	/// </summary>
	protected class Challenge {
		public string question;
        public string feedback;
        public string[] answers = new string[4];
        
	    public Challenge() {
	    }
		/// <summary>
		/// Each tag is searched from the position the previous one left, so within a challenge
		/// Question must precede the Answers and Feedback must come last.
		/// </summary>
		public void Load(string xml, ref int currpos) {
			LoadQuestion(xml, ref currpos);
			LoadAnswers(xml, ref currpos);
			LoadFeedback(xml, ref currpos);

		}

	    private void LoadQuestion(string xml, ref int currpos) {
	        int startpoint = xml.IndexOf("<Question>", currpos);
	        // A missing tag leaves currpos unchanged and the field empty.
	        if (startpoint < 0) {
	            question = string.Empty;
	            return;
	        }
	        startpoint = startpoint + "<Question>".Length;
	
	        int endpoint = xml.IndexOf("</Question>", startpoint);
	        // A missing closing tag moves currpos only past the opening tag.
	        if (endpoint < 0) {
	            currpos = startpoint;
	            question = string.Empty;
	            return;
	        }
	
	        question = xml.Substring(startpoint, endpoint - startpoint);
	        currpos = endpoint + "</Question>".Length;
	    }
	
	    private void LoadAnswers(string xml, ref int currpos) {
	        int startpoint;
	        int endpoint;
	        for (int i = 0; i < 4; i++) {
		        startpoint = xml.IndexOf("<Answer>", currpos);
		        // A missing answer becomes empty, and the loop still fills all four slots.
		        if (startpoint < 0) {
		            answers[i] = string.Empty;
		            continue;
		        }
		        startpoint = startpoint + "<Answer>".Length;
		
		        endpoint = xml.IndexOf("</Answer>", startpoint);
		        if (endpoint < 0) {
		            currpos = startpoint;
		            answers[i] = string.Empty;
		            continue;
		        }
		        answers[i] = xml.Substring(startpoint, endpoint - startpoint);
		        currpos = endpoint + "</Answer>".Length;
	        }
	    }
	
	    private void LoadFeedback(string xml, ref int currpos) {
	        int startpoint = xml.IndexOf("<Feedback>", currpos);
	        if (startpoint < 0) {
	            feedback = string.Empty;
	            return;
	        }
	        startpoint = startpoint + "<Feedback>".Length;
	
	        int endpoint = xml.IndexOf("</Feedback>", startpoint);
	        if (endpoint < 0) {
	            currpos = startpoint;
	            feedback = string.Empty;
	            return;
	        }
	
	        feedback = xml.Substring(startpoint, endpoint - startpoint);
	        currpos = endpoint + "</Feedback>".Length;
	    }
	}	
	
	#endregion
}
