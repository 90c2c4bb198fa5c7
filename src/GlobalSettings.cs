/*
 * Holds the player's settings and progress in one object that survives scene loads, and is the
 * store that gameplay scripts read and change through plain getters and setters. Awake loads
 * sound, music, gold, upgrades and 24 level scores from PlayerPrefs; SaveItAll writes them back
 * and submits the sum of the level scores to the hosting page. Hearts, potions, current level,
 * video setting and intro numbers are kept only in memory. GetLevelBuilder hands out the layout
 * string for the current level.
 */
using UnityEngine;

public class GlobalSettings : MonoBehaviour {
	
	//Settings
		private bool musicOn = true;
		private bool soundOn = true;
		
		private int videoSettings = 2;
		
	//Progress
		private int[] level;		
		/// <summary>
		/// currentLevel is 1-based and selects both the layout in GetLevelBuilder and the score
		/// slot level[currentLevel - 1].
		/// </summary>
		private int currentLevel = 1;
	
	//IntroNumbers
		private int introNumber;
		
		[HideInInspector]
		public int introGoblin;		
		[HideInInspector]
		public int introSkeleton;		
		[HideInInspector]
		public int introKnight;		
		[HideInInspector]
		public int introGolem;
	
	//Woldstates
		private int hearts = 3;
	
		
		private int gold;			
		private int speedUpgrade;		
		private int paddleUpgrade;		
		private int ballUpgrade;
	
		private int greenPotion;
		private int bluePotion;
		private int redPotion;
		
	//function
		
		void Awake(){
			
			// Keeps this object, with in-memory state such as hearts and potions, alive across
			// scene changes.
			DontDestroyOnLoad(this);
			
			// A stored 0 turns sound off; a missing key or any other value leaves the default on.
			// Music follows the same rule.
			if (PlayerPrefs.HasKey("SoundOn")) {
				int soundTemp = PlayerPrefs.GetInt("SoundOn");
				
				if(soundTemp == 0){
					soundOn = false;
				}
				
			}
			
			if (PlayerPrefs.HasKey("MusicOn")) {
				int musicTemp = PlayerPrefs.GetInt("MusicOn");
				
				if(musicTemp == 0){
					musicOn = false;
				}
			}
			
			//Levelarray
			level = new int[24];

			
			// Slots are 0-based while keys are 1-based: level[0] is read from "Level1" and
			// level[23] from "Level24". A missing key is filled with 0 and written back at once.
			for(int i = 0;i < level.Length;i++){
				
				string index = (i+1).ToString();
				
				if (PlayerPrefs.HasKey("Level" + index)) {
					level[i] = PlayerPrefs.GetInt("Level"+index);
							
				} else {
					
					level[i] = 0;
					PlayerPrefs.SetInt("Level"+index, 0);
					PlayerPrefs.Save();
				}
				
				
			}
			
			// PlayerPrefs.GetInt returns 0 for a missing key, so these reads replace the zero
			// defaults only when a positive value was stored. A stored negative value is ignored.
			if (PlayerPrefs.GetInt("Gold") > 0) {
				gold = PlayerPrefs.GetInt("Gold");
				
			}
			
			if (PlayerPrefs.GetInt("SpeedUpgrade") > 0) {
				speedUpgrade = PlayerPrefs.GetInt("SpeedUpgrade");
				
			}
			
			if (PlayerPrefs.GetInt("PaddleUpgrade") > 0) {
				paddleUpgrade= PlayerPrefs.GetInt("PaddleUpgrade");
				
			}
			
			if (PlayerPrefs.GetInt("BallUpgrade") > 0) {
				ballUpgrade = PlayerPrefs.GetInt("BallUpgrade");
				
			}
			
			
		}
		
		// Use this for initialization
		void Start () {
			
			// Start runs once, in whichever of these scenes the object is first created. It saves
			// at once so that the sound, music, gold and upgrade keys exist in PlayerPrefs; the
			// menu also releases the cursor.
			if(Application.loadedLevelName == "MenuScene"){
				SaveItAll();
				Screen.lockCursor = false;
			}
			else if(Application.loadedLevelName == "GameScene"){
				SaveItAll();
			}
		}	
		
