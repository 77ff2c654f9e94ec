/*
 * Fades the logo sprites in over one second, holds them for two, fades them out over one, then
 * loads nextSceneName once.
 */
using UnityEngine;

public class LogoController : MonoBehaviour
{
	enum fade
	{
		IN,PAUSE,OUT
	}
	
	private float timer = 1;
	private float alpha;
	private fade fadetype;
	
	public UISprite[] logo;
	
	public string nextSceneName;
	
	private bool isDone = false;
	
	
	void Start()
	{
		CSData.currScene = SceneName.INTRO;

		for(int i=0; i<logo.Length; i++)
		{
			logo[i].alpha = 0;
		}
		
	}
	
	void Update()
	{
		if(isDone)
			return;
		
		timer -= Time.deltaTime;
		
		if(fadetype == fade.IN) 
		{
			for(int i=0; i<logo.Length; i++)
			{
				// timer runs from 1 to 0, so Lerp(1, 0, timer) raises alpha from 0 to 1; the OUT
				// phase reverses this.
				logo[i].alpha = Mathf.Lerp(1, 0, timer);
			}
			
			if(timer < 0) 
			{
				timer = 2;
				fadetype = fade.PAUSE;
			}
		} 
		else if(fadetype == fade.PAUSE) 
		{
			if(timer < 0) 
			{
				timer = 1;
				fadetype = fade.OUT;
			}
		}
		else if(fadetype == fade.OUT) 
		{
			alpha = Mathf.Lerp(0, 1, timer);
			for(int i=0; i<logo.Length; i++)
			{
				logo[i].alpha = alpha;
			}
			
			if(timer < 0) 
			{
				for(int i=0; i<logo.Length; i++)
				{
					logo[i].alpha = 0;
				}
				
				Application.LoadLevel(nextSceneName);
				// isDone keeps Update from loading the scene again on later frames.
				isDone = true;
				timer = 1;
			}
		}
	}
}
