using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the top bar's texts; the match modes write them.
/// </summary>
public class UIController : MonoBehaviour
{
    public Text textThrows;
    public Text textCurrentMode;
}