		// Update is called once per frame
		void Update () {
			
		}
		
		
		/// <summary>
		/// Writes sound and music as 1 or 0, then gold, the three upgrade levels and all 24 level
		/// scores, and flushes with PlayerPrefs.Save. The scores are summed on the way: scores 3
		/// and 2 with 22 zeros give a total of 5.
		/// </summary>
		public void SaveItAll(){
			
			
			int soundTemp = 0;
			int musicTemp = 0;
	
			if (soundOn) {
				soundTemp = 1;
			} 
			if (musicOn) {
				musicTemp = 1;
			} 
				
			PlayerPrefs.SetInt ("SoundOn", soundTemp);
			PlayerPrefs.SetInt ("MusicOn", musicTemp);
			
			PlayerPrefs.SetInt("Gold", gold);
				
			PlayerPrefs.SetInt ("SpeedUpgrade", speedUpgrade);
			PlayerPrefs.SetInt ("PaddleUpgrade", paddleUpgrade);
			PlayerPrefs.SetInt ("BallUpgrade", ballUpgrade);
				
			//Levels
		
			int levelTotal = 0;
				
			for(int i = 0;i < level.Length;i++){
					
				levelTotal += level[i];
				
				string index = (i+1).ToString();
					
				PlayerPrefs.SetInt("Level"+index, level[i]);
					
			}
				
			PlayerPrefs.Save();
			
			// Totals above 999 are replaced by 4444 before being sent.
			if(levelTotal > 999){
				levelTotal = 4444;
			}
				
			for(int i = 0; i < 3; i++){
				
				// Application.ExternalCall invokes the named JavaScript function on the hosting
				// web page with the stat name and the total; the same submission is made three
				// times.
				Application.ExternalCall( "kongregate.stats.submit", "HighScore", levelTotal);
				
			}
			
		}
		
		public bool GetMusicOn(){
			return musicOn;
		}
		
		public void SetMusicOn(bool newValue){
			musicOn = newValue;
		}
		
		public bool GetSoundOn(){
			return soundOn;
		}
		
		public void SetSoundOn(bool newValue){
			soundOn = newValue;
		}
		
		public int GetVideoSettings(){
			return videoSettings;
		}
		
		public void SetVideoSettings(int newValue){
			videoSettings = newValue;
		}
		
		/// <summary>
		/// Returns the layout string for currentLevel 1 to 24; any other value yields an empty
		/// string.
		/// </summary>
		public string GetLevelBuilder(){
			
			switch(currentLevel) {
			    case 1: 	
			
					return "XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX0000000XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";
					
					
			    case 2: 
					
					return "XXXXXXXXXXXXXXXX0000XXXXX0000XX0000XX0XX0000XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";
					
			    case 3: 	
					
					return "X000XXX0XXX000XX000XXX0XXX000XX000XX010XX000XXXXXXXX0XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";
			    
				case 4: 	
			
					return "X00XXXXXXXXX00XX000XXX0XXX000XX000XX222XX000XXXXXXXX0XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";
			
				case 5: 	
			
					return "112XXX000XXX21122XX0000000XX22X0XXXXX2XXXXX0XXXXXXX000XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";
			
				case 6: 	
			
					return "0XXX2X2X2X2XXX0XX2XXXX2XXXX2XX0010XX010XX0100XX2XXXX2XXXX2XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";
				
				case 7: 	
			
					return "10XXX22222XXX0100XXX22222XXX00XXXXX22222XXXXXXXXXXXX2XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";
				
				case 8: 	
			
					return "000XXXXXXXXX000XXX22X000XX22XX000XXX333XXX000X2XXXXXXXXXX2XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";	
				
				case 9: 	
			
					return "X3XXXX212XXXX3X303XXX222XXX303222XX00000XX222X2XXXXX0XXXXX2XXXXXXXX3XXXXXXXXXXXXXXXXXXXXXX";
				
				case 10: 	
			
					return "XXXXXXX3XXXXXXX202XX33333XX202222XX33333XX222XXXXXXXXXXXXXXXXXXXXXX0XXXXXXXXXXXXXXXXXXXXXX";	
				
				case 11: 	
			
					return "1XXXXX222XXXXX1XXX2X33333X2XXX0X2X3333333X2X0XX2XX33333XX2XXXXXXXX222XXXXXX1XXXXXXXXXXXXX1";	
					
				case 12: 	
			
					return "XX2XXXXXXXXX2XXX2X2XXX3XXX2X2X2XXX2X343X2XXX2X3XXX2XXX2XXX3XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";
				
				case 13: 	
			
					return "2222XX040XX2222XX333XXXXX333XXXXXXXX444XXXXXX2222XXXXXXX2222X00XXXXXXXXX00XXXXXXXXXXXXXXXX";	
					
				case 14: 	
			
					return "XX4XXXX4XXXX4XXX0X0XX2X2XX0X0X20X0223X3220X02X0X0XX2X2XX0X0XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";
				
				case 15: 	
			
					return "XXXXXXX4XXXXXXXX330XX333XX033XX330X44444X033XX000XX222XX000XXX2XXXXXXXXX2XXXXXXXXXXXXXXXXX";
				
				case 16: 	
			
					return "1X44XXX4XXX44XXXXXX4X4X4X4XXXXXXXXXX4X4XXXXXXXXXXXXX4XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";
				
				case 17: 	
			
					return "3XX3XXX3XXX3XX3XX2XXX444XXX2XXXX2XXXX3XXXX2XXX333XXXXXXX333XXX4XXXX4XXXX4XXXXXXXXXXXXXXXXX";    
				
				case 18: 	
			
					return "X220000000022XXX22X33443XX22XXX22X33433XX22XXX223333333322XXX22XXXXXXXX22XXXXXXXXXXXXXXXXX";
				
				case 19: 	
			
					return "X333XX444XX333X2333XX444XX33322333XX444XX3332X444XXXXXXX444XXXXXXXX4XXXXXXXXXXXXXXXXXXXXXX";
				
				case 20: 	
			
					return "X2222222222222XX3333333333333XX4444444444444XX3333333333333XX2222222222222XXXXXXXXXXXXXXXX";	
				
				case 21: 	
			
					return "14XXXXXXXXX444444XXXXXXXX44444XXXXXXXXX444444XXXXXXXXXX44444XXXXXXXXXXX4444XXXXXXXXXXXXXXX";
					
				case 22: 	
			
					return "333333333333333444444444444444444444444444444444444444444444333333333333333XXXXXXXXXXXXXXX";	
					
					
				case 23: 	
			
					return "444444444444444444444444444444444444444444444444444444444444444444444444444XXXXXXXXXXXXXXX";	
			
				case 24: 	
			
					return "XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX01234XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";	
				
				default:
			
					return string.Empty;   
			}	
		}
		
