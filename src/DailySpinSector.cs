using UnityEngine;

// The daily spin wheel's prize sectors (Line1..Line12) pass under the needle as the wheel turns: tells the wheel's
// system which one is under it now.
public class DailySpinSector : MonoBehaviour
{
	public DailySpinSystem2 dailySpin;

	const int sectorCount = 12;

	void FixedUpdate()
	{
		float angle = GetComponent<Rigidbody2D>().rotation % 360f;
		if (angle < 0f)
		{
			angle += 360f;
		}
		dailySpin.SetIndexPrize(1 + (int)(angle / (360f / sectorCount)) % sectorCount);
	}
}
