/*
 * Builds a grid of level-select buttons by cloning butPref xNum times yNum times under this panel,
 * shifting each clone xSpacing right and ySpacing down from the template's position. Each clone is
 * numbered row by row, and its LevelButton gets that number. Clones past lvlMgr.lastLevel get
 * blank text and a non-interactable Button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GenerateButton : MonoBehaviour 
{
	public GameObject butPref;
	public List<GameObject> butList = new List<GameObject>();
	public float xSpacing;
	public float ySpacing;
	public MainLevelManager lvlMgr;
	
	public int xNum;
	public int yNum;

	// Use this for initialization
	void Start () 
	{
		makeButtons();
	}
	
	void makeButtons()
	{
		RectTransform buttonPref = butPref.GetComponent<RectTransform>();
		Vector3 origin = buttonPref.anchoredPosition3D;
		for(int y = 0; y<yNum; y++)
		{
			for(int x = 0; x<xNum; x++)
			{
				GameObject button = (GameObject)Instantiate(butPref);
				RectTransform rt = button.GetComponent<RectTransform>();

				rt.SetParent(transform);
				rt.anchoredPosition3D = origin;
				rt.sizeDelta = buttonPref.sizeDelta;
				rt.localScale = buttonPref.localScale;
				// setAnchor turns the clone's offsets into anchors relative to this panel so it
				// scales with the parent; it runs again after the spacing shift because that shift
				// is applied as offsets.
				setAnchor(rt,GetComponent<RectTransform>());

				Vector3 hold = rt.anchoredPosition3D;
				hold.x += xSpacing * x;
				hold.y -= ySpacing * y;
				rt.anchoredPosition = hold;
				button.SetActive(true);
				
				setAnchor(rt,GetComponent<RectTransform>());
				
				foreach (Transform child in button.transform) 
				{
					Text txt = child.GetComponent<Text>();
					if (child != null) 
					{
						// Numbering is row-major from 1: with xNum 4, the button at x 2, y 1 gets
						// 1 + 4 + 2 = 7.
						int levelNum = 1 + (y * xNum) + x;
						button.GetComponent<LevelButton>().levelNum = levelNum;
						if(levelNum <= lvlMgr.lastLevel)
						{
							txt.text = levelNum + "";
						}
						else
						{
							txt.text = "";
							
							Button bt = button.GetComponent<Button>();
							bt.interactable = false;
						}
					}
				}
			}
		}
	}
	void  setAnchor ( RectTransform  t ,  RectTransform  pt ){
			t.anchorMin = new Vector2(t.anchorMin.x + (t.offsetMin.x / pt.rect.width), t.anchorMin.y + (t.offsetMin.y / pt.rect.height));
			t.anchorMax = new Vector2(t.anchorMax.x + (t.offsetMax.x / pt.rect.width), t.anchorMax.y + (t.offsetMax.y / pt.rect.height));
			t.offsetMax = t.offsetMin = Vector2.zero;
	}	
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
