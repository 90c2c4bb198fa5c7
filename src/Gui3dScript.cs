/*
 * Shows a textured quad and a centered text label through the GUI camera, at a pixel position
 * worked out from screen size, texture size and alignment, and offers coroutines to slide, fade
 * and mask it. Awake does all setup: it picks a shader, sizes the quad so a texture pixel covers
 * resizeFactor screen pixels, anchors it by alignment plus the x and y offsets, and builds a child
 * TextMesh. Each coroutine sets the controller's inTransition flag to true when it starts and to
 * false when it finishes. FadeIn and FadeOut also switch the collider and both renderers.
 */
using System.Collections;
using UnityEngine;

public class Gui3dScript : MonoBehaviour
{
	public Texture guiElementTexture;
	public Texture maskLeftRightTexture;
	public Texture maskTopDownTexture;
	public bool useMask;
	public bool downscale;
	/// <summary>
	/// Reference screen height in pixels, read only when downscale is set, as the divisor that
	/// gives resizeFactor.
	/// </summary>
	public int originalHeight;
	public xAlignmentOptions xAlignment = xAlignmentOptions.Left;
	public yAlignmentOptions yAlignment= yAlignmentOptions.Top;
	/// <summary>
	/// Pixel offsets added to the aligned anchor, multiplied by resizeFactor before conversion to
	/// world space.
	/// </summary>
	public int x;
	public int y;
	/// <summary>
	/// Used as z + 1 for the world z of both the quad and its label.
	/// </summary>
	public int z;
	public Font font;
	public string text;
	public int fontSize;
	public Color fontColor;

	Camera guiCamera;

	float initHeight;
	int screenPixelWidth;
	int screenPixelHeight;
	/// <summary>
	/// Half the screen height in pixels; dividing a pixel size by it gives world units for a view
	/// two units tall.
	/// </summary>
	float scaleFactor;
	/// <summary>
	/// 1, or Screen.height / originalHeight when downscale is set; for example, 540 / 1080 gives
	/// 0.5, which halves both size and offsets.
	/// </summary>
	float resizeFactor;

	int pixelWidth;
	int pixelHeight;

	float fullscreenScaleFactor;

	GameObject textObject;
	TextMesh textMesh;
	
	Gui3dControllerScript gui3dController;
	
	public enum xAlignmentOptions
	{
		Left,
		Right,
		Center,
	}
	public enum yAlignmentOptions
	{
		Top,
		Bottom,
		Center,
	}

