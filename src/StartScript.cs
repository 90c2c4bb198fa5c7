/*
 * Shows a loading screen with the stream progress of MenuScene. Once level index 1 can be loaded,
 * it plays this object's audio and loads IntroScene 3 s later.
 */
using UnityEngine;
using System.Collections;

public class StartScript : MonoBehaviour {

    private bool start;
    public GUISkin skin;

    void Update () {
        if (Application.CanStreamedLevelBeLoaded(1) && !start) {
            // The flag makes this run on one frame only.
            start = true;
            audio.Play();
            StartCoroutine(StartGame());
        }
    }

    IEnumerator StartGame () {
        yield return new WaitForSeconds(3.0f);
        Application.LoadLevel("IntroScene");
    }

    void OnGUI() {

        GUI.skin = skin;
        skin.label.alignment = TextAnchor.LowerCenter;
        GUI.color = new Color (255f, 255f, 255f, 0.85f);

        skin.label.fontSize = 40;
        GUI.Label(new Rect (0, -100, 960, 600), "loading");

        skin.label.fontSize = 35;
        GUI.Label(new Rect (0, -70, 960, 600), "" + (int)(Application.GetStreamProgressForLevel("MenuScene") * 100) + "%");
    }

}
