/*
 * Clicking this object destroys the object named music_1, hides the menu and end-game objects, and
 * loads levelToLoad asynchronously behind a loading screen. Start hides both loading objects
 * first; a coroutine then shows them and turns loadingHead each frame with load progress.
 */
using UnityEngine;
using System.Collections;

public class loading : MonoBehaviour
{

    public GameObject menu;
    public GameObject loadingScreen;
	public GameObject loadingHead;
	public int levelToLoad;
	public GameObject endGame;

	public bool hideEnd;

    public float loadProgress;
	
	void OnMouseDown () {
        Destroy(GameObject.Find("music_1"));
        StartCoroutine(DisplayLoadingScreen (levelToLoad));
		hideEnd = true;
		
        if(menu != null) {
            menu.SetActive(false);
        }
        if(endGame != null){
            endGame.SetActive(false);
        }
	}


	// Use this for initialization
	void Start () {
		loadingScreen.SetActive( false );
        loadingHead.SetActive( false );
        hideEnd = false;
	}
	
	IEnumerator DisplayLoadingScreen( int level )
  {
     loadingScreen.SetActive( true );
     loadingHead.SetActive( true );

	 loadingHead.transform.rotation = Quaternion.Euler(0,0,0);
    
		AsyncOperation async = Application.LoadLevelAsync( level );
  
		while( !async.isDone ) {
            // Progress runs from 0 to 1 and becomes degrees, so 0.25 gives 90; the negative z
            // turns the head clockwise by that amount.
            loadProgress = async.progress * 360;
            loadingHead.transform.rotation = Quaternion.Euler(0,0,-loadProgress);
                 
			// Waits one frame between checks so the screen can redraw while loading.
			yield return null;
		}
	
  }
}
