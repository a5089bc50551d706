/*
 * Holds a single public Animator reference and has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraMoveAnimation : MonoBehaviour
{
    public Animator anim;
}
