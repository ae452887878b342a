/*
 * Moves a pointer to a target position with cosine easing and adds a small constant bob on top.
 * Positions go through an anchor point, which is offset from the transform by anchorOffset.
 * StartMovement records the start and target, and Update advances travelProgress from 0 to 1 over
 * travelDuration seconds. Both the move and the bob are applied as per-frame deltas on the current
 * anchor, so they add together instead of overwriting each other.
 */
using UnityEngine;

public class ButtonPointerBehaviour : MonoBehaviour
{
    public Vector3 anchorOffset = new Vector3();
    public float travelDuration = 0.5f;
    
    private bool moveTowardsTarget;
    private float oldPositionX;
    private float oldPositionY;
    private float targetPositionX;
    private float targetPositionY;
    private float travelProgress;

	void Start () {
	
	}

	void Update ()
    {
        if (moveTowardsTarget)
        {
            float oldTravelProgress = travelProgress;
            // For example, with the default 0.5 s duration and a 60 fps frame, progress grows by
            // about 0.033 per frame.
            travelProgress += Time.deltaTime / travelDuration;
            // Progress is clamped to 1 so the last step lands on the curve's end. EndMovement
            // stops further steps only from the next frame; this frame's step is still applied.
            if (travelProgress >= 1.0f)
            {
                travelProgress = 1.0f;
                EndMovement();
            }

            // cos(π + pπ) rises from -1 at p=0 to 1 at p=1, slowly at both ends. The difference
            // between its mapped values at the new and old progress is this frame's share of the
            // distance from start to target.
            float newPositionX = GetAnchorPosition().x + GameManager.MapValueFromRangeToRange(Mathf.Cos(Mathf.PI + travelProgress * Mathf.PI), 0, (targetPositionX - oldPositionX), -1, 1) - GameManager.MapValueFromRangeToRange(Mathf.Cos(Mathf.PI + oldTravelProgress * Mathf.PI), 0, (targetPositionX - oldPositionX), -1, 1);
            float newPositionY = GetAnchorPosition().y + GameManager.MapValueFromRangeToRange(Mathf.Cos(Mathf.PI + travelProgress * Mathf.PI), 0, (targetPositionY - oldPositionY), -1, 1) - GameManager.MapValueFromRangeToRange(Mathf.Cos(Mathf.PI + oldTravelProgress * Mathf.PI), 0, (targetPositionY - oldPositionY), -1, 1);
            SetAnchorPosition(new Vector3(newPositionX, newPositionY, transform.position.z));
        }

        // Also per-frame deltas, so the bob cancels out over each period.
        float xTranslation = GetAnchorPosition().x + (Mathf.Sin(Time.time * Mathf.PI / 0.6f) - Mathf.Sin((Time.time - Time.deltaTime) * Mathf.PI / 0.6f)) * 0.002f;
        // The vertical bob has a 1.6 s period and 0.1 amplitude. The horizontal bob has a 1.2 s
        // period and 0.002 amplitude.
        float yTranslation = GetAnchorPosition().y + (Mathf.Sin(Time.time * Mathf.PI / 0.8f) - Mathf.Sin((Time.time - Time.deltaTime) * Mathf.PI / 0.8f)) * 0.1f;
        SetAnchorPosition(new Vector3(xTranslation, yTranslation, transform.position.z));
	}

    public void StartMovement(float targetPositionX, float targetPositionY)
    {

        // The start is the anchor at the time of the call, so a new call in mid-move restarts the
        // easing from the pointer's current place.
        oldPositionX = GetAnchorPosition().x;
        oldPositionY = GetAnchorPosition().y;
        this.targetPositionX = targetPositionX;
        this.targetPositionY = targetPositionY;
        travelProgress = 0.0f;
        moveTowardsTarget = true;
    }

    void EndMovement()
    {
        moveTowardsTarget = false;
    }

    public void SetAnchorPosition(Vector3 anchorPosition)
    {
        // SetAnchorPosition and GetAnchorPosition are inverses, so the anchor round-trips without
        // drift.
        transform.position = anchorPosition - anchorOffset;
    }

    public Vector3 GetAnchorPosition()
    {
        return transform.position + anchorOffset;
    }
}
