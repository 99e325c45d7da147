/*
 * Resizes this object's LayoutElement from its horizontal distance to a 2D collider staying in its
 * trigger, from the big size at distance 0 shrinking linearly toward the small size near
 * maxDistance. Start must run first to fill the growth ranges used by OnTriggerStay2D.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Item for scroll, item will animated if close to center scroll
/// </summary>
public class ItemScroll : MonoBehaviour
{
    Vector2 small = new Vector2(300,300);
    Vector2 big = new Vector2(600,600);
    /// <summary>
    /// Distance in world units along x over which the size shifts from big to small.
    /// </summary>
    float maxDistance = 2;
    float maxGrowthHorizontal;
    float maxGrowthVertical;
    float previousDistance;
    /// <summary>
    /// Smallest change in distance since the last applied update that triggers a resize.
    /// </summary>
    float gapMovement = 0.1f;


    // Use this for initialization
    void Start()
    {
        Debug.Log(gameObject.name);
        // Both ranges are 300 with the preset sizes.
        maxGrowthHorizontal = big.x - small.x;
        maxGrowthVertical = big.y - small.y;
    }


    private void OnTriggerStay2D(Collider2D other)
    {
        Vector3 otherPosition = other.transform.position;
        Vector3 currentPosition = gameObject.transform.position;

        float distanceFromCenter = Mathf.Abs(currentPosition.x - otherPosition.x);
 
        LayoutElement currentLayout = gameObject.GetComponent<LayoutElement>();

        // if movement too small then skip it
        float gapDistance = Mathf.Abs(previousDistance - distanceFromCenter);
        // previousDistance starts at 0 and is saved only after a resize, so small drifts never
        // accumulate into an update.
        if (gapDistance < gapMovement)
        {
            return;
        }
        if (distanceFromCenter == 0)
        {
            currentLayout.minHeight = big.y;
            currentLayout.minWidth = big.x;
        }
        else if (distanceFromCenter < maxDistance)
        {
            // For a distance of 1, the ratio is 0.5, the growth 150, and the size 450 by 450.
            float hGrowth = (distanceFromCenter / maxDistance) * maxGrowthHorizontal;
            if (hGrowth > maxGrowthHorizontal)
            {
                hGrowth = maxGrowthHorizontal;
            }

            float vGrowth = (distanceFromCenter / maxDistance) * maxGrowthVertical;
            if (vGrowth > maxGrowthVertical)
            {
                vGrowth = maxGrowthVertical;
            }
            currentLayout.minHeight = big.y - vGrowth;
            currentLayout.minWidth = big.x - hGrowth;
        }else if (distanceFromCenter > maxDistance)
        {
            currentLayout.minHeight = small.y;
            currentLayout.minWidth = small.x;
        }
        previousDistance = distanceFromCenter;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
    }


    private void OnTriggerExit2D(Collider2D other)
    {
    }

    private void SetStatus(bool value)
    {
        Button currentButton = gameObject.GetComponent<Button>();
        currentButton.interactable = value;
    }

    //public
    public void TestScrollEvent()
    {
        Debug.Log("test");
    }

    public void TestClick()
    {
        Debug.Log("Test Click");
    }
}
