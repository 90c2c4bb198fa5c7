/*
 * Survives scene loads, asks the host page to start its platform API with a callback to this
 * object, and runs a site check against a remote service. InsertWebsite reports the page URL three
 * times with an MD5 hash and then starts CheckForThor. Each failed request also schedules a full
 * rerun five seconds later, while the current run carries on. CheckForThor polls the check URL and
 * retries every five seconds on error. A positive number in the reply, or a 30th error, sends the
 * page to another address, after waiting the number of seconds in the reply.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography; //Required for MD5 encoding
using System.Text;
 
public class KongregateAPI: MonoBehaviour 
{
	private bool isKongregateReady = false;
	int userId;
	string username;
	string gameAuthToken;
 	
    int errorCount = 0;

 	string gameHost;
	string thorURL;

	string insertURL = "http://sitelock.example/thor/urlcodes.php?";
	private string secretKey = "SECRET_KEY_PLACEHOLDER"; 
 
	void Awake()
	{
    	DontDestroyOnLoad(this);

		gameHost = Application.absoluteURL;
		
		thorURL = "http://sitelock.example/thor/thorsystem.php?game_site=" + gameHost;

		// The page calls back by GameObject name and method name, so this object must be named
		// KongregateAPI.
		Application.ExternalEval("if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('KongregateAPI', 'OnKongregateAPILoaded');};");

		StartInsert();
	}
 
 	// kongregate
    void OnKongregateAPILoaded(string userInfoString) 
    {    	
		isKongregateReady = true;

		// The reply is split on the pipe character into user id, user name and auth token; fewer
		// than three fields or a non-numeric id throws.
		string[] userInfoParams = userInfoString.Split("|"[0]);
		userId = int.Parse(userInfoParams[0]);
		username = userInfoParams[1];
		gameAuthToken = userInfoParams[2];
    }
    
    public void StartInsert()
    {
    	StartCoroutine(InsertWebsite());
    }
    
    IEnumerator InsertWebsite()
	{		
		yield return new WaitForSeconds(0.1f);

		string websitename = Application.absoluteURL;
		
		// The hash uses only the fixed string and secretKey, so all three requests send the same
		// value.
		string hash = Md5Sum("777String777" + secretKey);
		
		// The first two requests append the URL unescaped; the third sends an escaped gameHost.
		string post_url = insertURL + "sitename=" + websitename + "&hash=" + hash;

        WWW hs_post = new WWW(post_url);

        yield return hs_post;

        if(hs_post.error != null)
        {
        	print("There was an error posting the url: " + hs_post.error);
        	
        	// Failure does not end this run; it also schedules a full rerun five seconds later.
        	StartCoroutine(DelayInsert());
        }
        
		yield return new WaitForSeconds(0.1f);

        string post_url2 = insertURL + "sitename=" + gameHost + "&hash=" + hash;
		
        WWW hs_post2 = new WWW(post_url2);

        yield return hs_post2;

        if(hs_post2.error != null)
        {
        	print("There was an error posting the url 2: " + hs_post2.error);
        	
        	StartCoroutine(DelayInsert());
        }

		yield return new WaitForSeconds(0.1f);

		string gameHostEsc = WWW.EscapeURL(gameHost);
		
        string post_url3 = insertURL + "sitename=" + gameHostEsc + "&hash=" + hash;

        WWW hs_post3 = new WWW(post_url3);

        yield return hs_post3;

        if(hs_post3.error != null)
        {
        	print("There was an error posting the url 3: " + hs_post3.error);
        	
        	StartCoroutine(DelayInsert());
        }

        StartCoroutine(CheckForThor());
	}
	
	IEnumerator DelayInsert()
	{
        yield return new WaitForSeconds(5f);
        
        StartInsert();
	}
	
	IEnumerator CheckForThor()
	{
		WWW thor_get = new WWW(thorURL);

        yield return thor_get;

        if(thor_get.error != null)
        {
        	errorCount++;
        	
        	// Every error adds to errorCount; the redirect happens when the count reaches 30.
        	if(errorCount < 30)
        	{
        		StartCoroutine(DelayNewCheck());
        	}
        	else
        	{      	
		    	Application.ExternalCall("console.log", "Shame on you, Pirate!");
				// Integer Random.Range(0, 3) gives 0, 1 or 2, so the first address is kept two
				// times in three.
				int random = Random.Range(0,3);

				string goToUrl = "http://www.studio.example";
				if(random == 0) goToUrl = "http://www.portal.example";

				Application.ExternalEval("document.location='" + goToUrl + "';");

				Application.OpenURL(goToUrl);	// second way
        	}
        }
        else
        {
			// An empty reply leaves protectionValue at 0, and a non-numeric reply counts as 1.
			// Examples: "12" waits 12 seconds and then redirects, "0" does nothing, "abc" waits 1
			// second, and "777" parses as 777 and waits that many seconds.
			int protectionValue = 0;
			if(thor_get.text != string.Empty)
	        {
		        bool parsed = int.TryParse(thor_get.text, out protectionValue);
		        if(parsed==true)
		        {
		            protectionValue = int.Parse(thor_get.text);
		        }
		        else
		        {
		            protectionValue = 1;
		        }
	        }
        	
			if(protectionValue > 0 || thor_get.text == "777")
			{	
				if(thor_get.text != "777")
				{
					yield return new WaitForSeconds(protectionValue);
				}
				else
				{
					yield return new WaitForSeconds(protectionValue);
				}
						    	
				Application.ExternalCall("console.log", "Shame on you, Pirate!");
				int random = Random.Range(0,3);

				string goToUrl = "http://www.studio.example";
				if(random == 0) goToUrl = "http://www.portal.example";

				Application.ExternalEval("document.location='" + goToUrl + "';");

				Application.OpenURL(goToUrl);	// second way
			}
        }
        yield return true;
	}
	
	IEnumerator DelayNewCheck()
	{
        yield return new WaitForSeconds (5);

        StartCoroutine(CheckForThor());
	}
	
	/// <summary>
	/// Each MD5 byte of the UTF-8 input becomes two lowercase hex digits, with a leading zero where
	/// needed, giving 32 characters.
	/// </summary>
	public string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		string hashString = "";
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
		    hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		return hashString.PadLeft(32, '0');
	}
}
