/*
 * Sets up the scene for the level stored in Preferences, which counts from 1. It activates that
 * level's object, moves the player's parent to the matching spawn point turned 180 degrees, and
 * shows the storyboard, freezing time two seconds later until closeObjective resumes it. A level
 * number past the list only activates the last level object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public GameObject[] storyBoard;
    public Transform[] playerSpown;
    public Transform player;

    public List<GameObject> Levels = new List<GameObject>();
	
	private void Start()
	{
		if (Preferences.Instance.Level <= Levels.Count) 
		{

			Levels[Preferences.Instance.Level - 1].gameObject.SetActive(true);

			player.transform.parent.position = playerSpown[Preferences.Instance.Level - 1].transform.position;

			player.transform.parent.eulerAngles = playerSpown[Preferences.Instance.Level - 1].transform.eulerAngles + new Vector3(0f, 180f, 0f);

            storyBoard[Preferences.Instance.Level - 1].SetActive(true);

            StartCoroutine(LateStoryPause());
		}
	
		else 
		{
			Levels[Levels.Count-1].gameObject.SetActive(true);
		}
		
	}

    IEnumerator LateStoryPause()
    {
        yield return new WaitForSeconds(2f);
        Time.timeScale = 0f;
    }

    public void closeObjective()
    {
        // Cancels a pending LateStoryPause so time is not frozen after the objective is closed.
        StopAllCoroutines();
        storyBoard[Preferences.Instance.Level - 1].SetActive(false);
        Time.timeScale = 1f;
    }

    public void showStory()
    {
        storyBoard[Preferences.Instance.Level - 1].SetActive(true);
        StartCoroutine(LateStoryPause());
    }
}
