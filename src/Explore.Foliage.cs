/*
 * Fills the MAINLAND object with randomly placed props: structure prefabs from
 * additionalData.Azt_complx, foliage in five size groups (Fol_Low, Fol_Mid, Fol_Big, Fol_Larg,
 * Fol_Huge), barrels and traps, each parented under MAINLAND.transform. GenerateFoliage goes
 * through fixed rectangular areas given as x/z ranges. For each prop kind it draws a random count,
 * builds a position in unscaled units and, for most placements, multiplies it by Scaler.
 * Level_Type changes counts and which Azt_complx indices are picked, and CheckInAztec and a
 * FireCamp distance test filter some spots. It ends by storing the scene's ChestOpening objects in
 * AllChests and destroying Foliage that sits on a chest's OpenArea, so only chests already present
 * at that point are taken into account.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class Explore:MonoBehaviour
{
	/// <summary>
	/// mintrp/maxtrp bound the trap counts and minBarel/MaxBarel the barrel counts per area. The
	/// upper bound is exclusive because the int overload of Random.Range is used, so the defaults
	/// give 1 or 2 barrel attempts per area. For traps, Range(0,0) returns 0, so the defaults place
	/// no traps at all.
	/// </summary>
	void GenerateFoliage(int mintrp=0, int maxtrp=0, int minBarel=1, int MaxBarel=3)
	{
		// BaseY and SpawnHereY are both used as y heights before the Scaler multiply.
		float BaseY = 0.537f;
		float SpawnHereY=0.321f;
		//tent
		int count;
		// Gives 0 or 1, because the int Range excludes its max. Level_Type 1 and 8 then force
		// exactly one placement.
		count = Random.Range(0,2);
		if(Level_Type==1){count=1;}
		if(Level_Type==8){count=1;}
		for(int i=0;i<count;i++)
		{
			// The default index is 0..8, and rot is one of eight 45-degree steps from 0 to 315.
			int TentIND = Random.Range(0,9);
			float rot=Random.Range(0,8)*45;
			// For Level_Type 1 and 8 the index becomes 9 or 10, and rot can be any whole degree
			// from 0 to 359 instead of a 45-degree step.
			if(Level_Type==1){TentIND = Random.Range(9,11);rot=Random.Range(0,360);}
			if(Level_Type==8){TentIND = Random.Range(9,11);rot=Random.Range(0,360);}
			// Setting transform.parent after Instantiate keeps the world position, so the scaled
			// position stays where it was computed.
			NewAzt[0]=Instantiate(additionalData.Azt_complx[TentIND], new Vector3(Random.Range(-1.481f,-0.456f),SpawnHereY, Random.Range(6.499f, 7.501f))*Scaler, Quaternion.Euler(0f,rot,0f));NewAzt[0].transform.parent=MAINLAND.transform;
		}
		count=1;
		for(int i=0;i<count;i++)
		{
			int TentIND = Random.Range(0,9);
			float rot=Random.Range(0,8)*45;
			// Random.value>0.25 holds about three times in four, so Level_Type 1 sometimes keeps a
			// 0..8 index. Level_Type 8 always gets index 9.
			if(Level_Type==1 && Random.value>0.25f){TentIND = 9;rot=Random.Range(0,360);}
			if(Level_Type==8){TentIND = 9;rot=Random.Range(0,360);}
			NewAzt[1]=Instantiate(additionalData.Azt_complx[TentIND], new Vector3(Random.Range(0.069f, 1.541f),SpawnHereY, Random.Range(7.077f,7.52f))*Scaler, Quaternion.Euler(0f,rot,0f));NewAzt[1].transform.parent=MAINLAND.transform;
		}//wall tents
		
		// Defaults to 0 or 1. Types 1, 8 and 5 force one tent, and types 2, 6 and 7 force none.
		// The types never overlap, so the order of these checks does not matter.
		count=Random.Range(0,2);
		if(Level_Type==1){count=1;}
		if(Level_Type==2){count=0;}
		if(Level_Type==8){count=1;}
		if(Level_Type==5){count=1;}
		if(Level_Type==6){count=0;}
		if(Level_Type==7){count=0;}
		for(int i=0;i<count;i++)//tent1
		{
			int TentIND = Random.Range(0,9);
			float rot=Random.Range(0,8)*45;
			// Each check rolls its own Random.value. Level_Type 1 switches to index 9 or 10 about
			// 75% of the time, while types 8 and 5 switch about half the time, with type 5 using
			// index 11.
			if(Level_Type==1 && Random.value>0.25f){TentIND = Random.Range(9,11);rot=Random.Range(0,360);}
			if(Level_Type==8 && Random.value>0.5f){TentIND = Random.Range(9,11);rot=Random.Range(0,360);}
			if(Level_Type==5 && Random.value>0.5f){TentIND = 11;rot=Random.Range(0,360);}
			// The height is BaseY lowered by 0.0015 and then scaled. In this call only y passes
			// through Scaler.
			NewAzt[2]=Instantiate(additionalData.Azt_complx[TentIND], new Vector3(Random.Range(-0.854f, -0.246f),(BaseY-0.0015f)*Scaler, 2.747f), Quaternion.Euler(0f,rot,0f));NewAzt[2].transform.parent=MAINLAND.transform;
		}
		// Tent2 is placed once on every level except types 2, 6 and 7.
		count=1;if(Level_Type==2){count=0;}
		if(Level_Type==6){count=0;}
		if(Level_Type==7){count=0;}
		for(int i=0;i<count;i++)//tent2
		{
			int TentIND = Random.Range(0,9);
			float rot=Random.Range(0,8)*45;
			if(Level_Type==1){TentIND = Random.Range(9,11);rot=Random.Range(0,360);}
			// Level_Type 5 always uses index 11 here, unlike tent1, where the switch depends on a
			// coin flip.
			if(Level_Type==5){TentIND = 11;rot=Random.Range(0,360);}
			NewAzt[3]=Instantiate(additionalData.Azt_complx[TentIND], new Vector3(Random.Range(0.133f, 0.451f),(BaseY-0.0015f)*Scaler, Random.Range(2.35f,2.684f)), Quaternion.Euler(0f,rot,0f));NewAzt[3].transform.parent=MAINLAND.transform;
		}
		count=1;if(Level_Type==2){count=0;}
		if(Level_Type==6){count=0;}
		if(Level_Type==7){count=0;}
		for(int i=0;i<count;i++)
		{
			// Both branches fill NewAzt[5] at the same upper area with y 1.11+0.01 = 1.12 before
			// scaling. Only the prefab choice differs: index 11 for Level_Type 5, otherwise a
			// random index 0..8.
			if(Level_Type==5){NewAzt[5]=Instantiate(additionalData.Azt_complx[11], new Vector3(Random.Range(-1.32f, 0.48f),1.11f+0.01f, Random.Range(15.5f, 16.68f))*Scaler, Quaternion.Euler(0f,Random.Range(0,8)*45,0f));NewAzt[5].transform.parent=MAINLAND.transform;}
			else {NewAzt[5]=Instantiate(additionalData.Azt_complx[Random.Range(0,9)], new Vector3(Random.Range(-1.32f, 0.48f),1.11f+0.01f, Random.Range(15.5f, 16.68f))*Scaler, Quaternion.Euler(0f,Random.Range(0,8)*45,0f));NewAzt[5].transform.parent=MAINLAND.transform;}
		}
		// count is 1 or 2, but only the i==0 pass places anything. The result is always exactly
		// one object at the fixed point (4.507, 1.12, 15.668) times Scaler.
		count = Random.Range(1,3);
		for(int i=0;i<count;i++)
		{
			if(i==0)
			{
				int TentIND = Random.Range(0,9);
				if(Level_Type==1){TentIND = Random.Range(9,11);}
				if(Level_Type==8){TentIND = Random.Range(9,11);}
				// Level_Type 2 narrows the choice to indices 0..5.
				if(Level_Type==2){TentIND = Random.Range(0,6);}
				NewAzt[6]=Instantiate(additionalData.Azt_complx[TentIND], new Vector3(4.507f,1.11f+0.01f, 15.668f)*Scaler, Quaternion.Euler(0f,Random.Range(0,8)*45,0f));NewAzt[6].transform.parent=MAINLAND.transform;
			}
		}
		// count is 0, 1 or 2, and only the first pass places. This spot therefore gets one object
		// in two out of three draws and stays empty otherwise.
		count = Random.Range(0,3);
		for(int i=0;i<count;i++)
		{
			if(i==0)
			{
				int TentIND = Random.Range(0,9);
				if(Level_Type==8){TentIND = Random.Range(9,11);}
				if(Level_Type==2){TentIND = Random.Range(0,6);}
				NewAzt[7]=Instantiate(additionalData.Azt_complx[TentIND], new Vector3(-5.452f,1.11f+0.01f, 15.668f)*Scaler, Quaternion.Euler(0f,Random.Range(0,8)*45,0f));NewAzt[7].transform.parent=MAINLAND.transform;
			}
		}
		//foliage
		count=Random.Range(8,17);
		// Skips any point within 0.0058072 of FireCamp.position, measured after scaling. A skipped
		// point is not redrawn, so count is only an upper bound on what is placed.
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(-2.195f,1.418f),0.103f,Random.Range(3.7f, 5.28f))*Scaler;if((SPWN-FireCamp.position).magnitude>0.0058072f)InstantiateTree(Fol_Low[Random.Range(0,Fol_Low.Length)],SPWN, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.85f);}
		count=Random.Range(6,10);
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(-2.195f,1.418f),0.103f,Random.Range(3.7f, 5.28f))*Scaler;if((SPWN-FireCamp.position).magnitude>0.0058072f)InstantiateTree(Fol_Mid[Random.Range(0,Fol_Mid.Length)],SPWN, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.8f);}
		
		// This band reaches z 8.049 at SpawnHereY height and has no camp check. Low, mid and big
		// foliage here are placed unconditionally.
		count=Random.Range(8,14);for(int i=0;i<count;i++){InstantiateTree(Fol_Low[Random.Range(0,Fol_Low.Length)],new Vector3(Random.Range(-2.316f,1.288f),SpawnHereY,Random.Range(5.703f, 8.049f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.85f);}
		count=Random.Range(2,6);for(int i=0;i<count;i++){InstantiateTree(Fol_Mid[Random.Range(0,Fol_Mid.Length)],new Vector3(Random.Range(-2.316f,1.288f),SpawnHereY,Random.Range(5.703f, 8.049f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.8f);}
		count=Random.Range(1,3);for(int i=0;i<count;i++){InstantiateTree(Fol_Big[Random.Range(0,Fol_Big.Length)],new Vector3(Random.Range(-2.316f,1.288f),SpawnHereY,Random.Range(5.703f, 8.049f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.7f);}
		count=Random.Range(3,6);
		// Large foliage appears only where CheckInAztec returns true for the scaled point. A
		// rejected attempt is dropped, not retried.
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(-2.316f,1.288f),SpawnHereY,Random.Range(5.703f, 8.049f))*Scaler;if(CheckInAztec(SPWN))InstantiateTree(Fol_Larg[Random.Range(0,Fol_Larg.Length)],SPWN, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.9f);}
		///
		///
		count=Random.Range(2,5);for(int i=0;i<count;i++){InstantiateTree(Fol_Low[Random.Range(0,Fol_Low.Length)],new Vector3(Random.Range(1.267f,2.17f),SpawnHereY,Random.Range(6.703f, 8.049f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.85f);}
		count=Random.Range(0,3);
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(1.267f,2.17f),SpawnHereY,Random.Range(6.703f, 8.049f))*Scaler;if(CheckInAztec(SPWN))InstantiateTree(Fol_Larg[Random.Range(0,Fol_Larg.Length)],SPWN, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.85f);}
		
		// This is the widest band, x -3.152..4.078 at BaseY height, and it gets the densest fill:
		// 30..39 low plants and 20..26 mid ones.
		count=Random.Range(30,40);for(int i=0;i<count;i++){InstantiateTree(Fol_Low[Random.Range(0,Fol_Low.Length)],new Vector3(Random.Range(-3.152f,4.078f),BaseY, Random.Range(8.968f, 12.074f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.85f);}
		count=Random.Range(20,27);for(int i=0;i<count;i++){InstantiateTree(Fol_Mid[Random.Range(0,Fol_Mid.Length)],new Vector3(Random.Range(-3.152f,4.078f),BaseY, Random.Range(8.968f, 12.074f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.8f);}
		count=Random.Range(4,6);for(int i=0;i<count;i++){InstantiateTree(Fol_Big[Random.Range(0,Fol_Big.Length)],new Vector3(Random.Range(-3.152f,4.078f),BaseY, Random.Range(8.968f, 12.074f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.7f);}
		count=Random.Range(12,18);
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(-3.152f,4.078f),BaseY, Random.Range(8.968f, 12.074f))*Scaler;if(CheckInAztec(SPWN))InstantiateTree(Fol_Larg[Random.Range(0,Fol_Larg.Length)],SPWN, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.85f);}
		count=Random.Range(1,4);
		// There are 1..3 huge-foliage attempts, each still subject to CheckInAztec, so none may
		// end up placed.
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(-3.152f,4.078f),BaseY, Random.Range(8.968f, 12.074f))*Scaler;if(CheckInAztec(SPWN))InstantiateTree(Fol_Huge[Random.Range(0,Fol_Huge.Length)],SPWN, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.8f);}
		///
		///
		count=Random.Range(10,15);for(int i=0;i<count;i++){InstantiateTree(Fol_Low[Random.Range(0,Fol_Low.Length)],new Vector3(Random.Range(-5.09f,-3.514f),BaseY, Random.Range(9.941f, 12.074f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.8f);}
		count=Random.Range(4,8);for(int i=0;i<count;i++){InstantiateTree(Fol_Mid[Random.Range(0,Fol_Mid.Length)],new Vector3(Random.Range(-5.09f,-3.514f),BaseY, Random.Range(9.941f, 12.074f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.8f);}
		///
		///
		count=Random.Range(12,20);for(int i=0;i<count;i++){InstantiateTree(Fol_Low[Random.Range(0,Fol_Low.Length)],new Vector3(Random.Range(-2.197f,1.239f),1.122f, Random.Range(14.858f, 17.733f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.85f);}
		count=Random.Range(11,15);for(int i=0;i<count;i++){InstantiateTree(Fol_Mid[Random.Range(0,Fol_Mid.Length)],new Vector3(Random.Range(-2.197f,1.239f),1.122f, Random.Range(14.858f, 17.733f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.8f);}
		count=Random.Range(2,5);
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(-2.197f,1.239f),1.122f, Random.Range(14.858f, 17.733f))*Scaler;if(CheckInAztec(SPWN))InstantiateTree(Fol_Big[Random.Range(0,Fol_Big.Length)],SPWN, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.7f);}
		count=Random.Range(5,7);
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(-2.197f,1.239f),1.122f, Random.Range(14.858f, 17.733f))*Scaler;if(CheckInAztec(SPWN))InstantiateTree(Fol_Larg[Random.Range(0,Fol_Larg.Length)],SPWN, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.85f);}
		// Level_Type 6 removes the chance of huge foliage in the upper area, which otherwise gets
		// 0 or 1 attempt.
		count=Random.Range(0,2);if(Level_Type==6){count=0;}
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(-2.197f,1.239f),1.122f, Random.Range(14.858f, 17.733f))*Scaler;if(CheckInAztec(SPWN))InstantiateTree(Fol_Huge[Random.Range(0,Fol_Huge.Length)],SPWN, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.8f);}
		///
		///
		count=Random.Range(4,8);for(int i=0;i<count;i++){InstantiateTree(Fol_Low[Random.Range(0,Fol_Low.Length)],new Vector3(Random.Range(3.74f,5.314f),1.122f, Random.Range(14.792f, 16.21f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.85f);}
		count=Random.Range(5,8);for(int i=0;i<count;i++){InstantiateTree(Fol_Mid[Random.Range(0,Fol_Mid.Length)],new Vector3(Random.Range(3.74f,5.314f),1.122f, Random.Range(14.792f, 16.21f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.8f);}
		count=Random.Range(0,2);for(int i=0;i<count;i++){InstantiateTree(Fol_Big[Random.Range(0,Fol_Big.Length)],new Vector3(Random.Range(3.74f,5.314f),1.122f, Random.Range(14.792f, 16.21f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.7f);}
		count=Random.Range(0,3);
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(3.74f,5.314f),1.122f, Random.Range(14.792f, 16.21f))*Scaler;if(CheckInAztec(SPWN))InstantiateTree(Fol_Larg[Random.Range(0,Fol_Larg.Length)],SPWN, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.85f);}
		///
		///
		count=Random.Range(4,8);for(int i=0;i<count;i++){InstantiateTree(Fol_Low[Random.Range(0,Fol_Low.Length)],new Vector3(Random.Range(-6.29f,-4.738f),1.122f, Random.Range(14.792f, 16.21f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.85f);}
		count=Random.Range(5,8);for(int i=0;i<count;i++){InstantiateTree(Fol_Mid[Random.Range(0,Fol_Mid.Length)],new Vector3(Random.Range(-6.29f,-4.738f),1.122f, Random.Range(14.792f, 16.21f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.8f);}
		count=Random.Range(0,2);for(int i=0;i<count;i++){InstantiateTree(Fol_Big[Random.Range(0,Fol_Big.Length)],new Vector3(Random.Range(-6.29f,-4.738f),1.122f, Random.Range(14.792f, 16.21f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.7f);}
		count=Random.Range(0,3);
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(-6.29f,-4.738f),1.122f, Random.Range(14.792f, 16.21f))*Scaler;if(CheckInAztec(SPWN))InstantiateTree(Fol_Larg[Random.Range(0,Fol_Larg.Length)],SPWN, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform,0.85f);}
		//barrels
		count=Random.Range(minBarel,MaxBarel);
		// The barrel y is SpawnHereY raised by 0.0641 before scaling, placing barrels above the
		// ground height used for tents in this area.
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(-1.481f,1.541f),(SpawnHereY+0.064100f),Random.Range(6.499f, 7.520f))*Scaler;
			if(CheckInAztec(SPWN)){GameObject barrel=Instantiate(Barrel,SPWN, Quaternion.Euler(0f, Random.Range(0,8)*45, 0f));barrel.transform.parent=MAINLAND.transform;
				// Range(0,100)>60 holds for 61..99, 39 values of 100, so a second barrel appears
				// 39% of the time. The >80 check below gives a third barrel 19% of the time. Both
				// rolls are independent and skip CheckInAztec for their offset points.
				if(Random.Range(0,100)>60)
				{GameObject extraBarrel=Instantiate(Barrel,SPWN+new Vector3(0.070f,0,0.0724f)*Scaler, Quaternion.Euler(0f, Random.Range(0,8)*45, 0f));extraBarrel.transform.parent=MAINLAND.transform;}
				if(Random.Range(0,100)>80)
				{GameObject extraBarrel=Instantiate(Barrel,SPWN+new Vector3(0.102f,0,-0.026f)*Scaler, Quaternion.Euler(0f, Random.Range(0,8)*45, 0f));extraBarrel.transform.parent=MAINLAND.transform;}}}
		count=Random.Range(minBarel,MaxBarel);
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(-4.118f,3.473f),0.5961f,Random.Range(10.454f, 11.64f))*Scaler;
			if(CheckInAztec(SPWN)){GameObject barrel=Instantiate(Barrel,SPWN, Quaternion.Euler(0f, Random.Range(0,8)*45, 0f));barrel.transform.parent=MAINLAND.transform;
				// Passing MAINLAND.transform to Instantiate gives the same result as setting
				// parent afterwards, because this overload also treats the position as world
				// space.
				if(Random.Range(0,100)>60)
				{GameObject extraBarrel=Instantiate(Barrel,SPWN+new Vector3(0.070f,0,0.0724f)*Scaler, Quaternion.Euler(0f, Random.Range(0,8)*45, 0f),MAINLAND.transform);}
				if(Random.Range(0,100)>80)
				{GameObject extraBarrel=Instantiate(Barrel,SPWN+new Vector3(0.102f,0,-0.026f)*Scaler, Quaternion.Euler(0f, Random.Range(0,8)*45, 0f),MAINLAND.transform);}}}
		// The upper area gets a single barrel attempt, with a 39% chance of a second one.
		// Level_Type 2 gets none here.
		count=1;
		if(Level_Type==2){count=0;}
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(-1.32f,0.48f),1.1841f,Random.Range(15.5f, 16.68f))*Scaler;
			if(CheckInAztec(SPWN)){GameObject barrel=Instantiate(Barrel,SPWN, Quaternion.Euler(0f, Random.Range(0,8)*45, 0f),MAINLAND.transform);
				if(Random.Range(0,100)>60)
				{GameObject extraBarrel=Instantiate(Barrel,SPWN+new Vector3(0.070f,0,0.0724f)*Scaler, Quaternion.Euler(0f, Random.Range(0,8)*45, 0f),MAINLAND.transform);}}}
		// Only Level_Type 2 gets barrels in the two side areas. The first set is filtered by
		// CheckInAztec and the second is not. Both use any rotation from 0 to 360 instead of
		// 45-degree steps.
		if(Level_Type==2){
		count=Random.Range(minBarel,MaxBarel);
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(3.74f,5.314f),1.122f,Random.Range(14.792f, 16.21f))*Scaler;
			if(CheckInAztec(SPWN))Instantiate(Barrel,SPWN, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform);}

		count=Random.Range(minBarel,MaxBarel);
		for(int i=0;i<count;i++){Instantiate(Barrel,new Vector3(Random.Range(-6.29f,-4.738f),1.122f,Random.Range(14.792f, 16.21f))*Scaler, Quaternion.Euler(0f, Random.Range(0f,360f), 0f),MAINLAND.transform);}}
	
		//traps
		count=Random.Range(mintrp,maxtrp);
		// Mud traps come first. The extra-trap offsets are the barrel offsets multiplied by
		// Scaler*4, so they land four times farther from the first trap.
		GameObject TrapPref = additionalData.TrapMud;
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(-1.481f,1.541f),(SpawnHereY),Random.Range(6.499f, 7.520f))*Scaler;
			// The 270-degree X rotation is applied to every trap, while yaw is random.
			if(CheckInAztec(SPWN)){GameObject trap=Instantiate(TrapPref,SPWN, Quaternion.Euler(270f, Random.Range(0f,360f), 0f));trap.transform.parent=MAINLAND.transform;
				if(Random.Range(0,100)>60)
				{GameObject extraTrap=Instantiate(TrapPref,SPWN+new Vector3(0.070f,0,0.0724f)*Scaler*4, Quaternion.Euler(270f, Random.Range(0f,360f), 0f));extraTrap.transform.parent=MAINLAND.transform;}
				if(Random.Range(0,100)>80)
				{GameObject extraTrap=Instantiate(TrapPref,SPWN+new Vector3(0.102f,0,-0.026f)*Scaler*4, Quaternion.Euler(270f, Random.Range(0f,360f), 0f));extraTrap.transform.parent=MAINLAND.transform;}}}
		count=Random.Range(mintrp,maxtrp);
		// The middle band switches to the plain Trap prefab. TrapPref is reassigned before each
		// group, so the order of these assignments decides which prefab each area gets.
		TrapPref=additionalData.Trap;
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(-4.118f,3.473f),0.532f,Random.Range(10.454f, 11.640f))*Scaler;
			if(CheckInAztec(SPWN)){GameObject trap=Instantiate(TrapPref,SPWN, Quaternion.Euler(270f, Random.Range(0f,360f), 0f));trap.transform.parent=MAINLAND.transform;
				if(Random.Range(0,100)>60)
				{GameObject extraTrap=Instantiate(TrapPref,SPWN+new Vector3(0.070f,0,0.0724f)*Scaler*4, Quaternion.Euler(270f, Random.Range(0f,360f), 0f));extraTrap.transform.parent=MAINLAND.transform;}
				if(Random.Range(0,100)>80)
				{GameObject extraTrap=Instantiate(TrapPref,SPWN+new Vector3(0.102f,0,-0.026f)*Scaler*4, Quaternion.Euler(270f, Random.Range(0f,360f), 0f)) ;extraTrap.transform.parent=MAINLAND.transform;}}}
		TrapPref=additionalData.TrapMud;
		// maxtrp/2 uses integer division. For example, mintrp=1 and maxtrp=6 give Range(1,3),
		// which is 1 or 2 attempts.
		count=Random.Range(mintrp,maxtrp/2);
		for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(-1.32f,0.48f),1.122f,Random.Range(15.5f, 16.68f))*Scaler;
			if(CheckInAztec(SPWN)){GameObject trap=Instantiate(TrapPref,SPWN, Quaternion.Euler(270f, Random.Range(0f,360f), 0f));trap.transform.parent=MAINLAND.transform;
				if(Random.Range(0,100)>60)
				{GameObject extraTrap=Instantiate(TrapPref,SPWN+new Vector3(0.070f,0,0.0724f)*Scaler*4, Quaternion.Euler(270f, Random.Range(0f,360f), 0f));extraTrap.transform.parent=MAINLAND.transform;}
				if(Random.Range(0,100)>80)
				{GameObject extraTrap=Instantiate(TrapPref,SPWN+new Vector3(0.102f,0,-0.026f)*Scaler*4, Quaternion.Euler(270f, Random.Range(0f,360f), 0f));extraTrap.transform.parent=MAINLAND.transform;}}}
		// Still uses TrapMud from the earlier reassignment. Both bounds are integer-divided:
		// mintrp=2 and maxtrp=9 give Range(1,3), so 1 or 2 traps, with no extra-trap rolls in
		// these side areas.
		count=Random.Range(mintrp/2,maxtrp/3);for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(3.74f,5.314f),1.122f,Random.Range(14.792f, 16.21f))*Scaler;if(CheckInAztec(SPWN)){GameObject trap=Instantiate(TrapPref,SPWN, Quaternion.Euler(270f, Random.Range(0f,360f), 0f));trap.transform.parent=MAINLAND.transform;}}
		count=Random.Range(mintrp/2,maxtrp/3);for(int i=0;i<count;i++){Vector3 SPWN=new Vector3(Random.Range(-6.29f,-4.738f),1.122f,Random.Range(14.792f, 16.21f))*Scaler;if(CheckInAztec(SPWN)){GameObject trap=Instantiate(TrapPref,SPWN, Quaternion.Euler(270f, Random.Range(0f,360f), 0f));trap.transform.parent=MAINLAND.transform;}}
		// AllChests is a field, so this list of every active ChestOpening stays available to other
		// members of the class after generation.
		AllChests=FindObjectsOfType(typeof(ChestOpening)) as ChestOpening[];
		// Checks every active Foliage in the scene, not only what was placed above, against each
		// chest. The cost grows as foliage times chests. A squared distance below 0.002 means
		// closer than about 0.0447 to the OpenArea. Destroy takes effect at the end of the frame,
		// so the objects still exist until then.
		foreach(Foliage fol						in FindObjectsOfType(typeof(Foliage)) as Foliage[])
			foreach(ChestOpening chestopen		in AllChests)
				if ((fol.transform.position-chestopen.OpenArea.transform.position).sqrMagnitude<0.002f)
						Destroy(fol.gameObject);
	}	
}
