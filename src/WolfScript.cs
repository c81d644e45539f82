/*
 * Fast wolf monster with low health, speed 200, zero range and type 1, caching its transform on
 * Awake.
 */
using UnityEngine;

public class WolfScript : BaseMonster {
	
	public WolfScript() {
		health=20;
		healthIncreaseAmount=1;
		speed=200;
		damage=3;
		coin=5;
		
		range=0;
		cooldown=6;
		monsterType=1;
		hpBarPosValue=60f;
		
		boxColSize=new Vector3(140,105,100);
		boxColPos=new Vector3(-5,-4,0);
	}
	
	// Use this for initialization
	void Awake () {
		myTransform=transform;
	}
	
}
