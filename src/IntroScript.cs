/*
 * Plays the intro cutscene. Start sets the opening animations and launches IntroSteps, which eases
 * the main camera through three shots and changes the caption on the IntroText element. Pressing
 * Fire1 or Fire2 starts StartMenu once, guarded by skip, and it loads the menu scene half a second
 * later, whether or not the cutscene is done.
 */
using UnityEngine;
using System.Collections;

public class IntroScript : MonoBehaviour 
{
	Gui3dScript introText;
	
	GameObject troll;
	Animation trollAnim;

	GameObject missWizard;
	Animator missWizardAnim;
	
	bool skip;

	void Awake()
	{
		introText = GameObject.Find("IntroText").GetComponent<Gui3dScript>();

		troll = GameObject.Find("Troll");
		trollAnim = troll.transform.GetComponent<Animation>();
		
		missWizard = GameObject.Find("MissWizard");
		missWizardAnim = missWizard.GetComponent<Animator>();
	}

	void Start () 
	{
		missWizardAnim.SetBool("Party", true);
		trollAnim.CrossFade("Idle_02");
	
		StartCoroutine(IntroSteps());
	}
	
	void Update()
	{
		if(Input.GetButtonDown("Fire1") || Input.GetButtonDown("Fire2")) 
		{
			if(!skip)
			{
				skip = true;
				StartCoroutine(StartMenu());
			}
		}
	}
	
	IEnumerator IntroSteps()
	{
		// Troll
		string text1 = "Miss Wizard and Mr. Troll are celebrating \n Mr. Trolls birthday.";
		
		Vector3 destination1 = new Vector3(-5.25f, 6.9f, -25.8f);
		Quaternion rotation1 = Quaternion.Euler(11, 107, 0);
	
		float t = 0.0f;
		while(t < 18.5f)
		{
			// Lerping from the current pose by deltaTime * 0.35 each frame gives an approach that
			// slows near the target; after 18.5 seconds the next shot starts from wherever the
			// camera is.
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, destination1, Time.deltaTime * 0.35f);
			Camera.main.transform.localRotation = Quaternion.Lerp(Camera.main.transform.localRotation, rotation1, Time.deltaTime * 0.35f);
		
		    // The first caption appears only after 11 seconds and is set again every frame after
		    // that.
		    if(t > 11f)
		    {
	        	introText.SetText(text1);
	        }
						    
			yield return true;			           
			t += Time.deltaTime;
		}
		
		// Goblin
		yield return new WaitForSeconds(0.0f);
		
		string text2 = "Suddenly some Mr. Goblin show up at the party.";

		introText.SetText(text2);
		
		Vector3 destination2 = new Vector3(9.2f, 5.5f, 18.5f);
		Quaternion rotation2 = Quaternion.Euler(5.3f, -15, 0);
	
		t = 0.0f;
		while(t < 10)
		{
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, destination2, Time.deltaTime * 0.5f);
			Camera.main.transform.localRotation = Quaternion.Lerp(Camera.main.transform.localRotation, rotation2, Time.deltaTime * 0.5f);

			yield return true;			           
			t += Time.deltaTime;
		}

		// MissWizard
		yield return new WaitForSeconds(0.0f);

		// The wizard is turned, and both characters switch to their non-party animations for the
		// last shot.
		missWizard.transform.localRotation = Quaternion.Euler(0, 335, 0);
		missWizardAnim.SetBool("Party", false);
		trollAnim.CrossFade("Idle_01");
		
		string text3 = "But they are not invited!";

		introText.SetText(text3);

		Vector3 destination3 = new Vector3(6, 10, -48.5f);
		Quaternion rotation3 = Quaternion.Euler(0, 0, 0);
	
		t = 0.0f;
		while(t < 10)
		{
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, destination3, Time.deltaTime * 0.5f);
			Camera.main.transform.localRotation = Quaternion.Lerp(Camera.main.transform.localRotation, rotation3, Time.deltaTime * 0.5f);

			yield return true;			           
			t += Time.deltaTime;
		}
		
		// Startmenue
		yield return new WaitForSeconds(1.5f);

		// IntroSteps ends here; the scene changes only through the click handler in Update.
		string text4 = "Click to Continue";

		introText.SetText(text4);

	}
	
	IEnumerator StartMenu()
	{
		yield return new WaitForSeconds(0.5f);

		Application.LoadLevel("MenuScene");
	}
}
