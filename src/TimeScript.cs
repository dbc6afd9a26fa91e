/*
 * Counts TimerVal down by one each second and shows it as plain seconds or as mm:ss, turning the
 * text red below 30. A second loop checks every half second and opens the level-fail dialogue
 * while the value is at or below zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeScript : MonoBehaviour
{
	private float minutes;
	private float seconds;
	public Text TimerText;
	public float TimerVal;
	public bool mm_ss;
	public bool Stop;
	public bool initalized;
	private float val=1f;
	public GameObject TimerObj;
	private int counter;

	void Start()
	{
		val = 1f/TimerVal;
		TimerText.text = TimerVal.ToString();
	}

	void OnEnable()
	{
		// From the second enable onward the timer object is reactivated, and each enable starts
		// both loops again.
		if(counter>=1)
		{
			TimerObj.SetActive(true);
		}
		StartCoroutine(TimeCounter());
		StartCoroutine(delayedLevelFail());


		counter++;

	}
	IEnumerator TimerStart()
	{
		yield return new WaitForSeconds(3);
		StartCoroutine(TimeCounter());
	}
	IEnumerator TimeCounter()
	{	
		
		yield return new WaitForSeconds(1);

		// Stop freezes the count and the label, but the colour check and the one-second
		// rescheduling continue.
		if(!Stop)
		{
				TimerVal = TimerVal-1;
		}
		
		if(mm_ss)
		{
			minutes = Mathf.Floor(TimerVal / 60);
			// For example, 95 gives 1 minute and 35 seconds, shown as 01:35.
			seconds = TimerVal % 60;
			if(!Stop)
				TimerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
		}
		else
		{
			if(!Stop)
				TimerText.text = TimerVal.ToString();
		}
		
		if(TimerVal<30)
		{
			TimerText.color = Color.red;
		}
		StartCoroutine(TimeCounter());
	}

	IEnumerator delayedLevelFail()
	{
		yield return new WaitForSeconds(0.5f);
		if(TimerVal <=0)
		{
			Gameplay_Script_Handler.gsh.level_fail_dailoug();
		}
		StartCoroutine(delayedLevelFail());
	}
}
