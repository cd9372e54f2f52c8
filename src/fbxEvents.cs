using UnityEngine;

/// <summary>
/// Event receiver for imported model animations; every handler is empty, so the events are accepted
/// and nothing happens.
/// </summary>
public class fbxEvents : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	public void playSoundOne(){
	}
	
	public void playSoundTwo(){
	}
	
	public void playSoundThree(){
	}
	
	public void playSoundFour(){
	}	
	
	public void playSoundFive(){
	}
	
	public void eyesShow(){
	}
	
	public void eyesHide(){
	}
	
	
}
