/*
 * Runs one level of play. Awake caches scene objects and HUD labels by name; Start resets hearts
 * and potions in the shared GlobalSettings, applies bought upgrades to paddle and ball and opens
 * the shop. During play other scripts call LostHeart, SetGold, the potion methods and
 * CheckForLevelComplete, each of which changes GlobalSettings first and then rewrites the matching
 * label. The level-complete and game-over sequences each start at most once, guarded by the
 * levelComplete and gameOver flags.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {
	
	
	//Links
	private GlobalSettings globalSettings;
	private Gui3dControllerScript gui3dController;
	
	private Ball ball;
	private Paddle paddle;
		
	private Troll troll;
	private MissWizard missWizard;
	
	private Guest guest01Script;
	private Guest guest02Script;
	private Guest guest03Script;
	private ParticleSystem konfetti1;
	private ParticleSystem konfetti2;
	
	//GUI
	
	private Gui3dScript heartGuiLabel;
	private Gui3dScript goldGuiLabel;
	private Gui3dScript greenPotionGuiLabel;
	private Gui3dScript bluePotionGuiLabel;
	private Gui3dScript redPotionGuiLabel;

	
	//Values
	private int ballCount = 3;
	private int activePotion;
	
	
	//booleans
	private bool ballExplode;
	private bool gameStarted;
	private bool levelComplete;
	private bool gameOver;
	
	
	/// <summary>
	/// Names must match the scene exactly: GameObject.Find returns null for a missing object, and
	/// the chained GetComponent then throws here in Awake.
	/// </summary>
	void Awake(){
		//Finds
		globalSettings = GameObject.Find("System").GetComponent<GlobalSettings>();
		gui3dController = GameObject.Find("GUICamera").GetComponent<Gui3dControllerScript>();
	
		ball = GameObject.Find("Ball").GetComponent<Ball>();
		paddle = GameObject.Find("TreeTrunkPaddle").GetComponent<Paddle>();
		
		troll = GameObject.Find("Troll").GetComponent<Troll>();
		missWizard = GameObject.Find("MissWizard").GetComponent<MissWizard>();
		
		guest01Script = GameObject.Find("Guest01").GetComponent<Guest>();
		guest02Script = GameObject.Find("Guest02").GetComponent<Guest>();
		guest03Script = GameObject.Find("Guest03").GetComponent<Guest>();
		
		konfetti1 = GameObject.Find("Konfetti").GetComponent<ParticleSystem>();
		konfetti2 = GameObject.Find("Konfetti2").GetComponent<ParticleSystem>();
		
		
		//GUI
		
		heartGuiLabel = GameObject.Find("HeartLabel").GetComponent<Gui3dScript>();
		goldGuiLabel = GameObject.Find("CoinLabel").GetComponent<Gui3dScript>();
		greenPotionGuiLabel = GameObject.Find("PotionGreenLabelText").GetComponent<Gui3dScript>();
		bluePotionGuiLabel = GameObject.Find("PotionBlueLabelText").GetComponent<Gui3dScript>();
		redPotionGuiLabel = GameObject.Find("PotionRedLabelText").GetComponent<Gui3dScript>();
}
	
	// Use this for initialization
	void Start () {
		//set up Hearts
		int hearts = 3;
		
		// Hearts restart at 3 on every level start; gold below is carried over, and only its label
		// is refreshed.
		globalSettings.SetHearts(hearts);
		heartGuiLabel.SetText(hearts.ToString());
		
		//set up gold
		int gold = globalSettings.GetGold();
		
		goldGuiLabel.SetText(gold.ToString());
		
		//Potions
		
		//Green
		
		int greenPotionCount = 0;
		
		// Each potion count is reset to 0 at level start.
		globalSettings.SetGreenPotion(greenPotionCount);
		greenPotionGuiLabel.SetText(greenPotionCount.ToString());
		
		//Blue
		
		int bluePotionCount = 0;
		
		globalSettings.SetBluePotion(bluePotionCount);
		bluePotionGuiLabel.SetText(bluePotionCount.ToString());
		
		//Red
		
		int redPotionCount = 0;
		
		globalSettings.SetRedPotion(redPotionCount);
		redPotionGuiLabel.SetText(redPotionCount.ToString());
		
		//Upgrades
		
		//Speed 
		if(globalSettings.GetSpeedUpgrade() > 0){
			// These checks are cumulative: upgrade 1 sets speed 20, and 2 or more sets 20 then
			// overrides it with 25. At 0 the paddle keeps its own speed.
			paddle.SetSpeed(20f);
		}
		if(globalSettings.GetSpeedUpgrade() > 1){
			paddle.SetSpeed(25f);
		}
		
		//Paddle
		
		paddle.SetPaddleScale((globalSettings.GetPaddleUpgrade() * 1.5f)+12);
				
		//Ball
		
		ball.SetBallLevel(globalSettings.GetBallUpgrade());
		
		// By this point paddle scale is upgrade × 1.5 + 12 (upgrade 2 gives 15), and the ball
		// level equals the ball upgrade.
		gui3dController.OpenShop();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
		// Debug keys, in the editor and development builds only: Q, W, E, R, T and Z call the same
		// methods that game events call, so pressing them changes real state.
		if(!Debug.isDebugBuild)
		{
			return;
		}
		
		if(Input.GetKeyDown(KeyCode.Q))
		{
			LostHeart();
		}	
		
		if(Input.GetKeyDown(KeyCode.W))
		{
			SetGold(50);
		}	
		
		if(Input.GetKeyDown(KeyCode.E))
		{
			SetGold(-30);
		}	
		
		if(Input.GetKeyDown(KeyCode.R))
		{
			UseGreenPotion();
		}	
		
		if(Input.GetKeyDown(KeyCode.T))
		{
			UseBluePotion();
		}	
		
		if(Input.GetKeyDown(KeyCode.Z))
		{
			UseRedPotion();
		}		
		
	}
	
	
	/// <summary>
	/// The stored heart count can go negative, but the label shows "0" from then on. gameOver lets
	/// the game-over sequence start only once.
	/// </summary>
	public void LostHeart(){
		
		int hearts = globalSettings.GetHearts();
		
		globalSettings.SetHearts(hearts = hearts - 1);
				
		heartGuiLabel.SetText(hearts.ToString());
		
		if(hearts <= 0){
			
			heartGuiLabel.SetText("0");
		
		}
		
		if(hearts <= 0 && !gameOver){
			
			heartGuiLabel.SetText("0");
		
			gameOver = true;
			
			StartCoroutine(GameoverSteps());
			
		}
		
	}
	
	
	/// <summary>
	/// Takes a change, not a total, and applies it only if the result is not negative. With 20
	/// gold, SetGold(50) stores 70 and returns true. SetGold(-30) would give -10, so nothing
	/// changes and false is returned.
	/// </summary>
	public bool SetGold(int newValue){
		
		int gold = globalSettings.GetGold();
		
		gold = gold + newValue;
		
		if(gold >= 0){
				
			globalSettings.SetGold(gold);
			goldGuiLabel.SetText(gold.ToString());
			
			return true;
			
		} else {
			
			return false;
		}
		
	}
	
	/// <summary>
	/// Only refreshes the label from the stored count; the blue and red versions below do the same.
	/// </summary>
	public void SetGreenPotion(){
		
		greenPotionGuiLabel.SetText(globalSettings.GetGreenPotion().ToString());
		
	}
	
	public void SetBluePotion(){
		
		bluePotionGuiLabel.SetText(globalSettings.GetBluePotion().ToString());
		
	}
	
	public void SetRedPotion(){
		
		redPotionGuiLabel.SetText(globalSettings.GetRedPotion().ToString());
		
	}
	
	public int GetActivePotion(){
		return activePotion;
	}
	
	public void SetActivePotion(int newValue){
		activePotion = newValue;
	}
	
	/// <summary>
	/// Needs MissWizard ready and at least one potion. With 0 potions the decrement gives -1, and
	/// false is returned with nothing changed. Blue and red follow the same steps.
	/// </summary>
	public bool UseGreenPotion(){
		
		if(missWizard.GetReady()){
		
			int greenPotion = globalSettings.GetGreenPotion();
				
			greenPotion-=1;
			
			if(greenPotion >= 0){
				
				globalSettings.SetGreenPotion(greenPotion);
				greenPotionGuiLabel.SetText(greenPotion.ToString());
				missWizard.StartGreenPotionMagic();
				
				return true;
				
			} else {
				
				return false;
			}
			
		} else {
			
			return false;
		}
	}
	
	public bool UseBluePotion(){
		
		if(missWizard.GetReady()){
		
			int bluePotion = globalSettings.GetBluePotion();
				
			bluePotion-=1;
			
			if(bluePotion >= 0){
				
				globalSettings.SetBluePotion(bluePotion);
				bluePotionGuiLabel.SetText(bluePotion.ToString());
				missWizard.StartBluePotionMagic();
				
				return true;
				
			} else {
				
				return false;
			}
			
		} else {
			
			return false;
		}
	}
	
	public bool UseRedPotion(){
		
		if(missWizard.GetReady()){
		
			int redPotion = globalSettings.GetRedPotion();
				
			redPotion-=1;
			
			if(redPotion >= 0){
				
				globalSettings.SetRedPotion(redPotion);
				redPotionGuiLabel.SetText(redPotion.ToString());
				missWizard.StartRedPotionMagic();
				
				return true;
				
			} else {
				
				return false;
			}
			
		} else {
			
			return false;
		}
	}
	

	//Balls
	public void SetBallCount(){
		// ballCount is read only in GameoverSteps.
		ballCount--;
	}
	
	public bool GetGameStarted(){
		return gameStarted;
	}
	
	public void SetGameStarted(bool newValue){
		gameStarted = newValue;
	}
	
	public bool GetGameOver(){
		return gameOver;
	}
	
	/// <summary>
	/// Only the first call made while hearts remain starts the sequence and returns true.
	/// </summary>
	public bool CheckForLevelComplete(){
		
		//Level Complete
		if(globalSettings.GetHearts() > 0 && !levelComplete){
		
			levelComplete = true; 
			
			StartCoroutine(LevelCompleteSteps());
			
			return true;
		
		} else {
			return false;
		}
		
	}
	
	/// <summary>
	/// Remaining hearts become the level score when they beat the saved one. For a current level
	/// outside 1 to 24, GetLevel gives -1 and SetLevel then ignores the index.
	/// </summary>
	IEnumerator LevelCompleteSteps(){
		
		//Set new highscore
		if(globalSettings.GetLevel(globalSettings.GetCurrentLevel()) < globalSettings.GetHearts()){
			
			globalSettings.SetLevel(globalSettings.GetCurrentLevel(), globalSettings.GetHearts());
			
		}
		
		//Save all
		globalSettings.SaveItAll();
		
		//sound
				
		if(globalSettings.GetSoundOn()){
			audio.Play ();
		}
		
		Screen.lockCursor = false;
		
		ball.StartResetBallLevelCompleteOrGameOver();
		ball.started = false;
		
		gui3dController.LevelCompletedFade("Level Cleared");
		
		// Setting gameOver stops a later LostHeart from starting the game-over sequence.
		gameOver = true;
		
		//particles
		konfetti1.Play();
		konfetti2.Play();
		// The body above runs within the first frame; this yield only ends the coroutine a frame
		// later.
		yield return true;
	}
	
	
	/// <summary>
	/// Unlike a cleared level, no score is recorded and nothing is saved.
	/// </summary>
	IEnumerator GameoverSteps(){
		
		//sound
				
		if(globalSettings.GetSoundOn()){
			audio.Play ();
		}
		
		Screen.lockCursor = false;
	
		
		ball.StartResetBallLevelCompleteOrGameOver();
		ball.started = false;
		
		string gameOverText = "Party Crashed";
		
		if(ballCount > 0){
		
			gameOverText = "Party Crashed";
			
		}
		
		gui3dController.GameOverFade(gameOverText);
		
		//particles
		konfetti1.Play();
		konfetti2.Play();
		yield return true;
	}
	
}
