using UnityEngine;

/// <summary>
/// Walks left at speed every frame. Start loads its stats at once.
/// </summary>
public class TestMove : BaseMonster {

	public TestMove() {
		health=50;
		speed=100;
		damage=3;
		coin=5;
		
		range=550;
		cooldown=3;
		monsterType=0;
		hpBarPosValue=60f;
		
		boxColSize=new Vector3(200,300,100);
		boxColPos=new Vector3(115,0,0);
	}

	// Use this for initialization
	void Awake () {
		myTransform=transform;
	}
	
	void Start () {
		LoadStats();
	}
	
	// Update is called once per frame
	void Update () {
		myTransform.Translate(Vector3.left*speed*Time.deltaTime);
	}
}
