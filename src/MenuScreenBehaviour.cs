/*
 * Handles input for one menu screen whose buttons are its direct children that have a
 * ButtonBehaviour. It keeps selectedButton as an index into that list and highlights the
 * selection, optionally moving a tagged pointer beside it. Up/down buttons and the vertical stick
 * step the selection with auto-repeat, confirm runs the selected button's Action, and back asks
 * the parent MenuBehaviour to slide to backMenuScreen. Mouse or touch input selects buttons by
 * raycast and activates one on release. The selection setup runs on the first Update after each
 * enable, and scheduled auto-repeats are cancelled on disable or destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuScreenBehaviour : MonoBehaviour {
	
	public GameObject backMenuScreen;
	public bool savePlayerPrefsOnBack;
	public bool freeXPositioning;
	public int selectedButton = 0;
	public bool buttonPointer;
	
	/// <summary>
	/// Set by OnEnable so the selection setup runs in Update. On the first enable Start has filled
	/// buttonList by then.
	/// </summary>
	bool justEnabled = false;
	
	List<GameObject> buttonList = new List<GameObject>();
	
	/// <summary>
	/// Recorded only in Start; confirm and back are ignored for 0.1 s after it.
	/// </summary>
	float menuStartTime;
	/// <summary>
	/// Latch so a held stick steps once and then relies on InvokeRepeating, instead of stepping
	/// every frame.
	/// </summary>
	bool analogStickMoved;
	
	/// <summary>
	/// True only after a mouse press since this screen was last enabled, so a release that began
	/// elsewhere triggers nothing.
	/// </summary>
	bool hasTouchedThisMenuScreen;
	
	// Use this for initialization
	void Start () {
		UpdateButtonList();
		
		// Unless freeXPositioning is set, screens are lined up at x = 0 and differ only in y.
		if(!freeXPositioning)
			transform.position = new Vector3(0, transform.position.y, transform.position.z);
		
		menuStartTime = Time.time;
	}
	
	void OnEnable() {
		justEnabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(justEnabled)
		{
			justEnabled = false;
			hasTouchedThisMenuScreen = false;
			// Clears highlights left over from an earlier visit before re-marking the current
			// index.
			DeSelectAllUnselectedButtons();
			SetSelectedButton(selectedButton);
			
			PopulateWithClouds();
		}
		
		//START SCROLLING
		if(Input.GetButtonDown("Up Button")) {
				SelectPreviousButton();
				// Steps once at once, then repeats after 0.5 s every 0.3 s until the button is
				// released.
				InvokeRepeating("SelectPreviousButton", 0.50f, 0.30f);
		}else if(Input.GetButtonDown("Down Button")){
					SelectNextButton();
					InvokeRepeating("SelectNextButton", 0.50f, 0.30f);
		}
		
		// Stick beyond ±0.6 counts as a press; the latch stops it retriggering while held.
		if(!analogStickMoved && Input.GetAxis ("Vertical") > 0.6f){
			analogStickMoved = true;
			SelectPreviousButton();
				InvokeRepeating("SelectPreviousButton", 0.50f, 0.30f);
		}else if(!analogStickMoved && Input.GetAxis ("Vertical") < -0.6f){
			analogStickMoved = true;
			SelectNextButton();
					InvokeRepeating("SelectNextButton", 0.50f, 0.30f);
		}
		
		
		//END SCROLLING
		if(Input.GetButtonUp("Up Button")){
			if(IsInvoking("SelectPreviousButton"))
				CancelInvoke("SelectPreviousButton");
		}else if(Input.GetButtonUp("Down Button")){
			if(IsInvoking("SelectNextButton"))
				CancelInvoke("SelectNextButton");
		}
		
		// Back inside the ±0.6 dead zone releases the latch and stops auto-repeat in either
		// direction.
		if(analogStickMoved && Input.GetAxis ("Vertical") > -0.6f && Input.GetAxis ("Vertical") < 0.6f){
			analogStickMoved = false;
			if(IsInvoking("SelectPreviousButton"))
				CancelInvoke("SelectPreviousButton");
			if(IsInvoking("SelectNextButton"))
				CancelInvoke("SelectNextButton");
		}
		
		
		//CONFIRM
		if(CustomControlManager.GetButtonDown("Confirm Button") && Time.time > menuStartTime + .1f)
			buttonList[selectedButton].GetComponent<ButtonBehaviour>().Action();
		//GO BACK
		else if(CustomControlManager.GetButtonDown("Back Button") && Time.time > menuStartTime + .1f && backMenuScreen != null)
		{
			if(savePlayerPrefsOnBack)
				PlayerPrefs.Save();
			
			// Resetting to 0 makes the next visit to this screen start at the first button.
			selectedButton = 0;		
			transform.parent.GetComponent<MenuBehaviour>().ChangeMenuScreen(backMenuScreen, true);
		}
		
		//INPUT FOR WII/PSM MODE
		if(Input.GetMouseButtonDown(0))
			hasTouchedThisMenuScreen = true;
		
		// Pointer motion or any touch triggers a raycast from the main camera at the mouse
		// position to find a hovered button.
		if(Input.GetAxis ("Pointer X") != 0 || Input.GetAxis ("Pointer Y") != 0 || Input.touchCount > 0)
		{
			Ray rayFromCamera = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			
			if(Physics.Raycast(rayFromCamera, out hit)){
				
				for(int i = 0; i < buttonList.Count; i++){
					if(buttonList[i] == hit.transform.gameObject){				
						selectedButton = i;
						
						//normal select if the Mouse hovers over a button
						SetSelectedButton(selectedButton);
						
					}
				}
				
					// A hit on a child of this screen shows only that button as highlighted, even
					// if it is not in buttonList.
					if(hit.transform.gameObject.transform.parent.gameObject == gameObject)
						{
						//display this buttons selection
						DeSelectAllUnselectedButtons();
						hit.transform.gameObject.GetComponent<ButtonBehaviour>().SetSelected(true);
					}
			}
		}
		//mousebuttonup happened
		if(Input.GetMouseButtonUp(0) && hasTouchedThisMenuScreen)
		{
			Ray rayFromCamera = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			
			if(Physics.Raycast(rayFromCamera, out hit)){
					if(hit.transform.gameObject.transform.parent.gameObject == gameObject)
						hit.transform.gameObject.GetComponent<ButtonBehaviour>().Action();
			}
		}
		
	}
	
	/// <summary>
	/// Unhighlights the previously selected button only when the index changes, so re-selecting the
	/// same index keeps it highlighted.
	/// </summary>
	public void SetSelectedButton(int selectedButton) {
		
		if(selectedButton != this.selectedButton)
			buttonList[this.selectedButton].GetComponent<ButtonBehaviour>().SetSelected(false);
		
		this.selectedButton = selectedButton;
		buttonList[selectedButton].GetComponent<ButtonBehaviour>().SetSelected(true);
		
		// Sends the pointer to 1.2 units left of the button's shape, using the renderer's
		// half-width, at the button's height.
		if(buttonPointer)
		GameObject.FindGameObjectWithTag("ButtonPointer").GetComponent<ButtonPointerBehaviour>().StartMovement(buttonList[selectedButton].transform.position.x - buttonList[selectedButton].GetComponent<ButtonBehaviour>().GetShape().GetComponent<MeshRenderer>().renderer.bounds.extents.x - 1.2f, buttonList[selectedButton].transform.position.y);
	}
	
	public void SelectNextButton()
	{
		// Clamps at the ends with no wrap-around, so auto-repeat stops advancing at the last
		// button.
		if(selectedButton < buttonList.Count - 1)
			SetSelectedButton(selectedButton + 1);
				
	}
	
	public void SelectPreviousButton()
	{
		if(selectedButton > 0)
			SetSelectedButton(selectedButton - 1);	
		
	}
	
	public void DeSelectAllUnselectedButtons()
	{
		for(int i = 0; i < buttonList.Count; i++)
			if(i != selectedButton)
				buttonList[i].GetComponent<ButtonBehaviour>().SetSelected(false);
			
	}
	
	/// <summary>
	/// Rebuilds the list in child order, so a button's index matches its order among the children.
	/// </summary>
	public void UpdateButtonList()
	{
		buttonList.Clear();
		
		for(int i = 0; i < transform.childCount; i++){
			if(transform.GetChild(i).GetComponent<ButtonBehaviour>() != null)
				buttonList.Add(transform.GetChild(i).gameObject);
		}
	}
	
	public GameObject GetSelectedButton(){
		return buttonList[selectedButton];
	}
	
	
	
	public void PopulateWithClouds (){
		GameObject cloudGen = GameObject.Find ("CloudGeneration");
		
		if(cloudGen != null)
			cloudGen.GetComponent<CloudGeneration>().populateMenuScreen(gameObject);
	}
	
	void OnDestroy(){
		CleanGameObject();
	}
	
	void OnDisable(){
		CleanGameObject();
	}
	
	/// <summary>
	/// Cancelling here keeps auto-scroll from running on after the screen is disabled or destroyed.
	/// </summary>
	void CleanGameObject(){
		//stop auto scroll
		if(IsInvoking ("SelectNextButton"))
			CancelInvoke("SelectNextButton");
		
		if(IsInvoking ("SelectPreviousButton"))
			CancelInvoke("SelectPreviousButton");
	}
}
