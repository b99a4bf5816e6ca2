using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReturnToStart : MonoBehaviour
{
    public Animator transition;
    public float transitionTime, transitionTime2;
    // Start is called before the first frame update
    void Start()
    {
        // Goes back to scene 0 transitionTime seconds after this object starts.
        ResetGame();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ResetGame()
    {
        StartCoroutine(LoadLevel(0));

    }
    IEnumerator LoadLevel(int levelIndex)
    {
        // Unlike LevelLoader, the wait comes before the trigger; the transition then plays for
        // transitionTime2 seconds before the load.
        yield return new WaitForSeconds(transitionTime);
        transition.SetTrigger("Start");
        yield return new WaitForSeconds(transitionTime2);
        SceneManager.LoadScene(levelIndex);

    }
}
