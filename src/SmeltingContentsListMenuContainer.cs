/*
 * Shape of one smelting contents list entry: an array of item names.
 */
using UnityEngine;

public class SmeltingContentsListMenuContainer
{
    public class _Contents
    {
        public string ItemName;
    }
    
    public _Contents[] Contents = null;
}
