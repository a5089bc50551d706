/*
 * Unity component exposing one serialized boolean field, isOpponentEnabled, without behaviour.
 */
using UnityEngine;

public class LocalMatchController : MonoBehaviour
{
    public bool isOpponentEnabled;
}
