/*
 * Drives a horizontal value bar on a menu button that stores a 0–1 float in PlayerPrefs under
 * playerPrefValueKey. While the ButtonBehaviour on the same object is selected, the left and right
 * buttons and the horizontal axis step the value by valueIncrement. Holding the mouse button on
 * this object sets the value from the hit point. SetBarValue rescales and moves the bar, writes
 * the value and refreshes the music player's volume.
 */
using UnityEngine;

public class ButtonValueBarController : MonoBehaviour
{
    private GameObject buttonValueBar;
    private GameObject buttonShape;
    private GameObject buttonHighlight;
    private float buttonValueBarMaxLength;
    public string playerPrefValueKey;
    public float valueIncrement = 0.1f;

    private bool analogStickMoved;

	void Start ()
    {
        // Children are found by exact name. The bar's x scale as placed in the scene becomes the
        // full length that value 1 maps to.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.name == "Button Value Bar")
            {
                buttonValueBar = transform.GetChild(i).gameObject;
                buttonValueBarMaxLength = buttonValueBar.transform.localScale.x;
            }
            else if (transform.GetChild(i).gameObject.name == "Button Shape")
            {
                buttonShape = transform.GetChild(i).gameObject;
            }
            else if (transform.GetChild(i).gameObject.name == "Button Highlight")
            {
                buttonHighlight = transform.GetChild(i).gameObject;
            }
        }

        // A missing key reads as 1, which shows a full bar.
        SetBarValue(PlayerPrefs.GetFloat(playerPrefValueKey, 1.0f));
	}

	void Update ()
    {
        if (GetComponent<ButtonBehaviour>().GetIsSelected())
        {
            if (Input.GetButtonDown("Left Button"))
            {
                DecreaseValueBar();
                // The first step happens at once. InvokeRepeating then repeats it after 0.3 s and
                // every 0.2 s until the button is released.
                InvokeRepeating("DecreaseValueBar", 0.3f, 0.2f);
            }
            else if (Input.GetButtonDown("Right Button"))
            {
                IncreaseValueBar();
                InvokeRepeating("IncreaseValueBar", 0.3f, 0.2f);
            }

            // analogStickMoved latches once the stick passes ±0.6, so a held stick starts one
            // repeat instead of a new one every frame.
            if (!analogStickMoved && Input.GetAxis("Horizontal") < -0.6f)
            {
                analogStickMoved = true;
                DecreaseValueBar();
                InvokeRepeating("DecreaseValueBar", 0.3f, 0.2f);
            }
            else if (!analogStickMoved && Input.GetAxis("Horizontal") > 0.6f)
            {
                analogStickMoved = true;
                IncreaseValueBar();
                InvokeRepeating("IncreaseValueBar", 0.3f, 0.2f);
            }

            // Each release cancels only its own direction's repeat.
            if (Input.GetButtonUp("Left Button"))
            {
                if (IsInvoking("DecreaseValueBar"))
                    CancelInvoke("DecreaseValueBar");
            }
            else if (Input.GetButtonUp("Right Button"))
            {
                if (IsInvoking("IncreaseValueBar"))
                    CancelInvoke("IncreaseValueBar");
            }

            // When the stick is back inside the ±0.6 dead zone, the latch clears and both repeats
            // are cancelled, whichever input started them.
            if (analogStickMoved && Input.GetAxis("Horizontal") > -0.6f && Input.GetAxis("Horizontal") < 0.6f)
            {
                analogStickMoved = false;
                if (IsInvoking("DecreaseValueBar"))
                    CancelInvoke("DecreaseValueBar");
                if (IsInvoking("IncreaseValueBar"))
                    CancelInvoke("IncreaseValueBar");
            }

            if (Input.GetMouseButton(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // The value is taken only when the ray's first hit is this button's own collider.
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.gameObject == gameObject)
                    {
                        float barLength = hit.point.x - (buttonShape.transform.position.x - buttonShape.transform.localScale.x / 2 + buttonHighlight.transform.localScale.x) - 0.7f + 0.7f;
                        // Dividing by the full length turns the distance from the bar's start into
                        // a fraction, where 1 means the full bar.
                        float barValue = barLength / buttonValueBarMaxLength;

                        // With touches, the value is stretched around 0.5 so the ends are easier
                        // to reach. For example, 0.1 becomes 0.02 and 0.9 becomes 0.98. Raw values
                        // below about 0.083 or above about 0.917 leave the 0–1 range and are
                        // clamped next.
                        if (Input.touchCount > 0)
                            barValue = barValue * 1.2f - 0.1f;

                        if (barValue < 0)
                            barValue = 0;
                        else if (barValue > 1)
                            barValue = 1;

                        SetBarValue(barValue);
                    }
                }
            }
        }
	}

    void IncreaseValueBar()
    {
        // The check against 1 minus the step keeps the value from overshooting. For example, at
        // 0.95 with a step of 0.1 the value snaps to 1 instead of 1.05.
        if (PlayerPrefs.GetFloat(playerPrefValueKey, 1.0f) <= 1.0f - valueIncrement)
            SetBarValue(PlayerPrefs.GetFloat(playerPrefValueKey, 1.0f) + valueIncrement);
        else
            SetBarValue(1.0f);
    }

    void DecreaseValueBar()
    {
        // The mirror check keeps the value from going negative. For example, at 0.05 with a step
        // of 0.1 the value snaps to 0.
        if (PlayerPrefs.GetFloat(playerPrefValueKey, 1.0f) >= valueIncrement)
            SetBarValue(PlayerPrefs.GetFloat(playerPrefValueKey, 1.0f) - valueIncrement);
        else
            SetBarValue(0.0f);
    }

    void SetBarValue(float value)
    {
        buttonValueBar.transform.localScale = new Vector3(buttonValueBarMaxLength * value, buttonValueBar.transform.localScale.y, buttonValueBar.transform.localScale.z);
        // The bar is kept left-aligned. Its centre is placed at the shape's left edge plus the
        // bar's new half width, shifted right by the highlight's width less 0.005, so a longer bar
        // grows only to the right.
        buttonValueBar.transform.position = new Vector3(buttonShape.transform.position.x - buttonShape.renderer.bounds.extents.x + buttonValueBar.renderer.bounds.extents.x + buttonHighlight.renderer.bounds.size.x - 0.005f, buttonValueBar.transform.position.y, buttonValueBar.transform.position.z);
        PlayerPrefs.SetFloat(playerPrefValueKey, value);
        // UpdateVolume re-reads MusicVolume, so the live volume follows this bar when its key is
        // MusicVolume.
        if (BackgroundMusicPlayer.instance != null)
            BackgroundMusicPlayer.instance.UpdateVolume();
    }

    void OnDestroy()
    {
        CleanGameObject();
    }

    /// <summary>
    /// Disabling cancels any held repeat, so a hidden button stops changing its value.
    /// </summary>
    void OnDisable()
    {
        CleanGameObject();
    }

    void CleanGameObject()
    {
        if (IsInvoking("IncreaseValueBar"))
            CancelInvoke("IncreaseValueBar");
        if (IsInvoking("DecreaseValueBar"))
            CancelInvoke("DecreaseValueBar");
    }
}
