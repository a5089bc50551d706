/*
 * Plain data record of a text with its colour and size.
 */
using UnityEngine;

public class Queue
{
    public string text;
    public Color color;
    public float size;
}
