/*
 * Fills the result screen after a level: it shows rescued count, group found and best record, and
 * saves a new record when it is beaten. The best count is stored in PlayerPrefs under "Level" +
 * levelCurrent + ".0Place0". All display values are assigned to the text and button components
 * before their refresh calls, and the game manager's round counters are reset last.
 */
using UnityEngine;

public class MenuFiller : MonoBehaviour {
	
	
	public GameObject textRescued;
	public GameObject textRecord;
	public GameObject textRecordOld;
	public GameObject textNewRecord;
	public GameObject textGroupFound;
	public GameObject buttonWithURL;
	
	// Use this for initialization
	void Start () {
		
	
		
		// Each reference set in the inspector is kept; otherwise it is looked up by name, the
		// texts among this object's children.
		if(textRescued == null)
			textRescued = transform.Find("Result Paper Text Rescued").gameObject;
		if(textRecord == null)
			textRecord = transform.Find("Result Paper Text Record").gameObject;
		if(textRecordOld == null)
			textRecordOld = transform.Find("Result Paper Text RecordOld").gameObject;
		if(textNewRecord == null)
			textNewRecord = transform.Find("Result Paper Text NewRecord").gameObject;
		if(textGroupFound == null)
			textGroupFound = transform.Find("Result Paper Text GroupFound").gameObject;
		if(buttonWithURL == null)
			buttonWithURL = GameObject.Find("Button Single 2").gameObject;
		
		buttonWithURL.GetComponent<ButtonActionOpenURL>().insertInt = PlayerPrefs.GetInt("Level" + GameManager.instance.levelCurrent + ".0Place0",0);
		textRescued.GetComponent<TextMeshTranslator>().insertInt = GameManager.instance.rescuedSnabells;
		// groupFound is shown plus one, so a stored 0 displays as 1.
		textGroupFound.GetComponent<TextMeshTranslator>().insertInt = GameManager.instance.groupFound + 1;
		textRecord.GetComponent<TextMeshTranslator>().insertInt = PlayerPrefs.GetInt("Level" + GameManager.instance.levelCurrent + ".0Place0",0);
		textRecordOld.GetComponent<TextMeshTranslator>().insertInt = PlayerPrefs.GetInt("Level" + GameManager.instance.levelCurrent + ".0Place0",0);
		
		// Only a strictly greater count is a new record. Example: stored 5, rescued 7 → the texts
		// still hold 5 and the "old record" text shows it, the button gets 7, and 7 is saved.
		// Rescuing exactly 5 takes the else branch.
		if(GameManager.instance.rescuedSnabells > PlayerPrefs.GetInt("Level" + GameManager.instance.levelCurrent + ".0Place0",0)) {
			textNewRecord.GetComponent<MeshRenderer> ().enabled = true;
			textRecord.GetComponent<MeshRenderer>().enabled = false;
			textRecordOld.GetComponent<MeshRenderer>().enabled = true;
			
			buttonWithURL.GetComponent<ButtonActionOpenURL>().insertInt = GameManager.instance.rescuedSnabells;
			
			PlayerPrefs.SetInt("Level" + GameManager.instance.levelCurrent + ".0Place0", GameManager.instance.rescuedSnabells);
			PlayerPrefs.SetInt("Level" + GameManager.instance.levelCurrent + ".0Place0GroupFound", GameManager.instance.groupFound);
			PlayerPrefs.Save();
		}
		else
		{
			textNewRecord.GetComponent<MeshRenderer> ().enabled = false;
			textRecord.GetComponent<MeshRenderer>().enabled = true;
			textRecordOld.GetComponent<MeshRenderer>().enabled = false;
		}
		
			
			
		
		
		// The refresh calls come after every insertInt assignment, so they pick up the final
		// values, including the button's new-record override.
		buttonWithURL.GetComponent<ButtonActionOpenURL>().insertNumbers();
		
		textRescued.GetComponent<TextMeshTranslator>().updateTranslation();
		textGroupFound.GetComponent<TextMeshTranslator>().updateTranslation();
		textRecord.GetComponent<TextMeshTranslator>().updateTranslation();
		textRecordOld.GetComponent<TextMeshTranslator>().updateTranslation();
		
		
		// Clearing the counters after they are displayed keeps this round's result from carrying
		// into the next one.
		GameManager.instance.rescuedSnabells = 0;
		GameManager.instance.groupFound = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
