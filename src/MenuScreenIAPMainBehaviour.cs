/*
 * Runs an in-app purchase screen on PSM through a shared InAppPurchaseDialog. It requests product
 * info, then ticket info, then lets PurchaseProduct start a purchase. Each request sets
 * dialogIsBusy, and Update polls the dialog until it reports Finished. An OK result marks product
 * info, and the next OK marks ticket info. Non-OK results switch to one of the error screens. Once
 * both kinds of info are complete, each frame scans the products and unlocks level 3 when its
 * ticket is valid.
 */
using UnityEngine;

using UnityEngine.PSM.Environment;
using UnityEngine.PSM.Services;

public class MenuScreenIAPMainBehaviour : MonoBehaviour
{
	InAppPurchaseDialog dialog;

	/// <summary>
	/// True while a dialog request is outstanding; Update only reads results then.
	/// </summary>
	bool dialogIsBusy;
	
	public GameObject menuScreenConfirmed;

	public GameObject menuScreenCommunicationError;
	public GameObject menuScreenError;
	public GameObject menuScreenAborted;
	
	public string[] labelsAvailable;
	bool hasGotNewProductInfo;
	bool hasGotNewTicketInfo;
	bool hasStartedGetTicketInfo;
	/// <summary>
	/// Separates errors and cancels during a purchase from failures while loading info.
	/// </summary>
	bool hasClickedPurchase;

	// Use this for initialization
	void Start () {
		dialog = IAPDialog.instance.dialog;
		dialogIsBusy = false;

		try
		{
			dialog.GetProductInfo(this.labelsAvailable);
			// Set only after the call returns, so an exception leaves the screen idle on the error
			// screen.
			dialogIsBusy = true;
		}
		catch(System.Exception exception)
		{
			ShowErrorMessageDialog(exception.Message);
			Debug.Log(exception);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (this.dialogIsBusy)
		{
			if (this.dialog.State == CommonDialogState.Finished)
			{
				this.dialogIsBusy = false;
				
				// Any result other than OK sends the player to an error screen. Before a
				// purchase is clicked, even Cancel counts as a communication failure.
				if (this.dialog.Result != CommonDialogResult.OK)
				{
					string message = "Dialog result is \"" + this.dialog.Result.ToString() + "\"";
					Debug.Log(message);
					
					// Error and Abort dialog results are handled here.
					if (this.dialog.Result == CommonDialogResult.Error)
					{
						if(!hasClickedPurchase)
							gameObject.transform.parent.gameObject.GetComponent<MenuBehaviour>().ChangeMenuScreen (menuScreenCommunicationError, false);
						else
							gameObject.transform.parent.gameObject.GetComponent<MenuBehaviour>().ChangeMenuScreen (menuScreenError, false);
					}else if (this.dialog.Result == CommonDialogResult.Cancel)
					{
						if(!hasClickedPurchase)
							gameObject.transform.parent.gameObject.GetComponent<MenuBehaviour>().ChangeMenuScreen (menuScreenCommunicationError, false);
						else
							gameObject.transform.parent.gameObject.GetComponent<MenuBehaviour>().ChangeMenuScreen (menuScreenAborted, false);
					}
					else if(!hasGotNewProductInfo || !hasGotNewTicketInfo)
					{
						gameObject.transform.parent.gameObject.GetComponent<MenuBehaviour>().ChangeMenuScreen (menuScreenCommunicationError, false);
					}
				}
				else
				{
					
					// Requests run in order, so the first OK is product info and any later OK,
					// including a finished purchase, marks ticket info.
					if(hasGotNewProductInfo)
						hasGotNewTicketInfo = true;
					else
						hasGotNewProductInfo = true;
				}
			}
		}
		else
		{
			// Starts the ticket request once, on the first idle frame after product info arrives.
			if(hasGotNewProductInfo && !hasGotNewTicketInfo && !hasStartedGetTicketInfo)
			{
				hasStartedGetTicketInfo = true;

				try
				{
					dialog.GetTicketInfo();
					dialogIsBusy = true;
				}
				catch(System.Exception exception)
				{
					ShowErrorMessageDialog(exception.Message);
					Debug.Log(exception);
				}
			}
			
		}
		
		// Checked every frame regardless of dialogIsBusy, so an already valid LEVEL3 ticket
		// unlocks as soon as info loads.
		if(dialog.IsProductInfoComplete && dialog.IsTicketInfoComplete)
		{
			if(dialog.ProductList.Count > 0)
			{
				for(int i = 0; i < dialog.ProductList.Count; i++)
				{
					InAppPurchaseProduct product = dialog.ProductList[i];
					
					InAppPurchaseTicketType type = product.TicketType;
					string label = product.Label;
						
						
					if(type == InAppPurchaseTicketType.Normal)
					{
						bool itemValid = product.IsTicketValid;
						if(itemValid){
							
							// Only a valid Normal ticket labelled "LEVEL3" sets IsLevel3Unlocked
							// and shows the confirmed screen.
							if(label == "LEVEL3"){
								Debug.Log ("SavePlayerPref");
								PlayerPrefs.SetInt("IsLevel3Unlocked", 1);
								PlayerPrefs.Save();
								transform.parent.GetComponent<MenuBehaviour>().ChangeMenuScreen (menuScreenConfirmed, false);
							}
						}
					}
				}
			}
		}
		
		if(CustomControlManager.GetButtonDown ("Back Button"))
			BackButtonAction ();
	}
	
	void ShowErrorMessageDialog(string message)
	{
		Debug.Log("ShowErrorMessage");
		gameObject.transform.parent.gameObject.GetComponent<MenuBehaviour>().ChangeMenuScreen (menuScreenCommunicationError, false);
	}
	
	public void BackButtonAction()
	{
		// Back does nothing until both kinds of info have loaded.
		if(hasGotNewProductInfo && hasGotNewTicketInfo){
			GameManager.instance.SetSubSceneTarget("Menu Screen OperationSelection");
			GameManager.instance.LoadAnotherScene("BriefingMenu");
		}
	}
	
	public void PurchaseProduct(string label)
	{
		// Purchases are ignored until both kinds of info have loaded.
		if(hasGotNewProductInfo && hasGotNewTicketInfo){
			try
			{
				hasClickedPurchase = true;
				dialog.Purchase(label);
				dialogIsBusy = true;
			}
			catch(System.Exception exception)
			{
				ShowErrorMessageDialog(exception.Message);
				Debug.Log(exception);
			}
		}
	}
	
	
}
