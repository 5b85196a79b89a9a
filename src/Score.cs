using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {

    public Text text;
    static float score;

    // Update is called once per frame
    void Update () {
        // Reads the static Player.points every frame; the local score field is not used.
        text.text = Player.points.ToString();
	}
}
