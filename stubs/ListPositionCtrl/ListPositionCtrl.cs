// Stand-in for the circular scrolling list plug-in's ListPositionCtrl (the game names the component and calls nothing on it).
using UnityEngine;

public class ListPositionCtrl : MonoBehaviour
{
}
