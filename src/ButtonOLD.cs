/*
 * Tracks press state for a sprite button that receives touch messages, and swaps its sprite and
 * optional label between an up look and a down look. OnTouchDown and OnTouchStay set isDown,
 * OnTouchUp sets isUp, and OnTouchExit clears both flags. Other scripts, such as PlayerMovement,
 * poll isDown on every physics step.
 */
using UnityEngine;

public class ButtonOLD : MonoBehaviour
{
	public Sprite upSprite;
	public Sprite downSprite;
	private SpriteRenderer sr;
	public bool isDown;
	public bool isUp;
	
	public bool haveText;
	public bool isStatic;
	public TextMesh text;	
	public string upText;
	public string downText;	
	public Color upTextColor;
	public Color downTextColor;
	
	// Use this for initialization
	void Start () 
	{
		sr = GetComponent<SpriteRenderer>();	
	}
	
	void OnTouchDown()
	{
		isDown = true;
		isUp = false;

		if(!isStatic)
		{
			sr.sprite = downSprite;
		}
		if(haveText)
		{
			text.text = downText;
			text.color = downTextColor;
		}
	}
	
	void OnTouchStay()
	{
		if(!isStatic)
		{
			sr.sprite = downSprite;
		}
		
		isDown = true;
		isUp = false;
		
		if(haveText)
		{
			text.text = downText;
			text.color = downTextColor;
		}
	}
	
	void OnTouchUp()
	{
		if(!isStatic)
		{
			sr.sprite = upSprite;
		}
		isDown = false;
		isUp = true;
		
		if(haveText)
		{
			text.text = upText;
			text.color = upTextColor;
		}
	}
	
	/// <summary>
	/// Leaving the button restores the up look only if it was pressed at that moment, and it leaves
	/// neither flag set.
	/// </summary>
	void OnTouchExit()
	{
		bool wasDown = isDown;
		isDown = false;
		isUp = false;
		
		if(wasDown)
		{
			if(haveText)
			{
				text.text = upText;
				text.color = upTextColor;
			}
			
			if(!isStatic)
			{
				sr.sprite = upSprite;
			}			
		}
	}
}
