/*
 * Checks reachability every second. When offline it shows the error window and freezes game time,
 * and closing the window quits the app if the device is still offline.
 */
using UnityEngine;
using System.Collections;

public class NetworkStateController : MonoBehaviour 
{
	public GameObject networkErrorWindow;
	
	void Start () 
	{
		StartCoroutine(CheckNetworkState(1.0f));
	}

	IEnumerator CheckNetworkState(float interval)
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			if(!networkErrorWindow.activeSelf)
			{
				networkErrorWindow.SetActive(true);
				Time.timeScale = 0;
			}
		}
		
		// WaitForSeconds uses scaled time, so polling stalls while timeScale is 0 and resumes
		// after CloseWindow restores it.
		yield return new WaitForSeconds(interval);
        
		StartCoroutine(CheckNetworkState(1.0f));
	}
	
	// 다시 시도 버튼 누를 시
	public void CloseWindow()
	{
		networkErrorWindow.SetActive(false);
		Time.timeScale = 1;
		
		// 닫았음에도 인터넷이 되지 않을 경우 종료됨
		if(Application.internetReachability == NetworkReachability.NotReachable)
			Application.Quit();
	}
}
