/*
 * Base class for scene root behaviours. Subclasses register click handlers by key in
 * MyClickCallDictionary, and PressCall_Click passes a key to its handler. Awake sets the frame
 * rate, loads the Title scene when there is no connection, and stops the BGM. Update advances
 * dataContainer.Cm when it is present.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

public class SceneRootBase : MonoBehaviour {

    protected Dictionary<string, Action<String>> MyClickCallDictionary = new Dictionary<string ,Action<String>>();

    public void PressCall_Click( string key )
	{
		// Unknown keys are ignored; the handler receives the key that triggered it.
		if (MyClickCallDictionary.ContainsKey(key)) {
            MyClickCallDictionary[key]( key);
		}
	}

    // Use this for initialization
    protected virtual void Awake()
    {
        Global.FrameRate(0, dataContainer.DefaultFPS);

        if(!dataContainer.Connecting){
            // LoadScene switches scenes at a later point, so the rest of Awake still runs.
            SceneManager.LoadScene("Title");
        }

        CommonAudio.StopBGM ();
    }

    protected virtual void Start()
    {

    }

    // Update is called once per frame
    protected virtual void Update()
    {
        if (dataContainer.Cm != null)
        {
            dataContainer.Cm.update();
        }
    }
}
