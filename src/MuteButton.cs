/*
 * Tap toggle for the saved mute setting: it flips and saves GlobalOptions.muted, shows mats[1]
 * when muted and mats[0] otherwise, then applies the change. In scenes whose name contains "level"
 * it goes through the first SoundController found; elsewhere it sets mute on every AudioSource in
 * the scene.
 */
using UnityEngine;
using System;

public class MuteButton : MonoBehaviour {

    public Material[] mats;

    void Awake()
    {
        if (GlobalOptions.muted)
            renderer.material = mats[1];
        else
            renderer.material = mats[0];
    }
    void Start() { enabled = false; }

    void OnTouchDown() { TouchDown(); }

    void TouchDown()
    {
        string scene = Application.loadedLevelName;

        GlobalOptions.muted = !GlobalOptions.muted;
        GlobalOptions.SaveSettings();

        renderer.material = mats[GlobalOptions.muted ? 1 : 0];

        if (scene.Contains("level"))
        {

                SoundController ctrl =
                    FindSceneObjectsOfType(typeof(SoundController))[0] as SoundController;

                ctrl.Mute(!GlobalOptions.muted);
        }
        else
        {
            AudioSource[] aSources =
                FindSceneObjectsOfType(typeof(AudioSource)) as AudioSource[];

            foreach (AudioSource aSource in aSources)
                aSource.mute = GlobalOptions.muted;
        }
    }
}