	void Awake () 
	{
		guiCamera = GameObject.Find("GUICamera").GetComponent<Camera>();

        screenPixelWidth = Screen.width;
        screenPixelHeight = Screen.height;

        fullscreenScaleFactor = screenPixelWidth/screenPixelHeight;  

        scaleFactor = (Screen.height)/2.0f;	// also hard coded in resize action
        resizeFactor = 1;

        if(downscale)
		{
			resizeFactor = screenPixelHeight/(float)originalHeight;
		}

		if(useMask)
		{
			transform.renderer.material.shader = Shader.Find("MaskedTecture");
			guiElementTexture.filterMode = FilterMode.Point;
			transform.renderer.material.mainTexture = guiElementTexture;
			transform.renderer.material.SetTexture("_Mask", maskLeftRightTexture);
			transform.renderer.material.SetTextureOffset("_Mask", new Vector2(-0.5f, 0));
		}
		else
		{
			transform.renderer.material.shader = Shader.Find("Transparent/Cutout/Soft Edge Unlit");
			guiElementTexture.filterMode = FilterMode.Point;
			transform.renderer.material.mainTexture = guiElementTexture;
		}

//      retrieve the texture resolution     
        pixelWidth = transform.renderer.material.mainTexture.width;
        pixelHeight = transform.renderer.material.mainTexture.height;

        // Example: a 128x64 texture on a 720-pixel-high screen with resizeFactor 1 gives
        // scaleFactor 360 and a scale of about 0.356 by 0.178, which covers 128 by 64 screen
        // pixels.
        transform.localScale = new Vector3((pixelWidth/scaleFactor) * resizeFactor,
        	(pixelHeight/scaleFactor) * resizeFactor);		// because viewport has a height of 2.0

        Vector3 scaledPosition = new Vector3(0, 0, 0);	// dummy

        float xPosition = 0;
		// Alignment picks the screen pixel of the quad's centre; Left and Right move in by half
		// the scaled width so that edge meets the screen edge. Example: a 200-pixel texture with
		// resizeFactor 0.5, left-aligned, gives xPosition 50.
		if(xAlignment == xAlignmentOptions.Left)
		{
  			xPosition = (pixelWidth * resizeFactor)/2.0f;
		}
		else if(xAlignment == xAlignmentOptions.Center)
		{
			xPosition = (screenPixelWidth/2);
		}
		else if(xAlignment == xAlignmentOptions.Right)
		{
  			xPosition = screenPixelWidth - (pixelWidth * resizeFactor)/2.0f;
		}
		
		float yPosition = 0;
		if(yAlignment == yAlignmentOptions.Bottom)
		{
  			yPosition = (pixelHeight * resizeFactor)/2.0f;
		}
		else if(yAlignment == yAlignmentOptions.Center)
		{
			yPosition = (screenPixelHeight/2);
		}
		else if(yAlignment == yAlignmentOptions.Top)
		{
  			// Screen y grows upward, so Top subtracts half the scaled height from the screen
  			// height.
  			yPosition = screenPixelHeight - (pixelHeight * resizeFactor)/2.0f;
		}
		
		// Only x and y of the converted point are kept; z is set separately below.
		scaledPosition = guiCamera.ScreenToWorldPoint(new Vector3(xPosition + x * resizeFactor, yPosition + y * resizeFactor, 0f));	// move in pixels
		
		transform.position = new Vector3(scaledPosition.x, scaledPosition.y, z + 1);				// use z value of screenpositioning
				
        textObject = new GameObject();
        // Parenting makes the label follow the quad when MovePixelXY moves it.
        textObject.transform.parent = transform;
        textObject.transform.position = new Vector3(transform.position.x, transform.position.y, z + 1);
        // The label is stretched on the quad's shorter axis by the aspect ratio, which cancels the
        // parent's uneven scale so glyphs keep their shape. Example: 256x64 gives (1, 4, 1); a
        // square texture keeps (2, 2, 1).
        textObject.transform.localScale = new Vector3(2, 2, 1);

        if(pixelWidth > pixelHeight)
        {
        	textObject.transform.localScale = new Vector3(1, pixelWidth/(float)pixelHeight, 1);
        }
        else if(pixelHeight > pixelWidth)
        {
        	textObject.transform.localScale = new Vector3(pixelHeight/(float)pixelWidth, 1, 1);
        }

        textObject.layer = 9;

        textMesh = textObject.AddComponent<TextMesh>();
        textMesh.font = font;
        textMesh.text = text;
        textMesh.characterSize = 0.025f;	// length of a character
        textMesh.fontSize = fontSize;
        textMesh.color = fontColor;
        textMesh.renderer.material = font.material;
        textMesh.anchor = TextAnchor.MiddleCenter;
        textMesh.alignment = TextAlignment.Center;
        
        // A quad that starts hidden hides its label too, so FadeIn must later enable both.
        if(!transform.renderer.enabled)
        {
       	 	textMesh.renderer.enabled = false;
		}

		// Every coroutine below reads this controller.
		gui3dController = guiCamera.GetComponent<Gui3dControllerScript>();
	}

    /// <summary>
    /// The target is computed once from the current screen position, and the quad then moves toward
    /// it at speed world units per second. pixelX is multiplied by the current Screen.width divided
    /// by the width stored in Awake. The loop ends when MoveTowards lands exactly on the target.
    /// </summary>
    public IEnumerator MovePixelXY(int pixelX, int pixelY, float speed) 
    {
    	gui3dController.inTransition = true;
    	
		Vector3 screenPoint = guiCamera.WorldToScreenPoint(transform.position);
		Vector3 worldPoint = guiCamera.ScreenToWorldPoint(new Vector3(screenPoint.x + pixelX * (Screen.width/(float)screenPixelWidth),  screenPoint.y + pixelY, screenPoint.z));

		while(true)
		{
	        transform.position = Vector3.MoveTowards(transform.position, worldPoint, Time.deltaTime * speed);

			if(transform.position == worldPoint) 
			{
			 	break;
			}
			yield return true;	
		}
        gui3dController.inTransition = false;
    }

