using UnityEngine;
using UnityEngine.PSM.Services;

public class IAPDialog : MonoBehaviour {

	public static IAPDialog instance;

	public InAppPurchaseDialog dialog;
				// Use this for initialization
	void Awake () {

		// Keeps one instance across scene loads; later copies destroy themselves, so the purchase
		// dialog is created only once.
		if(!instance)
		{
			instance = this;
			
			DontDestroyOnLoad(gameObject);

			this.dialog = new InAppPurchaseDialog();
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
