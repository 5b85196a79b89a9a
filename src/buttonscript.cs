using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class buttonscript : MonoBehaviour
{
	//load the game scene + quit and start game     //
	public void PlayGame ()
	{
		// Loads the next scene in build order, so the game scene must follow this one.
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex + 1);
	}

	public void QuitGame ()
	{
		Debug.Log ("quit");
		Application.Quit ();
	}
}