		/// <summary>
		/// Takes a 1-based level number: GetLevel(1) reads level[0] and GetLevel(24) reads
		/// level[23], while 0 or 25 return -1 instead of throwing. SetLevel uses the same check and
		/// silently ignores out-of-range numbers.
		/// </summary>
		public int GetLevel(int levelIndex){
			
			if(levelIndex-1 < level.Length && levelIndex-1 >= 0){
				
				return level[levelIndex-1];
				
			} else {
				
				return -1;
			}
			
		}
		
		public void SetLevel(int levelIndex, int newValue){
			
			if(levelIndex-1 < level.Length && levelIndex-1 >= 0){	
				level[levelIndex-1] = newValue;
			}
		}
		
		public int GetCurrentLevel(){
			
			return currentLevel;
			
		}
		
		public void SetCurrentLevel(int newValue){
			
			currentLevel = newValue;
			
		}
		
		public int GetIntroNumber(){
			
			return introNumber;
			
		}
		
		
		public void SetIntroNumber(int newValue){
			
			introNumber = newValue;
			
		}
		
		/// <summary>
		/// Hearts are set at level start by GameController and are never written to PlayerPrefs.
		/// </summary>
		public int GetHearts(){
		
			return hearts;
			
		}
		
		public void SetHearts(int newValue){
			
			hearts = newValue;
			
		}
		
		public int GetGold(){
			return gold;
		}
		
		/// <summary>
		/// These setters store whatever they are given without range checks; GameController.SetGold
		/// is the path that keeps gold from going negative.
		/// </summary>
		public void SetGold(int newValue){
			gold = newValue;
		}
		
		public int GetSpeedUpgrade(){
			return speedUpgrade;
		}
		
		public void SetSpeedUpgrade(int newValue){
			speedUpgrade = newValue;
		}
		
		public int GetPaddleUpgrade(){
			return paddleUpgrade;
		}
		
		public void SetPaddleUpgrade(int newValue){
			paddleUpgrade = newValue;
		}
		
		public int GetBallUpgrade(){
			return ballUpgrade;
		}
		
		public void SetBallUpgrade(int newValue){
			ballUpgrade = newValue;
		}
		
		public int GetGreenPotion(){
			return greenPotion;
		}
		
		public void SetGreenPotion(int newValue){
			greenPotion = newValue;
		}
		
		public int GetBluePotion(){
			return bluePotion;
		}
		
		public void SetBluePotion(int newValue){
			bluePotion = newValue;
		}
		
		public int GetRedPotion(){
			return redPotion;
		}
		
		public void SetRedPotion(int newValue){
			redPotion = newValue;
		}
}
