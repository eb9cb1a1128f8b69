/*
 * Fades two background renderers in or out as coroutines, a white-tinted one and a black-tinted
 * one, each starting from its current material alpha. A shared flag makes a call that comes while
 * a fade is running return at once, so an AnimOut started during AnimIn is dropped, not queued.
 */
using UnityEngine;
using System.Collections;

public class BlackBgGUI : MonoBehaviour {
	
	public MeshRenderer rend_bg;
	public MeshRenderer rend_bg_color;
	
	bool isAnimating;
	
	//**************************
	
	public IEnumerator AnimIn(){
		
		Debug.Log("ANIM IN");
		
		if(isAnimating) yield break;
		isAnimating=true;
		
		Color c = Color.white;
		c.a = rend_bg.material.color.a;
		
		Color c2 = Color.black;
		c2.a = rend_bg_color.material.color.a;
		
		
		// Alpha rises by 3 per second, so a fade from 0 takes about a third of a second. Only the
		// white renderer's alpha ends the loop.
		while(c.a<1){
						
			c.a += Time.deltaTime*3;
			c2.a += Time.deltaTime*3;
			
			rend_bg.material.color = c;
			rend_bg_color.material.color = c2;
			
			yield return 0;
		}
		
		c.a=1;
		rend_bg.material.color = c;
		
		c2.a=1;
		rend_bg_color.material.color = c2;
		
		
		isAnimating=false;
	}
	
	//**************************
	
	public IEnumerator AnimOut(){

		Debug.Log("ANIM OUT");
		
		if(isAnimating) yield break;
		isAnimating=true;
		
		Color c = Color.white;
		c.a = rend_bg.material.color.a;
		
		Color c2 = Color.black;
		c2.a = rend_bg_color.material.color.a;
		
		
		while(c.a>0){
			
			c.a -= Time.deltaTime*5;
			c2.a -= Time.deltaTime*5;
			
			rend_bg.material.color = c;
			rend_bg_color.material.color = c2;
			
			yield return 0;
		}
		
		c.a=0;
		rend_bg.material.color = c;
		
		c2.a=0;
		rend_bg_color.material.color = c2;
		
		
		isAnimating=false;
	}

}
