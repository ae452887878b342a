/*
 * At startup, checks whether the level 3 purchase is already recorded. If it is not, it requests
 * in-app purchase product info and then ticket info through the shared dialog, polling the
 * dialog's state each frame. Once both are complete, it records the unlock if there is a valid
 * normal ticket labelled "LEVEL3". It then moves on to language selection or the logo scene, and
 * request failures move on as well.
 */
using UnityEngine;
using UnityEngine.PSM.Environment;
using UnityEngine.PSM.Services;

public class InitialSceneChanger : MonoBehaviour {

	private InAppPurchaseDialog dialog;
	private bool dialogIsBusy;
	public string[] labelsAvailable;
	bool hasStartedGetTicketInfo;
	
	// Use this for initialization
	void Start () {
		// The dialog field is assigned only on this branch; Update repeats the same PlayerPrefs
		// check, so it does not read the dialog once the unlock is saved.
		if (PlayerPrefs.GetInt ("IsLevel3Unlocked",0) == 0) {
			dialog = IAPDialog.instance.dialog;
			
			dialogIsBusy = false;
			
			try
			{
				dialog.GetProductInfo(labelsAvailable);
				dialogIsBusy = true;
			}
			catch (System.Exception e)
			{
				CommunicationError();
				Debug.Log(e);
			}
		}
		else {
			GoToNextScene();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if (PlayerPrefs.GetInt ("IsLevel3Unlocked",0) == 0) {
			// While a request is running, only its completion is watched; a result other than OK
			// ends the check and leaves the scene.
			if (dialogIsBusy)
			{
				if (dialog.State == CommonDialogState.Finished)
				{
					dialogIsBusy = false;
					
					if (dialog.Result != CommonDialogResult.OK)
					{
						CommunicationError();
					}
				}
			}
			else if (dialog.IsProductInfoComplete && !dialog.IsTicketInfoComplete && !hasStartedGetTicketInfo)
			{
				// The flag is set before the call, so the ticket request is started at most once,
				// even if the call throws.
				hasStartedGetTicketInfo = true;
				try
				{
					dialog.GetTicketInfo();
					
					dialogIsBusy = true;
				}
				catch (System.Exception e)
				{
					CommunicationError();
					Debug.Log(e);
				}
			}
			
			// An empty product list, or a list with no valid LEVEL3 ticket, still leads to the
			// next scene without setting the flag.
			if (dialog.IsProductInfoComplete && dialog.IsTicketInfoComplete)
			{

				if (dialog.ProductList.Count > 0)
				{
					for (int i = 0; i < dialog.ProductList.Count; i++)
					{
						InAppPurchaseProduct p = dialog.ProductList[i];
						InAppPurchaseTicketType itemType = p.TicketType;
						string label = p.Label;
						if (itemType == InAppPurchaseTicketType.Normal)
						{
							bool itemValid = p.IsTicketValid;
							if (itemValid && label == "LEVEL3")
							{
								PlayerPrefs.SetInt ("IsLevel3Unlocked",1);
								PlayerPrefs.Save ();
								GoToNextScene ();
								return;
							}
						}
					}
				
				}
				GoToNextScene ();
			}
		}
	}
	
	public void GoToNextScene() {
		// "NULL" is returned when no language has been saved, and in that case the player is sent
		// to choose one before the logo scene.
		if (PlayerPrefs.GetString ("LanguageCode","NULL") == "NULL") {
			GameManager.instance.SetSubSceneTarget ("Menu Screen LanguageSelection");
			GameManager.instance.LoadAnotherScene ("InitialLanguageSelection");
		} else {
			GameManager.instance.LoadAnotherScene ("WeltatixLogo");
		}
	}
	
	
	private void CommunicationError()
	{
		Debug.Log("CommunicationError");
		
		GoToNextScene ();
	}
}
