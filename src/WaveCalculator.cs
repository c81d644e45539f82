/*
 * Builds a stage's ordered list of Wave formations from its stage number.
 * CalculateTotalMonsterCount resets earlier results, derives a time, a total health budget, a
 * single-monster chance and size ranges for each formation, then calls CreateWave. CreateWave
 * seeds Unity's Random with the stage number and keeps drawing random monsters and formations
 * until their summed health reaches the budget. Along the way, GetRandomMonster records chosen
 * candidate indices in stageofMonsterNumber, and every tenth stage appends fixed boss indices
 * there. The component is a scene-persistent singleton reached through instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveCalculator : MonoBehaviour {

	/// <summary>
	/// Singleton reference; Awake destroys any later copy.
	/// </summary>
	public static WaveCalculator instance;

	public float stageTotalTime;
	public float timeFactor = 2.5f;
	public float totalStageHealth;


	/// <summary>
	/// Running health sum of generated monsters; CreateWave stops once it reaches totalStageHealth.
	/// </summary>
	public int currentMonstersHealth;
	public int calculatedMonsterCount;
	
	private int stageNumber;
	private int maxLineLength = 3;
	private int minLineLength = 1;
	private int maxRectangleColumn = 2;
	private int minRectangleColumn = 1;
	private int maxRectangleRow = 2;
	private int minRectangleRow = 1;
	private int maxTriangleColumn = 2;
	private int minTriangleColumn = 2;
	/// <summary>
	/// These bounds replace the line-length range when the chosen monster's name contains Minator.
	/// </summary>
	private int maxLineMinator = 1;
	private int minLineMinator = 3;
	/// <summary>
	/// Percentage threshold: a roll of 0–99 at or below it yields a single monster instead of a
	/// formation.
	/// </summary>
	private int singleChange;

	private bool isCreated;
	private int monsterNumber;

	private int[] bossNo;

	public List<MonsterForGUI> monsterList = new List<MonsterForGUI>();
	/// <summary>
	/// Candidate indices picked for this stage, plus any boss indices appended after generation.
	/// </summary>
	public List<int> stageofMonsterNumber = new List<int>();

	public List<Wave> waves = new List<Wave>();
	// Use this for initialization

	void Awake () {

		if (instance != null) {
			Destroy (gameObject);
		} else {

			instance = this;
		}
	}

	void Start () {

		// Keeps the object alive across scene loads.
		if (!isCreated) {
			DontDestroyOnLoad(gameObject);
			isCreated = true;
		}
	}
	
	public void CalculateTotalMonsterCount () {

		// The ranges below are raised with +=, so they must return to their defaults first or
		// repeated calls would keep growing them.
		if (waves.Count > 0) {

			waves.Clear();
			stageofMonsterNumber.Clear();
			calculatedMonsterCount = 0;
			totalStageHealth = 0;
			currentMonstersHealth = 0;
			stageTotalTime = 0;
			maxLineLength = 3;
			minLineLength = 1;
			maxRectangleColumn = 2;
			minRectangleColumn = 1;
			maxRectangleRow = 2;
			minRectangleRow = 1;
			maxTriangleColumn = 2;
			minTriangleColumn = 2;
			maxLineMinator = 1;
			minLineMinator = 3;

			
		}

		stageNumber = PlayerProperties.GetStageNumber();
				
		// Stage 0 gives 60 + (1/3)*10 = 60, and stage 5 gives 60 + 2*10 = 80. Stage 8 reaches
		// (9/3)*10 + 60 = 90, the cap.
		int totalStageTime = 60 + ((stageNumber + 1) / 3) * 10 ;
		if (totalStageTime > 90){
			totalStageTime = 90;
		}
		stageTotalTime = totalStageTime + 1.5f;
		
		// Stage 5: (20 + 5*(2 + 6/100)) * 80 = (20 + 10) * 80 = 2400. The integer term
		// (stage+1)/100 first adds 1 at stage 99.
		totalStageHealth = (20 + stageNumber * (2 + (stageNumber+1)/100)) * totalStageTime ;

		// Stage 0 gives 65, stage 1 gives 66, stage 10 gives 48 and stage 29 gives 10. From stage
		// 30 on it stays at 10.
		if (stageNumber < 30) {
			
			if (stageNumber == 0) {
				singleChange = 65;
			}
			else {
				singleChange = 68 - stageNumber * 2;
			}
		}


		else if (stageNumber >= 30) {
			singleChange = 10;
		}
		//Singlechange

		//Rectangle Satır Column Eklenmesi
		if (stageNumber < 31) {
			
			// Integer steps: stage 15 raises the column max to 3 and the row max to 5. From stage
			// 31 both are fixed at 8.
			maxRectangleColumn += stageNumber / 10 ;
			maxRectangleRow += stageNumber / 5 ;
		}
		else {

			maxRectangleColumn += 6 ;
			maxRectangleRow += 6 ;
		}
		//Rectangle Satır Column Eklenmesi

		//Lineların uzunluğu
		if (stageNumber < 50) {
				// Rises by 1 every ten stages, up to +4 at stage 49, then jumps to a fixed +6.
				maxLineLength += stageNumber / 10 ;
		}
		else {

			maxLineLength += 6 ;
		}
		//Lineların uzunluğu

		//Triangle Column
		if (stageNumber < 46) {
			
			// +1 for stages 30–45, then a fixed +3.
			maxTriangleColumn += stageNumber / 30;
		}
		else {

			maxTriangleColumn += 3;
		}
		//Triangle Column
		
		//Çizgilerin en az uzunluğu
		if (stageNumber < 100) {
			// Minimum sizes rise by 1 at stage 50 and by 2 from stage 100.
			minLineLength += stageNumber / 50;
			minRectangleColumn += stageNumber / 50 ;
			minRectangleRow += stageNumber / 50 ;
			minTriangleColumn += stageNumber / 50;
		}
		else {
			minLineLength += 2;
			minRectangleColumn += 2 ;
			minRectangleRow += 2 ;
			minTriangleColumn += 2;
		}
		//Çizgilerin en az uzunluğu

		//DLC Monsterlerin en az ve en çok uzunlukları
		if (stageNumber < 200) {
			
			// Stage 80 raises the max by 2 and the min by 1.
			maxLineMinator +=  stageNumber/40;
			minLineMinator += stageNumber/80;
		
		}
		else {
			
			minLineMinator += 3;
			maxLineMinator += 3;

		}

		CreateWave();
	}

	/// <summary>
	/// Candidates are the first six monsters in monsterList whose minStage is at most the stage and
	/// below 50. The list must not be empty, since index 0 is read even then.
	/// </summary>
	private MonsterForGUI GetRandomMonster(){

		List<MonsterForGUI> tempList = new List<MonsterForGUI>();
		tempList.Clear();

		foreach (MonsterForGUI monster in monsterList) {
			
			if (monster.minStage <= stageNumber && monster.minStage < 50 && tempList.Count < 6) {

				 tempList.Add (monster);
			}
		}

		// Once three indices are recorded, the last candidate is forced in. With 5 candidates and
		// {0,2,1} recorded, index 4 is returned and recorded.
		if (stageofMonsterNumber.Count == 3 && !stageofMonsterNumber.Contains(tempList.Count - 1) && tempList.Count > stageofMonsterNumber.Count) {

			stageofMonsterNumber.Add(tempList.Count - 1);
			monsterNumber = tempList.Count - 1;


		}
		else {
			
			monsterNumber = Random.Range(0 , tempList.Count);
		}

		 
		
		// Only new indices are recorded, up to four from this method.
		if (!stageofMonsterNumber.Contains(monsterNumber) && stageofMonsterNumber.Count < 4) {
			
			stageofMonsterNumber.Add(monsterNumber);
		}

		if (!stageofMonsterNumber.Contains(monsterNumber) && stageofMonsterNumber.Count >= 4) {

			GetRandomMonster();
		}

		
		return tempList[monsterNumber];
	}

	private void CreateWave () {

		// A fixed seed makes the same stage produce the same wave sequence for the same
		// monsterList. It also resets Unity's global random state.
		Random.seed = stageNumber;
		
		int lineLength = 0;
		int rowVal = 0 ;
		int colVal = 0 ;

		
		while (currentMonstersHealth < totalStageHealth) {

			// Integer Random.Range excludes the max, so this yields 0–99. With singleChange 65,
			// the single-monster chance is 66 in 100.
			int singlePercent = Random.Range(0 , 100);

			if (singlePercent <= singleChange) {

				MonsterForGUI tempMon = GetRandomMonster();
    			
        		waves.Add(new Wave ("SingleMonster" , tempMon.monsterType));
        		currentMonstersHealth += tempMon.GetStageHealth();
        		calculatedMonsterCount ++;

			}

  			else {

  				// Nine outcomes: horizontal lines come from cases 1 and 6, vertical lines from 0
  				// and 7, and stairs from 4 and 5. Triangles (3, 8) need stage 3 or later and
  				// otherwise become lines.
  				int waveFunctionNo = Random.Range(0 , 9);

  				MonsterForGUI tempMon2 = GetRandomMonster();

        		switch (waveFunctionNo) {

					case 0 :

						if (tempMon2.name.Contains("Minator")) {

							// The max is exclusive: minLineLength 1 and maxLineLength 3 give a
							// length of 1 or 2.
							lineLength = Random.Range(minLineMinator, maxLineMinator);
						} 
						else {

							lineLength = Random.Range(minLineLength, maxLineLength);
						}    			
						
						waves.Add(new Wave ("VerticalLineMonster" , tempMon2.monsterType ,  lineLength));
						currentMonstersHealth += tempMon2.GetStageHealth() * lineLength;
						calculatedMonsterCount += lineLength;
						break;
					
					case 1 :
						
						if (tempMon2.name.Contains("Minator")) {

							lineLength = Random.Range(minLineMinator, maxLineMinator);
						} 
						else {

							lineLength = Random.Range(minLineLength, maxLineLength);
						} 
						
						waves.Add (new Wave ("HorizantalLineMonster" , tempMon2.monsterType , lineLength));
						currentMonstersHealth += tempMon2.GetStageHealth() * lineLength;
						calculatedMonsterCount += lineLength;
						break;

					
					case 2 :
						
						// Above two rows, the column range is narrowed. Monster count is rows
						// times columns; 3 by 2 adds 6 monsters and 6 times the stage health.
						rowVal = Random.Range (minRectangleRow , maxRectangleRow);
						if (rowVal > 2) {

							colVal = Random.Range (1 , minRectangleRow); 
						}
						else {

							colVal = Random.Range (minRectangleColumn , maxRectangleColumn);				
						}

						waves.Add (new Wave ("RectangleMonster" , tempMon2.monsterType , rowVal , colVal ));
						calculatedMonsterCount += (rowVal*colVal);

						currentMonstersHealth += tempMon2.GetStageHealth() * ( rowVal*colVal ); 
						
						break;
					
					case 3 :
			
						if(stageNumber > 2) {

							colVal = Random.Range (minTriangleColumn , maxTriangleColumn);
							waves.Add (new Wave ("TriangleMonster" , tempMon2.monsterType , colVal ));
							// A triangle with c columns holds 1 + (c-1)*2 monsters, so 3 columns
							// give 5.
							calculatedMonsterCount += (1 + (colVal-1)*2);
							currentMonstersHealth += tempMon2.GetStageHealth() * (1 + (colVal-1)*2 );
						}
						
						else {

							if (tempMon2.name.Contains("Minator")) {

								lineLength = Random.Range(minLineMinator, maxLineMinator);
							} 
							else {

								lineLength = Random.Range(minLineLength, maxLineLength);
							}    						
							
							waves.Add (new Wave ("HorizantalLineMonster" , tempMon2.monsterType , lineLength));
							
							currentMonstersHealth += tempMon2.GetStageHealth() * lineLength;
							calculatedMonsterCount += lineLength;
						}
						break;

					
					case 4 :

						if (tempMon2.name.Contains("Minator")) {

							lineLength = Random.Range(minLineMinator, maxLineMinator);
						} 
						else {

							// Non-Minator stairs here are 1 to maxLineLength-2 long; case 5 starts
							// at 2 instead.
							lineLength = Random.Range(1 , maxLineLength - 1);
						}    						  						
						
						waves.Add(new Wave("StairsMonster" , tempMon2.monsterType , lineLength));
						currentMonstersHealth += tempMon2.GetStageHealth() * lineLength;
						calculatedMonsterCount += lineLength;
						break;

					
					case 5 :
						
						if (tempMon2.name.Contains("Minator")) {

							lineLength = Random.Range(minLineMinator, maxLineMinator);
						} 
						else {

							lineLength = Random.Range(2 , maxLineLength - 1);
						}    							
						
						waves.Add(new Wave("StairsMonster" , tempMon2.monsterType , lineLength));
						currentMonstersHealth += tempMon2.GetStageHealth() * lineLength;
						calculatedMonsterCount += lineLength;
						break;

					
					case 6 :
						
						if (tempMon2.name.Contains("Minator")) {

							lineLength = Random.Range(minLineMinator, maxLineMinator);
						} 
						else {

							lineLength = Random.Range(minLineLength, maxLineLength);
						} 
						
						waves.Add (new Wave ("HorizantalLineMonster" , tempMon2.monsterType , lineLength));
						currentMonstersHealth += tempMon2.GetStageHealth() * lineLength;
						calculatedMonsterCount += lineLength;
						break;
						

					case 7 :

						if (tempMon2.name.Contains("Minator")) {

							lineLength = Random.Range(minLineMinator, maxLineMinator);
						} 
						else {

							lineLength = Random.Range(minLineLength, maxLineLength);
						}    						  	
						
						waves.Add(new Wave("VerticalLineMonster" , tempMon2.monsterType , lineLength));
						currentMonstersHealth += tempMon2.GetStageHealth() * lineLength;
						calculatedMonsterCount += lineLength;
						break;

					
					case 8 :
						
						if(stageNumber > 2) {

							colVal = Random.Range (minTriangleColumn , maxTriangleColumn);
							waves.Add (new Wave ("TriangleMonster" , tempMon2.monsterType , colVal ));
							currentMonstersHealth += tempMon2.GetStageHealth() * (1 + (colVal-1)*2 );
							calculatedMonsterCount += (1 + (colVal-1)*2);
						}

						else {

							if (tempMon2.name.Contains("Minator")) {

								lineLength = Random.Range(minLineMinator, maxLineMinator);
							} 
							else {

								lineLength = Random.Range(minLineLength, maxLineLength);
							}    						  							
							
							waves.Add(new Wave("VerticalLineMonster" , tempMon2.monsterType , lineLength));
							currentMonstersHealth += tempMon2.GetStageHealth() * lineLength;
							calculatedMonsterCount += lineLength;
						}
						break;

				}
			}
        	
        		
		}

		// Boss indices keyed by stage; only used on stages where (stage+1) is a multiple of ten.
		if ((stageNumber + 1) == 10) {

			bossNo = new int[] {6};                     
      	}

      	else if ((stageNumber + 1) == 20) {

      		bossNo = new int[] {7};
      	}

      	else if ((stageNumber + 1) == 30) {

      		bossNo = new int[] {6};
      	}

      	else if ((stageNumber + 1) == 40) {

      		bossNo = new int[] {6};
      	}

      	else if ((stageNumber + 1) == 50) {

      		bossNo = new int[] {8};
      	}

      	else if ((stageNumber + 1) == 60) {

      		bossNo = new int[] {6,7,};
      	}

      	else if ((stageNumber + 1) == 70) {

      		bossNo = new int[] {7,6};
      	}

      	else if ((stageNumber + 1) == 80) {

      		bossNo = new int[] {6};
      	}

      	else if ((stageNumber + 1) == 90) {

      		bossNo = new int[] {7};
      	}

      	else if ((stageNumber + 1) == 100) {

      		bossNo = new int[] {6, 8};
		}
      	
      	else if ((stageNumber + 1) == 110) {

      		bossNo = new int[] {6};
		}

      	else if ((stageNumber + 1) == 120) {

      		bossNo = new int[] {6, 7};
		}

      	else if ((stageNumber + 1) == 130) {

      		bossNo = new int[] {6};
		}

      	else if ((stageNumber + 1) == 140) {

      		bossNo = new int[] {6, 7};
		}

      	else if ((stageNumber + 1) == 150) {

      		bossNo = new int[] {6, 7, 8};
		}

      	else if ((stageNumber + 1) == 160) {

      		bossNo = new int[] {6};
		}

      	else if ((stageNumber + 1) == 170) {

      		bossNo = new int[] {6, 7};
		}

      	else if ((stageNumber + 1) == 180) {

      		bossNo = new int[] {6, 7};
		}

      	else if ((stageNumber + 1) == 190) {

      		bossNo = new int[] {6, 7};
		}

      	else if ((stageNumber + 1) == 200) {

      		bossNo = new int[] {6, 7, 8};
		}

      	else {

      		bossNo = new int[] {6, 7, 8};
		}

		// Bosses are added only to stageofMonsterNumber after the loop, so they don't count toward
		// the health budget or the waves list.
		if ((stageNumber + 1) % 10 == 0) {

			AddBossToGUI (bossNo);
		}
		
	}

	void AddBossToGUI (int[] monsterNo) {

		for (int i = 0; i < monsterNo.Length; i++) {

			 stageofMonsterNumber.Add(monsterNo[i]);
		}
	}

}

/// <summary>
/// Inspector-edited description of one monster kind used for wave picking.
/// </summary>
[System.Serializable]
public class MonsterForGUI {

	public int monsterType;
	public string name;
	public int minStage;
	public int baseHealth;
	public int healthIncreaseAmount;

	public int stageHealth;

	public GameObject guiPrefab;

	/// <summary>
	/// Base 10, increase 2 and stage 5 give 10 + 2*5 = 20.
	/// </summary>
	public int GetStageHealth () {

		return baseHealth + healthIncreaseAmount * PlayerProperties.GetStageNumber ();
	}

}

/// <summary>
/// One formation entry. Single monsters use no size; lines, stairs and triangles store their size
/// in lineLength, while rectangles use row and column.
/// </summary>
[System.Serializable]
public class Wave {

	public string functionName;
	public int monsterType;
	public int lineLength;
	public int row;
	public int column;
 
	public Wave (string func , int type) {

		functionName = func;
		monsterType = type;
	}

	public Wave (string func , int type , int line) {

		functionName = func;
		monsterType = type;
		lineLength = line;
	}

	public Wave (string func , int type , int rowVal , int columnVal) {

		functionName = func;
		monsterType = type;
		row = rowVal;
		column = columnVal;
	}

}
