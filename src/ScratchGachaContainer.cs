/*
 * Plain holder pairing an integer key id with a help URL string.
 */
using UnityEngine;

public class ScratchGachaContainer
{
    public int KeyID;
    public string HelpURL;
}