    /// <summary>
    /// Fades quad and label alpha from 1 toward 0 over duration seconds, one step per frame. The
    /// colour is written before t advances, so the alpha is set to 0 after the loop. The collider
    /// and both renderers are then switched off, so the element no longer takes clicks. A duration
    /// of 0 or less skips the loop.
    /// </summary>
    public IEnumerator FadeOut(float duration)
    {
    	gui3dController.inTransition = true;

        float t = 0.0f;
        while(t < duration)
        {
            Color color = transform.renderer.material.GetColor("_Color");
            transform.renderer.material.SetColor("_Color", new Color(color.r, color.g, color.b, 1 - t / duration));
            
            textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 1 - t / duration);
            
            yield return true;
			t += Time.deltaTime;
        }

		Color colorEnd = transform.renderer.material.GetColor("_Color");
		transform.renderer.material.SetColor("_Color", new Color(colorEnd.r, colorEnd.g, colorEnd.b, 0));

		collider.enabled = false;
		 
        transform.renderer.enabled = false;
        textMesh.renderer.enabled = false;
        
        gui3dController.inTransition = false;
    }

    /// <summary>
    /// Renderers are enabled first so the ramp is visible. Alpha then climbs as t / duration, after
    /// which the quad's alpha is set to 1 and the collider is switched back on.
    /// </summary>
    public IEnumerator FadeIn(float duration)
    {
        transform.renderer.enabled = true;
        textMesh.renderer.enabled = true;
        
        gui3dController.inTransition = true;
        
        float t = 0.0f;
        while(t < duration)
        {
            Color color = transform.renderer.material.GetColor("_Color");
            transform.renderer.material.SetColor("_Color", new Color(color.r, color.g, color.b, t/duration));
			
			textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, t/duration);
			
			yield return true;			           
			t += Time.deltaTime;
        }

		Color colorEnd = transform.renderer.material.GetColor("_Color");
		transform.renderer.material.SetColor("_Color", new Color(colorEnd.r, colorEnd.g, colorEnd.b, 1));

		collider.enabled = true;

        gui3dController.inTransition = false;
	}

	/// <summary>
	/// Resets the left-right mask offset to 0.5, then slides it toward 0.5 - percent / 100 at speed
	/// units per second; for example, percent 30 ends at 0.2.
	/// </summary>
	public IEnumerator MaskHorizontalPercent(float percent, float speed)
    {
    	gui3dController.inTransition = true;
    	
		transform.renderer.material.SetTexture("_Mask", maskLeftRightTexture);
		transform.renderer.material.SetTextureOffset("_Mask", new Vector2(0.5f, 0));

		float percentValue = percent/100f;

		float maskValue = transform.renderer.material.GetTextureOffset("_Mask").x;

        while(true)
        {
        	maskValue = Mathf.MoveTowards(maskValue, 0.5f - percentValue, Time.deltaTime * speed);

			transform.renderer.material.SetTextureOffset("_Mask", new Vector2(maskValue, 0));

			// The loop stops when the two floats print the same text.
			if(maskValue.ToString() == (0.5f - percentValue).ToString()) 
			{
			 	break;
			}
			yield return true;	
        }

        gui3dController.inTransition = false;
    }
    
	/// <summary>
	/// Works like MaskHorizontalPercent, but uses the top-down mask and the y offset.
	/// </summary>
	public IEnumerator MaskVerticalPercent(float percent, float speed)
    {
    	gui3dController.inTransition = true;
    	
		transform.renderer.material.SetTexture("_Mask", maskTopDownTexture);
		transform.renderer.material.SetTextureOffset("_Mask", new Vector2(0, 0.5f));

		float percentValue = percent/100f;

		float maskValue = transform.renderer.material.GetTextureOffset("_Mask").y;

        while(true)
        {
        	maskValue = Mathf.MoveTowards(maskValue, 0.5f - percentValue, Time.deltaTime * speed);

			transform.renderer.material.SetTextureOffset("_Mask", new Vector2(0, maskValue));

			if(maskValue.ToString() == (0.5f - percentValue).ToString()) 
			{
			 	break;
			}
			yield return true;	
        }

        gui3dController.inTransition = false;
    }

    /// <summary>
    /// Both setters write to the TextMesh built in Awake, so Awake must have run.
    /// </summary>
    public void SetText(string newText)
    {
    	textMesh.text = newText;
    }
    
    public void SetTextSize(int newSize)
    {
    	textMesh.fontSize = newSize;
    }
}
